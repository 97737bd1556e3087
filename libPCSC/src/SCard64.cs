using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace libPCSC
{
#pragma warning disable 1591, 3016

	/// <summary>
	/// Reader-state record with 64-bit state and length fields; rgbAtr must hold exactly 36 bytes
	/// when marshalled, so allocate that size before passing it.
	/// </summary>
	[Serializable]
	public struct READERSTATE64
	{
		public string szReader;
		public IntPtr pvUserData;
		public UInt64 dwCurrentState;
		public UInt64 dwEventState;
		/// <summary>
		/// Number of valid bytes in rgbAtr; only that many leading bytes are meaningful.
		/// </summary>
		public UInt64 cbAtr;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 36)]
		public byte[] rgbAtr;
	}

	/// <summary>
	/// Share Mode for SCardConnect
	/// </summary>
	public enum SCARD_ShareMode
	{
		/// <summary>
		/// Die Karte wird exclusiv belegt.
		/// </summary>
		[Description("Die Karte wird exclusiv belegt.")]
		SCARD_SHARE_EXCLUSIVE = 1,
		/// <summary>
		/// Die Karte wird im shared Modus belegt.
		/// </summary>
		[Description("Die Karte wird im shared Modus belegt.")]
		SCARD_SHARE_SHARED = 2,
		/// <summary>
		/// Connects to the reader itself rather than the card.
		/// </summary>
		[Description("...")]
		SCARD_SHARE_DIRECT = 3
	}

	/// <summary>
	/// Reset Mode for SCardConnect and SCardDisconnect
	/// </summary>
	public enum SCARD_Disposition
	{
		/// <summary>
		/// Karte bleibt in unverändertem Zustand.
		/// </summary>
		[Description("Karte bleibt in unverändertem Zustand.")]
		SCARD_LEAVE_CARD = 0,
		/// <summary>
		/// Es wird ein Kartenreset durchgeführt.
		/// </summary>
		[Description("Es wird ein Kartenreset durchgeführt.")]
		SCARD_RESET_CARD = 1,
		/// <summary>
		/// Powers the card down on release.
		/// </summary>
		[Description("...")]
		SCARD_UNPOWER_CARD = 2,
		/// <summary>
		/// Ejects the card on release.
		/// </summary>
		[Description("...")]
		SCARD_EJECT_CARD = 3
	}
}
