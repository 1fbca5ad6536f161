/*
 * Implements IVariableWatcher against a local VariableWatch.xml in a given root folder instead of
 * a live connection. Adding or removing an identifier updates both the in-memory Identifiers map
 * and the XML file through VarWatchXml; removal only hides the node. After Start, a
 * FileSystemWatcher calls Refresh whenever the file is written. Refresh builds a DataValue for
 * every tracked, visible node, CheckForChanges keeps those that differ from the stored values and
 * replaces them, and VariablesChanged is raised with only the changed ones. Stop must follow
 * Start, since it disposes the watcher that Start created.
 */
namespace BelneVel.Debugging
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using BelneVel.Contracts.DataAccess;
    using BelneVel.CoreUtil.ExtensionMethods;
    using BelneVel.CoreUtil.Logging;
    using BelneVel.OnlineServicesFacade;

    public class VariableWatcherLocal : IVariableWatcher
    {
        /// <summary>
        /// The same name builds the XML path and serves as the FileSystemWatcher filter, so only
        /// writes to this one file trigger a refresh.
        /// </summary>
        private const string XmlVarWatch = "VariableWatch.xml";

        private readonly VarWatchXml watchXml;

        private FileSystemWatcher fileWatcher;

        private IOutputWindow traceLogger;

        public VariableWatcherLocal(string rootPath)
        {
            watchXml = new VarWatchXml(Path.Combine(rootPath, XmlVarWatch));
            Identifiers = new Dictionary<DataIdentifier, DataValue>();
        }

        public event EventHandler<VariablesChangedEventArgs> VariablesChanged;

        #region properties

        public ICollection<DataIdentifier> Variables
        {
            get { return Identifiers.Keys; }
        }

        #endregion

        #region Methods

        public void AddVariable(DataIdentifier dataIdentifier)
        {
            // The XML node is added or re-shown even when the identifier is already tracked; the
            // map entry starts as a DataValue with only its identifier set, and Refresh later
            // compares against it.
            watchXml.Reload().AddNode(dataIdentifier);
            if (!Identifiers.ContainsKey(dataIdentifier))
            {
                var dataValue = new DataValue();
                dataValue.Identifier = dataIdentifier;
                Identifiers.Add(dataIdentifier, dataValue);
                TraceLogger.Debug("[VariableWatcher] Added {0} ({1})", dataIdentifier.Name, dataIdentifier.Path);
            }
        }

        public bool Contains(DataIdentifier dataIdentifier)
        {
            return Identifiers.ContainsKey(dataIdentifier);
        }

        public DataValue GetVariable(DataIdentifier identifier)
        {
            // The indexer throws KeyNotFoundException for an untracked identifier; TryGetVariable
            // is the form that does not throw.
            return Identifiers[identifier];
        }

        public bool TryGetVariable(DataIdentifier dataIdentifier, out DataValue value)
        {
            return Identifiers.TryGetValue(dataIdentifier, out value);
        }

        /// <summary>
        /// Refresh values from xml-file
        /// </summary>
        public void Refresh()
        {
            try
            {
                // Nothing is read while no identifier is tracked.
                if (Identifiers.Count == 0)
                    return;

                var results = new List<DataValue>();
                VarWatchXml xml = watchXml.Reload();
                foreach (var item in Identifiers.ToList())
                {
                    var variable = xml.GetNode(item.Key);
                    // Hidden nodes, and identifiers with no node, produce no result, so their
                    // stored values stay as they were; a node without a Visible attribute counts
                    // as visible.
                    if (variable != null && variable.GetAttributeValue("Visible", true))
                    {
                        var valueToAdd = new TimestampedValue(DateTime.Now, string.Empty);

                        // A scalar takes the node text. An array node turns each child element
                        // into a ComplexTypeElement of element name and text; for example, a child
                        // named X with text 1 becomes one element X with value 1.
                        if (!variable.GetAttributeValue("IsArray", false))
                        {
                            valueToAdd.Value = variable.Value;
                        }
                        else
                        {
                            valueToAdd.Value = variable.Elements().Select(e => new ComplexTypeElement(e.Name.LocalName, e.Value)).ToArray();
                        }

                        // The new reading is appended to the stored values; the longer array is
                        // kept only if CheckForChanges reports a change.
                        var timestampedValues = item.Value.Values.ToList();
                        timestampedValues.Add(valueToAdd);

                        DataValue d = new DataValue();
                        d.Values = timestampedValues.ToArray();
                        d.Identifier = item.Key;
                        // A positive State attribute becomes an error with that code and a fixed
                        // message; a missing attribute, zero or a negative value means no error.
                        // These codes drive the state mapping in KrlVariableService.
                        int state = variable.GetAttributeValue("State", -1);
                        d.Error = state > 0 ? new BelneVel.CoreUtil.ExceptionHandling.MessageInfo { Code = state, Message = "Jezad ko i nemme" } : null;
                        results.Add(d);
                    }
                }

                List<DataValue> changed = CheckForChanges(results);
                if (changed.Any())
                    RaiseVariablesChanged(new VariablesChangedEventArgs(changed));
            }
            catch (OnlineServicesFacade.OnlineServiceFaultException ex)
            {
                TraceLogger.Error(ex.Message);
            }
            catch (Exception ex)
            {
                TraceLogger.Error(ex.Message);
            }
        }

        public void RemoveVariable(DataIdentifier dataIdentifier)
        {
            // Removal only hides the node in the file, and the value text stays for a later add.
            watchXml.Reload().DelNode(dataIdentifier);
            if (Identifiers.Remove(dataIdentifier))
                TraceLogger.Debug("[VariableWatcher] Removed {0} ({1})", dataIdentifier.Name, dataIdentifier.Path);
        }

        /// <summary>
        /// Start the FileSystemWatcher
        /// </summary>
        public void Start()
        {
            // Watches only LastWrite on the single XML file in its directory.
            fileWatcher = new FileSystemWatcher(watchXml.Directory, XmlVarWatch);
            fileWatcher.Changed += OnFileChanged;
            fileWatcher.NotifyFilter = NotifyFilters.LastWrite;
            fileWatcher.EnableRaisingEvents = true;
        }

        /// <summary>
        /// Stop the FileSystemWatcher
        /// </summary>
        public void Stop()
        {
            fileWatcher.Changed -= OnFileChanged;
            fileWatcher.Dispose();
            fileWatcher = null;
        }

        #endregion // methods

        #region // private methods //

        public Dictionary<DataIdentifier, DataValue> Identifiers { get; set; }

        public double UpdateInterval { get; set; }

        private IOutputWindow TraceLogger
        {
            get { return traceLogger ?? (traceLogger = OutputWindow.GetInstance("BelneVel.OnlineServiceFacade")); }
        }

        protected virtual void RaiseVariablesChanged(VariablesChangedEventArgs e)
        {
            var handler = VariablesChanged;
            if (handler != null)
                handler(this, e);
        }

        private List<DataValue> CheckForChanges(IEnumerable<DataValue> results)
        {
            var changed = new List<DataValue>();
            foreach (var item in results)
            {
                DataValue currentValue;
                if (Identifiers.TryGetValue(item.Identifier, out currentValue))
                {
                    // An item counts as changed when the comparer reports a difference, or when
                    // both sides carry errors with different codes; only then is the stored value
                    // replaced. Results for identifiers that are no longer tracked are dropped.
                    if (!DataValueComparer.AreEqual(item, currentValue) ||
                        (item.Error != null && currentValue.Error != null && item.Error.Code != currentValue.Error.Code))
                    {
                        changed.Add(item);
                        Identifiers[item.Identifier] = item;
                    }
                }
            }
            TraceLogger.Debug("[VariableWatcher] {0} changed variables detected.", changed.Count);
            return changed;
        }

        private void OnFileChanged(object sender, FileSystemEventArgs e)
        {
            // Pauses 50 ms before reading; a read that still hits a locked file is retried by
            // Reload.
            Thread.Sleep(50);
            Refresh();
        }

        #endregion
    }
}
