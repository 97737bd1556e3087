using System.ComponentModel;

namespace libPCSC
{
	/// <summary>
	/// Scope passed when establishing the context; terminal scope is not supported on Windows.
	/// </summary>
	public enum SCARD_CardScope
	{
		[Description("...")]
		SCARD_SCOPE_USER = 0x0000,   // Application-wide context.
		[Description("...")]
		SCARD_SCOPE_TERMINAL = 0x0001,   // Windows only: This scope is not supported.
		[Description("...")]
		SCARD_SCOPE_SYSTEM = 0x0002,   // Winscard-wide context.
	}
}
