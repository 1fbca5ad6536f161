/*
 * Adapts an application reached through the SYRITIALib interop interfaces to the signal connection
 * framework. It shows that application's variables as a signal tree, creates, edits and deletes
 * them, and opens, closes and quits its projects. On startup it fetches the application object and
 * the required services, advises itself as observer of project, structure and variable events, and
 * builds a SignalProvider that does the tree and variable work. Observer callbacks do not touch
 * the tree; they post numbered messages to the message queue worker under the key "MP", and
 * MessageQueue later applies them and raises ContentsChanged or SignalsChanged. A null
 * mpApplication is the shared "not available" state that the signal operations test, and
 * unexpected COM failures in startup, deletion and project handling set it. Deletions and edits
 * set a suspend flag and a delete counter so that the burst of callbacks they cause ends in one
 * SignalsChanged notification.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

using Syritia.Components;
using Syritia.MessageQueue;
using Syritia.SignalConnection;
using Syritia.SignalConnection.Adapter.MP.Properties;

namespace Syritia.SignalConnection.Adapter.MP
{
   /// <summary>
   /// Registers itself with the application's observer interfaces and, after startup, as
   /// IMPAdapterService in the service container; Initialize must run before StartupCompleted
   /// fires, because that event does the actual setup.
   /// </summary>
   public class MPSignalAdapter : SyritiaComponent, ISignalProvider, IConnectionAssistant, IProjectManagement, SYRITIALib.ISyritiaProjectObserver, SYRITIALib.ISyritiaVariableObserver, SYRITIALib.ISyritiaProjectStructureObserver, IServiceProvider, Syritia.MessageQueue.IMessageListener, IMPAdapterService
   {
      /// <summary>
      /// Fixed value returned by SystemName and passed to the SignalProvider constructor.
      /// </summary>
      private const string signalProviderSystemName = "Syritia.SignalConnection.Adapter.MP.MPSignalAdapter";
      /// <summary>
      /// Help link attached to fatal messages; each fatal message in this class comes right after
      /// mpApplication is set to null.
      /// </summary>
      private const string fatalErrorMessageLogLink = "SyritiaMsgHelp://SignalConnection#0006";
      /// <summary>
      /// Help link for warning messages, which are logged for COM errors after which the adapter
      /// keeps using the application.
      /// </summary>
      private const string warningMessageLogLink = "SyritiaMsgHelp://SignalConnection#0007";
      private string displayName = Resources.SignalProviderDisplayName;
      /// <summary>
      /// Created lazily as an empty list by GetCustomColumns and never filled in this class, so no
      /// custom columns are offered.
      /// </summary>
      private IList<ConnectionControlColumn> connectionControlColumns;
      /// <summary>
      /// Null means the application is unavailable; it is set only in
      /// ComponentFramework_StartupCompleted and cleared after unrecoverable COM errors, and most
      /// signal operations test it before doing anything.
      /// </summary>
      private SYRITIALib.Application mpApplication;
      /// <summary>
      /// Does the tree and variable work; built after the observers are advised and set to null in
      /// Dispose, which is why MessageQueue tests this field rather than mpApplication.
      /// </summary>
      private SignalProvider signalProvider;
      /// <summary>
      /// The three cookies hold the values returned by the Advise calls; zero means not advised,
      /// and UnregisterObserver resets each one to zero after unadvising it.
      /// </summary>
      private int projectObserverCookie = 0;
      private int projectStructureObserverCookie = 0;
      private int variableObserverCookie = 0;
      /// <summary>
      /// Receives the numbered messages posted by the observer callbacks and hands them back
      /// through MessageQueue; it is mandatory, and startup throws without it.
      /// </summary>
      private IMessageQueueWorker messageQueueWorker;
      private ISignalConnectionService signalConnectionService;
      /// <summary>
      /// While true, structure AfterChange callbacks post no tree rebuild; DeleteSignals and
      /// EditSignals set it, and the timer tick or their early exits clear it.
      /// </summary>
      private bool suspendMPAfterChangeMessages = false;
      /// <summary>
      /// One-shot timer that clears suspendMPAfterChangeMessages ten seconds after a delete or
      /// edit.
      /// </summary>
      private System.Threading.Timer timerSuspendMPMessages;
      /// <summary>
      /// Number of signals from the current DeleteSignals call whose delete notifications are still
      /// expected; AfterDelete and MessageQueue count it down, and reaching zero posts message 4.
      /// </summary>
      private int vcDeleteCount = 0;
      /// <summary>
      /// Created on the first request for IAddressService and disposed together with the adapter.
      /// </summary>
      private MPAdressGenerator serviceMPAddressGenerator;
      /// <summary>
      /// Maps a variable name to its parent's logical name between BeforeDelete and AfterDelete,
      /// because the name is read while the variable still has its parent; cleared when a project
      /// opens.
      /// </summary>
      Dictionary<string, string> vcDeleteDictionary = new Dictionary<string, string>();

      #region SyritiaComponent members

      /// <summary>
      /// Only hooks StartupCompleted; services are fetched and observers advised there, not here.
      /// </summary>
      public override void Initialize()
      {
         this.ComponentFramework.StartupCompleted += new EventHandler(ComponentFramework_StartupCompleted);
      }

      /// <summary>
      /// Advises this object for project events, for structural changes of the six listed object
      /// types, and for variable changes in five of those types, leaving out hardware. The cookies
      /// are kept for UnregisterObserver. A COMException in any Advise call makes the application
      /// unavailable and logs a fatal message, so signalConnectionService must already be set.
      /// </summary>
      private void registerObserver()
      {
         if (this.mpApplication != null)
         {
            try
            {
               Tracing.SyritiaSignalConnectionMPImpl.TraceInformation("Advising project observer");
               this.projectObserverCookie = this.mpApplication.AdviseProjectObserver(this);

               Tracing.SyritiaSignalConnectionMPImpl.TraceInformation("Advising project structure observer");
               object[] loObserptedObjektTypes = { SYRITIALib.SyritiaObjectType.SYRITIA_OBJ_TYPE_PU, SYRITIALib.SyritiaObjectType.SYRITIA_OBJ_TYPE_CFG, SYRITIALib.SyritiaObjectType.SYRITIA_OBJ_TYPE_RES, SYRITIALib.SyritiaObjectType.SYRITIA_OBJ_TYPE_TSK, SYRITIALib.SyritiaObjectType.SYRITIA_OBJ_TYPE_HW, SYRITIALib.SyritiaObjectType.SYRITIA_OBJ_TYPE_VG };
               this.projectStructureObserverCookie = this.mpApplication.AdviseProjectStructureObserver(this, ref loObserptedObjektTypes);

               Tracing.SyritiaSignalConnectionMPImpl.TraceInformation("Advising variable observer");
               // Bitwise OR of the three change bits, so one advise covers address, data type and
               // comment changes.
               const int allChanges = (int)(
                  SYRITIALib.SyritiaVariableObserverChangeBits.SYRITIA_OBSERVE_CHANGE_ADDRESS |
                  SYRITIALib.SyritiaVariableObserverChangeBits.SYRITIA_OBSERVE_CHANGE_DTYPE |
                  SYRITIALib.SyritiaVariableObserverChangeBits.SYRITIA_OBSERVE_CHANGE_COMMENT);
               object[] loObserptedObjektTypes2 = { SYRITIALib.SyritiaObjectType.SYRITIA_OBJ_TYPE_PU, SYRITIALib.SyritiaObjectType.SYRITIA_OBJ_TYPE_CFG, SYRITIALib.SyritiaObjectType.SYRITIA_OBJ_TYPE_RES, SYRITIALib.SyritiaObjectType.SYRITIA_OBJ_TYPE_TSK, SYRITIALib.SyritiaObjectType.SYRITIA_OBJ_TYPE_VG };
               this.variableObserverCookie = this.mpApplication.AdviseVariableObserver(this, allChanges, ref loObserptedObjektTypes2);
            }
            catch (COMException e)
            {
               int lnErrNum = e.ErrorCode;
               // Marks the application as unavailable; later calls then return empty results or
               // report the application as not available.
               this.mpApplication = null;
               this.signalConnectionService.MessageLog.LocalizableMessage("MPFatalError@SignalConnectionResources", null, null, new Uri(fatalErrorMessageLogLink), MessageSeverity.Fatal);
               this.signalConnectionService.MessageLogs.Show("General");
            }
         }
      }

      /// <summary>
      /// Unadvises only the observers whose cookie is nonzero and resets each cookie. COM failures
      /// are swallowed so that Dispose can go on.
      /// </summary>
      private void UnregisterObserver()
      {
         if (this.mpApplication != null)
         {
            try
            {
               if (this.projectObserverCookie != 0)
               {
                  Tracing.SyritiaSignalConnectionMPImpl.TraceInformation("Unadvising project observer");
                  this.mpApplication.UnadviseProjectObserver(this.projectObserverCookie);
                  this.projectObserverCookie = 0;
               }

               if (this.projectStructureObserverCookie != 0)
               {
                  Tracing.SyritiaSignalConnectionMPImpl.TraceInformation("Unadvising project structure observer");
                  this.mpApplication.UnadviseProjectStructureObserver(this.projectStructureObserverCookie);
                  this.projectStructureObserverCookie = 0;
               }

               if (this.variableObserverCookie != 0)
               {
                  Tracing.SyritiaSignalConnectionMPImpl.TraceInformation("Unadvising variable observer");
                  this.mpApplication.UnadviseVariableObserver(this.variableObserverCookie);
                  this.variableObserverCookie = 0;
               }
            }
            catch (COMException)
            {
            }
         }
      }

      /// <summary>
      /// Fetches the application object; a ServiceNotFoundException is swallowed and leaves it
      /// null. When an application is present, the message queue worker and the signal connection
      /// service are mandatory, and a missing one clears the application and throws. After that the
      /// observers are advised and the SignalProvider is built. In every case that does not throw,
      /// the adapter then registers itself as IMPAdapterService.
      /// </summary>
      private void ComponentFramework_StartupCompleted(object sender, EventArgs e)
      {
         Tracing.SyritiaSignalConnectionMPImpl.TraceInformation("Starting resp. binding to MP instance");

         // Service 'SYRITIALib.Application' aus ComponentFramework holen
         try
         {
            this.mpApplication = (SYRITIALib.Application)this.GetService(typeof(SYRITIALib.Application));
         }
         catch (ServiceNotFoundException)
         {
         }
         
         if (this.mpApplication != null)
         {
            // MessageQueueWorker vom ComponentFramework holen
            this.messageQueueWorker = (IMessageQueueWorker)this.GetService(typeof(IMessageQueueWorker));
            if (this.messageQueueWorker == null)
            {
               // MessageQueueWorker ist Pflichtvorraussetzung
               this.mpApplication = null;
               throw new ServiceNotFoundException(string.Format(CultureInfo.InvariantCulture,
                  "The service '{0}' was not found.", typeof(IMessageQueueWorker).FullName));
            }

            this.signalConnectionService = (ISignalConnectionService)this.GetService(typeof(ISignalConnectionService));
            if (this.signalConnectionService == null)
            {
               // Service 'ISignalConnectionService' ist Pflichtvorraussetzung
               this.mpApplication = null;
               throw new ServiceNotFoundException(string.Format(CultureInfo.InvariantCulture,
                  "The service '{0}' was not found.", typeof(ISignalConnectionService).FullName));
            }

            // Observers are registered after signalConnectionService is fetched. A COMException
            // in registerObserver reads this.signalConnectionService to log the error.
            registerObserver();

            this.signalProvider = new SignalProvider(SystemName, this.mpApplication, this.signalConnectionService);
         }
         else
         {
            // Without an application no observers are advised and no provider is built, so every
            // signal operation reports the application as unavailable.
            Tracing.SyritiaSignalConnectionMPImpl.TraceEvent(TraceEventType.Error, 0,
               "Cannot access MP Application object.");
         }
      
         // Reached in both branches, so IMPAdapterService is registered even without an
         // application; the false argument keeps it out of parent containers.
         IServiceContainer serviceContainer = (IServiceContainer)this.GetService(typeof(IServiceContainer));
         serviceContainer.AddService(typeof(IMPAdapterService), this, false);
      }

      /// <summary>
      /// Unadvises the observers before dropping the SignalProvider, then disposes the suspend
      /// timer and the address generator if they were created.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         if (disposing)
         {
            UnregisterObserver();

            this.signalProvider = null;

            if (this.timerSuspendMPMessages != null)
            {
               this.timerSuspendMPMessages.Dispose();
            }

            if (this.serviceMPAddressGenerator != null)
            {
               this.serviceMPAddressGenerator.Dispose();
            }
         }

         base.Dispose(disposing);
      }
      #endregion

      #region ISignalProvider

      /// <inheritdoc/>
      public string DisplayName
      {
         get { return this.displayName; }
         set { this.displayName = value; }
      }

      /// <inheritdoc/>
      public string SystemName
      {
         get { return MPSignalAdapter.signalProviderSystemName; }
      }

      /// <inheritdoc/>
      public ProviderType ProviderType
      {
         get { return ProviderType.GeneratingProgram; }
      }

      /// <inheritdoc/>
      public IEnumerable<ITreeItem> TreeItems
      {
         // Returns a read-only wrapper over the provider's items, or an empty one while the
         // application is unavailable.
         get
         {
            if (this.mpApplication != null)
            {
               return new ReadOnlyCollection<ITreeItem>(this.signalProvider.TreeItems);
            }

            return new ReadOnlyCollection<ITreeItem>(new List<ITreeItem>(0));
         }
      }

      /// <inheritdoc/>
      public IEnumerable<ConnectionControlColumn> GetCustomColumns(ITreeItem item)
      {
         // The item is ignored, and the same empty list is returned every time.
         if (this.connectionControlColumns == null)
         {
            this.connectionControlColumns = new List<ConnectionControlColumn>(0);
         }

         return new ReadOnlyCollection<ConnectionControlColumn>(this.connectionControlColumns);
      }

      /// <inheritdoc/>
      public string GetCustomColumnText(string columnName, IIOSignal signal)
      {
         if (signal == null)
         {
            throw new ArgumentNullException("signal");
         }

         // Handles three known column names: Address appends a fixed suffix to the signal name,
         // Test reverses the name, and Invisible returns a constant. Any other name throws
         // ArgumentException.
         if (columnName == "Address")
         {
            return "" + signal.Name + "123";
         }
         else if (columnName == "Test")
         {
            String ergebnis = "";
            String eingabe = signal.Name;
            // Prepending each character builds the reversed name: "AB1" becomes "A", then "BA",
            // then "1BA".
            for (int intRunner = 0; intRunner < eingabe.Length; intRunner++)
               ergebnis = eingabe[intRunner] + ergebnis;
            return ergebnis;
         }
         else if (columnName == "Invisible")
         {
            return "Invisible";
         }
         else
         {
            throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, "The ColumnName '{0}' is unknown.", columnName), "columnName");
         }
      }

      /// <inheritdoc/>
      public int CompareCustomColumn(string columnName, IIOSignal signal1, IIOSignal signal2)
      {
         // Accepts the same three names as GetCustomColumnText and orders two signals by the texts
         // it returns; unknown names throw before any text is built.
         if ((columnName == "Address") ||
             (columnName == "Test") ||
             (columnName == "Invisible"))
         {
            String signal1Text = GetCustomColumnText(columnName, signal1);
            String signal2Text = GetCustomColumnText(columnName, signal2);
            return StringLogicalComparer.Compare(signal1Text, signal2Text);
         }
         else
         {
            throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, "The ColumnName '{0}' is unknown.", columnName), "columnName");
         }
      }

      /// <inheritdoc/>
      public IList<IIOSignal> GetIOSignals(ITreeItem item)
      {
         // A tree item without a logical name in its Tag yields an empty list and no provider
         // lookup.
         if (this.mpApplication != null)
         {
            string logName = GetVariablesLogicalName(item);
            if (string.IsNullOrEmpty(logName))
            {
               return new ReadOnlyCollection<IIOSignal>(new List<IIOSignal>(0));
            }
            return new ReadOnlyCollection<IIOSignal>(this.signalProvider.GetIOSignals(logName));
         }

         return new ReadOnlyCollection<IIOSignal>(new List<IIOSignal>(0));
      }

      /// <inheritdoc/>
      public IIOSignal GetIOSignal(string fullName)
      {
         if (this.mpApplication != null)
         {
            // Returns null while the application is unavailable.
            return this.signalProvider.GetIOSignal(fullName);
         }

         return null;
      }

      /// <inheritdoc/>
      public ITreeItem GetTreeItem(IIOSignal signal)
      {
         if (signal == null)
         {
            throw new ArgumentNullException("signal");
         }

         if (this.mpApplication != null)
         {
            return this.signalProvider.GetTreeItem(signal);
         }

         return null;
      }

      /// <inheritdoc/>
      public bool CanCreateSignals
      {
         get { return (this.mpApplication != null ? true : false); }
      }

      /// <inheritdoc/>
      public bool CanCreateTreeItemSignals(ITreeItem treeItem)
      {
         if (treeItem == null)
         {
            throw new ArgumentNullException("treeItem");
         }

         // Signals can be created under a tree item only when the application is available and the
         // item carries a non-empty logical name in its Tag.
         if (this.mpApplication != null)
         {
            string logName = GetVariablesLogicalName(treeItem);
            if (!string.IsNullOrEmpty(logName))
            {
               return true;
            }
         }

         return false;
      }

      /// <inheritdoc/>
      public IList<IIOSignal> CreateSignals(ReadOnlyCollection<IIOSignal> originSignals, ITreeItem destination, StringCollection errorMessages)
      {
         // All arguments are validated before the application is checked, so bad arguments throw
         // even when it is unavailable.
         if (originSignals == null)
         {
            throw new ArgumentNullException("originSignals");
         }

         if (originSignals.Count == 0)
         {
            throw new ArgumentOutOfRangeException("originSignals", "The list of origin signals is empty.");
         }

         if (destination == null)
         {
            throw new ArgumentNullException("destination");
         }

         if (errorMessages == null)
         {
            throw new ArgumentNullException("errorMessages");
         }

         if (this.mpApplication != null)
         {
            // The destination's Tag must hold the logical name of its variables node; without it
            // an error message is added and nothing is created.
            string logName = GetVariablesLogicalName(destination);
            if (string.IsNullOrEmpty(logName))
            {
               errorMessages.Add(Resources.MPTreeNodeVariablesError);
               return new ReadOnlyCollection<IIOSignal>(new List<IIOSignal>(0));
            }

            // Checken, ob der privileged-Bit bei Ressouce gesetzt ist. (privileged = ReadOnly)
            string strNewLogName;
            SYRITIALib.SyritiaObjectType SyritiaObjectType = SYRITIALib.SyritiaObjectType.SYRITIA_OBJ_TYPE_RES;
            // The lazy pattern matches from the first slash up to and including the fourth one, so
            // a name like /a/b/c/d/e yields /a/b/c/, which is looked up as a resource. The
            // three-slash match below yields /a/b/ and is looked up as a configuration. A name
            // with too few slashes yields an empty string.
            strNewLogName = Regex.Match(logName, "((/).*?){4}").Value;
            // The as cast gives null when the lookup returns no resource, and then the read-only
            // check is skipped.
            SYRITIALib.Resource CurrentResource = this.mpApplication.ActiveProject.GetObjectByLogicalName(strNewLogName, ref SyritiaObjectType) as SYRITIALib.Resource;
            if (CurrentResource != null)
            {
               if (CurrentResource.ReadOnly)
               {
                  errorMessages.Add(string.Format(CultureInfo.CurrentUICulture, Resources.VariablesNodeProtected, destination.DisplayName));
                  return new ReadOnlyCollection<IIOSignal>(new List<IIOSignal>(0));
               }
            }
            // Checken, ob der privileged-Bit bei Konfiguration gesetzt ist. (privileged = ReadOnly)
            SyritiaObjectType = SYRITIALib.SyritiaObjectType.SYRITIA_OBJ_TYPE_CFG;
            strNewLogName = Regex.Match(logName, "((/).*?){3}").Value;
            SYRITIALib.Configuration CurrentConfiguration = this.mpApplication.ActiveProject.GetObjectByLogicalName(strNewLogName, ref SyritiaObjectType) as SYRITIALib.Configuration;
            if (CurrentConfiguration != null)
            {
               if (CurrentConfiguration.ReadOnly)
               {
                  errorMessages.Add(string.Format(CultureInfo.CurrentUICulture, Resources.VariablesNodeProtected, destination.DisplayName));
                  return new ReadOnlyCollection<IIOSignal>(new List<IIOSignal>(0));
               }
            }
            // Only the first origin signal's data type and the number of origin signals are passed
            // on. Five origin signals therefore ask for five signals of the first one's type under
            // the destination's logical name.
            return new ReadOnlyCollection<IIOSignal>(this.signalProvider.CreateSignals(originSignals[0].DataType, originSignals.Count, logName, errorMessages));
         }
         else
         {
            errorMessages.Add(Resources.MPNotAvailable);
            return new ReadOnlyCollection<IIOSignal>(new List<IIOSignal>(0));
         }
      }

      /// <inheritdoc/>
      public bool CanDeleteSignals(ReadOnlyCollection<IIOSignal> signals)
      {
         // Returns true only when every signal passes. Each signal must be an IOSignal, otherwise
         // ArgumentException is thrown, and must resolve to a variables node. Neither its
         // resource, its configuration nor a POU or variable group parent may be read-only. The
         // first failing signal ends the loop with false, and an empty collection gives true while
         // the application is available.
         if (signals == null)
         {
            throw new ArgumentNullException("signals");
         }

         if (this.mpApplication == null)
         {
            return false;
         }

         foreach (IIOSignal sig in signals)
         {
            if (!(sig is IOSignal))
            {
               throw new ArgumentException("One of the signals is not a MULTIPROG signal!", "signals");
            }

            // The logical name of the variables node comes from the signal's full name; an empty
            // result means the signal cannot be placed.
            string logName = SignalProvider.GetVariablesLogicalName(sig.FullName);
            if (string.IsNullOrEmpty(logName))
            {
               return false;
            }

            SYRITIALib.Variables variables = this.signalProvider.GetVariables(logName);
            if (variables == null)
            {
               return false;
            }

            // Wenn eines der übergeordneten Objekte privileged (ReadOnly) ist, können keine Variablen gelöscht werden
            string strNewLogName;
            SYRITIALib.SyritiaObjectType SyritiaObjectType = SYRITIALib.SyritiaObjectType.SYRITIA_OBJ_TYPE_RES;
            // Checken, ob der privileged-Bit bei Ressouce gesetzt ist. (privileged = ReadOnly)
            strNewLogName = Regex.Match(variables.LogicalName, "((/).*?){4}").Value;
            SYRITIALib.Resource CurrentResource = this.mpApplication.ActiveProject.GetObjectByLogicalName(strNewLogName, ref SyritiaObjectType) as SYRITIALib.Resource;
            if (CurrentResource != null)
            {
               if (CurrentResource.ReadOnly)
               {
                  return false;
               }
            }
            // Checken, ob der privileged-Bit bei Konfiguration gesetzt ist. (privileged = ReadOnly)
            SyritiaObjectType = SYRITIALib.SyritiaObjectType.SYRITIA_OBJ_TYPE_CFG;
            strNewLogName = Regex.Match(variables.LogicalName, "((/).*?){3}").Value;
            SYRITIALib.Configuration CurrentConfiguration = this.mpApplication.ActiveProject.GetObjectByLogicalName(strNewLogName, ref SyritiaObjectType) as SYRITIALib.Configuration;
            if (CurrentConfiguration != null)
            {
               if (CurrentConfiguration.ReadOnly)
               {
                  return false;
               }
            }
            // Only POU and variable group parents are checked here; a parent of any other type
            // passes.
            if (variables.Parent as SYRITIALib.Pou != null)
            {
               if ((variables.Parent as SYRITIALib.Pou).ReadOnly)
               {
                  return false;
               }
            }
            if (variables.Parent as SYRITIALib.VariableGroup != null)
            {
               if ((variables.Parent as SYRITIALib.VariableGroup).ReadOnly)
               {
                  return false;
               }
            }
         }
         return true;
      }

      /// <inheritdoc/>
      public bool DeleteSignals(ReadOnlyCollection<IIOSignal> signals, StringCollection errorMessages)
      {
         if (signals == null)
         {
            throw new ArgumentNullException("signals");
         }

         if (errorMessages == null)
         {
            throw new ArgumentNullException("errorMessages");
         }

         if (this.mpApplication == null)
         {
            errorMessages.Add(Resources.MPNotAvailable);
            return false;
         }
         // result stays true only if every signal was deleted. A read-only resource or the one
         // listed COM error adds a message and moves on to the next signal. A missing variable or
         // any other COM error stops at once.
         bool result = true;
         // Both are set before the first delete so that the callbacks caused by the deletions are
         // already filtered. The counter expects one delete notification per signal; three signals
         // give 3.
         this.suspendMPAfterChangeMessages = true;
         this.vcDeleteCount = signals.Count;
         foreach (IIOSignal sig in signals)
         {
            if (!(sig is IOSignal))
            {
               throw new ArgumentException("One of the signals is not a MULTIPROG signal!", "signals");
            }

            SYRITIALib.Variable var = this.signalProvider.GetVariable(sig.FullName);
            if (var == null)
            {
               errorMessages.Add(string.Format(CultureInfo.CurrentUICulture, Resources.VariableNotFound, sig.FullName));
               // Every return before the timer resets the counter and the flag, because no timer
               // is started on those paths.
               this.vcDeleteCount = 0;
               this.suspendMPAfterChangeMessages = false;
               return false;
            }
            try
            {
               // Resp. Variablen können geschützt sein (privileged = ReadOnly), daher prüfen, um Absturz zu vermeiden
               SYRITIALib.Resource resource = var.Parent != null ? var.Parent.Parent as SYRITIALib.Resource : null;
               SYRITIALib.Task task = var.Parent as SYRITIALib.Task;
               if (task != null)
                  resource = (task.Parent as SYRITIALib.Tasks).Parent;
               if (resource != null)
               {
                  if (resource.ReadOnly)
                  {
                     errorMessages.Add(string.Format(CultureInfo.CurrentUICulture, Resources.VariablesNodeProtected, sig.FullName));
                     result = false;
                     continue;
                  }
               }
               var.Delete();
            }
            catch (COMException ComException)
            {
               this.vcDeleteCount = 0;
               this.suspendMPAfterChangeMessages = false;
               Tracing.SyritiaSignalConnectionMPImpl.TraceEvent(TraceEventType.Error, 0, ComException.Message);
               // Counter and flag are reset before the code is checked, so even on the continue
               // path the remaining deletions of this call are no longer counted. Only this one
               // code is treated as a per-signal failure; any other COM error makes the
               // application unavailable.
               if (ComException.ErrorCode == -2147205111)
               {
                  errorMessages.Add(string.Format(CultureInfo.CurrentUICulture, Resources.VariableCouldNotBeDeleted, sig.FullName));
                  result = false;
                  continue;
               }
               else
               {
               this.mpApplication = null;
               this.signalConnectionService.MessageLog.LocalizableMessage("MPFatalError@SignalConnectionResources", null, null, new Uri(fatalErrorMessageLogLink), MessageSeverity.Fatal);
               this.signalConnectionService.MessageLogs.Show("General");
               return false;
            }
            }
            // A variable still found after Delete counts as not deleted, and this also turns off
            // delete counting for the rest of the call.
            var = this.signalProvider.GetVariable(sig.FullName);
            if (var != null)  // Variable existiert nicht, wenn gelöscht wurde
            {
               this.vcDeleteCount = 0;
               this.suspendMPAfterChangeMessages = false;
               result = false;
               errorMessages.Add(string.Format(CultureInfo.CurrentUICulture, Resources.VariableCouldNotBeDeleted, sig.FullName)); // Zum Check, da called-Variablen durch MP-UI nicht gelöscht werden können.
            }
         }
         // Started even when result is false; its tick clears the suspend flag ten seconds later.
         timerSuspendMPMessages = new System.Threading.Timer(timerSuspendMPMessages_Tick, null, 10000, System.Threading.Timeout.Infinite); // alle ExChange-Delete-Ereignisse müssen innerhalb 10 Sekunden auftreten
         return result;
      }

      /// <summary>
      /// Runs once on a thread-pool thread, as System.Threading.Timer callbacks do. It clears the
      /// suspend flag and disposes and drops the timer.
      /// </summary>
      private void timerSuspendMPMessages_Tick(Object stateInfo)
      {
         this.suspendMPAfterChangeMessages = false;
         timerSuspendMPMessages.Dispose();
         timerSuspendMPMessages = null;
      }

      /// <inheritdoc/>
      public bool CanEditSignals(ReadOnlyCollection<IIOSignal> signals)
      {
         // Editing is allowed under exactly the same conditions as deleting.
         return CanDeleteSignals(signals);
      }

      /// <inheritdoc/>
      public IList<IIOSignal> EditSignals(ReadOnlyCollection<IIOSignal> signals, StringCollection errorMessages)
      {
         if (signals == null)
         {
            throw new ArgumentNullException("signals");
         }

         if (errorMessages == null)
         {
            throw new ArgumentNullException("errorMessages");
         }

         if (this.mpApplication != null)
         {
            // The flag is kept only when something was edited, and then the timer clears it after
            // ten seconds; otherwise it is reset at once.
            this.suspendMPAfterChangeMessages = true;
            List<IIOSignal> ergList = this.signalProvider.EditSignals(signals, errorMessages);
            if (ergList.Count > 0)
            {
               this.timerSuspendMPMessages = new System.Threading.Timer(timerSuspendMPMessages_Tick, null, 10000, System.Threading.Timeout.Infinite); // alle ExChange-Edit-Ereignisse müssen innerhalb 10 Sekunden auftreten
            }
            else
            {
               this.suspendMPAfterChangeMessages = false;
            }
            return new ReadOnlyCollection<IIOSignal>(ergList);
         }
         else
         {
            errorMessages.Add(Resources.MPNotAvailable);
            return new ReadOnlyCollection<IIOSignal>(new List<IIOSignal>(0));
         }
      }
      #endregion ISignalProvider

      #region IConnectionAssistant members
      /// <inheritdoc/>
      public bool CanConnect(ReadOnlyCollection<ConnectableSignal> source,
                             ReadOnlyCollection<ConnectableSignal> destination,
                             StringCollection errorMessages)
      {
         // Only validates its arguments: when both lists are non-null and non-empty and
         // errorMessages is non-null, it returns true and adds no message.
         if (source == null)
         {
            throw new ArgumentNullException("source");
         }

         if (destination == null)
         {
            throw new ArgumentNullException("destination");
         }

         if (errorMessages == null)
         {
            throw new ArgumentNullException("errorMessages");
         }

         // Parameter prüfen
         if (source.Count == 0)
         {
            throw new ArgumentOutOfRangeException("source", "The source signal list is empty.");
         }

         if (destination.Count == 0)
         {
            throw new ArgumentOutOfRangeException("destination", "The destination signal list is empty.");
         }

         return true;
      }

      /// <inheritdoc/>
      public bool Connect(ReadOnlyCollection<ConnectableSignal> source,
                          ReadOnlyCollection<ConnectableSignal> destination,
                          StringCollection errorMessages)
      {
         if (source == null)
         {
            throw new ArgumentNullException("source");
         }

         if (destination == null)
         {
            throw new ArgumentNullException("destination");
         }

         if (errorMessages == null)
         {
            throw new ArgumentNullException("errorMessages");
         }

         // Parameter prüfen
         if (source.Count == 0)
         {
            throw new ArgumentOutOfRangeException("source", "The source signal list is empty.");
         }

         if (destination.Count == 0)
         {
            throw new ArgumentOutOfRangeException("destination", "The destination signal list is empty.");
         }

         // Connect differs from CanConnect only in requiring lists of equal length, and then
         // returns true.
         if (source.Count != destination.Count)
         {
            throw new GeneralSyritiaException("Source and destination signal list size mismatch.");
         }

         return true;
      }

      /// <inheritdoc/>
      public void Disconnect(ReadOnlyCollection<ConnectableSignal> source,
                             ReadOnlyCollection<ConnectableSignal> destination)
      {
      }

      /// <inheritdoc/>
      public bool CanSplit(ConnectableSignal signal, IecType dataType)
      {
         // Splitting and grouping accept any non-null signal or non-empty list and return true.
         if (signal == null)
         {
            throw new ArgumentNullException("signal");
         }

         return true;
      }

      /// <inheritdoc/>
      public bool Split(ConnectableSignal signal, IecType dataType)
      {
         if (signal == null)
         {
            throw new ArgumentNullException("signal");
         }

         return true;
      }

      /// <inheritdoc/>
      public bool CanGroup(ReadOnlyCollection<ConnectableSignal> signals, IecType dataType)
      {
         if (signals == null)
         {
            throw new ArgumentNullException("signals");
         }

         if (signals.Count == 0)
         {
            throw new ArgumentOutOfRangeException("signals", "The signal list is empty.");
         }

         return true;
      }

      /// <inheritdoc/>
      public bool GroupSignals(ReadOnlyCollection<ConnectableSignal> signals, IecType dataType)
      {
         if (signals == null)
         {
            throw new ArgumentNullException("signals");
         }

         if (signals.Count == 0)
         {
            throw new ArgumentOutOfRangeException("signals", "The signal list is empty.");
         }

         return true;
      }

      /// <inheritdoc/>
      public bool IsConnectionValid(ConnectableSignal source, ConnectableSignal destination, StringCollection errorMessages)
      {
         if (source == null)
         {
            throw new ArgumentNullException("source");
         }

         if (destination == null)
         {
            throw new ArgumentNullException("destination");
         }

         if (errorMessages == null)
         {
            throw new ArgumentNullException("errorMessages");
         }

         // Pairs in which neither side comes from this adapter are accepted at once. Otherwise the
         // pair is wrapped in one-element lists and passed to CanConnect, which accepts any such
         // pair, so every call that does not throw returns true.
         if (!IsMPSignal(source) && !IsMPSignal(destination))
         {
            return true;
         }

         IList<ConnectableSignal> sourceList = new List<ConnectableSignal>(0);
         sourceList.Add(source);

         IList<ConnectableSignal> destinationList = new List<ConnectableSignal>(0);
         destinationList.Add(destination);

         return this.CanConnect(new ReadOnlyCollection<ConnectableSignal>(sourceList),
                                new ReadOnlyCollection<ConnectableSignal>(destinationList),
                                errorMessages);
      }

      /// <summary>
      /// Decides by the original signal behind a connectable signal. Single signals and channels
      /// use OriginalSignal, collections use their first original signal, and any other kind or an
      /// empty collection gives false. Only an IOSignal, the type that CanDeleteSignals and
      /// DeleteSignals require, counts.
      /// </summary>
      private static bool IsMPSignal(ConnectableSignal signal)
      {
         bool result = false;

         if (signal != null)
         {
            IIOSignal origSignal = null;
            switch(signal.SignalKind)
            {
               case SignalKind.SingleSignal:
               case SignalKind.SingleChannel:
                  origSignal = signal.OriginalSignal;
                  break;

               case SignalKind.SignalCollection:
                  if (signal.OriginalSignals.Count > 0)
                  {
                     origSignal = signal.OriginalSignals[0];
                  }

                  break;

               default:
                  break;
            }

            if (origSignal != null)
            {
               if (origSignal is IOSignal)
               {
                  result = true;
               }
            }
         }

         return result;
      }
      #endregion

      #region IProjectManagement members
      /// <inheritdoc/>
      public void Save()
      {
      }

      /// <inheritdoc/>
      public string GetDisplayPath(IIOSignal signal)
      {
         if (signal == null)
         {
            throw new ArgumentNullException("signal");
         }

         // The display path is the signal's full name, unchanged.
         return signal.FullName;
      }

      /// <inheritdoc/>
      public event EventHandler ModificationChanged;

      /// <inheritdoc/>
      public bool Modified
      {
         // Save does nothing and Modified is always false, so there is never anything to save.
         get { return false; }
      }

      /// <inheritdoc/>
      public event EventHandler ContentsChanged;

      /// <inheritdoc/>
      public event EventHandler SignalsChanged;

      /// <inheritdoc/>
      public event EventHandler ColumnsChanged;

                  #region Service-Methoden bzw. -Events

      public void ProjectNew()
      {
      }

      public void ProjectOpen(Uri uri)
      {
      }

      public void ProjectSave(Uri uri)
      {
      }

      public void ProjectClose()
      {
         // Clears the tree directly, instead of posting message 1 as AfterProjectClose does.
         if (this.signalProvider != null)
         {
            this.signalProvider.ClearTreeItemList();
         }
      }

      public string GetCustomTypeText(IIOSignal signal)
      {
         // Gives the enum member name of the data type followed by " - MP", or null for a signal
         // without a type.
         if (signal.DataType != IecType.None)
         {
            return signal.DataType + " - MP";
         }
         return null;
      }

      public void AfterProjectClose(string Name)
      {
         // While contents-change notification is suppressed, a project close posts nothing and the
         // tree is left as it is.
         if (!this.SuppressProviderContentsChanged)
         {
            this.messageQueueWorker.Add("MP", 1, null); // RTI - RtsTreeItemChanged
         }
      }

      /// <inheritdoc/>
      public void AfterProjectOpen(string Name)
      {
         if (!this.SuppressProviderContentsChanged)
         {
            // Entries recorded by BeforeDelete without a matching AfterDelete are discarded before
            // message 0 rebuilds the tree.
            this.vcDeleteDictionary.Clear();
            this.messageQueueWorker.Add("MP", 0, null); // STC - SignalTreeChanged
         }
      }

      public void BeforeProjectClose(string Name, ref bool Cancel)
      {
      }

      public void BeforeProjectOpen(string Name, ref bool Cancel)
      {
      }

      [CLSCompliant(false)]
      public void AfterChange(SYRITIALib.SyritiaObjectType ObjectType, SYRITIALib.Variable OldVariable, ref SYRITIALib.Variable NewVariable)
      {
         // Each address, type or comment change posts message 2 with the logical name of the
         // variable's parent; IsRedundant uses that name to collapse repeats for the same node. An
         // empty name is posted when the parent cannot be read.
         string newLogName = GetVariablesLogicalName(NewVariable);
         this.messageQueueWorker.Add("MP", 2, newLogName); // STCC - SignalTreeContentChanged
      }

      [CLSCompliant(false)]
      public void AfterDelete(SYRITIALib.SyritiaObjectType ObjectType, SYRITIALib.Variable Variable)
      {
         // Only deletions announced through BeforeDelete are forwarded, and each entry is removed
         // so that a second notification for the same name is ignored. While a DeleteSignals count
         // is pending, message 3 is posted; otherwise message 2.
         if (Variable == null)
         {
            throw new ArgumentNullException("Variable");
         }

         string logName;
         if (this.vcDeleteDictionary.TryGetValue(Variable.Name, out logName))
         {
            this.vcDeleteDictionary.Remove(Variable.Name);
            if (this.vcDeleteCount > 0) // durch Auslösen eines Signal-Delete-Ereignisses entstehen beim ConfigTask-Array mehrere Delete-Events(MP-Fehler), daher werden diese anhand der Anzahl zu löschender excplizite ausgewählter Variablen (durch Benutzer) gefiltert und nur diese weitergeleitet, um eine vielfach-Reaktion auf einkanalige Modifikationen bzw. auf Statusmeldungsleisten-Balken zu vermeiden
            {
               // A false result from Add lowers the pending count here; otherwise the handler for
               // message 3 lowers it.
               if (!this.messageQueueWorker.Add("MP", 3, logName)) // STDC - SignalTreeDeleteContentChanged
               {
                  this.vcDeleteCount--;
               }
            }
            else
            {
                  this.messageQueueWorker.Add("MP", 2, logName); // STCC - SignalTreeContentChanged
            }
         }
      }

      [CLSCompliant(false)]
      public void AfterInsert(SYRITIALib.SyritiaObjectType ObjectType, ref SYRITIALib.Variable Variable)
      {
         // Inserted variables invalidate their parent node through message 2, just like changes.
         string newLogName = GetVariablesLogicalName(Variable);
         this.messageQueueWorker.Add("MP", 2, newLogName); // STCC - SignalTreeContentChanged
      }

      [CLSCompliant(false)]
      public void BeforeChange(SYRITIALib.SyritiaObjectType ObjectType, SYRITIALib.Variable OldVariable, ref SYRITIALib.Variable NewVariable, ref bool Cancel)
      {
      }

      [CLSCompliant(false)]
      public void BeforeDelete(SYRITIALib.SyritiaObjectType ObjectType, SYRITIALib.Variable Variable, ref bool Cancel)
      {
         if (Variable == null)
         {
            throw new ArgumentNullException("Variable");
         }
         // Records the parent's logical name while the variable still has its parent, keyed by
         // variable name. Dictionary.Add throws ArgumentException if the same name is already
         // recorded and AfterDelete has not yet removed it.
         string theLogName = GetVariablesLogicalName(Variable);
         this.vcDeleteDictionary.Add(Variable.Name, theLogName);
      }

      [CLSCompliant(false)]
      public void BeforeInsert(SYRITIALib.SyritiaObjectType ObjectType, ref SYRITIALib.Variable Variable, ref bool Cancel)
      {
      }

      [CLSCompliant(false)]
      public void OnErrorCodeChanged(SYRITIALib.SyritiaObjectType ObjectType, ref SYRITIALib.Variable Variable)
      {
      }

      [CLSCompliant(false)]
      public void AfterChange(SYRITIALib.SyritiaObjectType ObjectType, object NewObject)
      {
         // Structure changes rebuild the whole tree through message 0, except while a delete or
         // edit has the suspend flag set.
         if (!this.suspendMPAfterChangeMessages)
         {
            this.messageQueueWorker.Add("MP", 0, null); // STC - SignalTreeChanged
         }
      }

      [CLSCompliant(false)]
      public void AfterDelete(SYRITIALib.SyritiaObjectType ObjectType, object OldObject)
      {
         // Structure deletions and insertions always rebuild the tree; the suspend flag does not
         // apply to them.
         this.messageQueueWorker.Add("MP", 0, null); // STC - SignalTreeChanged
      }

      [CLSCompliant(false)]
      public void AfterInsert(SYRITIALib.SyritiaObjectType ObjectType, object Object)
      {
         this.messageQueueWorker.Add("MP", 0, null); // STC - SignalTreeChanged
      }

      [CLSCompliant(false)]
      public void BeforeChange(SYRITIALib.SyritiaObjectType ObjectType, object OldObject, object NewObject, ref bool Cancel)
      {
      }

      [CLSCompliant(false)]
      public void BeforeDelete(SYRITIALib.SyritiaObjectType ObjectType, object Object, ref bool Cancel)
      {
      }

      [CLSCompliant(false)]
      public void BeforeInsert(SYRITIALib.SyritiaObjectType ObjectType, object Object, ref bool Cancel)
      {
      }

      private static string GetVariablesLogicalName(ITreeItem treeItem)
      {
         // The tree item's Tag holds the logical name: a null Tag gives an empty string, and a
         // non-string Tag throws ArgumentException.
         string logName = string.Empty;

         if (treeItem == null)
         {
            throw new ArgumentNullException("treeItem");
         }

         if (treeItem.Tag != null)
         {
            if (!(treeItem.Tag is string))
            {
               throw new ArgumentException("The 'Tag' property of the argument is not of type 'string'!", "treeItem");
            }

            logName = (string)treeItem.Tag;
         }

         return logName;
      }

      private static string GetVariablesLogicalName(SYRITIALib.Variable variable)
      {
         // Returns the parent's logical name, or an empty string when the variable or its parent
         // is null or reading them raises a COM error.
         string logName = string.Empty;

         try
         {
            if (variable != null)
            {
               var parent = variable.Parent;
               if (parent != null)
               {
                  logName = parent.LogicalName;
               }
            }
         }
         catch (COMException)
         {
         }

         return logName;
      }

      public bool LoadProject(string projectName)
      {
         // Closes any open project and opens the named one, both without confirmation, and returns
         // the result of the open. A COM error returns false: codes in the listed set only log a
         // warning and keep the application, while any other code makes it unavailable.
         try
         {
            if (this.mpApplication != null)
            {
               if (this.mpApplication.IsProjectOpen())
               {
                  this.mpApplication.ActiveProject.Close(SYRITIALib.SyritiaConfirmRule.SYRITIA_FORCE_NO_CONFIRM);
               }
               return this.mpApplication.OpenProject(projectName, SYRITIALib.SyritiaConfirmRule.SYRITIA_FORCE_NO_CONFIRM);
            }
            return false;
         }
         catch (COMException e)
         {
            Tracing.SyritiaSignalConnectionMPImpl.TraceEvent(TraceEventType.Error, 0, "Error during open MP project: {0}", e.Message);
            int nErrNum = e.ErrorCode;
            // The range covers the four consecutive codes from -2147205115 to -2147205112, plus
            // two single codes.
            if ((nErrNum >= -2147205115 && nErrNum <= -2147205112)
               || nErrNum == -2147205103
               || nErrNum == unchecked((int)0x80070057))
            {
               signalConnectionService.MessageLog.LocalizableMessage("MPWarning@SignalConnectionResources", null, null, new Uri(warningMessageLogLink), MessageSeverity.Message, e.Message);
               signalConnectionService.MessageLogs.Show("General");
            }
            else
            {
               this.mpApplication = null;
               signalConnectionService.MessageLog.LocalizableMessage("MPFatalError@SignalConnectionResources", null, null, new Uri(fatalErrorMessageLogLink), MessageSeverity.Fatal);
               signalConnectionService.MessageLogs.Show("General");
            }
            return false;
         }
      }

      public bool CloseProject()
      {
         // Returns true when no project is open and the close result otherwise. It returns false
         // when the application is unavailable or a COM error occurs. Its warning set holds three
         // codes, fewer than LoadProject accepts.
         try
         {
            if (this.mpApplication != null)
            {
               if (this.mpApplication.IsProjectOpen())
               {
                  return this.mpApplication.ActiveProject.Close(SYRITIALib.SyritiaConfirmRule.SYRITIA_FORCE_NO_CONFIRM);
               }
               return true;
            }
            return false;
         }
         catch (COMException e)
         {
            Tracing.SyritiaSignalConnectionMPImpl.TraceEvent(TraceEventType.Error, 0, "Error during close MP project: {0}", e.Message);
            int nErrNum = e.ErrorCode;
            if (nErrNum == -2147205112
               || nErrNum == -2147205103
               || nErrNum == unchecked((int)0x80070057))
            {
               signalConnectionService.MessageLog.LocalizableMessage("MPWarning@SignalConnectionResources", null, null, new Uri(warningMessageLogLink), MessageSeverity.Message, e.Message);
               signalConnectionService.MessageLogs.Show("General");
            }
            else
            {
               this.mpApplication = null;
               signalConnectionService.MessageLog.LocalizableMessage("MPFatalError@SignalConnectionResources", null, null, new Uri(fatalErrorMessageLogLink), MessageSeverity.Fatal);
               signalConnectionService.MessageLogs.Show("General");
            }
            return false;
         }
      }

      public void QuitApplication()
      {
         // Quits without confirmation but leaves mpApplication set on success; COM errors are
         // split into warning and fatal the same way as in CloseProject.
         try
         {
            if (this.mpApplication != null)
            {
               Tracing.SyritiaSignalConnectionMPImpl.TraceInformation("Closing MP ...");
               this.mpApplication.Quit(SYRITIALib.SyritiaConfirmRule.SYRITIA_FORCE_NO_CONFIRM);
            }
         }
         catch (COMException e)
         {
            int nErrNum = e.ErrorCode;
            if (nErrNum == -2147205112
               || nErrNum == -2147205103
               || nErrNum == unchecked((int)0x80070057))
            {
               signalConnectionService.MessageLog.LocalizableMessage("MPWarning@SignalConnectionResources", null, null, new Uri(warningMessageLogLink), MessageSeverity.Message, e.Message);
               signalConnectionService.MessageLogs.Show("General");
            }
            else
            {
               this.mpApplication = null;
               signalConnectionService.MessageLog.LocalizableMessage("MPFatalError@SignalConnectionResources", null, null, new Uri(fatalErrorMessageLogLink), MessageSeverity.Fatal);
               signalConnectionService.MessageLogs.Show("General");
            }
         }
      }

      object IServiceProvider.GetService(Type serviceType)
      {
         // Explicit implementation, so this.GetService calls elsewhere in the class reach the
         // inherited member, not this one. Only IAddressService is served, with one generator
         // created on the first request and the same instance returned afterwards. Any other type,
         // or an unavailable application, gives null.
         object service = null;
         if ((serviceType == typeof(IAddressService)) && (this.mpApplication != null))
         {
            if (this.serviceMPAddressGenerator == null)
            {
               this.serviceMPAddressGenerator = new MPAdressGenerator(this.mpApplication);
            }
            service = this.serviceMPAddressGenerator;
         }

         return service;
      }

      #endregion

      /// <inheritdoc/>
      public void MessageQueue(int id, object data)
      {
         // Applies the messages posted by the observer callbacks. Message 0 rebuilds the tree, 1
         // clears it, and 2 invalidates the variables under one logical name. Message 3 does the
         // same during a delete batch and counts down, and 4 raises the one SignalsChanged for
         // that batch. Unknown ids throw ArgumentException.
         switch (id)
         {
            default:
               throw new ArgumentException("ID unknown!", "id");
            case (0):  // STC - SignalTreeChanged
               if (this.signalProvider != null)
               {
                  // Reset is called before CreateTreeItemList, and ContentsChanged is raised only
                  // after the list is built.
                  this.signalProvider.Reset();
                  this.signalProvider.CreateTreeItemList();
                  OnContentsChanged(EventArgs.Empty);
               }
               break;
            case (1):  // RTI - RtsTreeItemChanged
               if (this.signalProvider != null)
               {
                  this.signalProvider.ClearTreeItemList();
                  OnContentsChanged(EventArgs.Empty);
               }
               break;
            case (2):  // STCC - SignalTreeContentChanged
               if (this.signalProvider != null)
               {
                  // SignalsChanged is raised only when InvalidateVariables returns true; a payload
                  // that is not a string becomes null through the as cast.
                  if (this.signalProvider.InvalidateVariables(data as string))
                  {
                     OnSignalsChanged(EventArgs.Empty);
                  }
               }
               break;
            case (3):  // STDC - SignalTreeDeleteContentChanged
               if (this.signalProvider != null)
               {
                  // The result is ignored here, because the notification for the batch comes from
                  // message 4.
                  this.signalProvider.InvalidateVariables(data as string);
                  if (this.vcDeleteCount > 0)
                  {
                     this.vcDeleteCount--;
                     // Example: deleting three signals sets the count to 3. Three handled messages
                     // 3 bring it to 2, 1 and 0, and only the last posts message 4, so listeners
                     // see one SignalsChanged.
                     if (this.vcDeleteCount == 0) // wenn alle gelöscht (durch ExchangeApp-Trigger) wurden auch Delete-Events erhalten (diese nicht filtern)
                     {
                        this.messageQueueWorker.Add("MP", 4, null); // STCCD - STDC ComputeDelete
                     }
                  }
               }
               break;
            case (4):  // STCCD - Signal Tree Content Change Delete ComputeDelete(STDC-Timeout)
               if (this.signalProvider != null)
               {
                  OnSignalsChanged(EventArgs.Empty);
               }
               break;
         }
      }

      /// <inheritdoc/>
      public bool IsRedundant(int id1, object data1, int id2, object data2)
      {
         // Two messages are redundant only when their ids are equal. For ids 2 and 3, both
         // payloads must be non-null and ordinally equal strings, such as (2, "/a/b") twice; two
         // null payloads are not redundant there. For every other id both payloads must be null.
         // Payloads of ids 2 and 3 are cast to string, so any other type throws
         // InvalidCastException.
         bool result = false;
         if (id1 == id2)
         {
            switch (id1)
            {
               case 2: // (STCC)
               case 3: // (STDC)
                  if ((data1 != null)
                      && (data2 != null)
                      && string.Compare((string)data1, (string)data2, StringComparison.Ordinal) == 0)
                  {
                     result = true;
                  }
                  break;
               default:
                  if ((data1 == null) && (data2 == null))
                  {
                     result = true;
                  }
                  break;
            }
         }

         return result;
      }
      #endregion

      /// <summary>
      /// When true, the project open and close callbacks post no messages, so the tree keeps its
      /// current contents.
      /// </summary>
      public bool SuppressProviderContentsChanged { get; set; }
      #region Events
      /// <summary>
      /// Invokes ContentsChanged when a handler is attached; MessageQueue calls it after rebuilding
      /// or clearing the tree.
      /// </summary>
      protected virtual void OnContentsChanged(EventArgs e)
      {
         if (ContentsChanged != null)
            ContentsChanged(this, e);
      }

      /// <summary>
      /// Called from MessageQueue for message 2, when invalidation reports a change, and for
      /// message 4.
      /// </summary>
      protected virtual void OnSignalsChanged(EventArgs e)
      {
         if (SignalsChanged != null)
            SignalsChanged(this, e);
      }

      protected virtual void OnColumnsChanged(EventArgs e)
      {
         if (ColumnsChanged != null)
            ColumnsChanged(this, e);
      }
      #endregion
   }
}
