/*
 * Relaunches the running entry executable with the same arguments, optionally through the "runas"
 * verb to request administrator rights, and maps the outcome to a ReturnCode. It also tells
 * whether the current Windows identity belongs to the administrators group. A RestartApplication
 * result means only that the new process was launched; this process keeps running.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Security.Principal;
using System.Text;
using BelneVel.ProjectExtractor.Contracts;
using BelneVel.ProjectExtractor.Interfaces;

namespace BelneVel.ProjectExtractor.Implementation
{
  public class ApplicationManager : IApplicationManager
  {
    public ReturnCode Restart(string[] args, bool restartWithAdminRights)
    {
      // Each argument is wrapped in double quotes, so values with spaces survive the relaunch:
      // args {a, "b c"} become "a" "b c".
      var arguments = new StringBuilder(string.Join(" ", args.Select(p => "\"" + p + "\"").ToArray()));

      var processInfo = new ProcessStartInfo(Assembly.GetEntryAssembly().Location);
      if(restartWithAdminRights)
      {
        processInfo.Verb = "runas";
      }

      processInfo.Arguments = arguments.ToString();
      try
      {
        Process.Start(processInfo);
      }
      catch(Win32Exception exception)
      {
        // Native error 1223 from Process.Start is read as the user declining elevation. Any other
        // Win32 failure maps to UnknownError, and other exception types propagate.
        if(exception.NativeErrorCode == 1223)
        {
          return ReturnCode.UserCanceledExecutionWithAdministratorRights;
        }
        return ReturnCode.UnknownError;
      }

      return ReturnCode.RestartApplication;
    }

    public bool IsElevated()
    {
      try
      {
        return WindowsIdentity.GetCurrent().Owner.IsWellKnown(WellKnownSidType.BuiltinAdministratorsSid);
      }
      catch(NotImplementedException)
      {
        // Mono has no token owner; its role check answers for the administrators (root) group.
        return new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator);
      }
    }
  }
}
