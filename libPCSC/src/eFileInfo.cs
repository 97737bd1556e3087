using System.ComponentModel;

namespace libPCSC
{
	/// <summary>
	/// Values are bit flags in steps of 4, so NONE equals FCP combined with FMD.
	/// </summary>
	public enum eFileInfo
	{
		[Description("File Control Information.")]
		FileInfo_FCI = 0x00, // File Control Information.
		[Description("File Control Parameters.")]
		FileInfo_FCP = 0x04, // File Control Parameters.
		[Description("FMD.")]
		FileInfo_FMD = 0x08, // FMD.
		[Description("No File Info.")]
		FileInfo_NONE = 0x0c, // No File Info.
		FCI = FileInfo_FCI
	};
}
