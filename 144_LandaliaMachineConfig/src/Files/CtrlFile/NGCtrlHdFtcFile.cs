using Landalia.MachineConfig.Io;

namespace Landalia.MachineConfig.Files.CtrlFile
{
	/// <summary>
	/// Wraps a drive's &lt;drivefilenumber&gt;CTRLHDFTC.xml: the extended (HDv/FTC) control parameters, written in
	/// the Parameter and GlobalParameter elements of a controller file.
	/// </summary>
	public class NGCtrlHdFtcFile : NGCtrlFile
	{
		public NGCtrlHdFtcFile(IFileInfo fileInfo) : base(fileInfo)
		{
		}
	}
}
