using System;
using PrimaryInterOp.Cross3Krc;
using System.Runtime.InteropServices;

namespace BelneVel.KrcFileLib.Implementation
{
  /// <summary>
  /// Cross3Krc Service provider for asynchronous editing of textfiles.
  /// </summary>
  public static class KRCAsyncEditCommands
  {
    /// <summary>
    /// Cached for the lifetime of the process once created. Every Begin method in this class shares
    /// this one service instance.
    /// </summary>
    private static ICKAsyncEdit2 _asyncEdit;
    /// <summary>
    /// The service is created lazily on first access. The factory is released as soon as the
    /// service has been obtained, because only the service reference is kept.
    /// </summary>
    private static ICKAsyncEdit2 AsyncEdit
    {
      get
      {
        if (_asyncEdit == null)
        {
          // The factory is created from its COM class ID. Failures in CLSID lookup or activation
          // surface here, on the first Begin call, not at type load.
          var factory = (KrcServiceFactory)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("307230E1-B48F-11D4-B053-00A0D21AFA30")));
          // The result of GetService is cast directly, so a service that does not implement
          // ICKAsyncEdit2 throws InvalidCastException here.
          _asyncEdit = (ICKAsyncEdit2)factory.GetService("WBC_KrcLib.AsyncEdit", "KrcFileLib");
          // The factory is no longer needed after GetService. Releasing it here keeps its COM
          // reference from living until finalization.
          Marshal.ReleaseComObject(factory);
        }
        return _asyncEdit;
      }
    }

    #region Implementation of AsyncEdit

    #region AsyncVersion

    #region Close
    /// <summary>
    /// Starts a asynchronous call to close a file.
    /// </summary>
    /// <param name="handle"><see cref="ICKEdit.Handle"/></param>
    /// <param name="save"><c>true</c> the changed files will be saved, otherwise <c>false</c></param>
    /// <param name="callback">If the value is not <c>null</c> the provided method will be called on
    /// completion of the asynchronous operation.</param>
    /// <param name="asyncState">User defined object that will be passed to the invoced method.</param>
    /// <returns>An <see cref="System.IAsyncResult"/> object that represents the asynchronous operation.</returns>
    public static IAsyncResult BeginClose(int handle, bool save, AsyncCallback callback, object asyncState)
    {
      // The result object does two jobs: it is handed back to the caller, and it is passed to the
      // service as the callback sink, whose OnClose completes it.
      KRCEditAsyncResult result = new KRCEditAsyncResult(KRCEditAsyncResult.Commands.Close, callback, asyncState);
      // The service may call back before this returns. Either way the caller gets the same result
      // object and waits through EndClose.
      AsyncEdit.Close(result, result.JobID, handle, save);
      return result;
    }
    #endregion
    #region DeleteLines
    /// <summary>
    /// Starts a asynchronous call to delete some lines of the edited file.
    /// </summary>
    /// <param name="handle"><see cref="ICKEdit.Handle"/></param>
    /// <param name="start"><see cref="ICKEdit.SelectedLineNumber"/></param>
    /// <param name="count"><see cref="ICKEdit.SelectedLineCount"/></param>
    /// <param name="callback">If the value is not <c>null</c> the provided method will be called on
    /// completion of the asynchronous operation.</param>
    /// <param name="asyncState">User defined object that will be passed to the invoced method.</param>
    /// <returns>An <see cref="System.IAsyncResult"/> object that represents the asynchronous operation.</returns>
    public static IAsyncResult BeginDeleteLines(int handle, int start, int count, AsyncCallback callback, object asyncState)
    {
      // The command tag recorded here is what EndDeleteLines checks, so a result from another
      // Begin method is rejected there.
      KRCEditAsyncResult result = new KRCEditAsyncResult(KRCEditAsyncResult.Commands.DeleteLines, callback, asyncState);
      // The start and count values are passed unchanged. Their range is checked by the service,
      // and a failure is reported through the result, not thrown here.
      AsyncEdit.DeleteLines(result, result.JobID, handle, start, count);
      return result;
    }
    #endregion
    #region GetLines
    /// <summary>
    /// Starts a asynchronous call to get some lines of the edited file.
    /// </summary>
    /// <param name="handle"><see cref="ICKEdit.Handle"/></param>
    /// <param name="start"><see cref="ICKEdit.SelectedLineNumber"/></param>
    /// <param name="count"><see cref="ICKEdit.SelectedLineCount"/></param>
    /// <param name="callback">If the value is not <c>null</c> the provided method will be called on
    /// completion of the asynchronous operation.</param>
    /// <param name="asyncState">User defined object that will be passed to the invoced method.</param>
    /// <returns>An <see cref="System.IAsyncResult"/> object that represents the asynchronous operation.</returns>
    public static IAsyncResult BeginGetLines(int handle, int start, int count, AsyncCallback callback, object asyncState)
    {
      // OnGetLines stores the lines as the single entry in Results, and EndGetLines reads them
      // back from index 0.
      KRCEditAsyncResult result = new KRCEditAsyncResult(KRCEditAsyncResult.Commands.GetLines, callback, asyncState);
      // Completion arrives through OnGetLines, which stores the lines for EndGetLines to read.
      AsyncEdit.GetLines(result, result.JobID, handle, start, count);
      return result;
    }
    #endregion
    #region GetProperties
    /// <summary>
    /// Starts a asynchronous call to get properties of the edited f image.
    /// </summary>
    /// <param name="handle"><see cref="ICKEdit.Handle"/></param>
    /// <param name="callback">If the value is not <c>null</c> the provided method will be called on
    /// completion of the asynchronous operation.</param>
    /// <param name="asyncState">User defined object that will be passed to the invoced method.</param>
    /// <returns>An <see cref="System.IAsyncResult"/> object that represents the asynchronous operation.</returns>
    public static IAsyncResult BeginGetProperties(int handle, AsyncCallback callback, object asyncState)
    {
      // OnGetProperties stores two results, line count first and code type second.
      // EndGetProperties depends on that order.
      KRCEditAsyncResult result = new KRCEditAsyncResult(KRCEditAsyncResult.Commands.GetProperties, callback, asyncState);
      // Only the handle identifies the open file, so it must come from a completed EndOpen.
      AsyncEdit.GetProperties(result, result.JobID, handle);
      return result;
    }
    #endregion
    #region InsertLines
    /// <summary>
    /// Starts a asynchronous call to insert some lines in the edited file.
    /// </summary>
    /// <param name="handle"><see cref="ICKEdit.Handle"/></param>
    /// <param name="start"><see cref="ICKEdit.SelectedLineNumber"/></param>
    /// <param name="lines">Some lines to be insertred. <see cref="ICKEdit.SelectedLines"/></param>
    /// <param name="callback">If the value is not <c>null</c> the provided method will be called on
    /// completion of the asynchronous operation.</param>
    /// <param name="asyncState">User defined object that will be passed to the invoced method.</param>
    /// <returns>An <see cref="System.IAsyncResult"/> object that represents the asynchronous operation.</returns>
    public static IAsyncResult BeginInsertLines(int handle, int start, string[] lines, AsyncCallback callback, object asyncState)
    {
      // The lines array is passed unchanged to the service. Any check of null or empty arrays
      // happens there.
      KRCEditAsyncResult result = new KRCEditAsyncResult(KRCEditAsyncResult.Commands.InsertLines, callback, asyncState);
      // Completion is signalled by OnInsertLines, with no result values.
      AsyncEdit.InsertLines(result, result.JobID, handle, start, lines);
      return result;
    }
    #endregion
    #region Open
    /// <summary>
    /// Starts a asynchronous call to open a file for editing.
    /// </summary>
    /// <param name="fullName">The fullname of the file containing the code.</param>
    /// <param name="openMode">Open the file for reading or writing.</param>
    /// <param name="editMode">File type .src or .sub.</param>
    /// <param name="callback">If the value is not <c>null</c> the provided method will be called on
    /// completion of the asynchronous operation.</param>
    /// <param name="asyncState">User defined object that will be passed to the invoced method.</param>
    /// <returns>An <see cref="System.IAsyncResult"/> object that represents the asynchronous operation.</returns>
    public static IAsyncResult BeginOpen(string fullName, OpenModes openMode, EditModes editMode, string dbModule, string dbErrorKey, AsyncCallback callback, object asyncState)
    {
      // The handle the service assigns arrives later in OnOpen. Use it only after EndOpen has
      // returned it.
      KRCEditAsyncResult result = new KRCEditAsyncResult(KRCEditAsyncResult.Commands.Open, callback, asyncState);
      // Both enum casts rely on OpenModes matching the service's integer values and EditModes
      // matching EKEditMode numerically. Reordering either enum changes what the service receives.
      AsyncEdit.Open(result, result.JobID, fullName, (int)openMode, (EKEditMode)editMode, dbModule, dbErrorKey);
      return result;
    }
    #endregion
    #region OpenCloseRedeclare
    /// <summary>
    /// Starts a asynchronous call to open, modify and close a file.
    /// </summary>
    /// <param name="editMode">File type .src or .sub.</param>
    /// <param name="fileName">File name (without extension)</param>
    /// <param name="variableName">variable name</param>
    /// <param name="variableType">type name [BOOL | CHAR | INT | REAL | STRUC]</param>
    /// <param name="variableValue">value</param>
    /// <param name="callback">If the value is not <c>null</c> the provided method will be called on
    /// completion of the asynchronous operation.</param>
    /// <param name="asyncState">User defined object that will be passed to the invoced method.</param>
    /// <returns>An <see cref="System.IAsyncResult"/> object that represents the asynchronous operation.</returns>
    public static IAsyncResult BeginOpenCloseRedeclare(EditModes editMode, string fileName, string variableName, string variableType, string variableValue, AsyncCallback callback, object asyncState)
    {
      // This single job opens, redeclares and closes the file, so no handle is involved.
      KRCEditAsyncResult result = new KRCEditAsyncResult(KRCEditAsyncResult.Commands.OpenCloseRedeclare, callback, asyncState);
      // The EditModes value is cast to EKEditMode and must stay numerically aligned with it.
      AsyncEdit.OpenCloseRedeclare(result, result.JobID, (EKEditMode)editMode, fileName, variableName, variableType, variableValue);
      return result;
    }
    #endregion
    #region Redeclare
    /// <summary>
    /// Starts a asynchronous call to modify the variable declaration of the KRC file.
    /// </summary>
    /// <param name="handle"><see cref="ICKEdit.Handle"/></param>
    /// <param name="variableName">variable name</param>
    /// <param name="variableType">type name [BOOL | CHAR | INT | REAL | STRUC]</param>
    /// <param name="variableValue">value</param>
    /// <param name="callback">If the value is not <c>null</c> the provided method will be called on
    /// completion of the asynchronous operation.</param>
    /// <param name="asyncState">User defined object that will be passed to the invoced method.</param>
    /// <returns>An <see cref="System.IAsyncResult"/> object that represents the asynchronous operation.</returns>
    public static IAsyncResult BeginRedeclare(int handle, string variableName, string variableType, string variableValue, AsyncCallback callback, object asyncState)
    {
      // The handle must belong to a file opened through BeginOpen and not yet closed.
      KRCEditAsyncResult result = new KRCEditAsyncResult(KRCEditAsyncResult.Commands.Redeclare, callback, asyncState);
      // The variable type is passed as text. The service checks it.
      AsyncEdit.Redeclare(result, result.JobID, handle, variableName, variableType, variableValue);
      return result;
    }
    #endregion
    #region ReplaceLines
    /// <summary>
    /// Starts a asynchronous call to replace some lines of the edited file.
    /// </summary>
    /// <param name="handle"><see cref="ICKEdit.Handle"/></param>
    /// <param name="start"><see cref="ICKEdit.SelectedLineNumber"/></param>
    /// <param name="count"><see cref="ICKEdit.SelectedLineCount"/></param>
    /// <param name="newLines">new lines. <see cref="ICKEdit.SelectedLines"/></param>
    /// <param name="callback">If the value is not <c>null</c> the provided method will be called on
    /// completion of the asynchronous operation.</param>
    /// <param name="asyncState">User defined object that will be passed to the invoced method.</param>
    /// <returns>An <see cref="System.IAsyncResult"/> object that represents the asynchronous operation.</returns>
    public static IAsyncResult BeginReplaceLines(int handle, int start, int count, string[] newLines, AsyncCallback callback, object asyncState)
    {
      // Completion is signalled by OnReplaceLines, with no result values.
      KRCEditAsyncResult result = new KRCEditAsyncResult(KRCEditAsyncResult.Commands.ReplaceLines, callback, asyncState);
      // count gives how many existing lines are replaced, and newLines supplies the replacement
      // text.
      AsyncEdit.ReplaceLines(result, result.JobID, handle, start, count, newLines);
      return result;
    }
    #endregion
    #region SelectLine
    /// <summary>
    /// Starts a asynchronous call to set the selected line of the edited file.
    /// </summary>
    /// <param name="handle"><see cref="ICKEdit.Handle"/></param>
    /// <param name="callback">If the value is not <c>null</c> the provided method will be called on
    /// completion of the asynchronous operation.</param>
    /// <param name="asyncState">User defined object that will be passed to the invoced method.</param>
    /// <returns>An <see cref="System.IAsyncResult"/> object that represents the asynchronous operation.</returns>
    public static IAsyncResult BeginSelectLine(int handle, int line, string options, AsyncCallback callback, object asyncState)
    {
      // The options string is passed unchanged and the service interprets it.
      KRCEditAsyncResult result = new KRCEditAsyncResult(KRCEditAsyncResult.Commands.SelectLine, callback, asyncState);
      // Completion is signalled by OnSelectLine, with no result values.
      AsyncEdit.SelectLine(result, result.JobID, handle, line, options);
      return result;
    }
    #endregion

    #region EndXXX

    #region Close
    /// <summary>
    /// Ends the asynchronous call to close a file.
    /// </summary>
    /// <param name="asyncResult"><see cref="System.IAsyncResult"/> object returned by the <see cref="BeginClose"/> method.</param>
    /// <exception cref="System.InvalidOperationException">EndXXX called twice.</exception>
    /// <exception cref="System.ArgumentException">This method was called with the wrong <see cref="System.IAsyncResult"/></exception>
    /// <exception cref="System.ArgumentNullException"><c>asyncResult</c> is null</exception>
    public static void EndClose(IAsyncResult asyncResult)
    {
      // This call blocks until the close job has completed, and it rethrows any error the job
      // recorded.
      KRCEditAsyncResult.CheckEndCommand(KRCEditAsyncResult.Commands.Close, asyncResult);
    }
    #endregion
    #region DeleteLines
    /// <summary>
    /// Ends the asynchronous call to delete some lines of the edited file.
    /// </summary>
    /// <param name="asyncResult"><see cref="System.IAsyncResult"/> object returned by the <see cref="BeginDeleteLines"/> method.</param>
    /// <exception cref="System.InvalidOperationException">EndXXX called twice.</exception>
    /// <exception cref="System.ArgumentException">This method was called with the wrong <see cref="System.IAsyncResult"/></exception>
    /// <exception cref="System.ArgumentNullException"><c>asyncResult</c> is null</exception>
    public static void EndDeleteLines(IAsyncResult asyncResult)
    {
      // This call blocks until completion and rethrows any recorded error.
      KRCEditAsyncResult.CheckEndCommand(KRCEditAsyncResult.Commands.DeleteLines, asyncResult);
    }
    #endregion
    #region GetLines
    /// <summary>
    /// Ends the asynchronous call to get some lines of the edited file.
    /// </summary>
    /// <param name="asyncResult"><see cref="System.IAsyncResult"/> object returned by the <see cref="BeginGetLines"/> method.</param>
    /// <exception cref="System.InvalidOperationException">EndXXX called twice.</exception>
    /// <exception cref="System.ArgumentException">This method was called with the wrong <see cref="System.IAsyncResult"/></exception>
    /// <exception cref="System.ArgumentNullException"><c>asyncResult</c> is null</exception>
    public static string[] EndGetLines(IAsyncResult asyncResult)
    {
      // The check must run before Results is read. It blocks until OnGetLines has stored the lines
      // and rethrows any failure.
      KRCEditAsyncResult.CheckEndCommand(KRCEditAsyncResult.Commands.GetLines, asyncResult);
      // Index 0 holds the variant delivered by OnGetLines. The cast assumes the service delivered
      // a string array.
      return (string[])((KRCEditAsyncResult)asyncResult).Results[0];
    }
    #endregion
    #region GetProperties
    /// <summary>
    /// Ends the asynchronous call to get properties of the edited file.
    /// </summary>
    /// <param name="asyncResult"><see cref="System.IAsyncResult"/> object returned by the <see cref="BeginGetProperties"/> method.</param>
    /// <param name="lineCount">The count of lines in the edited file. <see cref="ICKEdit.LineCount"/></param>
    /// <param name="type">The type of the file.</param>
    /// <exception cref="System.InvalidOperationException">EndXXX called twice.</exception>
    /// <exception cref="System.ArgumentException">This method was called with the wrong <see cref="System.IAsyncResult"/></exception>
    /// <exception cref="System.ArgumentNullException"><c>asyncResult</c> is null</exception>
    public static void EndGetProperties(IAsyncResult asyncResult, out int lineCount, out CodeTypes type)
    {
      // The check must pass before reading, because Results is only filled by OnGetProperties.
      KRCEditAsyncResult.CheckEndCommand(KRCEditAsyncResult.Commands.GetProperties, asyncResult);
      // Index 0 is the line count, as stored by OnGetProperties.
      lineCount = (int)((KRCEditAsyncResult)asyncResult).Results[0];
      // Index 1 is the EKCodeType value. It is cast to CodeTypes, which must match it numerically.
      type = (CodeTypes)((KRCEditAsyncResult)asyncResult).Results[1];
    }
    #endregion
    #region InsertLines
    /// <summary>
    /// Ends the asynchronous call to insert some lines in the edited file.
    /// </summary>
    /// <param name="asyncResult"><see cref="System.IAsyncResult"/> object returned by the <see cref="BeginInsertLines"/> method.</param>
    /// <exception cref="System.InvalidOperationException">EndXXX called twice.</exception>
    /// <exception cref="System.ArgumentException">This method was called with the wrong <see cref="System.IAsyncResult"/></exception>
    /// <exception cref="System.ArgumentNullException"><c>asyncResult</c> is null</exception>
    public static void EndInsertLines(IAsyncResult asyncResult)
    {
      KRCEditAsyncResult.CheckEndCommand(KRCEditAsyncResult.Commands.InsertLines, asyncResult);
    }
    #endregion
    #region Open
    /// <summary>
    /// Ends the asynchronous call to open a file for editing.
    /// </summary>
    /// <param name="asyncResult"><see cref="System.IAsyncResult"/> object returned by the <see cref="BeginOpen"/> method.</param>
    /// <exception cref="System.InvalidOperationException">EndXXX called twice.</exception>
    /// <exception cref="System.ArgumentException">This method was called with the wrong <see cref="System.IAsyncResult"/></exception>
    /// <exception cref="System.ArgumentNullException"><c>asyncResult</c> is null</exception>
    /// <returns>A handle that identifies the open file or edited image.</returns>
    public static int EndOpen(IAsyncResult asyncResult)
    {
      // The check blocks until OnOpen has delivered the handle.
      KRCEditAsyncResult.CheckEndCommand(KRCEditAsyncResult.Commands.Open, asyncResult);
      // Index 0 is the handle from OnOpen. Pass it to the later edit calls and to BeginClose.
      return (int)((KRCEditAsyncResult)asyncResult).Results[0];
    }
    #endregion
    #region OpenCloseRedeclare
    /// <summary>
    /// Ends the asynchronous call to open, modify and close a file.
    /// </summary>
    /// <param name="asyncResult"><see cref="System.IAsyncResult"/> object returned by the <see cref="BeginOpenCloseRedeclare"/> method.</param>
    /// <exception cref="System.InvalidOperationException">EndXXX called twice.</exception>
    /// <exception cref="System.ArgumentException">This method was called with the wrong <see cref="System.IAsyncResult"/></exception>
    /// <exception cref="System.ArgumentNullException"><c>asyncResult</c> is null</exception>
    public static void EndOpenCloseRedeclare(IAsyncResult asyncResult)
    {
      // This call blocks until completion and rethrows any recorded error.
      KRCEditAsyncResult.CheckEndCommand(KRCEditAsyncResult.Commands.OpenCloseRedeclare, asyncResult);
    }
    #endregion
    #region Redeclare
    /// <summary>
    /// Ends the asynchronous call to modify the variable declaration of the KRC file.
    /// </summary>
    /// <param name="asyncResult"><see cref="System.IAsyncResult"/> object returned by the <see cref="BeginRedeclare"/> method.</param>
    /// <exception cref="System.InvalidOperationException">EndXXX called twice.</exception>
    /// <exception cref="System.ArgumentException">This method was called with the wrong <see cref="System.IAsyncResult"/></exception>
    /// <exception cref="System.ArgumentNullException"><c>asyncResult</c> is null</exception>
    public static void EndRedeclare(IAsyncResult asyncResult)
    {
      // This call blocks until completion and rethrows any recorded error.
      KRCEditAsyncResult.CheckEndCommand(KRCEditAsyncResult.Commands.Redeclare, asyncResult);
    }
    #endregion
    #region ReplaceLines
    /// <summary>
    /// Ends the asynchronous call to replace some lines of the edited file.
    /// </summary>
    /// <param name="asyncResult"><see cref="System.IAsyncResult"/> object returned by the <see cref="BeginReplaceLines"/> method.</param>
    /// <exception cref="System.InvalidOperationException">EndXXX called twice.</exception>
    /// <exception cref="System.ArgumentException">This method was called with the wrong <see cref="System.IAsyncResult"/></exception>
    /// <exception cref="System.ArgumentNullException"><c>asyncResult</c> is null</exception>
    public static void EndReplaceLines(IAsyncResult asyncResult)
    {
      // This call blocks until completion and rethrows any recorded error.
      KRCEditAsyncResult.CheckEndCommand(KRCEditAsyncResult.Commands.ReplaceLines, asyncResult);
    }
    #endregion
    #region SelectLine
    /// <summary>
    /// Ends the asynchronous call to set the selected line of the edited file.
    /// </summary>
    /// <param name="asyncResult"><see cref="System.IAsyncResult"/> object returned by the <see cref="BeginSelectLine"/> method.</param>
    /// <exception cref="System.InvalidOperationException">EndXXX called twice.</exception>
    /// <exception cref="System.ArgumentException">This method was called with the wrong <see cref="System.IAsyncResult"/></exception>
    /// <exception cref="System.ArgumentNullException"><c>asyncResult</c> is null</exception>
    public static void EndSelectLine(IAsyncResult asyncResult)
    {
      // This call blocks until completion and rethrows any recorded error.
      KRCEditAsyncResult.CheckEndCommand(KRCEditAsyncResult.Commands.SelectLine, asyncResult);
    }
    #endregion

    #endregion


    #endregion

    #endregion
    /// <summary>
    /// This is the per-call result and the COM callback sink. Each On* method completes it, and the
    /// methods that return data store that data in Results in a fixed order.
    /// </summary>
    class KRCEditAsyncResult : AsyncResultBase, ICKCallbackEdit
    {
      /// <summary>
      /// The tag lets each End method reject a result that came from a different Begin method,
      /// since the Results layout differs by command.
      /// </summary>
      internal enum Commands
      {
        DeleteLines,
        GetLines,
        SelectLine,
        ReplaceLines,
        Open,
        Close,
        OpenCloseRedeclare,
        InsertLines,
        GetProperties,
        Redeclare
      }

      private readonly KRCEditAsyncResult.Commands command;

      public KRCEditAsyncResult( KRCEditAsyncResult.Commands command, AsyncCallback ac, object asyncState)
        : base(ac,asyncState)
      {
        this.command = command;
      }

      /// <summary>
      /// This is the shared guard for every End method. The checks are validation, then a one-time
      /// mark, then the wait, then the error rethrow.
      /// </summary>
      internal static void CheckEndCommand(KRCEditAsyncResult.Commands command, IAsyncResult asyncResult)
      {
        // The cast is done before the null test, but a null input still reaches the
        // ArgumentNullException branch first.
        KRCEditAsyncResult iar = asyncResult as KRCEditAsyncResult;
        if (asyncResult == null)
          throw new ArgumentNullException("asyncResult");
        if (iar == null)
          throw new ArgumentException("Wrong AsyncResult", "asyncResult");
        // A matching type with the wrong command would otherwise read a Results layout that does
        // not apply.
        if (iar.command != command)
          throw new ArgumentException("Wrong AsyncResult", "asyncResult");

        // The flag is set before the wait, so a second End call fails at once, even while the
        // first one is still blocked.
        if (iar.endXXXCalled)
          throw new InvalidOperationException("EndXXX called twice!");
        iar.endXXXCalled = true;

        // The wait is skipped when the job is already complete, which covers a callback that ran
        // before End was called.
        if (!((IAsyncResult)iar).IsCompleted)
          iar.waitHandle.WaitOne();

        // A failure recorded by the service is raised here on the calling thread, after
        // completion.
        iar.ThrowOnError();
      }

      public void OnClose(int nJobId)
      {
        this.SetCompleted();
      }

      public void OnDeleteLines(int nJobId)
      {
        this.SetCompleted();
      }

      /// <summary>
      /// The variant is stored as it arrives, and EndGetLines casts it.
      /// </summary>
      public void OnGetLines(int nJobId, object varLines)
      {
        this.SetCompleted(new object[] { varLines });
      }

      /// <summary>
      /// The order must stay line count, then code type, to match EndGetProperties.
      /// </summary>
      public void OnGetProperties(int nJobId, int nLines, EKCodeType eCodeType)
      {
        this.SetCompleted(new object[] { nLines, eCodeType });
      }

      public void OnInsertLines(int nJobId)
      {
        this.SetCompleted();
      }

      /// <summary>
      /// The handle is the only result, stored at index 0.
      /// </summary>
      public void OnOpen(int nJobId, int nHandle)
      {
        this.SetCompleted(new object[]{nHandle});
      }

      public void OnOpenCloseRedeclare(int nJobId)
      {
        this.SetCompleted();
      }

      public void OnRedeclare(int nJobId)
      {
        this.SetCompleted();
      }

      public void OnReplaceLines(int nJobId)
      {
        this.SetCompleted();
      }

      public void OnSelectLine(int nJobId)
      {
        this.SetCompleted();
      }

    }

  }
}
