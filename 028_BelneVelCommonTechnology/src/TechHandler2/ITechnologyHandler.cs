/*
 * Declares the contracts shared between the editor, a technology handler and its inline-form
 * providers: enums for edit actions, dialog symbols and buttons, touch-up and edit answers, and
 * interfaces for commands, configuration, messages, data access, variables, user rights,
 * inline-form providers and team and sync settings. Every enum here carries extra names that are
 * aliases of the same numbers, so code written against either naming compares equal. Two enums and
 * ITechHandler2 are COM-visible with fixed GUIDs, which ties their member order and numeric values
 * to callers outside .NET.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Controls;

using BelneVel.Common.Technology.Common.Injection;
using BelneVel.Common.Technology.Krl;
using BelneVel.Common.Technology.MovementBasics.Structures;
using BelneVel.Common.Technology.RoboTeam.TeamConfiguration;
using BelneVel.Common.Technology.TechHandler2.FileWork;

namespace BelneVel.Common.Technology.TechHandler2
{
   /// <summary>
   /// Members without an explicit value count on from the member just before them, aliases
   /// included, so Cut through ChangeParameter run 0 to 36, and inserting a member among them
   /// shifts every later number.
   /// </summary>
   public enum OpenActions
   {
      Cut,
      Delete,
      ExternalTouchUp,
      None,
      Migrate,
      CheckExternalInlineFormCanInsertCode,
      Paste,
      Change,
      New,
      Copy,
      BlockChange,
      ParentChanged,
      Convert,
      QuickNew,
      Edit,
      CalledByOpenAfterChange,
      TextEdit,
      ReplaceCurrentFold,
      Renew,
      OpenChangeStatement,
      Move,
      ModifyBlock,
      InsertComment,
      InlineFormDeclVarIni,
      InlineFormDeclVarChange,
      InlineFormChange,
      ChangeComment,
      Add,
      OpenNewStatement,
      NewLine,
      ModifyLine,
      ModifyInlineForm,
      InsertFold,
      InlineFormEditing,
      FromProgramEditor,
      DeclarationForm,
      ChangeParameter,
      // The names another version of the technology handler uses: the same actions, and new ones.
      CUT = Cut,
      COPY = Copy,
      OA_EDIT = Edit,
      Modify = ModifyInlineForm,
      ActionModify = ModifyInlineForm,
      EditBlock = ModifyBlock,
      BlockChangePaste = BlockChange,
      OpenCommand = OpenChangeStatement,
      InsertCommand = OpenNewStatement,
      Insert = New,
      PasteIlf = Paste,
      PasteInlineForm = Paste,
      pasteCommand = Paste,
      /// <summary>
      /// The explicit 100 matters: without it, OA_TOUCH_UP would take pasteCommand plus one, that
      /// is Paste (6) plus one, 7, and equal Change. The members after it run from 101
      /// (AddPasteBlockAfterInstruction) to 120 (ToolControl), clear of 0 to 36.
      /// </summary>
      OA_TOUCH_UP = 100,
      AddPasteBlockAfterInstruction,
      AddPasteBlockBeforeInstruction,
      DoApproachLoad,
      DoBlockBackward,
      DoBlockForward,
      EditInlineFormAttribute,
      Initialize,
      InsertUp,
      LineWasDeleted,
      OpenedByUser,
      PasteAfterCursor,
      ShowSelectedIlf,
      TechGroupChanged,
      TransformMovementCommand,
      Trigger,
      UserClipboardInsert,
      UserCreation,
      UserDoubleClick,
      UserKlebefunktion,
      ToolControl
   }

   /// <summary>
   /// The first seven symbols carry explicit numbers 0 to 6; the added symbols continue from 7 at
   /// Hand.
   /// </summary>
   public enum MessageBoxSymbols
   {
      None = 0,
      Information = 1,
      Question = 2,
      Warning = 3,
      Error = 4,
      Application = 5,
      Busy = 6,
      // The names another version of the technology handler uses: the same symbols, and new ones.
      NoSymbol = None,
      QuestionInformation = Question,
      Exclamation = Warning,
      Stop = Error,
      /// <summary>
      /// Hand needs its explicit 7: it follows Stop, which equals Error (4), so an implicit value
      /// would be 5 and collide with Application.
      /// </summary>
      Hand = 7,
      Asterisk = 8,
      Security = 9,
      Logo = 10,
      OK = 11,
      // The names the ILF technology manager (135) uses: the same symbols; CRITICAL is the hand (stop) symbol.
      NONE = None,
      INFORMATION = Information,
      QUESTION = Question,
      WARNING = Warning,
      ERROR = Error,
      CRITICAL = Hand,
      ASTERISK = Asterisk
   }

   /// <summary>
   /// Each single button owns one bit, and a set of buttons is their bitwise OR; for example
   /// YesNoCancel is 2 | 4 | 8 = 14. Test for one button with a bitwise AND, because HasFlag(None)
   /// is true for any value.
   /// </summary>
   [Flags]
   public enum MessageBoxButtons
   {
      None = 0x00,
      Ok = 0x01,
      Yes = 0x02,
      No = 0x04,
      Cancel = 0x08,
      YesNo = Yes | No,
      // The names another version of the technology handler uses: the same buttons, and new ones.
      OK = Ok,
      OKCancel = Ok | Cancel,
      OkCancel = OKCancel,
      YesNoCancel = Yes | No | Cancel,
      /// <summary>
      /// NoYes owns its own bit, 0x10, so it never equals YesNo (6). An implicit value here would
      /// have been YesNoCancel plus one, 15, which sets all four lower bits at once.
      /// </summary>
      NoYes = 0x10,
      YesInaxis = 0x20
   }

   /// <summary>
   /// The four base answers 0 to 3 are explicit, and the aliases map onto them. For example, No is
   /// CancelOperation (2), not DontChangeExistingPoint (0).
   /// </summary>
   public enum CheckTouchUpAnswer
   {
      DontChangeExistingPoint = 0,
      TouchUpPoint = 1,
      CancelOperation = 2,
      CopyCoordinatesOfOldPoint = 3,
      // The answers another version of the jogging checks gives: no touch-up, a touch-up, or the
      // existing point overwritten.
      No = CancelOperation,
      DoTouchUp = TouchUpPoint,
      /// <summary>
      /// Overwrite is a value of its own, 4, and does not equal OverwriteCurrentPoints, which is
      /// TouchUpPoint (1). An implicit value would have followed DoTouchUp and become 2, equal to
      /// CancelOperation.
      /// </summary>
      Overwrite = 4,
      // The answers of the ILF technology manager's jogging (135): cancel, keep the existing point, or touch up
      // (overwriting the point when it exists).
      CancelTouchUp = CancelOperation,
      NoOverwriteOfPoints = DontChangeExistingPoint,
      OverwriteCurrentPoints = TouchUpPoint
   }

   /// <summary>
   /// COM clients of this GUID bind to the members in their declared order, so inserting, removing
   /// or reordering members breaks clients built against the existing layout.
   /// </summary>
   [Guid("6A98BE27-E978-4C46-9AA4-39E51674CA46")]
   [ComVisible(true)]
   public interface ITechHandler2
   {
      #region Methods
      string CanChangeFold();
      bool CanCloseInlineForm();
      bool CanCodeBeInserted(string module);
      EditAnswers CanCopy(int fileNumber);
      EditAnswers CanDelete(string fold);
      /// <summary>
      /// CanComment and Comment take the same four arguments, so the check and the action can be
      /// called with one set of values.
      /// </summary>
      EditAnswers CanComment(bool commentFlag, bool isStart, bool isEnde, int lineNumber);
      bool CanOpenInlineForm(string providerName, string command, string variant);
      bool CanOpenLastInlineForm();
      EditAnswers CanPaste(string fold);
      void ChangeWidth(int width);
      void CloseInlineForm(bool accept);
      void Delete(string fold);
      void Comment(bool commentFlag, bool isStart, bool isEnde, int lineNumber);

      /// <summary>
      /// Windows are exchanged as IntPtr handles here, the parent going in and a handle coming out,
      /// where ITechnologyHandler.DisplayInlineForm returns a WPF Control. Position and width
      /// arrive as separate ints instead of an InlineFormParameters object.
      /// </summary>
      IntPtr DisplayInlineForm(string providerName, string command, string variant, IntPtr parentWindowHandle, int x, int y, int width, string path, int line, bool change);

      IntPtr GetInlineHwnd();

      string GetModuleName();
      string GetSoftKeyBarId();

      bool IsInlineFormOpen();

      bool IsProviderExisting(string providerName);
      bool IsProviderExistingForFoldAtLine(int lineNumber);
      bool IsProviderExistingForFold(string fold);

      void Paste(string fold);

      bool TouchUp();

      string BlockPaste(string fold);

      bool IsBlockPasteSupportedForProvider(string fold);
      /// <summary>
      /// COM has no overloads, so type library export gives this second CanDelete a decorated name
      /// such as CanDelete_2, and COM clients calling it by name must use that name.
      /// </summary>
      EditAnswers CanDelete(string fold, EditOperations operation);
      #endregion Methods
   }

   /// <summary>
   /// Unlike ITechHandler2, this interface is not COM-visible and hands inline forms out as WPF
   /// Control objects.
   /// </summary>
   public interface ITechnologyHandler
   {
      event EventHandler<InlineFormProviderChangedEventArgs> CurrentProviderChanged;
      event EventHandler<InlineFormEventArgs> UpdateInlineForm;

      InlineFormProviderBase CurrentProvider { get; }

      string CanChangeFold();

      /// <summary>
      /// The bool carries success and the out parameter the name; C# requires an implementation to
      /// assign providerName on every return path, failures included.
      /// </summary>
      bool TryGetProvider(out string providerName);

      bool CanCloseInlineForm();
      bool CanConvertInlineForm(string providerName, string command, string variant);
      bool CanOpenInlineForm(string providerNameOrg, string command, string variant, bool isConverter);
      bool CanOpenLastInlineForm();


      Control ChangeFold();
      void CloseInlineForm(bool accept);

      Control DisplayInlineForm(string providerName, string command, string variant, InlineFormParameters parameters, InlineFormOpenReasons openReason, bool change, bool convert, object[] paras);

      Control DisplayLastInlineForm();

      InlineFormParameters GetParameters();

      string GetProviderNameFromSelector(string selectorName);
      bool HasLastInlineFormData();

      bool IsProviderExisting(string name);


      bool IsProviderSelectorExisting(string candidate);
   }
   /// <summary>
   /// GetEnumerator is exposed without implementing IEnumerable, which is enough for foreach
   /// through C#'s pattern-based lookup but not for LINQ operators, which need
   /// IEnumerable&lt;Command&gt;.
   /// </summary>
   public interface ICommandProviderTechHandler2
   {
      #region Indexers

      Command this[string id]
      {
         get;
      }

      #endregion Indexers

      #region Methods

      /// <summary>
      /// The id given here is the key that the indexer and IsCommandExisting use to find the
      /// command again; the action receives its arguments as an object array.
      /// </summary>
      void AddCommand(string id, string resourceKey, Action<object[]> action);

      void AddCommandGroup(string id, string resourceKey, string menuName);
      IEnumerator<Command> GetEnumerator();


      bool IsCommandExisting(string id);

      #endregion Methods
   }
   /// <summary>
   /// Only the two-argument GetValue&lt;T&gt; takes a fallback value; the other reads get none, and
   /// SetValue accepts any object.
   /// </summary>
   public interface IConfigurationAccessTechHandler2
   {
      #region Methods

      T GetValue<T>(string name);

      T GetValue<T>(string name, T defaultValue);

      string GetValue(string key);

      void SetValue(string name, object value);

      #endregion Methods
   }
   public interface IInlineFormControl
   {
      #region Methods

      void ExecuteCommand(string commandName, params object[] parameters);

      string GetCurrentInlineFormProviderName();
      bool IsCommandAvailable(string commandName);

      #endregion Methods
   }
   /// <summary>
   /// The TouchUp overloads differ in the correction frames they pass: none, one base correction,
   /// or two base and two tool corrections. Each also takes the point name, base and tool indices,
   /// IpoMode and a global DAT path.
   /// </summary>
   public interface IJoggingTechHandler2
   {
      #region Methods

      bool CanTouchUp(string pointName);

      /// <summary>
      /// Callers compare the result against CheckTouchUpAnswer values, several of which are
      /// aliases; for example DoTouchUp and OverwriteCurrentPoints are both TouchUpPoint (1).
      /// </summary>
      CheckTouchUpAnswer CheckTouchUpAndWriteErrors(string pointName, bool overwritePointWithoutQuestion);

      void TouchUp(string pointName, int baseIndex, int toolIndex, IpoMode ipoMode, string globalDatPath);

      void TouchUp(string pointName, int baseIndex, int toolIndex, IpoMode ipoMode, string baseCorrection, string globalDatPath);

      void TouchUp(string pointName, int baseIndex, int toolIndex, IpoMode ipoMode, string baseCorrection1, string baseCorrection2,
                   string toolCorrection1, string toolCorrection2, string globalDatPath);

      void TouchUpUsingDefaultCorrectionFramesIfEnabled(string pointName, int baseIndex, int toolIndex, IpoMode ipoMode, string globalDatPath);

      #endregion Methods
   }
   /// <summary>
   /// Every message, message-box and log method except LogUserAction has a FromModule twin that
   /// takes a module name first. Messages and captions are named by keys, and the params arrays
   /// supply the values for the text.
   /// </summary>
   public interface IMessagesTechHandler2
   {
      #region Methods

      bool IsMessageSet(int messageNumber);
      void Log(string logKey, BelneVel.Common.ApplicationServices.Messaging.LogSeverity severity, params object[] parameter);

      void LogFromModule(string module, string logKey, BelneVel.Common.ApplicationServices.Messaging.LogSeverity severity, params object[] parameter);

      void LogUserAction(string logKey, BelneVel.Common.ApplicationServices.Messaging.LogSeverity severity, params object[] parameter);

      void ShowMessage(string messageKey, params object[] parameter);

      void ShowMessageBox(string messageKey);

      /// <summary>
      /// Buttons can be given in two ways. This overload takes an array of button resource keys and
      /// returns a string, while the next takes MessageBoxButtons flags and returns a
      /// MessageBoxButtons value.
      /// </summary>
      string ShowMessageBox(MessageBoxSymbols symbol, string captionKey, string[] buttonResourceKeys, string messageKey, params object[] messageParams);

      MessageBoxButtons ShowMessageBox(string captionKey, string messageKey, MessageBoxButtons buttons, MessageBoxSymbols symbol, params object[] messageParams);

      void ShowMessageBoxFromModule(string module, string messageKey);

      string ShowMessageBoxFromModule(string module, MessageBoxSymbols symbol, string captionKey, string[] buttonResourceKeys, string messageKey, params object[] messageParams);

      MessageBoxButtons ShowMessageBoxFromModule(string module, string captionKey, string messageKey, MessageBoxButtons buttons, MessageBoxSymbols symbol, params object[] messageParams);
      void ShowMessageFromModule(string module, string messageKey, params object[] parameter);

      #endregion Methods
   }

   /// <summary>
   /// Values are addressed by path strings. StartTransaction, EndTransaction and
   /// RollbackTransaction take no handle, so this interface cannot tell one transaction from
   /// another.
   /// </summary>
   public interface IDataAccessProvider
   {
      #region Methods

      void EndTransaction();

      object GetValue(string path);

      T GetValue<T>(string path);

      bool IsCurrentUserAllowedToRead(string path);

      bool IsCurrentUserAllowedToWrite(string path);

      bool IsValueExisting(string path);
      void RollbackTransaction();

      void SetValue(string path, object value);

      void StartTransaction();

      /// <summary>
      /// UnSubscribeForValueChange takes only the path, not the delegate, so this interface offers
      /// no way to remove one of several handlers registered for the same path.
      /// </summary>
      void SubscribeForValueChange(string path, Action<object, object> onChangedDelegate);

      void UnSubscribeForValueChange(string path);

      #endregion Methods
   }

   /// <summary>
   /// Exposes read-only access to pasted content: the DAT and SRC sources as TemporaryFileStore
   /// objects, the edited text, and the start and end lines of the edited SRC range.
   /// </summary>
   public interface IPasteBuffer
   {
      #region Properties

      TemporaryFileStore DatSource { get; }

      string EditedString { get; }

      int SrcEditEndLine { get; }

      int SrcEditStartLine { get; }

      TemporaryFileStore SrcSource { get; }

      #endregion Properties
   }

   /// <summary>
   /// AddSoftKeyBar takes command ids for buttons 2 to 6 and has no parameter for button 1.
   /// </summary>
   public interface ISoftKeyBarProviderTechHandler2
   {
      #region Indexers

      SoftKeyBar this[string id]
      {
         get;
      }

      #endregion Indexers

      #region Methods

      void AddSoftKeyBar(string id, string commandIdButton2, string commandIdButton3, string commandIdButton4, string commandIdButton5, string commandIdButton6);

      #endregion Methods
   }

   /// <summary>
   /// Dispose is declared directly instead of through IDisposable, so a using statement does not
   /// accept this interface type and callers must call Dispose themselves.
   /// </summary>
   public interface IUserAccessProviderTechHandler2
   {
      event EventHandler RightsChanged;

      bool HasRights(string accessRight);

      void Dispose();
   }

   /// <summary>
   /// The generic getters are constrained to reference types, so bool, int and double values have
   /// to come through the typed getters. Many getters also have a Local form, and several take an
   /// extra path argument ahead of the name.
   /// </summary>
   public interface IVariableProviderTechHandler2
   {
      #region Properties

      int NumberOfAnalogInputs { get; }
      int NumberOfAnalogOutputs { get; }
      int NumberOfCounters { get; }
      int NumberOfCyclicFlags { get; }
      int NumberOfFlags { get; }
      int NumberOfTimers { get; }

      #endregion Properties

      #region Methods

      PositionJointStructure GetAxisVariable(string name);
      bool GetBoolVariable(string name);
      bool GetBoolVariable(string path, string name);
      double GetDoubleVariable(string name);
      double GetDoubleVariable(string path, string name);
      int GetIntVariable(string name);
      int GetIntVariable(string path, string name);
      PositionJointStructure GetLocalAxisVariable(string name);
      bool GetLocalBoolVariable(string name);
      double GetLocalDoubleVariable(string name);
      int GetLocalIntVariable(string name);
      PositionCartesianStructure GetLocalPositionVariable(string name);
      T GetLocalVariable<T>(string name) where T : class;
      string GetPathOfVariable(string name);
      PositionCartesianStructure GetPositionVariable(string name);
      KrlVariableTypes GetTypeOfVariable(string name);
      KrlVariableTypes GetTypeOfVariable(string path, string name);
      T GetVariable<T>(string name) where T : class;
      T GetVariable<T>(string path, string name) where T : class;
      bool IsLocalVariableDeclared(string name);
      bool IsLocalVariableInitialized(string name);
      bool IsVariableDeclared(string name);
      bool IsVariableDeclared(string path, string name);
      bool IsVariableInitialized(string name);
      bool IsVariableInitialized(string path, string name);
      void SetLocalVariable(string name, object value);
      void SetVariable(string name, object value);
      void SetVariable(string path, string name, object value);

      #endregion Methods
   }

   /// <summary>
   /// COM-visible with a fixed GUID, so these numbers are part of the COM contract.
   /// </summary>
   [Guid("0A6080D6-2B38-40A4-9D76-97C3002C36D1")]
   [ComVisible(true)]
   public enum EditAnswers
   {
      HandledByProvider,
      DefaultHandling,
      NotAllowed,
      // The answers another version of the technology handler gives: the same, and new ones.
      NOT_ALLOWED = NotAllowed,
      AKTION_ABLEHNEN = NotAllowed,
      Default = DefaultHandling,
      /// <summary>
      /// Yes needs its explicit 3: it follows Default, which is DefaultHandling (1), so an implicit
      /// value would be 2 and equal NotAllowed. From here each implicit member counts on from the
      /// alias before it: No 4, OK 5, Cancel 6, Abort 7, up to MarkedLinesDeleted 13.
      /// </summary>
      Yes = 3,
      Answer_Yes = Yes,
      No,
      NO = No,
      OK,
      Cancel,
      Canceled = Cancel,
      Abort,
      Continue,
      NoContinue,
      Delete,
      GANZES_FOLD_KOPIEREN,
      GANZES_FOLD_LOESCHEN,
      MarkedLinesDeleted
   }

   [Guid("D395F401-C59A-45DA-9615-1138FA2C0EED")]
   [ComVisible(true)]
   public enum EditOperations
   {
      Delete,
      CutDelete,
      CutInsert,
      // The operations another version of the technology handler names: the same, and new ones.
      DELETE = Delete,
      Deletion = Delete,
      Cut = CutDelete,
      /// <summary>
      /// None needs its explicit 3: it follows Cut, which is CutDelete (1), so an implicit value
      /// would be 2 and equal CutInsert. Unknown, DeleteBlock and DeleteComplete then follow as 4,
      /// 5 and 6.
      /// </summary>
      None = 3,
      Unknown,
      DeleteBlock,
      DeleteComplete
   }

   public enum HandleChildChanged
   {
      HandledByMe,
      RelayToParent,
      None,
      // The results another version of the technology handler names: the same, and new ones.
      Handled = HandledByMe,
      NotHandled = RelayToParent,
      Unhandled = RelayToParent,
      NoHandling = None,
      /// <summary>
      /// The explicit 3 puts OK after HandledByMe (0), RelayToParent (1) and None (2). Succeeded
      /// aliases it, and Failed, Rejected and NoSaveChangesAndNoWrite follow as 4, 5 and 6;
      /// NotHandled and Unhandled are both RelayToParent.
      /// </summary>
      OK = 3,
      Succeeded = OK,
      Failed,
      Rejected,
      NoSaveChangesAndNoWrite
   }
   /// <summary>
   /// FoldParamsParsers and OldParamsParsers expose mutable Dictionary instances keyed by string,
   /// so callers can add or replace parsers in them directly. Provider names, selector names and
   /// migration provider names are looked up through separate methods.
   /// </summary>
   public interface IInlineFormProviderManager
   {
      Dictionary<string, ParameterParser.IParamsParser> FoldParamsParsers { get; }
      Dictionary<string, ParameterParser.IParamsParser> OldParamsParsers { get; }

      string GetMigrationProviderName(string providerName);

      InlineFormProviderBase GetProvider(string providerName);
      InlineFormProviderSelectorBase GetProviderSelector(string selectorName);
      bool HasAnyMigrationProvider();

      bool IsMigrationProviderExisting(string providerName);
      bool IsProviderExisting(string providerName);

      bool IsProviderSelectorExisting(string selectorName);

      void SetInlineFormProviderWasUsed(string providerName, string providerCommand, string providerVariant);

      bool WasInlineFormProviderUsed(string providerName, string providerCommand, string providerVariant);
   }
}

namespace BelneVel.Common.Technology.RoboTeam.Interfaces
{
   /// <summary>
   /// Interface for access for each TechHandler
   /// </summary>
   public interface IModelFacade
   {
      #region Properties


      RoboTeam.InlineFormGeneration.IIlfElementRepository IlfElementRepository { get; }
      /// <summary>
      /// Get or sets the injection manager
      /// </summary>
      IInjectionManager InjectionManager { get; set; }

      #endregion Properties

      #region Methods

      /// <summary>
      /// Returns a solution related ICommandFactory
      /// </summary>
      /// <param name="injectionParameters">References to necessary interfaces</param>
      /// <returns>Command factory</returns>
      AbstractionLayer.Interfaces.ICommandFactory GetCommandFactory(InjectionParameters injectionParameters);

      /// <summary>
      /// Returns a solution related IElementStateProvider
      /// </summary>
      /// <param name="inlineForm">InlineForm reference</param>
      /// <returns>Element state provider</returns>
      AbstractionLayer.IlfAbstractionLayer.Interfaces.IElementStateProvider GetElementStateProvider(AbstractionLayer.IlfAbstractionLayer.Interfaces.IInlineForm inlineForm);
      /// <summary>
      /// Returns a solution related IIlfInformationFacade
      /// </summary>
      /// <param name="injectionParameters">References to necessary interfaces</param>
      /// <returns>inline form information facade</returns>
      AbstractionLayer.Interfaces.IIlfInformationFacade GetIlfInfoProvider(InjectionParameters injectionParameters);
      /// <summary>
      /// Returns a solution related IInlineForm
      /// </summary>
      /// <param name="injectionParameters">References to necessary interfaces</param>      
      /// <returns>InlineFormGenerator</returns>
      AbstractionLayer.IlfAbstractionLayer.Interfaces.IInlineForm GetInlineFormGenerator(InjectionParameters injectionParameters);

      /// <summary>
      /// Returns a solution related IMessageHandler
      /// </summary>
      /// <param name="injectionParameters">References to necessary interfaces</param>
      /// <returns>Message handler</returns>
      AbstractionLayer.IlfAbstractionLayer.Interfaces.IMessageHandler GetMessageHandler(InjectionParameters injectionParameters);


      /// <summary>
      /// Returns a solution related ISoftKeyBarManager
      /// </summary>
      /// <param name="injectionParameters">References to necessary interfaces</param>
      /// <returns>Soft key bar manager</returns>
      AbstractionLayer.Interfaces.ISoftKeyBarManager GetSoftkeyBarManager(InjectionParameters injectionParameters);

      /// <summary>
      /// Like the other factory methods here, the sync UI updater and the sync manager are obtained
      /// by passing InjectionParameters.
      /// </summary>
      RoboTeam.InlineFormGeneration.ISyncUiUpdater GetSyncUIUpdater(InjectionParameters injectionParameters);

      ISyncSettingManager GetSyncManager(InjectionParameters injectionParameters);

      /// <summary>
      /// Returns a solution related IUserAccess
      /// </summary>
      /// <param name="injectionParameters">References to necessary interfaces</param>
      /// <returns>User access</returns>
      AbstractionLayer.IlfAbstractionLayer.Interfaces.IUserAccess GetUserAccess(InjectionParameters injectionParameters);

      /// <summary>
      /// Returns the service provider
      /// </summary>
      System.IServiceProvider GetServiceProvider(InjectionParameters injectionParameters);
      #endregion Methods
   }

   /// <summary>
   /// BackupSyncSetting, CommitSyncSetting and RollbackSyncSetting take no arguments, so any
   /// setting they save or restore is state held by the manager itself.
   /// </summary>
   public interface ISyncSettingManager
    {
        SyncSetting ActualSyncSetting { get; }
        void BackupSyncSetting();
        void CommitSyncSetting();
        void DisableSynchronization();
        void ResetSynchronization(string robot);
        void RollbackSyncSetting();
        void SynchronizeRobot(string robot);
        void SynchronizeTeam(string syncList);

        /// <summary>
        /// Checks if the actual sync settings were changed
        /// </summary>
        bool SyncSettingChanged { get; }

        /// <summary>
        /// Checks if actual sync setting does not contain sync data
        /// </summary>
        bool SyncRemoved { get; }
    }

   public interface ITeamConfigReader
    {
        ITeamSetting ReadConfiguration();
    }

    /// <summary>
    /// TeamCount and TeamMembers both have setters, so nothing in this interface keeps TeamCount
    /// equal to TeamMembers.Count, and code reading one should not assume the other was updated
    /// with it.
    /// </summary>
    public interface ITeamSetting
    {
        bool IsActive { get; set; }
        TeamMember LocalRobot { get; set; }
        int TeamCount { get; set; }
        List<TeamMember> TeamMembers { get; set; }
        TeamMember GetTeamMemberByName(string robotName);
        bool IsTeamMember(string robotName);
        TeamMember GetPartnerOfTwoMemberTeam();
    }
}
