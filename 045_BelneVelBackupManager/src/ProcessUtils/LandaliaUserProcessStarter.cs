using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using BelneVel.BackupManagerService.Enums;
using BelneVel.BackupManagerService.ErrorHandling;
using BelneVel.BackupManagerService.Implementation;
using BelneVel.CoreUtil.IO.Internal;

namespace BelneVel.BackupManager.ProcessUtils
{
	/// <summary>
	/// Starts a process in the session of the account named by DefaultUserName, using that
	/// session's token.
	/// </summary>
	public class LandaliaUserProcessStarter
	{
		internal const string DefaultUserName = "LandaliaUser";

		/// <summary>
		/// Initializes a new instance of the <see cref="LandaliaUserProcessStarter"/> class.
		/// </summary>
		/// <param name="fullExeName">Full name of the executable.</param>
		/// <param name="showWindow">Whether the started process shows a window.</param>
	    public LandaliaUserProcessStarter(string fullExeName, bool showWindow)
            : this(fullExeName, null, showWindow)
	    {
        }

		/// <summary>
		/// Initializes a new instance of the <see cref="LandaliaUserProcessStarter"/> class.
		/// </summary>
		/// <param name="fullExeName">Full name of the executable.</param>
		/// <param name="arguments">The command line arguments.</param>
		/// <param name="showWindow">Whether the started process shows a window.</param>
	    public LandaliaUserProcessStarter(string fullExeName, string[] arguments, bool showWindow)
	    {
	        ProcessPath = fullExeName;
	        // Arguments are joined with single spaces as given. Any quoting must already be part
	        // of them.
	        Arguments = arguments == null ? string.Empty : string.Join(" ", arguments);
	        ShowWindow = showWindow;
	        LogHelper.WriteInfo($"Call LandaliaUserProcessStarter with args {fullExeName} {arguments} {showWindow}");
	    }

		/// <summary>
		/// Gets the arguments.
		/// </summary>
		/// <value>
		/// The arguments.
		/// </value>
	    public string Arguments { get; }

		/// <summary>
		/// Gets the path to the process
		/// </summary>
		/// <value>
		/// The full EXE name, including the path.
		/// </value>
	    public string ProcessPath { get; }

	    public bool ShowWindow { get; }

	    public static string GetUserNameToUse()
	    {
	        return DefaultUserName;
	    }
		public Process Start()
		{
            return StartInternal();
        }

		private Process StartInternal() {
			var userName = GetUserNameToUse();
			LogHelper.WriteInfo("Acquiring token from " + userName + ".");
			// A missing session or an empty token both throw BackupPermissionException with
			// AcquiringTokenFromLandaliaUserFailed.
			var session = UserSessions.GetUserSession(userName);
			if (session == null)
			{
				throw new BackupPermissionException(BackupManagerError.AcquiringTokenFromLandaliaUserFailed, userName);
			}
			var hToken = session.GetSessionToken();
			if (hToken == IntPtr.Zero)
			{
				throw new BackupPermissionException(BackupManagerError.AcquiringTokenFromLandaliaUserFailed, userName);
			}
			var si = new NativeWrapper.STARTUPINFO();
			// CreateProcessAsUser requires cb to hold the struct size.
			si.cb = Marshal.SizeOf(si);
			var pSec = new NativeWrapper.SECURITY_ATTRIBUTES();
			var tSec = new NativeWrapper.SECURITY_ATTRIBUTES();

			// The exe path is quoted so a path with spaces stays one token.
			var command = "\"" + ProcessPath + "\"";
			if (!string.IsNullOrEmpty(Arguments)) {
				command += " " + Arguments;
			}

			LogHelper.WriteInfo("Creating environment block");
			// With false, the block is built from the user's token rather than inherited from this
			// process.
			NativeWrapper.CreateEnvironmentBlock(out var envBlock, hToken, false);

			// Created suspended, so the Process object is obtained before the child can run and
			// exit. GetProcessById throws for a process that has already exited. The thread is
			// resumed below.
			uint processFlags = 0x00000400 /* NORMAL_PRIORITY_CLASS */ | 0x00000020 /* CREATE_NEW_CONSOLE */ | 0x00000004 /* CREATE_SUSPENDED */;
			if (!ShowWindow) {
				processFlags |= 0x08000000 /* CREATE_NO_WINDOW */;
			}

			NativeWrapper.PROCESS_INFORMATION pi = default;
			NativeWrapper.CreateProcessAsUser(hToken, null, command, ref pSec, ref tSec, false, processFlags,
				envBlock, null, ref si, ref pi);
			if (pi.dwProcessId == 0)
			{
				var error = Marshal.GetLastWin32Error();
				NativeWrapper.DestroyEnvironmentBlock(envBlock);
				NativeWrapper.CloseHandle(hToken);
				throw new Win32Exception(error, "Failed to start " + ProcessPath + ".");
			}
			var p = Process.GetProcessById(pi.dwProcessId);

			// The environment block and the token are only needed for creation, so they are freed
			// before resuming.
			NativeWrapper.DestroyEnvironmentBlock(envBlock);

			// clean up resources
			NativeWrapper.CloseHandle(hToken);

			NativeWrapper.ResumeThread(pi.hThread);

			LogHelper.WriteInfo($"Started process {ProcessPath} under the {userName}.");

			return p;

		}

	}
}
