/*
 * Represents a node of an adapter's signal tree: Items holds its signals and Nodes its child
 * nodes, and property or collection changes raise PropertyChanged. Events can be held back:
 * SuppressEvents raises a counter on this node and, recursively, on its children, and while the
 * counter is above zero FirePropertyChanged queues distinct property names in a locked cache
 * instead of raising them. ResumeEvents lowers the counters again and replays the queue once a
 * counter reaches zero. The storage constructor reads DisplayName, IconName and SignalTypes with
 * fallbacks, and SaveProperties writes them back; subclasses supply editing and LoadSignal.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using JetBrains.Annotations;

using Syritia.SignalConnection;
using Syritia.ObjectStore.DomainObjects;

using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.Common.KrcSpecific;


namespace BelneVel.SignalConnection.KrcIoAdapter.AAdapter
{
	#region Summary

	/// <summary>
	/// ATreeItem is a node of the signal tree of an adapter.
	/// It holds the signals and the sub nodes of the node.
	/// </summary>

	#endregion


	public abstract class ATreeItem<T> : ITreeItemBase
		where T : ASignal<T>
	{
        #region Fields and Properties

        /// <summary>
        /// Property names whose change events were held back while suppression was active; each
        /// name is stored at most once, and every access goes through synchCache.
        /// </summary>
        [NotNull]
        private readonly List<string>        cache = new List<string>();

        private          string              displayName;

        private          string              iconName;
        [NotNull]
        private readonly object              synchCache         = new object();

        /// <summary>
        /// Depth of nested SuppressEvents calls; FirePropertyChanged raises events only while this
        /// is zero.
        /// </summary>
        private          int                 suprressionCounter;

        private          object              tag;
        /// <summary>
        /// Adapter this node belongs to. It stays null when only the parameterless constructor
        /// runs, and ToString reads Owner.DisplayName.
        /// </summary>
        [NotNull]
        public readonly  AAdapter<T>         Owner;


        /// <summary>
        /// Signals of this node. Clear replaces this collection with a new one, so a reference
        /// taken before Clear no longer tracks the node.
        /// </summary>
        public ObservableCollection<T>        Items { get; private set; }

		public ObservableCollection<ATreeItem<T>> Nodes { get; private set; }

        #endregion


        #region Constructors


        /// <summary>
        /// Clear creates the empty Items and Nodes collections and wires them to raise Signals and
        /// SubItems, so every constructor starts from that state.
        /// </summary>
        protected ATreeItem() { Clear(); }

        protected ATreeItem([NotNull] AAdapter<T> owner) : this() { Owner = owner; }

        /// <summary>
        /// The setters raise PropertyChanged, but no handler can be attached during construction,
        /// so here they only fill the fields. SignalTypes equal to InOut is not even assigned,
        /// because it matches the field's default.
        /// </summary>
        protected ATreeItem([NotNull] AAdapter<T> owner, [NotNull] string displayName, [CanBeNull] string iconName, IOType signalTypes)
            : this(owner)
        {
            DisplayName                   = displayName;
            IconName                      = iconName;
            SignalTypes                   = signalTypes;
        }


        /// <summary>
        /// Reads back what SaveProperties writes. DisplayName falls back to the storage's
        /// DisplayName and then to its Name, IconName falls back to null, and SignalTypes falls
        /// back to InOut and is converted into this assembly's IOType.
        /// </summary>
        protected ATreeItem([NotNull] AAdapter<T> owner, [NotNull] INamedDomainObject storage)
			: this(owner, owner.AtomsServices.GetOptionalProperty(storage, "DisplayName", storage.DisplayName ?? storage.Name),
				owner.AtomsServices.GetOptionalProperty<string>(storage, "IconName", null),
                owner.AtomsServices.GetOptionalProperty(storage, "SignalTypes", Syritia.Atom.IOType.InOut).ToSignalConnection())
		{
		}


        #endregion


        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion


        #region ITreeItem

        #region Visual Items

        [NotNull]
        public string DisplayName
        {
            get { return displayName; }

            set
            {
                // An equal value returns early, so assigning the same value raises no change
                // event; the other setters follow the same rule.
                if (displayName == value)
                {
                    return;
                }

                displayName = value;

                FirePropertyChanged("DisplayName");
            }
        }

        [CanBeNull]
        public string IconName
        {
            get { return iconName; }
            set
            {
                if (iconName == value)
                {
                    return;
                }

                iconName = value;

                FirePropertyChanged("IconName");
            }
        }

        public IOType SignalTypes
        {
            get { return signalTypes; }

            set
            {
                if (signalTypes == value)
                {
                    return;
                }

                signalTypes = value;

                FirePropertyChanged("SignalTypes");
            }
        }


        /// <summary>
        /// Builds a new list on every read by copying Items as IIOSignal; adding to or removing
        /// from the result does not change the node.
        /// </summary>
        public IList<IIOSignal> Signals
        {
            get
            {
                var result = new List<IIOSignal>();
                foreach (var signal in Items)
                {
                    result.Add(signal);
                }


                return result;
            }
        }


        /// <summary>
        /// Copies Nodes into a new array on every read, so the caller gets a snapshot that later
        /// changes to Nodes do not alter.
        /// </summary>
        public IEnumerable<ITreeItem> SubItems
        {
            get
            {
                var        n          = Nodes.Count;
                ITreeItem[] foldeItems = new ITreeItem[n];
                for (var i = 0; i < n; i++)
                {
                    foldeItems[i] = Nodes[i];
                }

                return foldeItems;
            }
        }

        #endregion


        #region User Defined Data

        [CanBeNull]
        public object Tag
        {
            get { return tag; }
            set
            {
                if (tag == value)
                {
                    return;
                }

                tag = value;

                FirePropertyChanged("Tag");
            }
        }


        public string DriverInstanceName { get; internal set; }
        #endregion


        #endregion


        #region ITreeItem Editing Support

        public abstract bool CanCreateSignals { get; }

		public abstract bool CanGroup([NotNull] IEnumerable<T> signals, IecType dataType);


		public abstract IList<IIOSignal> Create([NotNull] AAdapter<T> adapter, [NotNull] IEnumerable<IIOSignal> originalSignals, [CanBeNull] ITreeItem destination, [NotNull] StringCollection errorMessages);


		public abstract bool Delete([NotNull] AAdapter<T> adapter, [NotNull] IEnumerable<T> signals, [NotNull] StringCollection errorMessages);


		public abstract IList<IIOSignal> Edit([NotNull] AAdapter<T> adapter, [NotNull] IEnumerable<T> signals, [NotNull] StringCollection errorMessages);

        #endregion

        /// <summary>
        /// Called by the Load extension once for each declaration in this node's stored group,
        /// before SignalsLoaded.
        /// </summary>
        public abstract void LoadSignal([NotNull] AAdapter<T> owner, [NotNull] ISignalDeclaration storage);


        /// <summary>
        /// Replaces both collections instead of emptying them and hooks their CollectionChanged
        /// events, so any change to Items raises Signals and any change to Nodes raises SubItems.
        /// The swap itself raises neither event.
        /// </summary>
        public void Clear()
        {
            Nodes                         = new ObservableCollection<ATreeItem<T>>();

            Items                         = new ObservableCollection<T>();
            Items.CollectionChanged      += delegate { FirePropertyChanged("Signals"); };

            Nodes.CollectionChanged      += delegate { FirePropertyChanged("SubItems"); };
        }

        #region Load / Save


        /// <summary>
        /// Hook that Load calls after all of this node's declarations are loaded and before its
        /// child groups are read; it does nothing by default.
        /// </summary>
        public virtual void SignalsLoaded() { }

		#endregion


		#region Overrides

		public override string ToString()
		{
			return $"DisplayName: {displayName}, Items: {Items.Count}, Nodes: {Nodes.Count}, Owner: {Owner.DisplayName}, Type: {typeof(T).FullName}";
		}

		#endregion


		#region Internal Methods

		/// <summary>
		/// Lowers the counter but never below zero, then resumes every child node, and only then
		/// replays this node's queue if its counter is zero. Example: after two SuppressEvents
		/// calls, the first ResumeEvents leaves 1 and replays nothing; the second reaches 0 and
		/// fires each queued name once. A child node added after SuppressEvents has a counter of
		/// zero, and the call leaves it at zero.
		/// </summary>
		internal void ResumeEvents()
		{
			if (suprressionCounter > 0)
			{
				suprressionCounter -= 1;
			}

			foreach (var node in Nodes)
			{
				node.ResumeEvents();
			}

			if (suprressionCounter == 0)
			{
				FireAllCachedEvents();
			}
		}


		/// <summary>
		/// Keys must match the storage constructor. SignalTypes is stored in its Syritia form.
		/// </summary>
		internal virtual void SaveProperties([NotNull] AAdapter<T> owner, [NotNull] IDomainObject storage)
		{
            owner.AtomsServices.CreateProperty(storage, "DisplayName", DisplayName);
            owner.AtomsServices.CreateProperty(storage, "IconName", IconName);
            owner.AtomsServices.CreateProperty(storage, "SignalTypes", SignalTypes.ToSyritia());
        }


		/// <summary>
		/// Counts only the child nodes present now; nodes added later start with a counter of zero
		/// and raise events at once.
		/// </summary>
		internal void SuppressEvents()
		{
			suprressionCounter += 1;

			foreach (var node in Nodes)
			{
				node.SuppressEvents();
			}
		}

		#endregion


		#region Private Methods

		/// <summary>
		/// Drains the queue one name at a time and takes the lock only to read the count or remove
		/// the first name, so each event is raised outside the lock. The count is read again after
		/// each event, so names queued during the loop are fired too.
		/// </summary>
		void FireAllCachedEvents()
		{
			int        count;
			string     propertyName;

            lock (synchCache)
            {
                count = cache.Count;
            }


			while (count != 0)
			{
				propertyName = string.Empty;

				lock (synchCache)
				{
					if (count > 0)
					{
						propertyName = cache[0];
						cache.Remove(propertyName);
					}
				}

				FirePropertyChanged(propertyName);

				lock (synchCache)
				{
					count = cache.Count;
				}
			}
		}

        /// <summary>
        /// With the counter at zero the event is raised at once. Otherwise the name is queued only
        /// if it is not already there, so several changes to one property become a single event on
        /// resume.
        /// </summary>
        void FirePropertyChanged(string propertyName)
        {
            if (suprressionCounter == 0)
            {
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }
            else
            {
                lock (synchCache)
                {
                    if (!cache.Contains(propertyName))
                    {
                        cache.Add(propertyName);
                    }
                }
            }
        }


        /// <summary>
        /// Starts as InOut, the same value the storage constructor uses as its fallback.
        /// </summary>
        private IOType signalTypes = IOType.InOut;

        #endregion
    }
}
