/*
 * Runs the syntax check on one file through a lazily created COM service and turns the parallel
 * result arrays it returns into ErrorItem values. The service is created on first use in each
 * thread, and the factory is released right after. COM failures are rethrown as the library's own
 * exceptions.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using PrimaryInterOp.Cross3Krc;

namespace BelneVel.KrcFileLib.Implementation
{
  /// <summary>
  /// Cross3Krc Service provider for getting syntax errors of landalia
  /// robot programs.
  /// </summary>
  public sealed class KRCSyncCodeErrorCommands
  {
    /// <summary>
    /// ThreadStatic gives each thread its own service reference, so the getter creates one instance
    /// per calling thread.
    /// </summary>
    [ThreadStatic]
    private static ICKSyncCodeError _syncCodeError;

    /// <summary>
    /// A private constructor leaves only the static List method for callers to use.
    /// </summary>
    private KRCSyncCodeErrorCommands() { }


    private static ICKSyncCodeError SyncCodeError
    {
      get
      {
        if (_syncCodeError == null)
        {
          var factory = (KrcServiceFactory)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("307230E1-B48F-11D4-B053-00A0D21AFA30")));
          _syncCodeError = (ICKSyncCodeError)factory.GetService("WBC_KrcLib.SyncCodeError", "KrcFile");
          Marshal.ReleaseComObject(factory);
        }
        return _syncCodeError;
      }
    }

    #region Syntaxanalyse
    /// <summary>
    /// making the syntax checker work for a file.
    /// </summary>
    /// <param name="fullName"><see cref="ICKFile.FullName"/></param>
    /// <returns>Array of <see cref="ErrorItem"/>s</returns>
    public static ErrorItem[] List(string fullName)
    {
      // Each output stays null unless the service fills it, and a null module list leads to the
      // empty result at the end.
      object plainError = null;
      object errorNumber = null;
      object line = null;
      object column = null;
      object parameter = null;

      try
      {
        if (SyncCodeError != null)
        {
          SyncCodeError.List(fullName, ref plainError, ref errorNumber, ref line, ref column, ref parameter);
        }
      }
      catch (COMException coe)
      {
        // ComError.Handling builds the thrown exception from the COM exception and the same
        // service, cast to IKSyncError.
        throw ComError.Handling((IKSyncError)SyncCodeError, coe);
      }


      if (plainError != null)
      {
        string[] extKrlModule_Erg = (string[])plainError;
        string[] extText_Erg = (string[])parameter;
        int[] extLine_Erg = (int[])errorNumber;
        int[] extErrKey_Erg = (int[])line;
        int[] extErrEar_Erg = (int[])column;

        // There is one entry per module name, and the other arrays are read at the same index, so
        // each must be at least as long.
        ErrorItem[] syntaxInfo = new ErrorItem[extKrlModule_Erg.Length];

        for (int iCount = 0; iCount < extKrlModule_Erg.Length; iCount++)
        {
          syntaxInfo[iCount].KrlModule = extKrlModule_Erg[iCount];
          syntaxInfo[iCount].Line = extLine_Erg[iCount];
          syntaxInfo[iCount].Column = extErrKey_Erg[iCount];
          syntaxInfo[iCount].ErrorNumber = extErrEar_Erg[iCount];
          syntaxInfo[iCount].Parameter = extText_Erg[iCount];
        }
        return syntaxInfo;
      }

      return new ErrorItem[0];
    }
    #endregion
  }
}
