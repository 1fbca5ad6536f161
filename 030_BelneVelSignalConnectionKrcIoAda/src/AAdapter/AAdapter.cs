using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Text;

using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using Syritia.SignalConnection;
using Syritia.UIFramework;

using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.CoreUtil.Logging;
using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.Common.KrcSpecific;
using BelneVel.VisualConfig.Mediator;

namespace BelneVel.SignalConnection.KrcIoAdapter.AAdapter
{
	/// <summary>Implements the base functionality of an adapter.</summary>
	public abstract partial class AAdapter<S> : SyritiaComponent, IAdapterBase, ISignalProvider, IConnectionAssistant where S : ASignal<S>
	{
		/// <summary>The characters to replaces with double/tripple characters, when <see
		/// cref="IOutputWindow.WriteLine(String,Object[])"/> is used.</summary>
		private static readonly char[] OccupiedCharacters = new char[] { '{', '}' };

		/// <summary>Stores the logger.</summary>
		private readonly IOutputWindow logger;

		/// <summary>Stores all column to display.</summary>
		protected readonly ObservableCollection<ACustomColumn<S>> CustomColumns;

		/// <summary>Stores the root node.</summary>
		public readonly RootNode<S> RootNode = new RootNode<S>();

		/// <summary>Stores the atoms services component.</summary>
		private IAtomsServices atomsServices;

		/// <summary>Get the device controller context.</summary>
		private IDeviceControllerContext deviceControllerContext;

		/// <summary>Stores the current live of <see cref="SuppressEvents"/>.</summary>
		private int eventSuppressCounter;

		/// <summary>Stores the Fdt Container component.</summary>
		private ISyritiaFdtContainer fdtContainer;

		/// <summary>Stores the UI framework component.</summary>
		private IUIFramework2 framework;

		/// <summary>Stores whether any changes have been made or not.</summary>
		private bool modified;

		/// <summary>Stores the object store component.</summary>
		private IObjectStore objectStore;

		/// <summary>Stores the device controller.</summary>
		private IDeviceController oldDeviceController;

		/// <summary>Stores whether a project is currently opened or not.</summary>
		private bool projectOpening;

		/// <summary>Initializes a new instance of the <see cref="AAdapter{S}"/> class.</summary>
		protected AAdapter()
		{
			logger = ApplicationHelper.GetLogger();
			CustomColumns = new ObservableCollection<ACustomColumn<S>>();
			// Every change to the column collection raises ColumnsChanged, which is cached rather
			// than raised while events are suppressed.
			CustomColumns.CollectionChanged += (a, b) => FireEvent(ColumnsChanged);
		}

		/// <summary>Occurs when the columns have changed.</summary>
		public event EventHandler ColumnsChanged;

		/// <summary>Occurs when the contents have changed.</summary>
		public event EventHandler ContentsChanged;

		/// <summary>Occurs when <see cref="Modified"/> has changed.</summary>
		public event EventHandler ModificationChanged;

		/// <summary>Occurs when the signals have changed.</summary>
		public event EventHandler SignalsChanged;

		/// <summary>Gets the system name of the adapter.</summary>
		public abstract string SystemName { get; }

		/// <summary>Gets the storage of the adapter.</summary>
		public abstract ISignalsGroup Storage { get; }

		/// <summary>Creates a tree item.</summary>
		/// <param name="parent">The parent tree item.</param>
		/// <param name="storage">The storage of the tree item.</param>
		/// <returns>The created tree item.</returns>
		public abstract ATreeItem<S> CreateTreeItem(ATreeItem<S> parent, INamedDomainObject storage);

		/// <summary>Gets whether the adapter supports creation of signals.</summary>
		public virtual bool CanCreateSignals
		{
			get { return false; }
		}

		/// <summary>Gets the display name.</summary>
		public string DisplayName { get; set; }

		/// <summary>Gets whether any changes have been made or not.</summary>
		public bool Modified
		{
			get { return modified; }
			internal set
			{
				// Clearing the flag is always honoured, even while a project is opening, so a
				// reset during load can drop stale changes.
				if (modified && !value)
				{
					modified = value;
					FireEvent(ModificationChanged);
				}
				else if (!ProjectOpening && modified != value)
				{
					modified = value;
					FireEvent(ModificationChanged);
				}
			}
		}

		/// <summary>Gets the provider type.</summary>
		/// <returns>The provider type.</returns>
		public virtual ProviderType ProviderType
		{
			get { return default(ProviderType); }
		}

		/// <summary>Gets the tree items.</summary>
		/// <returns>The tree items.</returns>
		public IEnumerable<ITreeItem> TreeItems
		{
			get
			{
				// A snapshot array is returned, so callers can enumerate it while the root's node
				// list changes.
				int count = RootNode.Nodes.Count;
				ITreeItem[] items = new ITreeItem[count];

				for (int i = 0; i < count; i++)
				{
					items[i] = RootNode.Nodes[i];
				}

				return items;
			}
		}

		/// <summary>Gets whether tree item creation is supported.</summary>
		/// <param name="treeItem">The tree item for which to determine the feature.</param>
		/// <returns>True if supported, false if not.</returns>
		public bool CanCreateTreeItemSignals(ITreeItem treeItem)
		{
			ATreeItem<S> tmp = SafeCastTreeItem(treeItem);
			return tmp != null && tmp.CanCreateSignals;
		}

		/// <summary>Gets whether signal deletion is supported.</summary>
		/// <param name="ioSignals">The signals for which to determine the feature.</param>
		/// <returns>True if supported, false if not.</returns>
		public bool CanDeleteSignals(ReadOnlyCollection<IIOSignal> ioSignals)
		{
			// ensure we cast all signals, otherwise someone tries to delete other adapter's signals.
			foreach (S signal in CastSignals(ioSignals, true))
			{
				if (!signal.CanDelete)
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>Gets whether signal editing is supported.</summary>
		/// <param name="ioSignals">The signals for which to determine the feature.</param>
		/// <returns>True if supported, false if not.</returns>
		public virtual bool CanEditSignals(ReadOnlyCollection<IIOSignal> ioSignals)
		{
			// ensure we cast all signals, otherwise someone tries to edit other adapter's signals.
			foreach (S signal in CastSignals(ioSignals, true))
			{
				if (!signal.CanEdit)
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>Compares two signals for a given custom column.</summary>
		/// <param name="columnName">The column name.</param>
		/// <param name="signal1">The first signal.</param>
		/// <param name="signal2">The second signal.</param>
		/// <returns>Zero if both are the same, -1 if the first is before the second, 
		/// 1 if the first is after the second.</returns>
		/// <exception cref="ArgumentException">Throws if the column cannot be found.</exception>
		public int CompareCustomColumn(string columnName, IIOSignal signal1, IIOSignal signal2)
		{
			foreach (ACustomColumn<S> column in CustomColumns)
			{
				if (column.Name == columnName)
				{
					return column.Compare(CastSignal(signal1, true), CastSignal(signal2, true));
				}
			}

			// CompareCustomColumn and GetCustomColumnText use the first column with a matching
			// name, so column names are expected to be unique.
			throw new ArgumentException("Invalid column name: " + columnName);
		}

		/// <summary>Creates new signals.</summary>
		/// <param name="originSignals">The signals that should be used as basis for the newt creations.</param>
		/// <param name="destination">The destination to add the new signals to.</param>
		/// <param name="errorMessages">All possible occured errors during the creation.</param>
		/// <returns>The created signals.</returns>
		/// <exception cref="InvalidOperationException">Throws if the adapter doesn't support creation or
		///  when <see cref="CanCreateTreeItemSignals"/> is false.</exception>
		public IList<IIOSignal> CreateSignals(ReadOnlyCollection<IIOSignal> originSignals, ITreeItem destination, StringCollection errorMessages)
		{
			if (!CanCreateSignals)
			{
				throw new InvalidOperationException();
			}

			// CastTreeItem throws for null or for items not of this adapter, so casted is never
			// null below.
			ATreeItem<S> casted = CastTreeItem(destination);
			if (!casted.CanCreateSignals)
			{
				throw new InvalidOperationException();
			}

			return casted.Create(this, originSignals, casted, errorMessages);
		}

		/// <summary>Deletes signals.</summary>
		/// <param name="ioSignals">The signals to delete.</param>
		/// <param name="errorMessages">All possible occured errors during the creation.</param>
		/// <returns>True if the deletion succeeded, false if not.</returns>
		/// <exception cref="ArgumentException">Throws if any signals isn't supported by this adapter.</exception>
		public bool DeleteSignals(ReadOnlyCollection<IIOSignal> ioSignals, StringCollection errorMessages)
		{
			ATreeItem<S> node = GetTreeItem(ioSignals, true);
			IEnumerable<S> signals = CastSignals(ioSignals, true);

			return node.Delete(this, signals, errorMessages);
		}

		/// <summary>Edits signals.</summary>
		/// <param name="ioSignals">The signals to edit.</param>
		/// <param name="errorMessages">All possible occured errors during the creation.</param>
		/// <returns>The edited signals.</returns>
		/// <exception cref="InvalidOperationException">Throws if the edit fails.</exception>
		public IList<IIOSignal> EditSignals(ReadOnlyCollection<IIOSignal> ioSignals, StringCollection errorMessages)
		{
			return GetTreeItem(ioSignals, true).Edit(this, CastSignals(ioSignals, true), errorMessages);
		}

		/// <summary>Searches a tree item by its name.</summary>
		/// <param name="treeItemName">The name of the tree item.</param>
		/// <returns>The tree item.</returns>
		public ITreeItemBase FindTreeItem(string treeItemName)
		{
			// The search is breadth first, so the shallowest item with a matching display name
			// wins. Items that are not ITreeItemBase are skipped along with their subtrees.
			Queue<ITreeItem> queue = new Queue<ITreeItem>(TreeItems);

			while (queue.Count != 0)
			{
				ITreeItemBase item = queue.Dequeue() as ITreeItemBase;
				if (item != null)
				{
					// The match is an ordinal, case-sensitive comparison. An item whose
					// DisplayName is null throws here.
					if (item.DisplayName.Equals(treeItemName))
					{
						return item;
					}
					else
					{
						foreach (ITreeItem t in item.SubItems)
						{
							queue.Enqueue(t);
						}
					}
				}
			}

			return null;
		}

		/// <summary>Gets the custom column text.</summary>
		/// <param name="columnName">The name of the custom column.</param>
		/// <param name="signal">The signal for which to get the custom text.</param>
		/// <returns>The custom text.</returns>
		/// <exception cref="ArgumentException">Throws when the column cannot be found.</exception>
		public string GetCustomColumnText(string columnName, IIOSignal signal)
		{
			foreach (ACustomColumn<S> column in CustomColumns)
			{
				if (column.Name == columnName)
				{
					return column.GetText(CastSignal(signal, true));
				}
			}

			throw new ArgumentException("columnName");
		}

		/// <summary>Gets the information for signal related columns.</summary>
		/// <param name="item">The selected tree item.</param>
		/// <returns>The column specifications.</returns>
		public IEnumerable<ConnectionControlColumn> GetCustomColumns(ITreeItem item)
		{
			ATreeItem<S> casted = SafeCastTreeItem(item);

			if (casted == null)
			{
				// For items that do not belong to this adapter, the result is null rather than an
				// empty sequence.
				return null;
			}

			List<ConnectionControlColumn> result = new List<ConnectionControlColumn>();
			foreach (ACustomColumn<S> column in CustomColumns)
			{
				if (column.IsValidFor(casted))
				{
					result.Add(new ConnectionControlColumn
					{
						ContentTypes = ConnectionControlColumn.ColumnContentTypes.Text,
						HeaderText = column.HeaderText,
						HorizontalAlignment = column.Alignment,
						Name = column.Name,
						SizeType = column.SizeType,
						Visible = true,
						Width = column.Width
					});
				}
			}

			return result;
		}


		/// <summary>Gets the display full path of a signal.</summary>
		/// <param name="signal">The name of a signal.</param>
		/// <returns>The display full path.</returns>
		public string GetDisplayPath(IIOSignal signal)
		{
			S castedSignal = CastSignal(signal, true);

			StringBuilder sb = new StringBuilder(castedSignal.Name);

			// For a signal with no registered owner, node is null and the loop below throws.
			ATreeItem<S> node = GetOwner(castedSignal);

			// The path is built from leaf to root by inserting at the front. A signal "In1" under
			// "Bus" under "Module" becomes "Module/Bus/In1". The root node itself is not included.
			do
			{
				sb.Insert(0, '/');
				sb.Insert(0, node.DisplayName);
				node = GetParent(node);
			} while (node != RootNode);

			return sb.ToString();
		}

		/// <summary>Gets a signal for a full name.</summary>
		/// <param name="fullName">The full qualified name of a signal.</param>
		/// <returns>A signal.</returns>
		public IIOSignal GetIOSignal(string fullName)
		{
			// Lookup is by exact full name; unknown names return null.
			if (!signals.ContainsKey(fullName))
			{
				return null;
			}

			return signals[fullName];
		}

		/// <summary>Gets the signals of a tree item.</summary>
		/// <param name="item">the parent tree item of the signals.</param>
		/// <returns>A list of signals.</returns>
		public IList<IIOSignal> GetIOSignals(ITreeItem item)
		{
			ATreeItem<S> casted = SafeCastTreeItem(item);
			if (casted == null)
			{
				// A null item, or an item of another adapter, yields an empty list rather than an
				// error.
				return new List<IIOSignal>(0);
			}

			return casted.Signals;
		}

		/// <summary>Gets the tree item of a signal.</summary>
		/// <param name="signal">A signal.</param>
		/// <returns>The tree item.</returns>
		public ITreeItem GetTreeItem(IIOSignal signal)
		{
			return GetOwner(CastSignal(signal, true));
		}

		/// <summary>Sets <see cref="Modified"/> to true.</summary>
		public void Modify()
		{
			Modified = true;
		}

		/// <summary>Called when a project is closed.</summary>
		public virtual void ProjectClose()
		{
			// Project close and new always discard the whole tree. Going through ProjectOpening
			// guarantees the adapter ends up unmodified.
			ProjectOpening = true;
			Reset(true);
			ProjectOpening = false;
		}

		/// <summary>Called when a new project is created.</summary>
		public virtual void ProjectNew()
		{
			ProjectOpening = true;
			Reset(true);
			ProjectOpening = false;
		}

		/// <summary>Called when a project is opened.</summary>
		/// <param name="uri">The URI to the project.</param>
		public virtual void ProjectOpen(Uri uri)
		{
			DebugLogger.WriteInfo("AAdapter", string.Format(CultureInfo.InvariantCulture, "{0} ProjectOpen Begin", this), 1);

			// ProjectOpening is set before events are suppressed and cleared after they resume.
			// Cached events that fire in ResumeEvents, and any node changes they cause, therefore
			// still cannot set Modified.
			ProjectOpening = true;
			SuppressEvents();
			// Passing false keeps the nodes and lookup tables; Load is expected to rebuild them.
			Reset(false);

			try
			{
				this.Load();
			}
			finally
			{
				// Suppress and resume must stay paired here; the resume and the reset of
				// ProjectOpening run even when Load throws.
				ResumeEvents();
				ProjectOpening = false;
			}

			DebugLogger.WriteInfo("AAdapter", string.Format(CultureInfo.InvariantCulture, "{0} ProjectOpen End", this), 2);
		}

		/// <summary>Called when a project is saved.</summary>
		/// <param name="uri">The URI to the project.</param>
		public virtual void ProjectSave(Uri uri)
		{
			// Passing false clears only the Modified flag; the tree and lookup tables are kept
			// because they are written below.
			Reset(false);

			if (Storage != null)
			{
				// StartTransactionIf reports whether this call opened the transaction, and that
				// flag is handed to commit and rollback so an enclosing transaction is left for
				// its owner.
				bool started = ObjectStore.CurrentTransactionDomain.StartTransactionIf("Saving '" + DisplayName + "'");
				try
				{
					// The stored groups and signals are cleared first so the store holds exactly
					// what is in the tree and no entries from an earlier save remain.
					Storage.SignalGroups.Clear();
					Storage.Signals.Clear();

					Extensions.Save(RootNode.Nodes, this, Storage);

					ObjectStore.CurrentTransactionDomain.CommitTransaction(started);
				}
				catch (Exception ex)
				{
					ObjectStore.CurrentTransactionDomain.RollbackTransaction(started);
					BelneVel.CoreUtil.Logging.DebugLogger.WriteError(ex);
					Modified = true;
				}
			}
		}

		/// <summary>Resumes <see cref="TreeItem{S}.PropertyChanged"/> and tries to fire cached events.</summary>
		/// <remarks>Resume calls must be balanced so that for each call to <see cref="SuppressEvents"/> there
		///  must be the same number of calls to <see cref="ResumeEvents"/> to restore event firing.</remarks>
		public void ResumeEvents()
		{
			// The root node is resumed on every call, while cached events fire only once the
			// counter reaches zero. With two SuppressEvents calls, the first ResumeEvents fires
			// nothing and the second fires the cache.
			RootNode.ResumeEvents();

			// The counter is clamped at zero, so an extra ResumeEvents call does not push it
			// negative and block later firing.
			eventSuppressCounter = Math.Max(0, eventSuppressCounter - 1);

			if (eventSuppressCounter == 0)
			{
				lock (cachedEvents)
				{
					foreach (EventHandler handler in cachedEvents)
					{
						if (handler != null)
						{
							// Each cached handler is invoked once with empty arguments, no matter
							// how many times the event was raised while suppressed.
							handler(this, EventArgs.Empty);
						}
					}

					cachedEvents.Clear();
				}
			}
		}

		/// <summary>Suppress <see cref="TreeItem{S}.PropertyChanged"/> and allows to cache events for future firing.</summary>
		/// <remarks>Suppress calls must be balanced so that for each call to <see cref="SuppressEvents"/> there must be 
		/// the same number of calls to <see cref="ResumeEvents"/> to restore event firing.</remarks>
		public void SuppressEvents()
		{
			RootNode.SuppressEvents();

			eventSuppressCounter++;
		}

		/// <summary>Gets whether a connection can be made.</summary>
		/// <param name="source">A source.</param>
		/// <param name="destination">A destination.</param>
		/// <param name="errorMessages">All possible occured errors during the creation.</param>
		/// <returns>True if valid, false if invalid.</returns>
		public virtual bool CanConnect(ReadOnlyCollection<ConnectableSignal> source, ReadOnlyCollection<ConnectableSignal> destination, StringCollection errorMessages)
		{
			return true;
		}

		/// <summary>Gets whether signals and be grouped.</summary>
		/// <param name="ioSignals">The signals.</param>
		/// <param name="dataType">The data type of the resulting group.</param>
		/// <returns>True if they can be grouped, false if not.</returns>
		public virtual bool CanGroup(ReadOnlyCollection<ConnectableSignal> ioSignals, IecType dataType)
		{
			// ioSignals must hold at least one entry, otherwise indexing the first element throws.
			ATreeItem<S> owner = GetTreeItem(ioSignals[0].GetOriginalSignals(), false);

			foreach (ConnectableSignal signal in ioSignals)
			{
				// Any signal whose owner differs from the first signal's owner makes the set
				// ungroupable. Signals from another adapter give a null owner.
				if (owner != GetTreeItem(signal.GetOriginalSignals(), false))
				{
					return false;
				}
			}

			List<S> childSignals = new List<S>();

			if (owner != null)
			{
				foreach (ConnectableSignal signal in ioSignals)
				{
					childSignals.AddRange(CastSignals(signal.GetOriginalSignals(), true));
				}
			}

			if (owner != null)
			{
				return owner.CanGroup(childSignals, dataType);
			}

			// When none of the signals belong to this adapter, the owner is null and grouping is
			// not vetoed here.
			return true;
		}

		/// <summary>Gets whether a connection can be splitted.</summary>
		/// <param name="signal">A connection.</param>
		/// <param name="dataType">The data type used for the given signal.</param>
		/// <returns>True if valid, false if invalid.</returns>
		public virtual bool CanSplit(ConnectableSignal signal, IecType dataType)
		{
			foreach (IIOSignal original in signal.GetOriginalSignals())
			{
				// Signals from other adapters give null and are skipped; only this adapter's
				// signals can veto a split.
				S castedSignal = CastSignal(original, false);
				if (castedSignal != null && !castedSignal.CanSplit)
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>Connects.</summary>
		/// <param name="source">A source.</param>
		/// <param name="destination">A destination.</param>
		/// <param name="errorMessages">All possible occured errors during the creation.</param>
		/// <returns>True if the connection succeeded.</returns>
		public virtual bool Connect(ReadOnlyCollection<ConnectableSignal> source, ReadOnlyCollection<ConnectableSignal> destination, StringCollection errorMessages)
		{
			return true;
		}

		/// <summary>Disconnects. Does nothing.</summary>
		/// <param name="source">A source.</param>
		/// <param name="destination">A destination.</param>
		public virtual void Disconnect(ReadOnlyCollection<ConnectableSignal> source, ReadOnlyCollection<ConnectableSignal> destination)
		{
		}

		/// <summary>Groups signals.</summary>
		/// <param name="ioSignals">The signals to group.</param>
		/// <param name="dataType">The type of the grouping.</param>
		/// <returns>True if the grouping was successful, false if not.</returns>
		public virtual bool GroupSignals(ReadOnlyCollection<ConnectableSignal> ioSignals, IecType dataType)
		{
			return true;
		}

		/// <summary>Gets whether a connection can be made.</summary>
		/// <param name="source">The source.</param>
		/// <param name="destination">The destination.</param>
		/// <param name="errorMessages">All possible occured errors during the creation.</param>
		/// <returns>True if valid, false if invalid.</returns>
		public virtual bool IsConnectionValid(ConnectableSignal source, ConnectableSignal destination, StringCollection errorMessages)
		{
			return true;
		}

		/// <summary>Called when the project is being saved. Does nothing.</summary>
		public virtual void Save()
		{
		}

		/// <summary>Splits a connection.</summary>
		/// <param name="signal">The signal.</param>
		/// <param name="dataType">The data type.</param>
		/// <returns>True if the separation was successful, false if not.</returns>
		public virtual bool Split(ConnectableSignal signal, IecType dataType)
		{
			return true;
		}
	}

	/// <content>Contains internal and private members.</content>
	public partial class AAdapter<S>
	{
		/// <summary>Gets the active device controller.</summary>
		public IDeviceController DeviceController
		{
			// While startup has not completed the context is null, so the controller is null.
			get { return deviceControllerContext == null ? null : deviceControllerContext.ActiveDeviceController; }
		}

		/// <summary>Gets whether a context (I.e. a solution) is present or not.</summary>
		public bool IsContextPresent
		{
			get { return ObjectStore != null && ObjectStore.Solution.IsOpen; }
		}

		/// <summary>Gets the atoms services component.</summary>
		internal IAtomsServices AtomsServices
		{
			// Services are looked up on first use and cached; a null lookup result is tried again
			// on the next access.
			get { return atomsServices ?? (atomsServices = this.GetService<IAtomsServices>()); }
		}

		/// <summary>Gets the Fdt Container component.</summary>
		internal ISyritiaFdtContainer FdtContainer
		{
			get { return fdtContainer ?? (fdtContainer = this.GetService<ISyritiaFdtContainer>()); }
		}

		/// <summary>Gets the object store component.</summary>
		internal IObjectStore ObjectStore
		{
			get { return objectStore ?? (objectStore = this.GetService<IObjectStore>()); }
		}

		/// <summary>Gets whether a project is currently opened or not.</summary>
		internal bool ProjectOpening
		{
			get { return projectOpening; }
			set
			{
				if (projectOpening != value)
				{
					projectOpening = value;
					// Entering or leaving the opening state always clears Modified, so a load
					// starts and ends unmodified.
					Modified = false;
				}
			}
		}

		/// <summary>Gets the signal connection component.</summary>
		internal ISignalConnection SignalConnectionService
		{
			get { return signalConnectionService ?? (signalConnectionService = this.GetService<ISignalConnection>()); }
			set { signalConnectionService = value; }
		}

		/// <summary>Gets the UI framework component.</summary>
		internal IUIFramework2 UIFramework
		{
			get { return framework ?? (framework = this.GetService<IUIFramework2>()); }
		}

		/// <summary>Gets the VisualConfig</summary>
		internal IVisualConfig VisualConfig
		{
			get { return visualConfig ?? (visualConfig = this.GetService<IVisualConfig>()); }
		}

		/// <summary>Gets the XML generation.</summary>
		internal IXmlGenerationService XmlGenerationService
		{
			get { return xmlGenerationService ?? (xmlGenerationService = this.GetService<IXmlGenerationService>()); }
		}

		/// <summary>Gets the tree item for a signal.</summary>
		/// <param name="item">A signal.</param>
		/// <returns>The tree item for the signal.</returns>
		public ATreeItem<S> GetOwner(S item)
		{
			// Signals that are not registered, for example those of nodes never attached to the
			// tree, have no owner, and null is returned.
			if (!owners.ContainsKey(item))
			{
				return null;
			}

			return owners[item];
		}

		/// <summary>Gets the parent tree item for a tree item.</summary>
		/// <param name="item">A tree item.</param>
		/// <returns>The parent tree item.</returns>
		public ATreeItem<S> GetParent(ATreeItem<S> item)
		{
			if (!parents.ContainsKey(item))
			{
				return null;
			}

			return parents[item];
		}

		/// <summary>Initializes this component.</summary>
		public override void Initialize()
		{
			base.Initialize();
			ComponentFramework.StartupCompleted += OnStartUpCompleted;
		}

		/// <summary>Gets the adapter for a specific component.</summary>
		/// <typeparam name="T">The type of the component.</typeparam>
		/// <param name="name">The name of the component.</param>
		/// <returns>The component.</returns>
		/// <exception cref="SyritiaComponentNotFoundException">Throws when component cannot be found.</exception>
		protected T GetComponent<T>(string name) where T : class
		{
			// Both a missing component and one of the wrong type are reported as not found.
			T component = ComponentFramework.GetComponent(name) as T;

			if (component == null)
			{
				throw new SyritiaComponentNotFoundException(name);
			}

			return component;
		}

		/// <summary>Resets the internal state. Should be called after each opening/saving operation.</summary>
		/// <param name="resetNodes">Whether to also reset the <see cref="RootNode"/>.</param>
		internal void Reset(bool resetNodes)
		{
			Modified = false;

			if (resetNodes)
			{
				// All three lookup maps are cleared along with the nodes, so no old signal or tree
				// item can still be resolved.
				owners.Clear();
				parents.Clear();
				signals.Clear();

				// Nodes are disposed depth first, child nodes and their signals before the node
				// itself. Disposal happens before the list is cleared so every node can still be
				// reached.
				DisposeNodes(RootNode.Nodes);
				RootNode.Nodes.Clear();
			}
		}

		/// <summary>Reacts on changes of the device controller.</summary>
		/// <param name="onDeviceController">The old device controller.</param>
		protected virtual void OnDeviceControllerChanged(IDeviceController onDeviceController)
		{
		}

		/// <summary>Reacts on changes to the device controller.</summary>
		protected virtual void OnDeviceControllerObjectChanged()
		{
		}

		/// <summary>Reacts on the startup completed event.</summary>
		/// <param name="sender">Sender of the event.</param>
		/// <param name="e">Event arguments.</param>
		protected virtual void OnStartUpCompleted(object sender, EventArgs e)
		{
			deviceControllerContext = DeviceControllerContext.GetContext(UIFramework);
			// The handler unsubscribes from the old controller before subscribing to the new one,
			// so change notices come only from the active controller. OnDeviceControllerChanged
			// receives the previous controller, and the field is updated afterward.
			deviceControllerContext.ActiveDeviceControllerChanged += (a, b) =>
			{
				if (oldDeviceController != null)
				{
					oldDeviceController.ObjectChanged -= DeviceControllerObjectChanged;
				}

				if (DeviceController != null)
				{
					DeviceController.ObjectChanged += DeviceControllerObjectChanged;
				}

				OnDeviceControllerChanged(oldDeviceController);
				oldDeviceController = DeviceController;
			};

			// Node changes are tracked only after startup completes. Changes made before that do
			// not set Modified.
			RootNode.PropertyChanged += NodePropertyChanged;
		}

		/// <summary>Prohibits undo.</summary>
		protected void ProhibitUndo()
		{
			if (IsContextPresent)
			{
				// Clearing the transaction history removes every undo step in the current domain,
				// not only this adapter's.
				ObjectStore.CurrentTransactionDomain.ClearTransactions();
			}
		}

		/// <summary>Ensures that the given message doesn't contain characters that can be interpreted
		///  as format characters.</summary>
		/// <param name="message">The message that may contain character considered as format characters.</param>
		/// <returns>The message with occupied characters replaced by their multi-characters counterparts.</returns>
		private static string EnsuresFormattedMessage(string message)
		{
			if (message == null)
			{
				return null;
			}

			// Messages without braces are returned as the same instance with no new string
			// allocated.
			if (message.IndexOfAny(OccupiedCharacters) == -1)
			{
				return message;
			}

			// Each brace is doubled, so "a{b}" becomes "a{{b}}" and is shown unchanged once the
			// text is formatted.
			message = message.Replace("{", "{{");
			message = message.Replace("}", "}}");

			return message;
		}

		/// <summary>Registers items into a dictionary.</summary>
		/// <remarks>The item <paramref name="node"/> will be stored in the dictionary with the items of <paramref
		///  name="elements"/> as keys.</remarks>
		/// <typeparam name="T">The type of the keys.</typeparam>
		/// <param name="dictionary">The dictionary.</param>
		/// <param name="elements">The keys.</param>
		/// <param name="node">The value.</param>
		private static void Register<T>(Dictionary<T, ATreeItem<S>> dictionary, IEnumerable<T> elements, ATreeItem<S> node)
		{
			foreach (T element in elements)
			{
				if (!dictionary.ContainsKey(element))
				{
					dictionary.Add(element, node);
				}
			}
		}

		/// <summary>Unregisters the occurrences of a value from a dictionary.</summary>
		/// <typeparam name="T">The type of the keys.</typeparam>
		/// <param name="dictionary">The dictionary.</param>
		/// <param name="node">The value to unregister.</param>
		private static List<T> Unregister<T>(IDictionary<T, ATreeItem<S>> dictionary, ATreeItem<S> node)
		{
			List<T> result = new List<T>();

			// Keys are collected before removal because a Dictionary cannot be changed while it is
			// enumerated. This is a linear scan over all entries.
			foreach (KeyValuePair<T, ATreeItem<S>> current in dictionary)
			{
				if (current.Value == node)
				{
					result.Add(current.Key);
				}
			}

			foreach (T element in result)
			{
				dictionary.Remove(element);
			}

			return result;
		}

		/// <summary>Casts an object as a signal.</summary>
		/// <param name="signal">The object to be cast to a signal.</param>
		/// <param name="throwOnError">Whether to throw an exception when cast is invalid or not.</param>
		/// <returns>The signal or null if cast is invalid.</returns>
		/// <exception cref="ArgumentException">Throws if cast is invalid and <paramref name="throwOnError"/> is
		/// true.</exception>
		private S CastSignal(IIOSignal signal, bool throwOnError)
		{
			// A null signal always throws, even when throwOnError is false.
			if (signal == null)
			{
				throw new ArgumentNullException("signal");
			}

			S casted = signal as S;
			// When throwOnError is false, a signal of the right type but from another adapter is
			// still returned. Only the type check yields null.
			if ((casted == null || casted.SignalProviderSystemName != SystemName) && throwOnError)
			{
				throw new ArgumentException("Signal contained from different adapter.");
			}

			return casted;
		}

		/// <summary>Casts an object as signals.</summary>
		/// <param name="ioSignals">The objects to be cast to signals.</param>
		/// <param name="throwOnError">Whether to throw an exception when the cast is invalid or not.</param>
		/// <returns>The signals or false is cast is invalid.</returns>
		/// <exception cref="ArgumentException">Throws if cast is invalid and <paramref name="throwOnError"/> is
		/// true.</exception>
		private IEnumerable<S> CastSignals(ICollection<IIOSignal> ioSignals, bool throwOnError)
		{
			if (ioSignals == null)
			{
				throw new ArgumentNullException("ioSignals");
			}

			// Sizing the array from Count assumes the collection does not change while it is
			// enumerated.
			S[] casted = new S[ioSignals.Count];

			int i = 0;
			foreach (IIOSignal signal in ioSignals)
			{
				S cast = CastSignal(signal, throwOnError);
				// A single failed cast makes the whole result null rather than a partial array.
				if (cast == null)
				{
					return null;
				}

				casted[i++] = cast;
			}

			return casted;
		}

		/// <summary>Casts an object as an tree item.</summary>
		/// <param name="treeItem">The tree item to cast.</param>
		/// <returns>The cast type.</returns>
		/// <exception cref="ArgumentException">Throws when the tree item cannot be cast.</exception>
		private ATreeItem<S> CastTreeItem(ITreeItem treeItem)
		{
			if (treeItem == null)
			{
				throw new ArgumentNullException("treeItem");
			}

			ATreeItem<S> castedTreeItem = treeItem as ATreeItem<S>;

			// The null check comes first, so any failure here means the item belongs to another
			// adapter type.
			if (!(treeItem is ATreeItem<S>))
			{
				throw new ArgumentException("treeItem not a member of " + SystemName);

			}

			return castedTreeItem;
		}

		/// <summary>Writes debug information.</summary>
		/// <param name="message">The message to display.</param>
		/// <param name="parameters">The parameters of the message.</param>
		[System.Diagnostics.Conditional("DEBUG")]
		private void Debug(string message, params object[] parameters)
		{
			logger.Debug(message, parameters);
		}

		/// <summary>Reacts on changes to the device controller object.</summary>
		/// <param name="sender">Sender of the event.</param>
		/// <param name="e">Event arguments.</param>
		private void DeviceControllerObjectChanged(object sender, ObjectChangedEventArgs e)
		{
			OnDeviceControllerObjectChanged();
		}

		/// <summary>Disposes nodes.</summary>
		/// <param name="nodes">The nodes to dispose.</param>
		private void DisposeNodes(IEnumerable<ATreeItem<S>> nodes)
		{
			foreach (ATreeItem<S> node in nodes)
			{
				DisposeNodes(node.Nodes);

				foreach (S signal in node.Items)
				{
					signal.Dispose();
				}

				IDisposable disposable = node as IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
		}

		/// <summary>Fires an event or caches the event for future firing.</summary>
		/// <param name="handler">The event handler of the event.</param>
		/// <remarks>If <see cref="SuppressEvents"/> was called at least once, events will not be fired and
		/// instead stored for a later firing. <see cref="ResumeEvents"/> restores event firing. To fire events
		/// must be balanced that for each <see cref="SuppressEvents"/> call the same number of <see
		/// cref="ResumeEvents"/> are succeeded.</remarks>
		private void FireEvent(EventHandler handler)
		{
			if (handler != null)
			{
				// Events are raised directly only when no suppression is active; otherwise they
				// wait for the final ResumeEvents.
				if (eventSuppressCounter == 0)
				{
					handler(this, EventArgs.Empty);
				}
				else
				{
					lock (cachedEvents)
					{
						// Only distinct handler values are cached, so repeated changes produce a
						// single event after resume. A handler value is the delegate held at the
						// time of the call, so subscribers added later are not included.
						if (!cachedEvents.Contains(handler))
						{
							cachedEvents.Add(handler);
						}
					}
				}
			}
		}

		/// <summary>Gets the tree item that is containing the given signals.</summary>
		/// <param name="ioSignals">The signals for which to get the tree item.</param>
		/// <param name="throwOnError">Whether to throw an exception on error or not.</param>
		/// <returns>The exception.</returns>
		/// <exception cref="ArgumentException">Throws if <paramref name="throwOnError"/> is true and any error
		///occurs.</exception>
		private ATreeItem<S> GetTreeItem(IEnumerable<IIOSignal> ioSignals, bool throwOnError)
		{
			// All given signals must share one owner; a mismatch always throws, even when
			// throwOnError is false.
			ATreeItem<S> owner = null;

			foreach (IIOSignal ioSignal in ioSignals)
			{
				S castedSignal = CastSignal(ioSignal, throwOnError);
				if (castedSignal != null)
				{
					if (owner == null)
					{
						owner = GetOwner(castedSignal);
					}
					else if (owner != GetOwner(castedSignal))
					{
						throw new ArgumentException();
					}
				}
			}

			// An empty collection, or one with no signals of this adapter, leaves owner null and
			// throws only when throwOnError is true.
			if (owner == null && throwOnError)
			{
				throw new ArgumentException();
			}

			return owner;
		}

		/// <summary>Reacts on property changes of tree item nodes.</summary>
		/// <param name="sender">Sender of the event.</param>
		/// <param name="e">Event arguments.</param>
		private void NodePropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Only tree items subscribe to this handler, so the cast holds for every sender
			// registered in RegisterChildren.
			ATreeItem<S> node = (ATreeItem<S>)sender;

			// Any node property change marks the adapter as modified, including names this switch
			// ignores. The setter still blocks this while a project is opening.
			Modified = true;

			switch (e.PropertyName)
			{
				case "DisplayName":
				case "IconName":
					FireEvent(ContentsChanged);
					break;

				case "SubItems":
					// Children are unregistered before they are registered again, which rebuilds
					// the parent map and removes the handler from old children. This keeps the
					// handler from being attached twice.
					UnregisterChildren(node);
					RegisterChildren(node);
					FireEvent(ContentsChanged);
					break;

				case "Signals":
					// Unregistering first removes the signals of this node that were deleted,
					// because Register never replaces existing keys.
					UnregisterSignals(node);
					RegisterSignals(node);
					FireEvent(SignalsChanged);
					break;
			}
		}

		/// <summary>Registers all children and their signals of a given node.</summary>
		/// <param name="node">The node whose children should be registered.</param>
		private void RegisterChildren(ATreeItem<S> node)
		{
			// Register keeps the first value for a key, so a node already mapped to another parent
			// keeps the old mapping until that mapping is unregistered.
			Register(parents, node.Nodes, node);

			foreach (ATreeItem<S> child in node.Nodes)
			{
				RegisterSignals(child);
				// This handler is attached for every registered child, and UnregisterChildren
				// detaches it. Registering a child twice without unregistering it first would
				// deliver each event twice.
				child.PropertyChanged += NodePropertyChanged;

				RegisterChildren(child);
			}
		}

		/// <summary>Registers the signals of a given node.</summary>
		/// <param name="node">The node whose signals should be registered.</param>
		private void RegisterSignals(ATreeItem<S> node)
		{
			Register(owners, node.Items, node);

			// The display name is escaped because the bracket text is later used as a format
			// string, where a brace would throw.
			using (logger.CreateBracket(string.Format("Registering node {0}..", EnsuresFormattedMessage(node.DisplayName))))
			{
				foreach (S signal in node.Items)
				{
					// Full names are unique keys; a second signal with the same full name is not
					// indexed and cannot be found by GetIOSignal.
					if (!signals.ContainsKey(signal.FullName))
					{
						signals.Add(signal.FullName, signal);
					}
				}
			}
		}

		/// <summary>Tries to cast a <see cref="ITreeItem"/> to an <see cref="ATreeItem{A}"/>.</summary>
		/// <param name="treeItem">The tree item to cast.</param>
		/// <returns>The casted tree item or null if cast fails.</returns>
		private ATreeItem<S> SafeCastTreeItem(ITreeItem treeItem)
		{
			if (treeItem == null)
			{
				return null;
			}

			return treeItem as ATreeItem<S>;
		}

		/// <summary>Unregisters all children and their signals of a given node.</summary>
		/// <param name="node">The node whose children should be unregistered.</param>
		private void UnregisterChildren(ATreeItem<S> node)
		{
			List<ATreeItem<S>> unregistered = Unregister(parents, node);

			foreach (ATreeItem<S> child in unregistered)
			{
				child.PropertyChanged -= NodePropertyChanged;

				// Grandchildren are removed depth first, so the whole subtree leaves the parent,
				// owner and signal maps.
				UnregisterChildren(child);
				UnregisterSignals(child);
			}
		}

		/// <summary>Unregisters the signals of a given node.</summary>
		/// <param name="node">The node whose signals should be unregistered.</param>
		private void UnregisterSignals(ATreeItem<S> node)
		{
			List<string> unregisteredFullNames = new List<string>();

			// The signals to remove are collected first, because removing entries while
			// enumerating the dictionary would throw.
			foreach (KeyValuePair<string, S> current in signals)
			{
				// This lookup uses owners, so signals must be removed here before Unregister
				// clears the owners entries for this node.
				if (GetOwner(current.Value) == node)
				{
					unregisteredFullNames.Add(current.Key);
				}
			}

			using (logger.CreateBracket(string.Format("Unregistering node {0}..", EnsuresFormattedMessage(node.DisplayName))))
			{
				foreach (string fullName in unregisteredFullNames)
				{
					if (signals.ContainsKey(fullName))
					{
						signals.Remove(fullName);
					}
				}
			}

			Unregister(owners, node);
		}
	}

	/// <content>Contains fields.</content>
	public partial class AAdapter<S>
	{
		/// <summary>Stores the cached events.</summary>
		private readonly List<EventHandler> cachedEvents = new List<EventHandler>();

		/// <summary>Stores the signal connection component.</summary>
		private ISignalConnection signalConnectionService;

		/// <summary>Stores the VisualConfig component.</summary>
		private IVisualConfig visualConfig;

		/// <summary>Stores the owners of signals.</summary>
		private readonly Dictionary<S, ATreeItem<S>> owners = new Dictionary<S, ATreeItem<S>>();

		/// <summary>Stores the signals.</summary>
		private readonly Dictionary<string, S> signals = new Dictionary<string, S>();

		/// <summary>Stores the parents of tree items.</summary>
		private readonly Dictionary<ATreeItem<S>, ATreeItem<S>> parents = new Dictionary<ATreeItem<S>, ATreeItem<S>>();

		/// <summary>Stores the XML generation.</summary>
		private IXmlGenerationService xmlGenerationService;
	}
}
