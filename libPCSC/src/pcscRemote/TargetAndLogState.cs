/*
 * Declares two enums: a set of targets and a logging level built from bit values.
 */
namespace libPCSC.pcscRemote
{
	public enum Target
	{
		ICC, CT, HOST, DRIVER
	}
	public enum LogState
	{
		/// <summary>
		/// CRAPDU is 0x11, which equals RAPDU 0x01 OR'd with CAPDU 0x10.
		/// </summary>
		NoLog = 0x00, RAPDU = 0x01, CAPDU = 0x10, CRAPDU = 0x11
	}
}
