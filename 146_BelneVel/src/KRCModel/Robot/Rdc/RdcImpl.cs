/*
 * Copies RDC machine data files between the controller's RDC memory folder and a backup folder on
 * the hard disk, both under the installation path. Every operation reports an RdcErrMsgs value
 * instead of throwing: a missing source gives the not-found code the caller chose, and an
 * IOException or UnauthorizedAccessException gives the write-error code. Directory checks and
 * listings go through the IDirectoryWrapper, while file existence, copy and delete call
 * System.IO.File directly.
 */
namespace BelneVel.KRCModel.Robot.Rdc
{
	using System;
	using System.IO;

	using BelneVel.KrcFileLib.Implementation;

	/// <summary>
	/// The data of the robot's resolver digital converter (RDC): the machine data files PID, MAM and CAL in the
	/// RDC memory the controller mounts (<c>&lt;installation&gt;\RDC</c>) and their copies on the hard disk
	/// (<see cref="FullRdcExportPath"/>, named <c>&lt;serial number&gt;.&lt;file&gt;</c>).
	/// </summary>
	public class RdcImpl : ModelElementImpl, IRdc
	{
		private readonly IDirectoryWrapper directory;

		/// <summary>
		/// Uses a new DirectoryWrapper; the other constructor lets a different wrapper be passed
		/// in.
		/// </summary>
		public RdcImpl(RobotImpl robot) : this(robot, new DirectoryWrapper())
		{
		}

		public RdcImpl(RobotImpl robot, IDirectoryWrapper directory) : base(robot)
		{
			this.directory = directory;
		}

		public string RdcExportPath
		{
			get { return @"ROBOTER\RDC"; }
		}

		public string FullRdcExportPath
		{
			get { return Path.Combine(SystemInfo.InstallationPath, this.RdcExportPath); }
		}

		private string RdcMemoryPath
		{
			get { return Path.Combine(SystemInfo.InstallationPath, "RDC"); }
		}

		public RdcErrMsgs BackupRdcToHd()
		{
			// Copies every file in RDC memory into the backup folder under its own name,
			// overwriting older copies, unlike CopyFileToHd with a serial number.
			return this.CopyAll(this.RdcMemoryPath, this.FullRdcExportPath, RdcErrMsgs.ErrorRdcFileNotFound, RdcErrMsgs.ErrorHdFileWrite);
		}

		public RdcErrMsgs RestoreRdcFromHd()
		{
			return this.CopyAll(this.FullRdcExportPath, this.RdcMemoryPath, RdcErrMsgs.ErrorHdFileNotFound, RdcErrMsgs.ErrorRdcFileWrite);
		}

		public RdcErrMsgs CopyFileToHd(RdcFile file, string serialNumber)
		{
			// RdcFile.None or an empty serial number gives ErrorInput before the disk is touched.
			if (file == RdcFile.None || string.IsNullOrEmpty(serialNumber))
			{
				return RdcErrMsgs.ErrorInput;
			}
			return this.Copy(this.RdcFileName(file), this.HdFileName(file, serialNumber), RdcErrMsgs.ErrorRdcFileNotFound, RdcErrMsgs.ErrorHdFileWrite);
		}

		public RdcErrMsgs CopyFileToHd(string fileName)
		{
			if (string.IsNullOrEmpty(fileName))
			{
				return RdcErrMsgs.ErrorInput;
			}
			// Path.GetFileName drops any folder from the argument, so only its file name is used
			// in both folders.
			return this.Copy(Path.Combine(this.RdcMemoryPath, Path.GetFileName(fileName)), Path.Combine(this.FullRdcExportPath, Path.GetFileName(fileName)),
				RdcErrMsgs.ErrorRdcFileNotFound, RdcErrMsgs.ErrorHdFileWrite);
		}

		public RdcErrMsgs CopyFileToRdc(RdcFile file, string serialNumber)
		{
			if (file == RdcFile.None || string.IsNullOrEmpty(serialNumber))
			{
				return RdcErrMsgs.ErrorInput;
			}
			return this.Copy(this.HdFileName(file, serialNumber), this.RdcFileName(file), RdcErrMsgs.ErrorHdFileNotFound, RdcErrMsgs.ErrorRdcFileWrite);
		}

		public RdcErrMsgs DeleteRdcContent()
		{
			if (!this.directory.Exists(this.RdcMemoryPath))
			{
				return RdcErrMsgs.ErrorRdcFileNotFound;
			}
			try
			{
				// Stops at the first file that cannot be deleted; files already deleted stay
				// deleted.
				foreach (string file in this.directory.GetFiles(this.RdcMemoryPath))
				{
					File.Delete(file);
				}
				return RdcErrMsgs.Success;
			}
			catch (IOException)
			{
				return RdcErrMsgs.ErrorRdcFileWrite;
			}
			catch (UnauthorizedAccessException)
			{
				return RdcErrMsgs.ErrorRdcFileWrite;
			}
		}

		public bool IsFileOnHd(RdcFile file, string serialNumber)
		{
			// Checks the file system directly on every call.
			return file != RdcFile.None && !string.IsNullOrEmpty(serialNumber) && File.Exists(this.HdFileName(file, serialNumber));
		}

		public bool IsFileOnRdc(RdcFile file)
		{
			return file != RdcFile.None && File.Exists(this.RdcFileName(file));
		}

		private string RdcFileName(RdcFile file)
		{
			// The name is the enum member's name in upper case, with no extension.
			return Path.Combine(this.RdcMemoryPath, file.ToString().ToUpperInvariant());
		}

		private string HdFileName(RdcFile file, string serialNumber)
		{
			// Serial number 123 and member X give "123.X" in the export folder.
			return Path.Combine(this.FullRdcExportPath, serialNumber + "." + file.ToString().ToUpperInvariant());
		}

		/// <summary>
		/// Stops at the first failing file and returns its code; files copied before it remain, so
		/// the target may be partly updated.
		/// </summary>
		private RdcErrMsgs CopyAll(string from, string to, RdcErrMsgs notFound, RdcErrMsgs writeError)
		{
			if (!this.directory.Exists(from))
			{
				return notFound;
			}
			foreach (string file in this.directory.GetFiles(from))
			{
				RdcErrMsgs result = this.Copy(file, Path.Combine(to, Path.GetFileName(file)), notFound, writeError);
				if (result != RdcErrMsgs.Success)
				{
					return result;
				}
			}
			return RdcErrMsgs.Success;
		}

		private RdcErrMsgs Copy(string from, string to, RdcErrMsgs notFound, RdcErrMsgs writeError)
		{
			if (!File.Exists(from))
			{
				return notFound;
			}
			try
			{
				// Called before the copy so the target folder exists when File.Copy, which
				// overwrites an existing file, runs.
				this.directory.CreateDirectory(Path.GetDirectoryName(to));
				File.Copy(from, to, true);
				return RdcErrMsgs.Success;
			}
			catch (IOException)
			{
				return writeError;
			}
			catch (UnauthorizedAccessException)
			{
				return writeError;
			}
		}
	}
}
