using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using System.Xml.Linq;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.SignalConnection;
using Syritia.UIFramework;
using BelneVel.AtomsServices;
using BelneVel.CoreUtil.Logging;
using BelneVel.Krl;
using BelneVel.Krl2.Contracts;
using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.Common.KrcSpecific;
using BelneVel.SignalConnection.KrcIoAdapter.AAdapter;
using BelneVel.SignalConnection.KrcIoAdapter.Assistants;
using BelneVel.TransformationService;
using IKrlModelProvider = BelneVel.SignalConnection.Common.IKrlModelProvider;


namespace BelneVel.SignalConnection.KrcIoAdapter.KrcVariablesAdapter
{
    /// <summary>
    /// Exposes controller program variables as read-only signals grouped into system, configuration
    /// and user nodes. Users cannot create, edit or delete signals here; they can only set each
    /// variable's direction and split arrays or supported structures into elements.
    /// </summary>
    public class KrcVariablesSignalProvider : Component, ISignalProvider, ISignalProviderTypeText, ISignalSplitter
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="KrcVariablesAdapter.KrcVariablesSignalProvider" />
        /// class.
        /// </summary>
        public KrcVariablesSignalProvider() :
            this(null, null, null, null)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="KrcVariablesAdapter.KrcVariablesSignalProvider" />
        /// class.
        /// </summary>
        /// <param name="resourceService">
        /// The resource service.
        /// </param>
        /// <param name="deviceControllerContext">
        /// The device controller context.
        /// </param>
        /// <param name="krlModelProvider">
        /// The KRL model provider.
        /// </param>
        /// <param name="signalExtensionsStore">
        /// The signal extensions store.
        /// </param>
        public KrcVariablesSignalProvider(ICommonResourceService2 resourceService, IDeviceControllerContext deviceControllerContext, IKrlModelProvider krlModelProvider, ISignalExtensionsStore signalExtensionsStore)
        {
            this.resourceService = resourceService;
            this.deviceControllerContext = deviceControllerContext;
            this.krlModelProvider = krlModelProvider;
            this.signalExtensionsStore = signalExtensionsStore;
            signalDirections = new Dictionary<string, IOType>();
            splittedSignals = new List<string>(0);
            // Recursion is allowed because public members take the read lock and may call into
            // other members that take it again on the same thread.
            variablesLock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);
            // Services are resolved lazily in Init, because the parameterless constructor passes
            // nulls and GetService only works once the component is sited.
            isInit = false;
        }

        #endregion Constructors and Destructors

        #region Types

        /// <summary>
        /// Chooses which single root TreeItems returns: nothing for an unsupported controller, a
        /// placeholder while the model loads, or the real variable tree.
        /// </summary>
        private enum LoadedNodeType
        {
            None,
            LoadingNode,
            RootVariablesNode,
        }


        #endregion Types

        #region Public Events

        /// <summary>
        /// Wenn sich die Spalten geändert haben
        /// </summary>
        public event EventHandler ColumnsChanged;

        /// <summary>
        /// Wird getriggert, wenn sich die angezeigten Knoten ändern.
        /// </summary>
        public event EventHandler ContentsChanged;

        /// <summary>
        /// Wenn sich der Modifikationsstatus ändert.
        /// </summary>
        public event EventHandler ModificationChanged;

        /// <summary>
        /// Wird getriggert, wenn sich der Inhalt ändert.
        /// </summary>
        public event EventHandler SignalsChanged;

        #endregion Public Events

        #region Public Properties

        /// <summary>
        /// Gibt an, ob Signale erzeugt werden können. Liefert immer <code>false</code>.
        /// </summary>
        public bool CanCreateSignals
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Erlaubt es einen anderen Anwendungsnamen als den vom Provider vorgegebenen einzugeben.
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// Bestimmt den Modifikationszustand des Providers
        /// </summary>
        public bool Modified
        {
            get
            {
                return modified;
            }
            private set
            {
                if (modified == value)
                    return;

                modified = value;

                OnModificationChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Legt den Provider Typ fest
        /// </summary>
        public ProviderType ProviderType
        {
            get
            {
                return ProviderType.LinkVariables;
            }
        }

        /// <summary>
        /// Gets the name of the SYRITIA IO adapter as is displayed to the user within the SYRITIA IO Project.
        /// </summary>
        /// <remarks>
        /// <para>Clients may use this string to uniquely identify this and distinguish it from other
        /// IO Adapters in the system.</para>
        /// </remarks>
        public string SystemName
        {
            get
            {
                return KrcVariablesAdapterName;
            }
        }

        /// <summary>
        /// Gets the tree items.
        /// </summary>
        public IEnumerable<ITreeItem> TreeItems
        {
            get
            {
                // Init runs only once, so this first call also loads the variables.
                Init(true);

                // If the active controller changed since the last refresh, the tree is rebuilt
                // before it is returned.
                CheckForActiveDeviceController();

                // loadedNode stays null until RefreshData has run once, and that case is treated
                // like an unsupported controller.
                if (!loadedNode.HasValue)
                    return new ITreeItem[0];

                switch (loadedNode.Value)
                {
                    case LoadedNodeType.None: return new ITreeItem[0];
                    case LoadedNodeType.LoadingNode: return new ITreeItem[] { loadingNode };
                    case LoadedNodeType.RootVariablesNode: return new ITreeItem[] { rootVariablesNode };
                    default: throw new ArgumentOutOfRangeException();
                }
            }
        }

        #endregion Public Properties


        #region Public Methods

        /// <summary>
        /// Gibt an, ob an dem Knoten Signals erzeugt werden können.
        /// </summary>
        /// <returns><code>true</code>, falls Signals an dem Knoten erzeugt werden können, andernfalls <code>
        /// false</code>.</returns>
        /// <param name="treeItem">
        /// Das <see cref="ITreeItem" />, dessen Unterstützung geprüft wird.
        /// </param>
        public bool CanCreateTreeItemSignals(ITreeItem treeItem)
        {
            return false;
        }


        /// <summary>
        /// Prüft, ob die Signals gelöscht werden dürfen.
        /// </summary>
        /// <param name="signals">
        /// Die Liste der Signals, die gelöscht werden sollen.
        /// </param>
        /// <returns>
        /// <code>false</code>, falls ein Signal nicht gelöscht werden darf.
        /// </returns>
        public bool CanDeleteSignals(ReadOnlyCollection<IIOSignal> signals)
        {
            return false;
        }

        /// <summary>
        /// Prüft, ob die Signals editiert werden dürfen.
        /// </summary>
        /// <param name="signals">
        /// Die Liste der Signals die editiert werden sollen.
        /// </param>
        /// <returns>
        /// <code>false</code>, falls der Vorgang abgebrochen werden soll
        /// </returns>
        public bool CanEditSignals(ReadOnlyCollection<IIOSignal> signals)
        {
            return false;
        }

        /// <summary>
        /// Stellt eine Vergleichsmethode für die benutzerdefinierten Spalten zur Verfügung
        /// </summary>
        /// <param name="columnName">The column name.</param>
        /// <param name="signal1">The signal1.</param>
        /// <param name="signal2">The signal2.</param>
        /// <returns>The result</returns>
        public int CompareCustomColumn(string columnName, IIOSignal signal1, IIOSignal signal2)
        {
            // Only concrete KrcVariable instances are compared, and any other pairing counts as
            // equal. GetCustomColumnText, by contrast, accepts any IKrcVariable.
            KrcVariable v1 = signal1 as KrcVariable;
            KrcVariable v2 = signal2 as KrcVariable;
            if (v1 == null || v2 == null)
                return 0;

            switch (columnName)
            {
                case columnNameFile:
                    return String.CompareOrdinal(v1.FileName, v2.FileName);
                case columnNameComment:
                    return string.CompareOrdinal(v1.Comment, v2.Comment);
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Das Erzeugen von Signals wird nicht unterstützt.
        /// </summary>
        /// <param name="originSignals">
        /// Die originalen Signals, die als Vorlage für die neuen Signals herangezogen werden.
        /// </param>
        /// <param name="destination">Der Knoten, bei dem die neuen Signals erzeugt werden sollen.</param>
        /// <param name="errorMessages">OUT: Die Fehlermeldungen.</param>
        /// <returns>Die erzeugten Signals.</returns>
        public IList<IIOSignal> CreateSignals(ReadOnlyCollection<IIOSignal> originSignals, ITreeItem destination, StringCollection errorMessages)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Das Löschen von Signals wird nicht unterstützt.
        /// </summary>
        /// <param name="signals">
        /// Die Signals, die gelöscht werden sollen.
        /// </param>
        /// <param name="errorMessages">OUT: Fehlermeldungen soweit vorhanden.</param>
        /// <returns>
        /// <code>true</code>, falls das Löschen der Signals durchgeführt werden soll, andernfalls
        /// <code>false</code>.
        /// </returns>
        public bool DeleteSignals(ReadOnlyCollection<IIOSignal> signals, StringCollection errorMessages)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Das Editieren von Signals wird nicht unterstützt.
        /// </summary>
        /// <param name="signals">
        /// Die editierten Signals.
        /// </param>
        /// <param name="errorMessages">OUT: Fehlermeldungen.</param>
        /// <returns>
        /// Die editierten Signals.
        /// </returns>
        public IList<IIOSignal> EditSignals(ReadOnlyCollection<IIOSignal> signals, StringCollection errorMessages)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Handhabt die GetCustomColumnText Anfrage
        /// </summary>
        /// <param name="columnName">The column name.</param>
        /// <param name="signal">The signal.</param>
        /// <returns>The column text</returns>
        public string GetCustomColumnText(string columnName, IIOSignal signal)
        {
            IKrcVariable krcvariable = signal as IKrcVariable;
            if (krcvariable == null)
                return string.Empty;

            switch (columnName)
            {
                case columnNameFile:
                    return krcvariable.FileName;
                case columnNameComment:
                    return krcvariable.Comment;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Gibt die SignalTreeItemSpalten für einen gegebenen ITreeItem zurück!
        /// </summary>
        /// <param name="item">
        /// Der angeforderte Knoten.
        /// </param>
        /// <returns>
        /// Die Liste der ConnectionBase.ConnectionColumns für den angeforderten ITreeItem.
        /// </returns>
        /// <remarks>
        /// Ist das Rückgabearray null oder empty wird die Standardspaltenstruktur verwendet.
        /// </remarks>
        public IEnumerable<ConnectionControlColumn> GetCustomColumns(ITreeItem item)
        {
            Init(true);

            CheckForActiveDeviceController();
            // While the model has no data or is still loading, no custom columns are offered. The
            // loading node has no file or comment to show.
            if (!krlModelProvider.HasData || krlModelProvider.IsLoading)
                return loadingColumns;

            return variablesColumns;
        }

        /// <summary>
        /// Handhabt die GetCustomTypeText Anfrage.
        /// </summary>
        /// <param name="signal">The signal.</param>
        /// <returns>The type text</returns>
        public string GetCustomTypeText(IIOSignal signal)
        {
            // Returns null, not an empty string, when the signal is not an IKrcVariable.
            return (signal as IKrcVariable)?.TypeName;
        }

        /// <summary>
        /// Gibt den anzuzeigendern DisplayPath des übergebenen Signals zurück.
        /// </summary>
        /// <param name="signal">Das Signal, von dem der DisplayPath erfragt wird.</param>
        /// <returns>Der DisplayPath von Signal.</returns>
        /// <remarks>
        /// Der DisplayPath wird für die Filterung und Sortierung in der Adressliste verwendet. Falls nicht
        /// vom Adapter bereitgestellt, wird das Signal FullName verwendet.
        /// </remarks>
        public string GetDisplayPath(IIOSignal signal)
        {
            KrcVariable variable = signal as KrcVariable;
            if (variable != null)
                return variable.DisplayPath;

            return signal.FullName;
        }

        /// <summary>
        /// Gibt das IIOSignal anhand seines FullName zurück.
        /// </summary>
        /// <param name="fullName">
        /// Der FullName des zurückzugebenden IIOSignal-Objekts.
        /// </param>
        /// <returns>Das ermittelte IIOSignal-Objekt oder <code>null</code>.</returns>
        public IIOSignal GetIOSignal(string fullName)
        {
            Init(true);
            CheckForActiveDeviceController();

            // During loading, a lookup by name creates a virtual placeholder signal on the loading
            // node, so connections made earlier still resolve.
            if (loadedNode == LoadedNodeType.LoadingNode)
                return loadingNode.AddVirtualSignal(SystemName, fullName);

            if (loadedNode == LoadedNodeType.None)
                return null;

            try
            {
                variablesLock.EnterReadLock();

                // This is a linear search through all three groups. The first match wins, so a
                // name present in two groups resolves to the earlier group.
                foreach (var groupingVariablesNode in groupingVariablesNodes)
                {
                    var signal = groupingVariablesNode.Variables.FirstOrDefault(v => v.FullName == fullName);
                    if (signal != null)
                        return signal;
                }
            }
            finally
            {
                variablesLock.ExitReadLock();
            }

            return null;
        }

        /// <summary>
        /// Gibt die Liste der IOSignal Objekte zurück, die direkt an dem angegebenen Knoten liegen.
        /// </summary>
        /// <param name="item">
        /// Der ITreeItem Knoten, dessen IOSignal-Objekte zurückgegeben werden sollen.
        /// </param>
        /// <returns>
        /// Liste der gefundenen IOSignal-Objekte.
        /// </returns>
        public IList<IIOSignal> GetIOSignals(ITreeItem item)
        {
            try
            {
                variablesLock.EnterReadLock();

                KrcVariablesTreeNode groupingVariablesNode = item as KrcVariablesTreeNode;
                if (groupingVariablesNode != null)
                    return groupingVariablesNode.Variables;

                LoadingNode virtualNode = item as LoadingNode;
                if (virtualNode != null)
                    return virtualNode.VirtualSignals;

                return new IIOSignal[0];
            }
            finally
            {
                variablesLock.ExitReadLock();
            }
        }

        /// <summary>
        /// Returns the parts of a splitted signal.
        /// </summary>
        /// <param name="signal">The signal to get the parts.</param>
        /// <returns>The parts of a splitted signal or null.</returns>
        public IEnumerable<IIOSignal> GetSplitParts(IIOSignal signal)
        {
            IKrcVariable variable = signal as IKrcVariable;
            if (variable == null)
                return null;

            // For a split element the search goes by its parent, so every sibling, including the
            // signal itself, is returned. For an unsplit signal the result is empty.
            IKrcVariable searchSignal = variable.SplittedFrom ?? variable;
            return GetAllVariables().Where(k => searchSignal.Equals(k.SplittedFrom)).Cast<IIOSignal>();
        }

        /// <summary>
        /// Gibt den TreeItem zu einem Signal zurück.
        /// </summary>
        /// <param name="signal">
        /// Das IIOSignal, wessen ITreeItem (GroupingVariablenNode) angegeben werden soll.
        /// </param>
        /// <returns>Das ITreeItem zum gefundenen Signal oder <code>null</code>.</returns>
        /// <remarks>
        /// Solange die Variablen geladen werden, wird der Ladeknoten zurückgegeben.
        /// </remarks>
        public ITreeItem GetTreeItem(IIOSignal signal)
        {
            Init(true);

            if (!krlModelProvider.HasData || krlModelProvider.IsLoading)
                return loadingNode;

            try
            {
                variablesLock.EnterReadLock();

                foreach (KrcVariablesTreeNode groupingVariablesNode in groupingVariablesNodes)
                {
                    if (groupingVariablesNode.Variables.FirstOrDefault(v => v.FullName == signal.FullName) != null)
                        return groupingVariablesNode;
                }
            }
            finally
            {
                variablesLock.ExitReadLock();
            }

            return null;
        }

        /// <summary>
        /// Determines if the given signal is splittable.
        /// </summary>
        /// <param name="signal">The signal to check.</param>
        /// <returns>Indicator if the signal is splittable or not.</returns>
        public bool IsSignalSplittable(IIOSignal signal)
        {
            IKrcVariable variable = signal as IKrcVariable;
            if (variable == null)
                return false;

            // Only arrays and structure types listed in KrlSupportedStructures can be split. Other
            // types stay whole.
            return variable.IsArray || KrlSupportedStructures.IsSupportedStructureType(variable.TypeName);
        }

        /// <summary>
        /// Determines if the given signal is a splitted signal.
        /// </summary>
        /// <param name="signal">The signal to check.</param>
        /// <returns>Indicator if the signal is splitted or not.</returns>
        public bool IsSplittedSignal(IIOSignal signal)
        {
            IKrcVariable variable = signal as IKrcVariable;
            return variable != null && variable.SplittedFrom != null;
        }

        /// <summary>
        /// Behandelt den ProjectClose Status
        /// </summary>
        public void ProjectClose()
        {
        }

        /// <summary>
        /// Behandelt den ProjectNew Status
        /// </summary>
        public void ProjectNew()
        {
            // Init(false) skips the initial load, because RefreshData runs just below once the
            // state has been reset.
            Init(false);
            signalDirections = new Dictionary<string, IOType>();
            splittedSignals = new List<string>();
            RefreshData();
            // The backing field is set directly, so ModificationChanged is not raised when a
            // project is reset.
            modified = false;
        }

        /// <summary>
        /// Behandelt den ProjectOpen Status
        /// </summary>
        /// <param name="uri">The URI.</param>
        public void ProjectOpen(Uri uri)
        {
            Init(false);
            // Directions and split flags are stored per SystemName. They must be loaded before the
            // upgrade, which rewrites their keys.
            signalDirections = signalExtensionsStore.LoadDirections(SystemName);
            splittedSignals = signalExtensionsStore.LoadFlaggedSignals(SystemName, "Splitted");
            // The upgrade may set Modified to true, but the assignment below then clears the flag
            // without raising an event.
            if (uri != null) UpgradeToNewSystemName(uri.LocalPath);
            RefreshData();
            modified = false;
        }

        /// <summary>
        /// Behandelt den ProjectSave Status
        /// </summary>
        /// <param name="uri">The URI.</param>
        public void ProjectSave(Uri uri)
        {
            Init(true);
            signalExtensionsStore.SaveDirections(SystemName, signalDirections);
            signalExtensionsStore.SaveFlaggedSignals(SystemName, "Splitted", splittedSignals);
            // Saving the current version keeps UpgradeToNewSystemName from running again on the
            // next open.
            signalExtensionsStore.SaveProviderVersion(SystemName, ProviderVersion);
            modified = false;
        }

        /// <summary>
        /// Requests the provider to split the signal.
        /// </summary>
        /// <param name="signal">The signal to split.</param>
        public void Split(IIOSignal signal)
        {
            if (!IsSignalSplittable(signal))
                return;

            // Split flags are stored by the full name of the parent signal, and duplicates are not
            // added.
            if (!splittedSignals.Contains(signal.FullName))
                splittedSignals.Add(signal.FullName);

            // RefreshData rebuilds the tree so the parent is replaced by its elements.
            Modified = true;
            RefreshData();
        }

        /// <summary>
        /// Requests the provider to unsplit the signal.
        /// </summary>
        /// <param name="signal">The signal to unsplit.</param>
        public void Unsplit(IIOSignal signal)
        {
            IKrcVariable variable = signal as IKrcVariable;
            if (variable == null)
                return;

            // Unsplitting an element removes the flag of its parent, so all of that parent's
            // elements merge back together.
            if (variable.SplittedFrom != null)
                splittedSignals.Remove(variable.SplittedFrom.FullName);
            else
                splittedSignals.Remove(variable.FullName);

            Modified = true;
            RefreshData();
        }

        internal IOType GetCurrentIODirection(IKrcVariable variable)
        {
            IOType currentDirection;
            if (signalDirections != null && signalDirections.TryGetValue(variable.FullName, out currentDirection))
                return currentDirection;

            // When no direction is stored, read-only variables default to Input and all others to
            // Output.
            return variable.IsReadOnly ? IOType.Input : IOType.Output;
        }

        internal void SetCurrentIODirection(IKrcVariable variable, IOType direction, bool raiseChangedEvent)
        {
            if (direction == GetCurrentIODirection(variable))
                return;

            // Only directions that differ from the default are stored. An Input on a read-only
            // variable, or any Output, removes the entry. For example, Output on a read-only
            // variable is removed too, so its direction falls back to Input.
            if (variable.IsReadOnly && direction == IOType.Input)
                signalDirections.Remove(variable.FullName);
            else if (direction == IOType.Output)
                signalDirections.Remove(variable.FullName);
            else
                signalDirections[variable.FullName] = direction;

            Modified = true;

            if (raiseChangedEvent)
                OnSignalsChanged(EventArgs.Empty);
        }

        #endregion Public Methods


        #region Methods

        /// <summary>
        /// Löst das <see cref="E:ColumnsChanged" />-Ereignis aus.
        /// </summary>
        /// <param name="e">
        /// Ein Objekt vom Typ <see cref="EventArgs" />, das Ereignisdaten enthält.
        /// </param>
        protected void OnColumnsChanged(EventArgs e)
        {
            ColumnsChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Löst das <see cref="E:ContentsChanged" />-Ereignis aus.
        /// </summary>
        /// <param name="e">
        /// Ein Objekt vom Typ <see cref="EventArgs" />, das Ereignisdaten enthält.
        /// </param>
        protected void OnContentsChanged(EventArgs e)
        {
            ContentsChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Löst das <see cref="E:ModificationChanged" />-Ereignis aus.
        /// </summary>
        /// <param name="e">
        /// Ein Objekt vom Typ <see cref="EventArgs" />, das Ereignisdaten enthält.
        /// </param>
        protected void OnModificationChanged(EventArgs e)
        {
            ModificationChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Löst das <see cref="E:SignalsChanged" />-Ereignis aus.
        /// </summary>
        /// <param name="e">
        /// Ein Objekt vom Typ <see cref="EventArgs" />, das Ereignisdaten enthält.
        /// </param>
        protected void OnSignalsChanged(EventArgs e)
        {
            SignalsChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Keeps only the last two path segments, joined with a backslash. For example, "a/b/c"
        /// becomes "b\c" and returns true, while names with two or fewer segments are left
        /// unchanged and return false.
        /// </summary>
        private static bool UpdateSystemName(string systemName, out string newSystemName)
        {
            string[] splittedSystemName = systemName.Split('/', '\\');
            if (splittedSystemName.Length <= 2)
            {
                newSystemName = systemName;
                return false;
            }

            newSystemName = splittedSystemName[splittedSystemName.Length - 2] + '\\' + splittedSystemName[splittedSystemName.Length - 1];
            return true;
        }

        private static string GetAttributeValue(XElement element, string name)
        {
            XAttribute attribute = element.Attribute(name);
            if (attribute != null)
                return attribute.Value;

            return null;
        }

        /// <summary>
        /// Projects saved with a lower version, or with no version at all, go through the
        /// system-name upgrade when they are opened.
        /// </summary>
        private readonly static Version ProviderVersion = new Version(3, 1);


        private void ActiveDeviceControllerContextChanged(object sender, EventArgs e)
        {
            RefreshData();
        }

        private void CheckForActiveDeviceController()
        {
            // This is a reference comparison, so switching to another controller object triggers a
            // full refresh.
            if (usedDeviceController != deviceControllerContext.ActiveDeviceController)
                RefreshData();
        }


        private IEnumerable<IKrcVariable> GetAllVariables()
        {
            try
            {
                variablesLock.EnterReadLock();
                // The result is copied while the lock is held, so the caller enumerates a snapshot
                // and does not read the lists after the lock is released.
                return groupingVariablesNodes.SelectMany(groupingVariablesNode => groupingVariablesNode.Variables).Cast<IKrcVariable>().ToList();
            }
            finally
            {
                variablesLock.ExitReadLock();
            }
        }





        /// <summary>
        /// Resolves any missing services, subscribes to change events and builds the nodes and
        /// columns once. isInit is set only at the end, so if a service is missing the next call
        /// tries again.
        /// </summary>
        private void Init(bool loadVariablesData)
        {
            if (isInit)
                return;

            if (resourceService == null)
                resourceService = (ICommonResourceService2)GetService(typeof(ICommonResourceService2));
            if (resourceService == null)
                throw new ServiceNotFoundException("ICommonResourceService2");

            if (deviceControllerContext == null)
            {
                IUIFramework2 uiFramework = (IUIFramework2)GetService(typeof(IUIFramework2));
                if (uiFramework != null)
                    deviceControllerContext = DeviceControllerContext.GetContext(uiFramework);
            }

            if (signalExtensionsStore == null)
            {
                IUIFramework2 uiFramework = (IUIFramework2)GetService(typeof(IUIFramework2));
                if (uiFramework == null)
                    throw new ServiceNotFoundException("IUIFramework2");

                IObjectStore objectStore = (IObjectStore)GetService(typeof(IObjectStore));
                if (objectStore == null)
                    throw new ServiceNotFoundException("IObjectStore");

                signalExtensionsStore = new ControllerSignalExtensionsStore(deviceControllerContext, objectStore);
            }

            if (signalExtensionsStore == null)
                throw new ServiceNotFoundException("ISignalExtensionsStore");
            if (deviceControllerContext == null)
                throw new ServiceNotFoundException("IDeviceControllerContext");

            if (krlModelProvider == null)
            {
                // If either service is missing, GetService returns null and that null is passed
                // into KrlModelProvider2 as is.
                krlModelProvider = new KrlModelProvider2(deviceControllerContext, (IKrlModelManager)GetService(typeof(IKrlModelManager)), (ITransformationService)GetService(typeof(ITransformationService)));
            }
            if (krlModelProvider == null)
                throw new ServiceNotFoundException("IKrlModelProvider");

            // These handlers are attached only once, because of the isInit guard.
            deviceControllerContext.ActiveDeviceControllerChanged += ActiveDeviceControllerContextChanged;
            krlModelProvider.DataChanged += KrlModelDataChanged;

            variablesColumns = new List<ConnectionControlColumn>
                {
                    new ConnectionControlColumn()
                        {
                            Name = columnNameFile, HeaderText = resourceService.GetString("KrcVariablesAdapter.FileColumnName"), Width = 60
                        },
                    new ConnectionControlColumn()
                        {
                            Name = columnNameComment, HeaderText = resourceService.GetString("KrcVariablesAdapter.CommentColumnName"),
                        }
                };

            loadingColumns = new List<ConnectionControlColumn>(0);

            // The order matters: RefreshVariables addresses these groups by index, with 0 for
            // system, 1 for configuration and 2 for user variables.
            groupingVariablesNodes = new[]
            {
                new KrcVariablesTreeNode(
                    displayName: resourceService.GetString("KrcVariablesAdapter.SystemVariablesNodeName"),
                    iconName: "DatFileIcon",
                    signalTypes: IOType.Input),
                new KrcVariablesTreeNode(
                    displayName: resourceService.GetString("KrcVariablesAdapter.ConfigurationVariablesNode"),
                    iconName: "DatFileIcon",
                    signalTypes: IOType.Output),
                new KrcVariablesTreeNode(
                    displayName: resourceService.GetString("KrcVariablesAdapter.UserVariablesNodeName"),
                    iconName: "DatFileIcon",
                    signalTypes: IOType.Output)
            };

            rootVariablesNode = new KrcVariablesTreeNode(
                displayName: resourceService.GetString("KrcVariablesAdapter.RootNodeName"),
                iconName: null,
                signalTypes: IOType.Output,
                subItems: groupingVariablesNodes,
                variables: new List<IIOSignal>(0));

            loadingNode = new LoadingNode(resourceService);

            if (loadVariablesData)
                RefreshData();

            isInit = true;
        }

        private bool IsDeviceControllerSupported()
        {
            if (deviceControllerContext.ActiveDeviceController == null)
                return false;

            // VKRC controllers are never supported, and other controllers need firmware 8.3 or
            // later.
            if (deviceControllerContext.ActiveDeviceController.ControllerType.StartsWith("VKRC", StringComparison.InvariantCultureIgnoreCase))
                return false;

            Version version = new Version(8, 3);
            // The Version constructor throws if FirmwareVersion is not a parsable version string.
            return new Version(deviceControllerContext.ActiveDeviceController.FirmwareVersion) >= version;
        }

        private void KrlModelDataChanged(object sender, EventArgs e)
        {
            RefreshData();
        }

        private void RefreshData()
        {
            // The controller is recorded before the support check, so
            // CheckForActiveDeviceController does not refresh again for the same unsupported
            // controller.
            usedDeviceController = deviceControllerContext.ActiveDeviceController;
            if (!IsDeviceControllerSupported())
            {
                SetLoadedNodeState(LoadedNodeType.None);
                return;
            }

            if (krlModelProvider.IsLoading)
            {
                SetLoadedNodeState(LoadedNodeType.LoadingNode);
                return;
            }

            // Up to 5 attempts are made. After the last failure the root node is still shown, with
            // whatever the lists then hold.
            RefreshVariables(5);
            SetLoadedNodeState(LoadedNodeType.RootVariablesNode);
            OnSignalsChanged(EventArgs.Empty);
        }

        private void RefreshVariables(int retries)
        {
            int execCounter = 0;
            bool executed = false;
            while (executed == false)
            {
                try
                {
                    RefreshVariables();
                    executed = true;
                }
                catch (Exception ex)
                {
                    DebugLogger.WriteError(ex);
                }
                finally
                {
                    execCounter++;
                }
                // The counter is also checked after a success, but the loop ends anyway because
                // executed is true.
                if (execCounter >= retries) return;
            }
        }

        private void RefreshVariables()
        {
            try
            {
                variablesLock.EnterWriteLock();

                // The lists are cleared under the write lock, so readers never see a half-cleared
                // mix of old and new variables.
                foreach (var node in groupingVariablesNodes)
                    node.Variables.Clear();

                var nodeVariables = krlModelProvider.GetVariables();

                foreach (var variable in nodeVariables)
                {
                    KrcVariablesTreeNode groupingVariablesNode;
                    // Configuration is checked before system, so a variable flagged as both is
                    // placed in the configuration group.
                    if (variable.IsConfigVariable)
                        groupingVariablesNode = groupingVariablesNodes[1];
                    else if (variable.IsSystemVariable)
                        groupingVariablesNode = groupingVariablesNodes[0];
                    else
                        groupingVariablesNode = groupingVariablesNodes[2];

                    KrcVariable krcVariable = new KrcVariable(this, krlModelProvider, variable);
                    // Variables that are not connectable are skipped entirely, and they are not
                    // split either.
                    if (!KrcVariablesMpVariablesAssistant.IsKrcConnectable(krcVariable))
                        continue;

                    if (!splittedSignals.Contains(krcVariable.FullName))
                    {
                        groupingVariablesNode.Variables.Add(krcVariable);
                    }
                    else if (krcVariable.IsArray)
                    {
                        // Elements use 1-based indices up to the first dimension only. For
                        // example, a size of 3 gives elements 1, 2 and 3.
                        for (int i = 1; i <= krcVariable.ArrayIndices[0]; i++)
                            groupingVariablesNode.Variables.Add(new KrcVariableSplitElement(this, krcVariable, i));
                    }
                    else if (KrlSupportedStructures.IsSupportedStructureType(krcVariable.TypeName))
                    {
                        foreach (var element in KrlSupportedStructures.GetStructureElements(krcVariable.TypeName))
                            groupingVariablesNode.Variables.Add(new KrcVariableSplitElement(this, krcVariable, element.Key, element.Value));
                    }
                }
            }
            finally
            {
                variablesLock.ExitWriteLock();
            }
        }

        private void SetLoadedNodeState(LoadedNodeType state)
        {
            // Events are raised only when the state actually changes, including the first change
            // away from null.
            if (!loadedNode.HasValue || loadedNode.Value != state)
            {
                loadedNode = state;
                OnColumnsChanged(EventArgs.Empty);
                OnContentsChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Loads the new SystemName of the V5.1 (in signals and in CNL-File)
        /// </summary>
        /// <param name="vcProjectPath">Path of the .vcp File</param>
        private void UpgradeToNewSystemName(string vcProjectPath)
        {
            Version savedProviderVersion = signalExtensionsStore.GetProviderVersion(SystemName);
            if (savedProviderVersion != null && savedProviderVersion >= ProviderVersion)
                return;

            // Two old keys that shorten to the same new name merge, and the later one wins.
            Dictionary<string, IOType> newSignalDirections = new Dictionary<string, IOType>(signalDirections.Count);
            bool result = false;
            foreach (KeyValuePair<string, IOType> oldSignalDirection in signalDirections)
            {
                string newSystemName;
                result |= UpdateSystemName(oldSignalDirection.Key, out newSystemName);
                newSignalDirections[newSystemName] = oldSignalDirection.Value;
            }

            signalDirections = newSignalDirections;

            List<string> newSplittedSignals = new List<string>(splittedSignals.Count);
            foreach (string oldSplittedSystemName in splittedSignals)
            {
                string newSystemName;
                result |= UpdateSystemName(oldSplittedSystemName, out newSystemName);
                newSplittedSignals.Add(newSystemName);
            }

            splittedSignals = newSplittedSignals;

            // The connection file sits next to the project file and has the "cnl" extension. It is
            // rewritten in place only if one of its signals changed.
            string cnlFile = Path.ChangeExtension(vcProjectPath, "cnl");
            if (File.Exists(cnlFile))
            {
                XDocument document = GetXDocumentFromFile(cnlFile);
                if (document.Root != null)
                {
                    bool cnlResult = false;
                    IEnumerable<XElement> xConnectionItems = document.Root.Elements("Connection");
                    foreach (XElement xConnectionItem in xConnectionItems)
                    {
                        cnlResult |= UpdateConnectionSignal(xConnectionItem.Element("Signal1"));
                        cnlResult |= UpdateConnectionSignal(xConnectionItem.Element("Signal2"));
                    }

                    if (cnlResult) document.Save(cnlFile);
                    result |= cnlResult;
                }
            }

            if (result) Modified = true;
        }

        private XDocument GetXDocumentFromFile(string connectionsPath)
        {
            // Character checking is turned off, so characters outside the XML range in existing
            // connection files do not stop the load.
            XmlReaderSettings settings = new XmlReaderSettings { CheckCharacters = false };

            XDocument document;
            using (XmlReader reader = XmlReader.Create(connectionsPath, settings))
            {
                document = XDocument.Load(reader);
            }

            return document;
        }

        private bool UpdateConnectionSignal(XElement signal)
        {
            // Only connection ends that belong to this provider are rewritten.
            if (signal == null || GetAttributeValue(signal, "SignalProviderSystemName") != SystemName)
                return false;

            string newSystemName;
            if (!UpdateSystemName(GetAttributeValue(signal, "SignalSystemName"), out newSystemName))
                return false;

            signal.SetAttributeValue("SignalSystemName", newSystemName);
            return true;
        }


        #endregion Methods

        #region Fields

        /// <summary>
        /// Der Name des KrcVariablen-Adapters
        /// </summary>
        public const string KrcVariablesAdapterName = "KrcVariablesAdapter";

        private const string columnNameComment = "CommentColumn";
        private const string columnNameFile = "FileColumn";
        private IDeviceControllerContext deviceControllerContext;
        private KrcVariablesTreeNode[] groupingVariablesNodes;
        private bool isInit;
        private IKrlModelProvider krlModelProvider;

        private LoadedNodeType? loadedNode;

        private List<ConnectionControlColumn> loadingColumns;
        private LoadingNode loadingNode;

        private bool modified;
        private ICommonResourceService2 resourceService;
        private KrcVariablesTreeNode rootVariablesNode;

        private IDictionary<string, IOType> signalDirections;
        private ISignalExtensionsStore signalExtensionsStore;
        private ICollection<string> splittedSignals;

        private Atoms.Device.IDeviceController usedDeviceController;
        private List<ConnectionControlColumn> variablesColumns;
        private readonly ReaderWriterLockSlim variablesLock;
        #endregion Fields
    }
}
