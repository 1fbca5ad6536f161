namespace BelneVel.SignalConnection.KrcIoAdapter.MpAdapter
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.Linq;
    using System.Text;
    using Syritia.Components;
    using Syritia.SignalConnection;
    using Syritia.UIFramework;
    using BelneVel.SignalConnection.Common;
    using BelneVel.SignalConnection.Common.KrcSpecific;
    using BelneVel.SignalConnection.KrcIoAdapter.KrcIoAdapter;
    using BelneVel.SignalConnection.KrcIoAdapter.MpAdapter.Controls;
    using BelneVel.SignalConnection.KrcIoAdapter.MpAdapter.Nodes;

    /// <summary>
    /// Implementation of a component that supports the SignalConnection infrastructure using KRC IO Adapter technology.
    /// </summary>
    public class MpVariablesAdapter : System.ComponentModel.Component, ISignalProviderTypeText, IConnectionAssistant, IMpAdapter, ILandaliaAdapter, ISignalProvider
    {
        public const string MpVariablesAdapterName = "Syritia.SignalConnection.Adapter.MP.MPSignalAdapter";

        private const string columnNameAddress = "AddressColumn";
        private const string columnNameDescription = "DescriptionColumn";

        ////applying dependency injection programming pattern
        private ICommonResourceService2 resourceService;
        private IMpMediator mpMediator;
        private ISignalConnection signalConnectionService;
        private IMessageLogs2 messageLogs;
        private IUIFramework2 uiFramework;

        private List<ConnectionControlColumn> columns;

        private SegmentViewManager viewManager;
        private CurrentConnectionData currentConnectionData;

        private bool isInit;

        private IConnectionLogic connectionLogic;

        private IMessageLog2 messageLog;

        #region Ctor

        public MpVariablesAdapter()
            : this(null, null, null, null, null)
        {
        }

        /// <summary>
        /// Any argument may be null. Missing services are resolved in Init, which throws
        /// ServiceNotFoundException if one still cannot be found.
        /// </summary>
        public MpVariablesAdapter(IMpMediator multiprogMediator, ISignalConnection signalConnectionService, IUIFramework2 uiFramework, ICommonResourceService2 resourceService, IMessageLogs2 messageLogs)
        {

            this.mpMediator = multiprogMediator;
            this.signalConnectionService = signalConnectionService;
            this.uiFramework = uiFramework;
            this.resourceService = resourceService;
            this.messageLogs = messageLogs;

            // This stays null until Init runs. GetCustomColumns calls Init so it never returns
            // this null value.
            this.columns = null;
        }

        #endregion Ctor

        /// <summary>This event is invoked when the columns of the receiving <see cref="T:Syritia.SignalConnection.ISignalProvider" />'s data have changed.</summary>
        public event EventHandler ColumnsChanged;

        /// <summary>This event is invoked when the contents of the receiving <see cref="T:Syritia.SignalConnection.ISignalProvider" />'s data have changed.</summary>
        public event EventHandler ContentsChanged;

        /// <summary>This event is invoked when the modification status of the receiving <see cref="T:Syritia.SignalConnection.ISignalProvider" /> has changed from saved to unsaved or vice versa.</summary>
        public event EventHandler ModificationChanged;

        /// <summary>This event is invoked when the available IO signals of the receiving <see cref="T:Syritia.SignalConnection.ISignalProvider" /> have changed.</summary>
        public event EventHandler SignalsChanged;

        /// <summary>
        /// Gets a value indicating whether it is possible for the user to create signals in Multiprog project directly via the UI of the signal connection tool.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if the user can create signals in Multiprog; otherwise, <c>false</c>.
        /// </value>
        public bool CanCreateSignals
        {
            get
            {
                // This property does not call Init, so mpMediator must already be set, either by
                // the constructor or by an earlier Init.
                return mpMediator.IsMultiprogProjectOpened;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the configuration of the adapter is possible or is suppressed.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance has not ProCon/OS option; otherwise, <c>false</c>.
        /// </value>
        public bool ConfigurationSuppressed
        {
            get
            {
                Init();
                // Configuration is suppressed only when neither ProCon/OS option is present.
                return !mpMediator.HasProConOSCatalogOption && !mpMediator.HasProConOSMultiprogOption;
            }
        }

        /// <summary>
        /// Connection logic for creating connections via multiprog adapter
        /// </summary>
        public IConnectionLogic ConnectionLogic
        {
            // The connection logic is created once, on first use. It captures
            // signalConnectionService as it is at that moment, so if this property is read before
            // Init, a null service may be stored.
            get { return connectionLogic ?? (connectionLogic = new KrcIoAdapter.ConnectionLogic(signalConnectionService)); }
        }

        /// <summary>Gets or sets the name of this <see cref="T:Syritia.SignalConnection.ISignalProvider" />.</summary>
        public string DisplayName { get; set; }

        /// <summary>Gets a value indicating whether there are unsaved changes.</summary>
        public bool Modified
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Indicates the type of a certain signal provider. For example, it is used for distinguishing between sensor and actuator signal providers.
        /// </summary>
        public ProviderType ProviderType
        {
            get
            {
                return ProviderType.Adapter;
            }
        }

        /// <summary>
        /// Gets the system name which is a unique ID of this <see cref="T:Syritia.SignalConnection.ISignalProvider" />.
        /// </summary>
        public string SystemName
        {
            get
            {
                return MpVariablesAdapterName;
            }
        }

        /// <summary>Gets an enumeration of all available tree items for this signal provider.</summary>
        public IEnumerable<ITreeItem> TreeItems
        {
            get
            {
                this.Init();
                IEnumerable<ITreeItem> items = null;
                var connectionData = this.GetConnectionData();
                if (null != connectionData)
                {
                    items = connectionData.Nodes;
                }
                // An empty array is returned rather than null when there is no open project.
                return items ?? new ITreeItem[] { };
            }
        }

        /// <summary>Checks whether signal connections are possible.</summary>
        public bool CanConnect(ReadOnlyCollection<ConnectableSignal> source, ReadOnlyCollection<ConnectableSignal> destination, StringCollection errorMessages)
        {
            Init();
            MpConnectionsCheck check = new MpConnectionsCheck(mpMediator, signalConnectionService, ConnectionLogic);
            return check.CanConnect(source, destination);
        }

        /// <summary>Check whether it is allowed to create new IO signals as a child of a specific tree item.</summary>
        public bool CanCreateTreeItemSignals(ITreeItem treeItem)
        {
            if (treeItem == null)
            {
                throw new ArgumentNullException("treeItem");
            }

            // Variables can only be created under a named VariablesGroupNode while a project is
            // open.
            if (this.mpMediator.IsMultiprogProjectOpened)
            {
                var item = treeItem as VariablesGroupNode;
                return item != null && !string.IsNullOrEmpty(item.DisplayName);
            }

            return false;
        }

        /// <summary>Checks whether a set of IO signals can be deleted.</summary>
        public bool CanDeleteSignals(ReadOnlyCollection<IIOSignal> signals)
        {
            return false;
        }

        /// <summary>Returns a value indicating whether a set of IO signals can be edited or not.</summary>
        public bool CanEditSignals(ReadOnlyCollection<IIOSignal> signals)
        {
            Init();
            return viewManager.SegmentViewPossible;
        }

        public bool CanGroup(ReadOnlyCollection<ConnectableSignal> signals, IecType dataType)
        {
            if (signals == null)
            {
                return true;
            }
            return !signals.Any(s => s.IsProconosSignal());
        }

        public bool CanSplit(ConnectableSignal signal, IecType dataType)
        {
            if (signal == null)
            {
                return true;
            }
            return !signal.IsProconosSignal();
        }

        /// <summary>Custom compare method for a custom column.</summary>
        public int CompareCustomColumn(string columnName, IIOSignal signal1, IIOSignal signal2)
        {
            IMpVariable v1 = signal1 as IMpVariable;
            IMpVariable v2 = signal2 as IMpVariable;

            if (v1 == null || v2 == null)
            {
                return 0;
            }

            switch (columnName)
            {
                case columnNameAddress:
                    return string.Compare(v1.Address, v2.Address, StringComparison.Ordinal);

                case columnNameDescription:
                    return string.Compare(v1.Description, v2.Description, StringComparison.Ordinal);
            }

            return 0;
        }

        /// <summary>Connects signals using the given data.</summary>
        public bool Connect(ReadOnlyCollection<ConnectableSignal> sources, ReadOnlyCollection<ConnectableSignal> destinations, StringCollection errorMessages)
        {
            try
            {
                Init();
                MpConnectionsCheck check = new MpConnectionsCheck(mpMediator, signalConnectionService, ConnectionLogic);
                if (!check.CanConnect(sources, destinations))
                {
                    return false;
                }

                // Without either ProCon/OS option, only the basic CanConnect check applies. The
                // rule check and its log output are skipped.
                if (!mpMediator.HasProConOSMultiprogOption && !mpMediator.HasProConOSCatalogOption)
                {
                    return true;
                }

                IList<IErrorMessage> result;
                // Rule violations are written to the General log instead of errorMessages.
                if (!check.ConnectionAllowed(sources, destinations, out result))
                {
                    WriteOutputMessages(result);
                    return false;
                }
                return true;
            }
            finally
            {
                // The segment view refreshes whether the connection succeeded, was rejected or
                // threw.
                RefreshSegmentsView();
            }
        }

        /// <summary>Creates new IO signals as a child of a specific tree item.</summary>
        public IList<IIOSignal> CreateSignals(ReadOnlyCollection<IIOSignal> originSignals, ITreeItem destination, StringCollection errorMessages)
        {
            if (originSignals == null)
            {
                throw new ArgumentNullException("originSignals");
            }

            if (destination == null)
            {
                throw new ArgumentNullException("destination");
            }

            if (errorMessages == null)
            {
                throw new ArgumentNullException("errorMessages");
            }

            if (mpMediator.IsMultiprogProjectOpened)
            {
                var group = destination as VariablesGroupNode;
                if (group == null || string.IsNullOrEmpty(group.DisplayName))
                {
                    return new ReadOnlyCollection<IIOSignal>(new List<IIOSignal>());
                }

                List<IIOSignal> result = null;
                // The first origin signal sets the data type. If there are no origin signals, the
                // dialog offers one variable of unknown type.
                IecType type = originSignals.Count == 0 ? IecType.Unknown : originSignals[0].DataType;
                int count = originSignals.Count == 0 ? 1 : originSignals.Count;

                // The resource service is taken from the field, or looked up from the site if the
                // field is not set yet.
                using (CreateMpVariablesDialog dlg = new CreateMpVariablesDialog(this.resourceService ?? this.GetService(typeof(ICommonResourceService2)) as ICommonResourceService2, group, count, type))
                {
                    if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        result = dlg.NewVariables;
                    }
                }

                if (result == null)
                {
                    result = new List<IIOSignal>(0);
                }
                return result;
            }

            return new ReadOnlyCollection<IIOSignal>(new List<IIOSignal>());
        }

        /// <summary>Method for deleting a set of IO signals.</summary>
        public bool DeleteSignals(ReadOnlyCollection<IIOSignal> signals, StringCollection errorMessages)
        {
            throw new NotSupportedException();
        }

        /// <summary>Disconnects signals using the given data.</summary>
        public void Disconnect(ReadOnlyCollection<ConnectableSignal> source, ReadOnlyCollection<ConnectableSignal> destination)
        {
            RefreshSegmentsView();
        }

        /// <summary>Opens a dialog for editing the properties of a set of IO signals.</summary>
        public IList<IIOSignal> EditSignals(ReadOnlyCollection<IIOSignal> signals, StringCollection errorMessages)
        {
            Init();
            viewManager.Show();

            return signals;
        }

        /// <summary>
        /// Gets the text for a custom column for a specific signal.
        /// </summary>
        public string GetCustomColumnText(string columnName, IIOSignal signal)
        {
            IMpVariable variable = signal as IMpVariable;
            if (null == variable)
            {
                return string.Empty;
            }

            switch (columnName)
            {
                case columnNameAddress:
                    return variable.Address;

                case columnNameDescription:
                    return variable.Description;
            }

            return string.Empty;
        }

        /// <summary>Gets a custom columns controls for a specific tree item.</summary>
        public IEnumerable<ConnectionControlColumn> GetCustomColumns(ITreeItem item)
        {
            this.Init();
            return this.columns;
        }

        /// <summary>Gets the signal type string for a specified signal to display within the column Sig(Type).</summary>
        /// <returns>Returns the signal type string.</returns>
        public string GetCustomTypeText(IIOSignal signal)
        {
            IMpVariable variable = signal as IMpVariable;
            if (null == variable)
            {
                return null;
            }

            return variable.TypeName;
        }

        /// <summary>
        /// Retrieves the display path of the signal.
        /// </summary>
        /// <param name="signal">
        /// The signal to get the display path for.
        /// </param>
        /// <returns>
        /// The display path.
        /// </returns>
        public string GetDisplayPath(IIOSignal signal)
        {
            IMpVariable variable = signal as IMpVariable;
            if (null == variable)
            {
                // Non-Mp signals fall back to FullName. A null signal throws here.
                return signal.FullName;
            }

            // The path is built from the leaf upward, with each parent name prepended. For
            // example, variable "X" under groups "A"/"B" gives "/A/B/X".
            var name = new StringBuilder(variable.Name);
            for (IMpNode parent = variable.Parent; null != parent; parent = parent.Parent)
            {
                name.Insert(0, '/');
                name.Insert(0, parent.DisplayName);
            }

            name.Insert(0, '/');
            return name.ToString();
        }

        /// <summary>Returns the IO signal for a given full name.</summary>
        public IIOSignal GetIOSignal(string fullName)
        {
            this.Init();
            var cd = this.GetConnectionData();
            // On a miss, the connection data is rebuilt once and the lookup retried. This covers a
            // variable looked up before the mediator reported the change.
            IMpVariable variable = cd == null ? null : cd.GetVariable(fullName);
            if (variable == null)
            {
                this.RefreshCurrentConnectionData();
                cd = this.GetConnectionData();
                variable = cd == null ? null : cd.GetVariable(fullName);
            }
            return variable;
        }

        /// <summary>Returns all IO signals underneath a certain tree item.</summary>
        public IList<IIOSignal> GetIOSignals(ITreeItem item)
        {
            IMpNode node = item as IMpNode;
            if (node != null)
            {
                var mpNode = node;
                // Only nodes that support variables expose signals. All other items give a new
                // empty list.
                if (mpNode.SupportVariables)
                {
                    return mpNode.Signals;
                }
            }

            return new List<IIOSignal>(0);
        }

        /// <summary>Returns the tree item for the specified IO signal.</summary>
        public ITreeItem GetTreeItem(IIOSignal signal)
        {
            Init();
            if (signal == null)
            {
                return null;
            }

            IMpConnectionData connectionData = GetConnectionData();
            if (null != connectionData)
            {
                return connectionData.GetNode(signal.FullName);
            }
            return null;
        }

        public bool GroupSignals(ReadOnlyCollection<ConnectableSignal> signals, IecType dataType)
        {
            return true;
        }

        public bool IsConnectionValid(ConnectableSignal source, ConnectableSignal destination, StringCollection errorMessages)
        {
            return true;
        }

        /// <summary>Checks whether a connection between the given signals is allowed.</summary>
        public bool IsConnectionValid(ConnectableSignal source, ConnectableSignal destination, out IList<IErrorMessage> errorMessages)
        {
            // This does not call Init, so the services must already be resolved.
            MpConnectionsCheck check = new MpConnectionsCheck(mpMediator, signalConnectionService, ConnectionLogic);
            return check.ConnectionAllowed(source, destination, out errorMessages);
        }

        /// <summary>Frees the current data and enables creation of a new project.</summary>
        public void ProjectClose()
        {
            ////Do nothing
        }

        /// <summary>Initializes a new project and allows the user to choose a path.</summary>
        public void ProjectNew()
        {
            ////Do nothing
        }

        /// <summary>Opens an existing project.</summary>
        public void ProjectOpen(Uri uri)
        {
            ////Do nothing
        }

        /// <summary>Saves the project.</summary>
        public void ProjectSave(Uri uri)
        {
            ////Do nothing
        }

        /// <summary>Saves the current project.</summary>
        public void Save()
        {
            ////Do nothing
        }

        public bool Split(ConnectableSignal signal, IecType dataType)
        {
            return true;
        }

        /// <summary>
        /// Raises the <see cref="E:ContentsChanged"/> event.
        /// </summary>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void OnContentsChanged(EventArgs e)
        {
            var tmp = ContentsChanged;
            if (tmp != null)
            {
                tmp(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="E:SignalsChanged"/> event.
        /// </summary>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void OnSignalsChanged(EventArgs e)
        {
            var tmp = SignalsChanged;
            if (tmp != null)
            {
                tmp(this, e);
            }
        }

        private void DataProviderNodesChanged(object sender, EventArgs e)
        {
            OnContentsChanged(EventArgs.Empty);

            this.RefreshSegmentsView();
        }

        /// <summary>
        /// Connections are keyed by the signal's full name, so a rename would orphan them. Each
        /// connection that names the old full name on either end is removed and recreated against
        /// the new name, with the other end kept.
        /// </summary>
        private void DataProviderVariableRenamed(object sender, MpVariableRenamedEventArgs e)
        {
            // The list is copied first because Disconnect and ConnectSignals change the connection
            // set while the loop runs.
            foreach (var connection in signalConnectionService.Connections.GetConnections(this).ToList())
            {
                // This branch handles the renamed variable as the source. The new signal goes on
                // the From side, and the unchanged To end is looked up from the existing
                // connection.
                if (connection.From.SignalSystemName == e.OldFullName)
                {
                    var oldConnectableSignal = this.signalConnectionService.GetConnectableSignal(connection.To);
                    var newConnectableSignal = this.signalConnectionService.GetConnectableSignal(e.Variable.FullName, connection.From.SignalProviderSystemName);
                    this.signalConnectionService.Disconnect(new[] { connection });
                    // Errors from reconnecting go into a discarded collection, so a failed re-link
                    // is not reported to the user.
                    this.signalConnectionService.ConnectSignals(new[] { newConnectableSignal }, new[] { oldConnectableSignal }, new StringCollection());
                }
                else if (connection.To.SignalSystemName == e.OldFullName)
                {
                    var oldConnectableSignal = this.signalConnectionService.GetConnectableSignal(e.Variable.FullName, connection.To.SignalProviderSystemName);
                    var newConnectableSignal = this.signalConnectionService.GetConnectableSignal(connection.From);
                    this.signalConnectionService.Disconnect(new[] { connection });
                    this.signalConnectionService.ConnectSignals(new[] { newConnectableSignal }, new[] { oldConnectableSignal }, new StringCollection());
                }
            }

            this.RefreshSegmentsView();
        }

        private void DataProviderVariablesChanged(object sender, EventArgs e)
        {
            OnSignalsChanged(EventArgs.Empty);

            this.RefreshSegmentsView();
        }

        private IMpConnectionData GetConnectionData()
        {
            if (this.currentConnectionData == null)
            {
                RefreshCurrentConnectionData();
            }
            // Current can be null when the mediator has no project, and callers must handle a null
            // result.
            return this.currentConnectionData == null ? null : this.currentConnectionData.Current;
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        /// <exception cref="Syritia.Components.ServiceNotFoundException">
        /// Thrown if required service is not available.
        /// </exception>
        private void Init()
        {
            // Init resolves services lazily, so a component created with the parameterless
            // constructor can get them later through GetService from its site. Public members that
            // touch services or columns must call Init first.
            if (isInit)
            {
                return;
            }

            ////resolve dependencies
            if (resourceService == null)
            {
                resourceService = (ICommonResourceService2)this.GetService(typeof(ICommonResourceService2));
            }
            if (resourceService == null)
            {
                throw new ServiceNotFoundException("ICommonResourceService2");
            }

            if (mpMediator == null)
            {
                mpMediator = (IMpMediator)this.GetService(typeof(IMpMediator));
            }
            if (mpMediator == null)
            {
                throw new ServiceNotFoundException("IMpMediator");
            }

            if (signalConnectionService == null)
            {
                signalConnectionService = (ISignalConnection)this.GetService(typeof(ISignalConnection));
            }
            if (signalConnectionService == null)
            {
                throw new ServiceNotFoundException("ISignalConnection");
            }

            if (messageLogs == null)
            {
                messageLogs = (IMessageLogs2)this.GetService(typeof(IMessageLogs2));
            }
            if (messageLogs == null)
            {
                throw new ServiceNotFoundException("IMessageLogs2");
            }
            // The log is fetched even when the logs service was passed to the constructor, because
            // messageLog is never set anywhere else. WriteOutputMessage relies on Init having run.
            messageLog = messageLogs.GetMessageLog("General");

            if (uiFramework == null)
            {
                uiFramework = (IUIFramework2)this.GetService(typeof(IUIFramework2));
            }
            if (uiFramework == null)
            {
                throw new ServiceNotFoundException("IUIFramework2");
            }

            // The columns are rebuilt here and not in the constructor, because the header texts
            // need resourceService, which may only become available from the site.
            columns = new List<ConnectionControlColumn>() {
				new ConnectionControlColumn { Name = MpVariablesAdapter.columnNameAddress, HeaderText = resourceService.GetString("MpAdapter.AddressColumnName"), Width = 60 },
				new ConnectionControlColumn { Name = MpVariablesAdapter.columnNameDescription, HeaderText = resourceService.GetString("MpAdapter.DescriptionColumnName") },
			};

            if (viewManager == null)
            {
                viewManager = new SegmentViewManager(mpMediator, uiFramework, resourceService, signalConnectionService);
            }

            this.RefreshCurrentConnectionData();

            // These handlers are lambdas that are never removed. The isInit guard is what stops
            // them being added more than once.
            mpMediator.DataProviderChanged += (s, e) => this.RefreshCurrentConnectionData();
            mpMediator.ConnectionModeChange += (s, e) => this.RefreshCurrentConnectionData();

            // The flag is set last. If any service lookup throws, the next call retries the whole
            // initialization.
            isInit = true;
        }

        /// <summary>
        /// This runs when the adapter first initializes and whenever the mediator reports a new
        /// data provider or connection mode. It is skipped when the same Current/Other pair is
        /// already active, so handlers are not attached twice and no spurious ContentsChanged is
        /// raised.
        /// </summary>
        private void RefreshCurrentConnectionData()
        {
            var newData = CurrentConnectionData.Create(mpMediator);
            if (Equals(this.currentConnectionData, newData))
            {
                return;
            }

            // Handlers are detached from every old data set, Current and Other, before switching.
            // Otherwise events from a closed project or the previous mode would still reach this
            // adapter.
            if (this.currentConnectionData != null)
            {
                foreach (var data in this.currentConnectionData.All)
                {
                    data.NodesChanged -= this.DataProviderNodesChanged;
                    data.VariablesChanged -= this.DataProviderVariablesChanged;
                    data.VariableRenamed -= this.DataProviderVariableRenamed;
                }
            }

            this.currentConnectionData = newData;

            if (this.currentConnectionData != null)
            {
                // Both data sets are subscribed, not just Current. A rename in the hidden tree
                // therefore still re-links connections.
                foreach (var data in this.currentConnectionData.All)
                {
                    data.NodesChanged += this.DataProviderNodesChanged;
                    data.VariablesChanged += this.DataProviderVariablesChanged;
                    data.VariableRenamed += this.DataProviderVariableRenamed;
                }
            }

            // This is raised even when the new data is null, for example after the project closes,
            // so the UI clears its tree.
            OnContentsChanged(EventArgs.Empty);

            this.RefreshSegmentsView();
        }

        private void RefreshSegmentsView()
        {
            if (viewManager == null)
            {
                return;
            }
            viewManager.Refresh();
        }

        private void WriteOutputMessage(IErrorMessage message)
        {
            messageLog.LocalizableMessage(message.MessageResource, message.Severity, message.Parameters);
        }

        private void WriteOutputMessages(IEnumerable<IErrorMessage> messages)
        {
            if (messages == null)
            {
                return;
            }

            foreach (var message in messages)
            {
                WriteOutputMessage(message);
            }
        }

        /// <summary>
        /// This holds the variables tree and the segments tree. Which one is Current depends on the
        /// project's connection mode, and the other is kept as Other so its events are still
        /// handled.
        /// </summary>
        private class CurrentConnectionData : IEquatable<CurrentConnectionData>
        {
            public static CurrentConnectionData Create(IMpMediator multiprogMediator)
            {
                var projectData = multiprogMediator.Project;
                if (projectData == null)
                {
                    return null;
                }

                if (multiprogMediator.ProjectSettings.ConnectionMode == MpConnectionMode.Variables)
                {
                    ////We connect to Multiprog variables, hide DAT entries for segments.
                    return new CurrentConnectionData { Current = projectData.Variables, Other = projectData.Segments };
                }

                ////Hide Multiprog variables tree, we connect DAT entries for segments.
                return new CurrentConnectionData { Current = projectData.Segments, Other = projectData.Variables };
            }

            public IEnumerable<IMpConnectionData> All
            {
                get
                {
                    if (null != this.Current)
                    {
                        yield return this.Current;
                    }

                    if (null != this.Other)
                    {
                        yield return this.Other;
                    }
                }
            }

            public IMpConnectionData Current { get; private set; }

            public IMpConnectionData Other { get; private set; }

            #region Equality

            public static bool operator ==(CurrentConnectionData left, CurrentConnectionData right)
            {
                return Equals(left, right);
            }

            public static bool operator !=(CurrentConnectionData left, CurrentConnectionData right)
            {
                return !Equals(left, right);
            }

            /// <summary>
            /// Two instances are equal when they hold the same Current and the same Other.
            /// RefreshCurrentConnectionData uses this to skip redundant switches.
            /// </summary>
            public bool Equals(CurrentConnectionData other)
            {
                // This uses the overloaded == operator, which goes through object.Equals and so
                // has no recursion; a null argument returns false.
                if (other == null)
                {
                    return false;
                }

                if (ReferenceEquals(this, other))
                {
                    return true;
                }

                return Equals(this.Current, other.Current)
                    && Equals(this.Other, other.Other);
            }

            public override bool Equals(object obj)
            {
                if (obj == null)
                {
                    return false;
                }

                if (ReferenceEquals(this, obj))
                {
                    return true;
                }

                if (obj.GetType() != this.GetType())
                {
                    return false;
                }

                return Equals((CurrentConnectionData)obj);
            }

            public override int GetHashCode()
            {
                // The hash is built from Current and Other, matching Equals. Each missing part
                // counts as 0.
                return ((this.Current != null ? this.Current.GetHashCode() : 0) * 397) ^ (this.Other != null ? this.Other.GetHashCode() : 0);
            }

            #endregion
        }
    }
}
