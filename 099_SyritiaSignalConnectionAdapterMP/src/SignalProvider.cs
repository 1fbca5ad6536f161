/*
 * Connects the signal connection service to a COM application's active project. Slash-separated
 * logical names are resolved to Variables collections, enabled variables become IIOSignal objects,
 * and dialogs create or edit signals. A full signal name splits at its last '/' into the
 * collection's logical name and the variable name. Lookups by name go through GetVariables, where
 * an unexpected COM error drops the application reference and reports a fatal message. Signals of
 * one collection are cached in ioSignals under ioSignalsLogicalName, and Reset and
 * InvalidateVariables force a re-read.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Syritia.Components;
using Syritia.SignalConnection.Adapter.MP.Properties;
using SYRITIALib;
using Syritia.SignalConnection;
using Application = SYRITIALib.Application;

namespace Syritia.SignalConnection.Adapter.MP
{
    partial class SignalProvider
    {
        /// <summary>
        /// The list created here is the only one ever assigned to ioSignals; later rebuilds clear
        /// and refill this same instance.
        /// </summary>
        public SignalProvider(string signalProviderSystemName, Application mpApplication,
            ISignalConnectionService signalConnectionService)
        {
            if (string.IsNullOrEmpty(signalProviderSystemName) == true)
                throw new ArgumentException("The system name of the signal provider is not specified.",
                    nameof(signalProviderSystemName));
            if (mpApplication == null)
                throw new ArgumentNullException(nameof(mpApplication));
            if (signalConnectionService == null)
                throw new ArgumentNullException(nameof(signalConnectionService));

            this.mpApplication = mpApplication;
            this.signalConnectionService = signalConnectionService;
            this.signalProviderSystemName = signalProviderSystemName;
            ioSignals = new List<IIOSignal>();
        }

        public IList<ITreeItem> TreeItems
        {
            get
            {
                // The tree is built lazily on first access. ClearTreeItemList sets the list to
                // null, so it is rebuilt here on the next access.
                if (treeItems == null)
                    CreateTreeItemList();
                return treeItems;
            }
        }

        /// <summary>
        /// Returns the shared cached list, not a copy, so its contents change when another
        /// collection is requested later; a failed lookup gives a fresh empty list instead.
        /// </summary>
        public IList<IIOSignal> GetIOSignals(string variablesLogicalName)
        {
            if (CreateIOSignalList(variablesLogicalName) == true)
                return ioSignals;
            return new List<IIOSignal>(0);
        }

        /// <summary>
        /// For example, "Cfg/Globals/Speed" looks up "Speed" in "Cfg/Globals". The result is null
        /// when either part is empty, when nothing is found, when the variable is disabled, or when
        /// a COMException is thrown, which is only traced.
        /// </summary>
        public IIOSignal GetIOSignal(string fullName)
        {
            IIOSignal ioSignal = null;
            var name = GetVariableName(fullName);
            var logicalName = GetVariablesLogicalName(fullName);
            if ((string.IsNullOrEmpty(logicalName) == false) && (string.IsNullOrEmpty(name) == false))
            {
                try
                {
                    var variables = GetVariables(logicalName);
                    if (variables != null)
                    {
                        var mpVariable = variables.Item(name);
                        if ((mpVariable != null) && (mpVariable.Disabled == false))
                        {
                            ioSignal = new IOSignal(mpVariable.Name, fullName, mpVariable.Comment, mpVariable.DataType,
                                signalProviderSystemName);
                            Marshal.ReleaseComObject(mpVariable);
                        }
                    }
                }
                catch (COMException ex)
                {
                    Tracing.SyritiaSignalConnectionMPImpl.TraceEvent(TraceEventType.Error, 0, ex.Message);
                }
            }
            return ioSignal;
        }

        /// <summary>
        /// FullName must contain a '/', otherwise LastIndexOf gives -1 and Substring throws.
        /// Reading TreeItems may build the tree first.
        /// </summary>
        public ITreeItem GetTreeItem(IIOSignal signal)
        {
            var separatorIndex = signal.FullName.LastIndexOf('/');
            var variablesLogicalName = signal.FullName.Substring(0, separatorIndex);
            return FindTreeItem(variablesLogicalName, TreeItems);
        }

        /// <summary>
        /// Emptying the list before dropping it also empties it for any caller still holding it
        /// from TreeItems.
        /// </summary>
        public void ClearTreeItemList()
        {
            if (treeItems != null)
                treeItems.Clear();
            treeItems = null;
        }

        /// <summary>
        /// Never returns null: an unknown collection, or a dialog not closed with OK, gives an
        /// empty list. The local list shadows the field, so the cached signals are left untouched.
        /// </summary>
        public List<IIOSignal> CreateSignals(IecType dataType, int count, string variablesLogicalName,
            StringCollection errorMessages)
        {
            List<IIOSignal> ioSignals = null;
            var variables = GetVariables(variablesLogicalName);
            if (variables != null)
            {
                using (var createSignalsForm = new CreateSignalsForm(variables, count, dataType, signalProviderSystemName))
                {
                    if (createSignalsForm.ShowDialog() == DialogResult.OK)
                        ioSignals = createSignalsForm.NewSignals;
                }
            }
            if (ioSignals == null)
                ioSignals = new List<IIOSignal>(0);
            return ioSignals;
        }

        /// <summary>
        /// The dialog is shown only when errorMessages is empty after the form is constructed;
        /// otherwise an empty list is returned without user interaction.
        /// </summary>
        public List<IIOSignal> EditSignals(ReadOnlyCollection<IIOSignal> signals, StringCollection errorMessages)
        {
            var changedSignals = new List<IIOSignal>(0);
            using (var editSignalsForm = new EditSignalsForm(signals, this, errorMessages, signalProviderSystemName))
            {
                if ((errorMessages.Count == 0) && (editSignalsForm.ShowDialog() == DialogResult.OK))
                    changedSignals = editSignalsForm.ChangedSignals;
            }
            return changedSignals;
        }

        /// <summary>
        /// Only the currently cached collection is rebuilt. Its key is cleared first so that
        /// CreateIOSignalList does not return early. True is returned once the rebuild is tried,
        /// even if the lookup then fails and the old signals stay in the list.
        /// </summary>
        public bool InvalidateVariables(string variablesLogicalName)
        {
            var rebuildStarted = false;
            if (ioSignalsLogicalName == variablesLogicalName)
            {
                ioSignalsLogicalName = string.Empty;
                CreateIOSignalList(variablesLogicalName);
                rebuildStarted = true;
            }
            return rebuildStarted;
        }

        /// <summary>
        /// For example, "Cfg/Globals" gives "Globals"; a name without '/' comes back whole.
        /// </summary>
        static string GetVariablesCollectionName(string variablesLogicalName)
        {
            var strArray = variablesLogicalName.Split('/');
            return strArray[strArray.Length - 1];
        }

        /// <summary>
        /// For example, "Cfg/Globals/Speed" gives "Speed"; null, empty or slash-free input, or a
        /// trailing '/', gives an empty string.
        /// </summary>
        static string GetVariableName(string fullName)
        {
            var variableName = string.Empty;
            if (string.IsNullOrEmpty(fullName) == false)
            {
                var startIndex = fullName.LastIndexOf('/');
                if (startIndex >= 0)
                    variableName = fullName.Substring(startIndex + 1);
            }
            return variableName;
        }

        /// <summary>
        /// For example, "Cfg/Globals/Speed" gives "Cfg/Globals"; null, empty or slash-free input
        /// gives an empty string.
        /// </summary>
        public static string GetVariablesLogicalName(string fullName)
        {
            var logicalName = string.Empty;
            if (string.IsNullOrEmpty(fullName) == false)
            {
                var lastSlashIndex = fullName.LastIndexOf('/');
                if (lastSlashIndex >= 0)
                    logicalName = fullName.Substring(0, lastSlashIndex);
            }
            return logicalName;
        }

        /// <summary>
        /// Returns true without touching COM when the name equals the cache key, so an empty name
        /// matches the initial empty key. Each enabled variable becomes a signal named with the
        /// prefix plus the variable name. False is returned, and the list is left unchanged, when
        /// the collection is not found.
        /// </summary>
        bool CreateIOSignalList(string variablesLogicalName)
        {
            if (variablesLogicalName == ioSignalsLogicalName)
                return true;
            var variables = GetVariables(variablesLogicalName);
            if (variables == null)
                return false;
            ioSignals.Clear();
            var namePrefix = variablesLogicalName + "/";
            foreach (Variable variable in variables)
            {
                var dataType = IOSignal.ConvertToIecType(variable.DataType);
                if (variable.Disabled == false)
                    ioSignals.Add(new IOSignal(variable.Name, namePrefix + variable.Name, variable.Comment, dataType,
                        signalProviderSystemName));
            }
            // The key is the name the COM collection reports, so a later call hits the cache only
            // when its argument equals that reported name.
            this.ioSignalsLogicalName = variables.LogicalName;
            return true;
        }

        /// <summary>
        /// The type is passed by ref and comes back as the object's actual type; any other type is
        /// traced and gives null, as does a null mpApplication.
        /// </summary>
        public Variables GetVariables(string variablesLogicalName)
        {
            Tracing.SyritiaSignalConnectionMPImpl.TraceInformation("Creating IO signal list for '{0}'", variablesLogicalName);
            Variables variables = null;
            if (mpApplication != null)
            {
                try
                {
                    var type = SyritiaObjectType.syritiaOtVariables;
                    var pObject = mpApplication.ActiveProject.GetObjectByLogicalName(variablesLogicalName, ref type);
                    if (type == SyritiaObjectType.syritiaOtVariables)
                        variables = pObject as Variables;
                    else
                    {
                        Tracing.SyritiaSignalConnectionMPImpl.TraceEvent(TraceEventType.Error, 0,
                            "The object type of '{0}' is not 'syritiaOtVariables' but {1}!", variablesLogicalName, type);
                        return null;
                    }
                }
                catch (COMException ex)
                {
                    Tracing.SyritiaSignalConnectionMPImpl.TraceEvent(TraceEventType.Error, 0, ex.Message);
                    var errorCode = ex.ErrorCode;
                    // These codes count as a plain miss: the method returns null and nothing else
                    // changes.
                    if ((errorCode == -2147205120) || (errorCode == -2147205112) || (errorCode == -2147205110) ||
                        (errorCode == -2147205062) || (errorCode == unchecked((int)0x80070057)))
                        return null;
                    // Any other code is fatal. With mpApplication null, later calls here skip COM
                    // and return null, and a localized message with a help link is logged and the
                    // General log is shown.
                    mpApplication = null;
                    signalConnectionService.MessageLog.LocalizableMessage("MPFatalError@SignalConnectionResources", null,
                        null, new Uri("SyritiaMsgHelp://SignalConnection#0006"));
                    signalConnectionService.MessageLogs.Show("General");
                    return null;
                }
            }
            return variables;
        }

        /// <summary>
        /// Unlike GetIOSignal, this also returns disabled variables and leaves releasing the COM
        /// object to the caller.
        /// </summary>
        public Variable GetVariable(string ioSignalFullName)
        {
            var variableName = GetVariableName(ioSignalFullName);
            var variablesLogicalName = GetVariablesLogicalName(ioSignalFullName);
            var variables = GetVariables(variablesLogicalName);
            if (variables != null)
            {
                try
                {
                    return variables.Item(variableName);
                }
                catch (COMException ex)
                {
                    // These codes mean the variable was not found and give null; other codes are
                    // fatal, as in GetVariables, and null is then returned.
                    switch (ex.ErrorCode)
                    {
                        case -2147205111:
                        case -2147205110:
                        case -2147205104:
                        case unchecked((int)0x80070057):
                            return null;
                    }
                    mpApplication = null;
                    signalConnectionService.MessageLog.LocalizableMessage("MPFatalError@SignalConnectionResources", null,
                        null, new Uri("SyritiaMsgHelp://SignalConnection#0006"));
                    signalConnectionService.MessageLogs.Show("General");
                }
            }
            return null;
        }

        /// <summary>
        /// Searches depth-first in pre-order: an item's Tag is checked before its children, and the
        /// first string Tag equal to the name wins; the result is null if none matches.
        /// </summary>
        ITreeItem FindTreeItem(string variablesLogicalName, IEnumerable<ITreeItem> treeItemsList)
        {
            foreach (var treeItem in treeItemsList)
            {
                if ((treeItem.Tag is string tag) && (string.IsNullOrEmpty(tag) == false) && (tag == variablesLogicalName))
                    return treeItem;
                var item = FindTreeItem(variablesLogicalName, treeItem.SubItems);
                if (item != null)
                    return item;
            }
            return null;
        }

        /// <summary>
        /// Only the cache key is cleared, so the next GetIOSignals call for a non-empty name
        /// re-reads COM; until then the list keeps its old signals.
        /// </summary>
        public void Reset()
        {
            ioSignalsLogicalName = string.Empty;
        }

        /// <summary>
        /// Null until TreeItems builds it, and null again after ClearTreeItemList.
        /// </summary>
        IList<ITreeItem> treeItems;
        IList<IIOSignal> ioSignals;
        Application mpApplication;
        ISignalConnectionService signalConnectionService;
        string signalProviderSystemName;
        const string NetworkVariablesIconName = "NetworkVariables@MPAdapterResources";
        const string GlobalVariablesIconName = "GlobalVariables@MPAdapterResources";
        const string InstanceVariablesIconName = "InstanceVariables@MPAdapterResources";
        const string ProjectIconName = "Project@MPAdapterResources";
        const string HardwareIconName = "Hardware@MPAdapterResources";
        const string ConfigurationIconName = "Configuration@MPAdapterResources";
        const string ResourceIconName = "Resource@MPAdapterResources";
        const string ProgramInstanceIconName = "ProgramInstance@MPAdapterResources";
        const string FbInstanceIconName = "FbInstance@MPAdapterResources";
        /// <summary>
        /// Logical name of the collection held in ioSignals; empty means none is cached.
        /// </summary>
        string ioSignalsLogicalName = string.Empty;
    }
}
