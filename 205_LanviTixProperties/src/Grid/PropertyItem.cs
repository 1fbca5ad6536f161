/*
 * Merges one property across several selected objects into a single grid row, and keeps that
 * merged state current as the underlying objects change. Add registers each PropertyItemObject,
 * subscribes weakly to its change notifications and to its metadata collection, then recomputes
 * lock conditions, visibility, read-only state and description. Later notifications from the
 * objects, their metadata or their lock conditions run the matching Update method, which sets a
 * private setter that raises PropertyChanged only when the value actually differs. Value changes
 * are not merged but passed on through ObjectValueChanged. Dispose detaches from the objects and
 * lock conditions and disposes every added object.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using LanviTix.Utils.LockConditions;

namespace LanviTix.Properties.Grid
{
    internal class PropertyItem: IPropertyItem
    {
        /// <summary>
        /// Lock conditions found in the selected objects' metadata, each subscribed to for
        /// RequerySuggested while it is in this list; rebuilt from scratch by UpdateLockConditions.
        /// </summary>
        private readonly List<ILockCondition> lockConditions;
        private readonly List<PropertyItemObject> selectedObjects;
        private string description;
        private string displayName;
        private bool disposed;
        private bool isReadOnly;
        private bool isVisible;
        /// <summary>
        /// Deduplicated reasons from the currently locked conditions; UpdateIsReadonly treats any
        /// entry as making the item read-only.
        /// </summary>
        private IReadOnlyList<string> lockReasons;

        public PropertyItem(PropertyIdentifier propertyIdentifier, string displayName, IPropertyGridEnvironment environment)
        {
            PropertyIdentifier = propertyIdentifier;
            selectedObjects = new List<PropertyItemObject>();
            lockConditions = new List<ILockCondition>(1);

            // Starts hidden; the first Add recomputes visibility from the added object.
            IsVisible = false;
            IsReadOnly = false;

            this.displayName = displayName;

            Environment = environment;
        }

        public event EventHandler MetadataChanged;

        public event EventHandler<PropertyItemObjectValueChangedEventArgs> ObjectValueChanged;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Standard dispose pattern: the work is done in Dispose(bool), and finalization is
        /// suppressed because everything is released here.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }


        public string Group => PropertyIdentifier.Group;

        public string Category => PropertyIdentifier.Category;

        public string Name => PropertyIdentifier.Name;

        public string DisplayName
        {
            get => displayName;
            private set
            {
                if (value == displayName)
                {
                    return;
                }
                displayName = value;
                OnPropertyChanged(nameof(DisplayName));
            }
        }

        public Type PropertyType => PropertyIdentifier.PropertyType;

        public Type EditorType => PropertyIdentifier.EditorType;

        public bool IsVisible
        {
            get => isVisible;
            private set
            {
                if (value == isVisible)
                {
                    return;
                }
                isVisible = value;
                OnPropertyChanged(nameof(IsVisible));
            }
        }

        public bool IsReadOnly
        {
            get => isReadOnly;
            private set
            {
                if (value == isReadOnly)
                {
                    return;
                }
                isReadOnly = value;
                OnPropertyChanged(nameof(IsReadOnly));
            }
        }

        public string Description
        {
            get => description;
            private set
            {
                if (value == description)
                {
                    return;
                }
                description = value;
                OnPropertyChanged(nameof(Description));
            }
        }

        public IReadOnlyList<string> LockReasons
        {
            get => lockReasons;
            private set
            {
                // Reference comparison; UpdateLockReasons assigns a new list each time, so every
                // recomputation with conditions present raises PropertyChanged.
                if (Equals(value, lockReasons))
                {
                    return;
                }
                lockReasons = value;
                OnPropertyChanged(nameof(LockReasons));
            }
        }

        public IPropertyGridEnvironment Environment { get; }

        public IReadOnlyList<IPropertyItemObject> SelectedObjects => selectedObjects;

        public PropertyIdentifier PropertyIdentifier { get; }

        public override string ToString()
        {
            if (selectedObjects.Count == 1)
            {
                return $"Name: {Name}, Group: {Group}, Category: {Category}, PropertyType: {PropertyType}, EditorType: {EditorType}, SelectedObject: [{selectedObjects[0]}]";
            }
            return $"Name: {Name}, Group: {Group}, Category: {Category}, PropertyType: {PropertyType}, EditorType: {EditorType}, SelectedObjects: {selectedObjects}";
        }

        /// <summary>
        /// Each call adds one more selected object and recomputes every merged value, so the item
        /// stays consistent after each addition.
        /// </summary>
        internal void Add(PropertyItemObject selectedObject)
        {
            selectedObjects.Add(selectedObject);

            // Weak subscription through the WPF event manager; an empty property name listens to
            // all property changes of the object.
            PropertyChangedEventManager.AddHandler(selectedObject, OnSelectedObjectPropertyChanged, string.Empty);

            // Metadata is only watched when it is an observable collection; a plain dictionary is
            // read once here and not again unless another object is added.
            if (selectedObject.Metadata is INotifyCollectionChanged meta)
            {
                WeakEventManager<INotifyCollectionChanged, NotifyCollectionChangedEventArgs>.AddHandler(meta, nameof(INotifyCollectionChanged.CollectionChanged), OnMetadataCollectionChanged);
            }
            // Lock conditions must be rebuilt before UpdateIsReadonly, which derives lock reasons
            // from them.
            UpdateLockConditions();
            UpdateVisibility();
            UpdateIsReadonly();
            UpdateDescription();
        }

        /// <summary>
        /// Only a managed dispose releases anything; in either case the item is then marked
        /// disposed, so later calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed && disposing)
            {
                ClearLockConditions();

                foreach (var item in selectedObjects)
                {
                    PropertyChangedEventManager.RemoveHandler(item, OnSelectedObjectPropertyChanged, string.Empty);
                    item.Dispose();
                }

                selectedObjects.Clear();
            }
            disposed = true;
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void ClearLockConditions()
        {
            foreach (var item in lockConditions)
            {
                item.RequerySuggested -= OnLockConditionRequerySuggested;
            }
            lockConditions.Clear();
        }

        private void OnLockConditionRequerySuggested(object sender, EventArgs e)
        {
            UpdateIsReadonly();
        }

        /// <summary>
        /// Metadata edits can add or remove a lock condition, so conditions are rebuilt before
        /// read-only state is recomputed and listeners are told.
        /// </summary>
        private void OnMetadataCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateLockConditions();
            UpdateIsReadonly();
            MetadataChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Routes each object notification to the single merged value it affects; other property
        /// names are ignored.
        /// </summary>
        private void OnSelectedObjectPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(IPropertyItemObject.IsVisible):
                    UpdateVisibility();
                    break;
                case nameof(IPropertyItemObject.IsReadOnly):
                    UpdateIsReadonly();
                    break;
                case nameof(IPropertyItemObject.Value):
                    // The sender is the object whose value changed, so listeners can tell which
                    // selection changed.
                    ObjectValueChanged?.Invoke(this, new PropertyItemObjectValueChangedEventArgs((IPropertyItemObject)sender));
                    break;
                case nameof(IPropertyItemObject.Description):
                    UpdateDescription();
                    break;
                case nameof(IPropertyItemObject.DisplayName):
                    UpdateDisplayName();
                    break;
            }
        }

        /// <summary>
        /// Blank descriptions are skipped and duplicates collapse, e.g. "A", "A", "B" give two
        /// distinct lines; no usable description gives null.
        /// </summary>
        private void UpdateDescription()
        {
            var distinctDescriptions = new HashSet<string>();

            foreach (var item in selectedObjects.Where(s => !string.IsNullOrWhiteSpace(s.Description)))
            {
                if (!distinctDescriptions.Contains(item.Description))
                {
                    distinctDescriptions.Add(item.Description);
                }
            }

            // Distinct texts are joined with the platform newline, one per line.
            Description = distinctDescriptions.Count > 0 ? string.Join(System.Environment.NewLine, distinctDescriptions) : null;
        }

        /// <summary>
        /// Runs only on DisplayName notifications; until then the name passed to the constructor is
        /// kept.
        /// </summary>
        private void UpdateDisplayName()
        {
            var distinctDisplayNames = new HashSet<string>();

            foreach (var item in selectedObjects.Where(s => !string.IsNullOrWhiteSpace(s.DisplayName)))
            {
                if (!distinctDisplayNames.Contains(item.DisplayName))
                {
                    distinctDisplayNames.Add(item.DisplayName);
                }
            }
            // Distinct names are joined with commas, e.g. "Width" and "Height" become a two-name
            // string; with none it becomes null.
            DisplayName = distinctDisplayNames.Count > 0 ? string.Join(", ", distinctDisplayNames) : null;
        }

        /// <summary>
        /// Lock reasons are refreshed first because the read-only check below reads the field.
        /// </summary>
        private void UpdateIsReadonly()
        {
            UpdateLockReasons();
            // Read-only when any object is read-only or when at least one lock reason is active.
            IsReadOnly = selectedObjects.Any(i => i.IsReadOnly) || lockReasons != null && lockReasons.Any();
        }

        private void UpdateLockConditions()
        {
            // Clearing first unsubscribes the old conditions so that repeated rebuilds do not
            // stack handlers.
            ClearLockConditions();

            foreach (var item in selectedObjects.Where(s => s.Metadata != null))
            {
                if (!item.Metadata.TryGetValue(PropertyDescriptorMetadata.LockConditionKey, out object value))
                {
                    continue;
                }

                if (value is ILockCondition condition)
                {
                    condition.RequerySuggested += OnLockConditionRequerySuggested;
                    lockConditions.Add(condition);
                }
            }
        }

        /// <summary>
        /// Collects the reasons of every locked condition: GetLockInfo yields name/flag pairs and
        /// only names flagged true count.
        /// </summary>
        private void UpdateLockReasons()
        {
            // With no conditions the field is set directly to an empty array, without a change
            // notification.
            if (lockConditions.Count == 0)
            {
                lockReasons = Array.Empty<string>();
                return;
            }

            var newLockInfo = new List<string>(1);

            foreach (var condition in lockConditions.Where(l => l.IsLocked))
            {
                // Example: locked condition A with {x: true, y: false} and locked B with {x: true}
                // yield just ["x"].
                foreach (var info in condition.GetLockInfo().Where(k => k.Value).Select(k => k.Key))
                {
                    if (!newLockInfo.Contains(info))
                    {
                        newLockInfo.Add(info);
                    }
                }
            }
            LockReasons = newLockInfo;
        }

        private void UpdateVisibility()
        {
            // All on an empty list is true, so an item with no objects counts as visible;
            // otherwise a single hidden object hides the row.
            IsVisible = selectedObjects.All(i => i.IsVisible);
        }
    }
}
