using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using TelveVo.Create3D;
using LanviTix.Properties.Editors;
using LanviTix.Properties.Grid;

namespace LanviTix.Properties
{
    /// <summary>
    /// A property grid control that displays properties of the selected objects.
    /// </summary>
    public class PropertyGrid : Control
    {
        /// <summary>
        /// Identifies the header dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register(
                "Header",
                typeof(object),
                typeof(PropertyGrid),
                new FrameworkPropertyMetadata(null, OnHeaderChanged));

        /// <summary>
        /// Read-only key: only OnHeaderChanged can set HasHeader, keeping it equal to whether
        /// Header is non-null.
        /// </summary>
        private static readonly DependencyPropertyKey HasHeaderPropertyKey =
            DependencyProperty.RegisterReadOnly(
                "HasHeader",
                typeof(bool),
                typeof(PropertyGrid),
                new FrameworkPropertyMetadata(false));

        /// <summary>
        /// Identifies the has header dependency property.
        /// </summary>
        public static readonly DependencyProperty HasHeaderProperty = HasHeaderPropertyKey.DependencyProperty;

        /// <summary>
        /// Identifies the header template dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderTemplateProperty =
            DependencyProperty.Register(
                "HeaderTemplate",
                typeof(DataTemplate),
                typeof(PropertyGrid),
                new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Identifies the header template selector dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderTemplateSelectorProperty =
            DependencyProperty.Register(
                "HeaderTemplateSelector",
                typeof(DataTemplateSelector),
                typeof(PropertyGrid),
                new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Identifies the selected object dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedObjectProperty =
            DependencyProperty.Register(
                "SelectedObject",
                typeof(object),
                typeof(PropertyGrid),
                new PropertyMetadata(null, OnSelectedObjectChanged));

        /// <summary>
        /// Identifies the selected objects dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedObjectsProperty =
            DependencyProperty.Register(
                "SelectedObjects",
                typeof(IEnumerable<object>),
                typeof(PropertyGrid),
                new PropertyMetadata(null, OnSelectedObjectsChanged));

        /// <summary>
        /// Groups is written only by Update; consumers can bind to it but not replace it.
        /// </summary>
        private static readonly DependencyPropertyKey GroupsPropertyKey =
            DependencyProperty.RegisterReadOnly(
                "Groups",
                typeof(IList<PropertyGridGroup>),
                typeof(PropertyGrid),
                new PropertyMetadata());

        /// <summary>
        /// Identifies the groups dependency property.
        /// </summary>
        public static DependencyProperty GroupsProperty = GroupsPropertyKey.DependencyProperty;

        /// <summary>
        /// Identifies the property resolvers dependency property.
        /// </summary>
        public static readonly DependencyProperty PropertyResolversProperty =
            DependencyProperty.Register(
                "PropertyResolvers",
                typeof(IEnumerable<IPropertyResolver>),
                typeof(PropertyGrid),
                new PropertyMetadata(null, OnPropertyResolversChanged));

        /// <summary>
        /// Identifies the property extenders dependency property.
        /// </summary>
        public static readonly DependencyProperty PropertyExtendersProperty =
            DependencyProperty.Register(
                "PropertyExtenders",
                typeof(IEnumerable<IPropertyExtender>),
                typeof(PropertyGrid),
                new PropertyMetadata(null, OnPropertyExtendersChanged));

        /// <summary>
        /// Identifies the editor selector dependency property.
        /// </summary>
        public static readonly DependencyProperty EditorSelectorProperty =
            DependencyProperty.Register(
                "EditorSelector",
                typeof(IEditorSelector),
                typeof(PropertyGrid),
                new PropertyMetadata(null, OnEditorSelectorChanged));

        /// <summary>
        /// Identifies the group template dependency property.
        /// </summary>
        public static readonly DependencyProperty GroupTemplateProperty =
            DependencyProperty.Register(
                "GroupTemplate",
                typeof(DataTemplate),
                typeof(PropertyGrid),
                new PropertyMetadata(null));

        /// <summary>
        /// Identifies the group template selector dependency property.
        /// </summary>
        public static readonly DependencyProperty GroupTemplateSelectorProperty =
            DependencyProperty.Register(
                "GroupTemplateSelector",
                typeof(DataTemplateSelector),
                typeof(PropertyGrid),
                new PropertyMetadata(null));

        /// <summary>
        /// Identifies the category template dependency property.
        /// </summary>
        public static readonly DependencyProperty CategoryTemplateProperty =
            DependencyProperty.Register(
                "CategoryTemplate",
                typeof(DataTemplate),
                typeof(PropertyGrid),
                new PropertyMetadata(null));

        /// <summary>
        /// Identifies the category template selector dependency property.
        /// </summary>
        public static readonly DependencyProperty CategoryTemplateSelectorProperty =
            DependencyProperty.Register(
                "CategoryTemplateSelector",
                typeof(DataTemplateSelector),
                typeof(PropertyGrid),
                new PropertyMetadata(null));

        /// <summary>
        /// Identifies the environment dependency property.
        /// </summary>
        public static readonly DependencyProperty EnvironmentProperty =
            DependencyProperty.Register(
                "Environment",
                typeof(PropertyGridEnvironment),
                typeof(PropertyGrid),
                new PropertyMetadata(null, OnEnvironmentChanged));

        /// <summary>
        /// Identifies the read-only dependency property.
        /// </summary>
        public static readonly DependencyProperty IsReadOnlyProperty =
            DependencyProperty.Register(
                "IsReadOnly",
                typeof(bool),
                typeof(PropertyGrid),
                new PropertyMetadata(false));

        /// <summary>
        /// Static, so all grid instances share one editor pool.
        /// </summary>
        private static readonly ItemEditorPool EditorsPool = new ItemEditorPool();

        private readonly List<INotifyPropertyCollectionChanged> registeredPropertyCollectionChangeObjects;

        private bool internalSelectedObjectUpdate;
        private bool suppressUpdate;
        /// <summary>
        /// The collection this grid currently listens to, kept so the handler can be removed when
        /// SelectedObjects changes.
        /// </summary>
        private INotifyCollectionChanged? registeredObservableSelectedObjects;
        /// <summary>
        /// Cached ordered copies of the resolver and extender collections, refreshed only in their
        /// change callbacks. They are never null.
        /// </summary>
        private IPropertyResolver[] currentResolvers;
        private IPropertyExtender[] currentExtenders;
        /// <summary>
        /// The selection currently shown: its groups, its boxes and its refresh groups. Cleanup
        /// disposes it once it has been replaced.
        /// </summary>
        private PropertyGridSelection? currentSelection;

        static PropertyGrid()
        {
            // Points the default style key at this type so the control picks up its own theme
            // style instead of the base Control style.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(
                typeof(PropertyGrid),
                new FrameworkPropertyMetadata(typeof(PropertyGrid)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyGrid"/> class.
        /// </summary>
        public PropertyGrid()
        {
            registeredPropertyCollectionChangeObjects = new List<INotifyPropertyCollectionChanged>();
            currentResolvers = [];
            currentExtenders = [];
        }

        /// <summary>
        /// Gets or sets a value indicating whether or not the property grid is read-only.
        /// </summary>
        public bool IsReadOnly
        {
            get => (bool)GetValue(IsReadOnlyProperty);
            set => SetValue(IsReadOnlyProperty, value);
        }

        /// <summary>
        /// Gets or sets the context of the property grid.
        /// </summary>
        public PropertyGridEnvironment? Environment
        {
            get => (PropertyGridEnvironment?)GetValue(EnvironmentProperty);
            set => SetValue(EnvironmentProperty, value);
        }

        /// <summary>
        /// Gets or sets the editor selector.
        /// </summary>
        public IEditorSelector? EditorSelector
        {
            get => (IEditorSelector?)GetValue(EditorSelectorProperty);
            set => SetValue(EditorSelectorProperty, value);
        }

        public DataTemplate? CategoryTemplate
        {
            get => (DataTemplate?)GetValue(CategoryTemplateProperty);
            set => SetValue(CategoryTemplateProperty, value);
        }

        public DataTemplateSelector? CategoryTemplateSelector
        {
            get => (DataTemplateSelector?)GetValue(CategoryTemplateSelectorProperty);
            set => SetValue(CategoryTemplateSelectorProperty, value);
        }

        public DataTemplate? GroupTemplate
        {
            get => (DataTemplate?)GetValue(GroupTemplateProperty);
            set => SetValue(GroupTemplateProperty, value);
        }

        public DataTemplateSelector? GroupTemplateSelector
        {
            get => (DataTemplateSelector?)GetValue(GroupTemplateSelectorProperty);
            set => SetValue(GroupTemplateSelectorProperty, value);
        }

        public IEnumerable<IPropertyResolver>? PropertyResolvers
        {
            get => (IEnumerable<IPropertyResolver>?)GetValue(PropertyResolversProperty);
            set => SetValue(PropertyResolversProperty, value);
        }

        public IEnumerable<IPropertyExtender>? PropertyExtenders
        {
            get => (IEnumerable<IPropertyExtender>?)GetValue(PropertyExtendersProperty);
            set => SetValue(PropertyExtendersProperty, value);
        }

        public IList<PropertyGridGroup>? Groups
        {
            get => (IList<PropertyGridGroup>?)GetValue(GroupsProperty);
            private set => SetValue(GroupsPropertyKey, value);
        }

        /// <summary>
        /// Gets or sets the selected objects.
        /// </summary>
        public IEnumerable<object>? SelectedObjects
        {
            get => (IEnumerable<object>?)GetValue(SelectedObjectsProperty);
            set => SetValue(SelectedObjectsProperty, value);
        }

        /// <summary>
        /// Gets or sets the selected object.
        /// </summary>
        public object? SelectedObject
        {
            get => GetValue(SelectedObjectProperty);
            set => SetValue(SelectedObjectProperty, value);
        }

        /// <summary>
        /// Gets or sets the header content.
        /// </summary>
        public object? Header
        {
            get => GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }

        /// <summary>
        /// Gets a value indicating whether a header is set.
        /// </summary>
        public bool HasHeader => (bool)GetValue(HasHeaderProperty);

        /// <summary>
        /// Gets or sets the data template that is used to display the contents of the control's header.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.Windows.DataTemplate" /> that specifies the visualization of the header.
        /// </returns>
        public DataTemplate? HeaderTemplate
        {
            get => (DataTemplate?)GetValue(HeaderTemplateProperty);
            set => SetValue(HeaderTemplateProperty, value);
        }

        /// <summary>
        /// Gets or sets a template selector that supplies logic for selecting the header template based on the actual type of the header object. 
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.Windows.Controls.DataTemplateSelector" /> that provides logic for selecting the header template. The default is null.
        /// </returns>
        public DataTemplateSelector? HeaderTemplateSelector
        {
            get => (DataTemplateSelector?)GetValue(HeaderTemplateSelectorProperty);
            set => SetValue(HeaderTemplateSelectorProperty, value);
        }

        /// <summary>
        /// Updates the grid to display new objects and configuration.
        /// </summary>
        /// <param name="selectedObjects">
        /// The selected objects.
        /// </param>
        /// <param name="propertyResolvers">
        /// The property resolvers.
        /// </param>
        /// <param name="propertyExtenders">
        /// The  property extenders.
        /// </param>
        /// <param name="environment">
        /// The environment.
        /// </param>
        /// <param name="isReadOnly">
        /// Indicates whether or not the grid instance is read-only.
        /// </param>
        public void Update(
            IEnumerable<object>? selectedObjects,
            IEnumerable<IPropertyResolver> propertyResolvers,
            IEnumerable<IPropertyExtender> propertyExtenders,
            PropertyGridEnvironment environment,
            bool isReadOnly)
        {
            try
            {
                // Every property set below would otherwise trigger its own rebuild through its
                // change callback; the flag collapses them into the single Update in the finally
                // block.
                suppressUpdate = true;
                PropertyResolvers = propertyResolvers;
                PropertyExtenders = propertyExtenders;
                Environment = environment;
                IsReadOnly = isReadOnly;
                SelectedObjects = selectedObjects;
            }
            finally
            {
                // Reset before calling Update, otherwise Update would return at once. Placing it
                // in finally keeps the grid from staying suppressed if a setter throws.
                suppressUpdate = false;
                Update();
            }
        }

        /// <summary>
        /// Clears the property grid.
        /// </summary>
        public void Clear()
        {
            try
            {
                // Same batching as Update(...): the five resets cause one rebuild instead of
                // several.
                suppressUpdate = true;
                PropertyResolvers = null;
                PropertyExtenders = null;
                Environment = null;
                IsReadOnly = false;
                SelectedObjects = null;
            }
            finally
            {
                suppressUpdate = false;
                Update();
            }
        }

        /// <summary>
        /// Called when the editor selector is changed.
        /// </summary>
        /// <param name="d">
        /// The d.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private static void OnEditorSelectorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as PropertyGrid)?.Update();
        }

        /// <summary>
        /// Called when the header is changed.
        /// </summary>
        /// <param name="d">
        /// The d.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private static void OnHeaderChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((PropertyGrid)d).SetValue(HasHeaderPropertyKey, e.NewValue != null);
        }

        /// <summary>
        /// Called when the resolvers are changed.
        /// </summary>
        /// <param name="d">
        /// The d.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private static void OnPropertyResolversChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is not PropertyGrid propertyGrid)
            {
                return;
            }

            // Resolvers are ordered by descending Priority, so CreatePropertyItems takes the
            // highest-priority resolver that can handle an object. A null collection becomes an
            // empty array, leaving the selection with no properties.
            propertyGrid.currentResolvers = propertyGrid.PropertyResolvers?.OrderByDescending(r => r.Priority).ToArray() ?? [];
            propertyGrid.Update();
        }

        /// <summary>
        /// Called when the extenders are changed.
        /// </summary>
        /// <param name="d">
        /// The d.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private static void OnPropertyExtendersChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is not PropertyGrid propertyGrid)
            {
                return;
            }

            // Extenders run in descending Priority order; every extender that can handle an object
            // is applied, not only the first.
            propertyGrid.currentExtenders = propertyGrid.PropertyExtenders?.OrderByDescending(r => r.Priority).ToArray() ?? [];
            propertyGrid.Update();
        }

        /// <summary>
        /// Called when the selected objects is changed.
        /// </summary>
        /// <param name="d">
        /// The d.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private static void OnSelectedObjectsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Setting SelectedObject below re-enters OnSelectedObjectChanged; this flag stops that
            // callback from writing SelectedObjects back and rebuilding the grid twice.
            if (d is not PropertyGrid propertyGrid || propertyGrid.internalSelectedObjectUpdate)
            {
                return;
            }

            try
            {
                propertyGrid.internalSelectedObjectUpdate = true;

                // SetCurrentValue keeps any binding on SelectedObject intact while mirroring the
                // first item of the collection, or null when it is empty or null.
                propertyGrid.SetCurrentValue(SelectedObjectProperty, propertyGrid.SelectedObjects?.FirstOrDefault());

                propertyGrid.UpdateChangeNotifiers();
                propertyGrid.Update();
            }
            finally
            {
                propertyGrid.internalSelectedObjectUpdate = false;
            }
        }

        /// <summary>
        /// Called when the selected object is changed.
        /// </summary>
        /// <param name="d">
        /// The d.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private static void OnSelectedObjectChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Mirror of the guard in OnSelectedObjectsChanged: prevents the two selection
            // properties from updating each other endlessly.
            if (d is not PropertyGrid propertyGrid || propertyGrid.internalSelectedObjectUpdate)
            {
                return;
            }

            try
            {
                propertyGrid.internalSelectedObjectUpdate = true;

                // A null single object clears the collection instead of producing a one-element
                // array holding null.
                propertyGrid.SetCurrentValue(SelectedObjectsProperty, propertyGrid.SelectedObject == null ? null : new[] { propertyGrid.SelectedObject });

                propertyGrid.UpdateChangeNotifiers();
                propertyGrid.Update();
            }
            finally
            {
                propertyGrid.internalSelectedObjectUpdate = false;
            }
        }

        /// <summary>
        /// Called when the environment is changed.
        /// </summary>
        /// <param name="d">
        /// The d.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private static void OnEnvironmentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as PropertyGrid)?.Update();
        }

        /// <summary>
        /// Creates PropertyGridCategory objects for each unique category in the list of property items.
        /// </summary>
        /// <param name="propertyItems">The property items.</param>
        /// <returns>A list of PropertyGridCategory objects.</returns>
        private static IList<PropertyGridCategory> CreateCategories(IEnumerable<PropertyItem> propertyItems)
        {
            var result = new List<PropertyGridCategory>();
            // Categories appear in the order their first item occurs, because GroupBy keeps
            // first-occurrence order.
            foreach (var category in propertyItems.GroupBy(p => p.Category))
            {
                var propertyGridCategory = new PropertyGridCategory();
                propertyGridCategory.SetCategory(category.Key, CreateItems(category), CreateCategoryActions(category));
                result.Add(propertyGridCategory);
            }

            return result;
        }

        /// <summary>
        /// Creates PropertyGridItem objects for each property item in the list of property items.
        /// </summary>
        /// <param name="propertyItems">The property items.</param>
        /// <returns>A list of PropertyGridItem objects.</returns>
        private static IList<PropertyGridItem> CreateItems(IEnumerable<PropertyItem> propertyItems)
        {
            var result = new List<PropertyGridItem>();
            foreach (var propertyItem in propertyItems)
            {
                var propertyGridItem = new PropertyGridItem();
                // Editors are taken from a shared static pool; group.Clear returns them to the
                // pool in Cleanup.
                propertyGridItem.SetItem(propertyItem, EditorsPool);
                result.Add(propertyGridItem);
            }

            return result;
        }

        /// <summary>
        /// Creates a list of unique group actions from the list of property items.
        /// </summary>
        /// <param name="propertyItems">The property items.</param>
        /// <returns>A list of unique group actions.</returns>
        private static IList<PropertyGridAction> CreateGroupActions(IEnumerable<PropertyItem> propertyItems)
        {
            var result = new List<PropertyGridAction>();
            // Actions are deduplicated by identifier, ignoring case, and the first action seen
            // keeps its place. Two items offering "Reset" and "reset" give one action.
            var category = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);
            foreach (var propertyItem in propertyItems)
            {
                var actions = propertyItem.GetGroupActions();
                foreach (var action in actions)
                {
                    var identifier = action.Identifier;
                    if (!category.Contains(identifier))
                    {
                        category.Add(identifier);
                        result.Add(action);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Creates a list of unique category actions from the list of property items.
        /// </summary>
        /// <param name="propertyItems">The property items.</param>
        /// <returns>A list of unique category actions.</returns>
        private static IList<PropertyGridAction> CreateCategoryActions(IEnumerable<PropertyItem> propertyItems)
        {
            var result = new List<PropertyGridAction>();
            // Same case-insensitive, first-wins deduplication as CreateGroupActions, applied per
            // category.
            var category = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);
            foreach (var propertyItem in propertyItems)
            {
                var actions = propertyItem.GetCategoryActions();
                foreach (var action in actions)
                {
                    var identifier = action.Identifier;
                    if (!category.Contains(identifier))
                    {
                        category.Add(identifier);
                        result.Add(action);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Determines if an editor for a given property id supports multi selection or if an object that is selected
        /// has deactivated multi-selection support.
        /// </summary>
        /// <param name="propertyItem">Item to check for multi-selection.</param>
        /// <returns>True if multi selection is supported, otherwise false.</returns>
        private static bool IsMultiSelectionSupported(PropertyItem propertyItem)
        {
            // Both conditions must hold: the editor type supports multi-selection and no selected
            // object has switched it off.
            if (!EditorsPool.IsMultiSelectionSupported(propertyItem.PropertyIdentifier.EditorType))
            {
                return false;
            }

            if (propertyItem.SelectedObjects.Any(s => PropertyDescriptorMetadata.HasDeactivatedMultiSelectionSupport(s)))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Detach from the previous collection and objects before attaching to the new ones, so a
        /// handler is never left subscribed to objects no longer selected.
        /// </summary>
        private void UpdateChangeNotifiers()
        {
            if (registeredObservableSelectedObjects != null)
            {
                registeredObservableSelectedObjects.CollectionChanged -= OnSelectedObjectsCollectionChanged;
            }

            // Only a collection implementing INotifyCollectionChanged is observed; a plain array
            // or list is rebuilt only when the property itself is reassigned.
            registeredObservableSelectedObjects = SelectedObjects as INotifyCollectionChanged;

            if (registeredObservableSelectedObjects != null)
            {
                registeredObservableSelectedObjects.CollectionChanged += OnSelectedObjectsCollectionChanged;
            }

            foreach (var registeredPropertyCollectionChangeObject in registeredPropertyCollectionChangeObjects)
            {
                registeredPropertyCollectionChangeObject.PropertyCollectionChanged -= OnPropertyCollectionChanged;
            }

            registeredPropertyCollectionChangeObjects.Clear();

            if (SelectedObjects != null)
            {
                // Only selected objects implementing INotifyPropertyCollectionChanged can request
                // a rebuild when their own property set changes.
                registeredPropertyCollectionChangeObjects.AddRange(SelectedObjects.OfType<INotifyPropertyCollectionChanged>());
            }

            foreach (var registeredPropertyCollectionChangeObject in registeredPropertyCollectionChangeObjects)
            {
                registeredPropertyCollectionChangeObject.PropertyCollectionChanged += OnPropertyCollectionChanged;
            }
        }

        private void OnPropertyCollectionChanged(object? sender, EventArgs e)
        {
            // Unsubscribe from both the selected objects and the current boxes at once. Further
            // notifications from the old selection would otherwise queue extra rebuilds.
            foreach (var item in registeredPropertyCollectionChangeObjects)
            {
                item.PropertyCollectionChanged -= OnPropertyCollectionChanged;
            }

            registeredPropertyCollectionChangeObjects.Clear();

            if (currentSelection != null)
            {
                foreach (var box in currentSelection.Boxes)
                {
                    box.PropertyCollectionChanged -= OnPropertyCollectionChanged;
                }
            }

            // Deferred through the dispatcher so the rebuild does not run inside the event raised
            // by the box or object being replaced. All handlers are detached first, so a burst of
            // change events before the queued call runs triggers at most one rebuild from this
            // handler.
            Dispatcher.BeginInvoke(() =>
            {
                UpdateChangeNotifiers();
                Update();
            });
        }

        private void OnSelectedObjectsCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateChangeNotifiers();
            Update();
        }

        private void Update()
        {
            if (suppressUpdate)
            {
                return;
            }

            // Null entries are removed first, so they neither count toward the multi-selection
            // check nor reach a resolver.
            var selectedObjects = SelectedObjects?.Where(o => o != null).ToArray() ?? [];
            var propertyItems = CreatePropertyItems(selectedObjects, out var boxes);

            // When multiple objects are selected, we only want to show properties that are supported
            // by all of them, and for which multi-selection is supported.
            if (selectedObjects.Length > 1)
            {
                // Walk backwards so RemoveAt(i) does not shift the items still to be visited. An
                // item stays only if every selected object contributed to it: with 3 objects
                // selected, an item built from 2 of them is dropped.
                for (var i = propertyItems.Count - 1; i >= 0; i--)
                {
                    var propertyItem = propertyItems[i];
                    if (propertyItem.SelectedObjects.Count != selectedObjects.Length || !IsMultiSelectionSupported(propertyItem))
                    {
                        propertyItems.RemoveAt(i);
                    }
                }
            }

            // Keep the old selection until the new one is built, so Cleanup can tell which boxes
            // the new selection reuses and must not dispose.
            var temp = currentSelection;
            currentSelection = CreateCurrentSelection(propertyItems, boxes);
            Groups = currentSelection.Groups;

            // Cleanup runs after Groups points at the new groups, so the displayed groups are
            // never ones whose editors have just been returned to the pool.
            Cleanup(temp);
        }

        private PropertyGridSelection CreateCurrentSelection(List<PropertyItem> propertyItems, IList<IPropertyBox> propertyBoxes)
        {
            var groups = new List<PropertyGridGroup>();
            // Groups follow the order in which their first item occurs among the property items.
            foreach (var group in propertyItems.GroupBy(p => p.Group))
            {
                var propertyGridGroup = new PropertyGridGroup();
                propertyGridGroup.SetGroup(group.Key, CreateCategories(group), CreateGroupActions(group));
                groups.Add(propertyGridGroup);
            }

            // Subscribing here means a change on any box of the new selection schedules a deferred
            // rebuild through OnPropertyCollectionChanged.
            foreach (var propertyCollectionChangeObject in propertyBoxes.ToList())
            {
                propertyCollectionChangeObject.PropertyCollectionChanged += OnPropertyCollectionChanged;
            }

            var refreshGroups = PropertyGridRefreshGroup.Create(groups);

            return new PropertyGridSelection(groups, propertyBoxes, refreshGroups);
        }

        private void Cleanup(PropertyGridSelection? selection)
        {
            if (selection == null)
            {
                return;
            }

            // Refresh groups are disposed before groups are cleared and boxes disposed, so none of
            // them outlives the objects it was created from.
            foreach (var refreshGroup in selection.RefreshGroups)
            {
                refreshGroup.Dispose();
            }

            foreach (var group in selection.Groups)
            {
                group.Clear(EditorsPool);
            }

            foreach (var collectionChangeObject in selection.Boxes)
            {
                // A box the new selection still holds keeps its subscription and is not disposed.
                // Only boxes dropped from the selection are unsubscribed and disposed.
                if (!IsBoxStillInUse(collectionChangeObject))
                {
                    collectionChangeObject.PropertyCollectionChanged -= OnPropertyCollectionChanged;
                    collectionChangeObject.Dispose();
                }
            }
        }

        private bool IsBoxStillInUse(IPropertyBox box)
        {
            return currentSelection != null && currentSelection.Boxes.Contains(box);
        }

        private List<PropertyItem> CreatePropertyItems(IEnumerable<object> selectedObjects, out IList<IPropertyBox> wrappers)
        {
            var editorSelector = EditorSelector;
            wrappers = new List<IPropertyBox>(3);
            var propertyItems = new Dictionary<PropertyIdentifier, PropertyItem>();

            foreach (var selectedObject in selectedObjects)
            {
                // Only the first matching resolver is used per object. An object no resolver
                // handles, or whose box returns null properties, adds nothing and registers no
                // box.
                var resolver = currentResolvers.FirstOrDefault(r => r.CanHandle(selectedObject));
                var wrapper = resolver?.GetProperties(selectedObject);
                var properties = wrapper?.GetProperties()?.ToList();
                if (properties != null)
                {
                    // The box is recorded even when it yields an empty list, so it is subscribed
                    // and later disposed together with the rest of the selection.
                    wrappers.Add(wrapper!);

                    foreach (var currentExtender in currentExtenders.Where(e => e.CanHandle(selectedObject)))
                    {
                        // Each extender gets its own box over the same properties list, so
                        // properties it adds appear in the loop below for this object.
                        var modifier = new ExtendablePropertyBox(properties);
                        currentExtender.Extend(selectedObject, modifier);
                        wrappers.Add(modifier);
                    }

                    foreach (var property in properties)
                    {
                        // Without an editor selector, or when it returns no editor type, the
                        // property is skipped entirely.
                        var editorType = editorSelector?.GetEditorType(selectedObject, property);
                        if (editorType == null)
                        {
                            continue;
                        }

                        // Items are merged across objects by property plus editor type. The same
                        // property shown with different editors on two objects becomes two items,
                        // and both are later dropped by the multi-selection filter.
                        var propertyIdentifier = new PropertyIdentifier(property, editorType);

                        if (!propertyItems.TryGetValue(propertyIdentifier, out var propertyItem))
                        {
                            // Display name and environment come from the first object that
                            // contributes this identifier; later objects only add their value
                            // entries.
                            propertyItem = new PropertyItem(propertyIdentifier, GetDisplayName(selectedObject, property), Environment);

                            propertyItems.Add(propertyIdentifier, propertyItem);
                        }

                        propertyItem.Add(new PropertyItemObject(propertyItem, selectedObject, property, GetDescription(selectedObject, property)));
                    }
                }
            }

            return propertyItems.Values.ToList();
        }

        private string GetDisplayName(object selectedObject, IPropertyDescriptor property)
        {
            var localizationService = Environment?.LocalizationService;
            var noCaption = string.IsNullOrWhiteSpace(property.DisplayName);

            // An explicit display name always wins. Without one, localization is only tried when a
            // localization service exists, and otherwise the raw property name is used.
            if (!noCaption || localizationService == null || selectedObject == null)
            {
                return noCaption
                    ? property.Name
                    : property.DisplayName;
            }

            // The lookup is keyed by the object's runtime type name, the property name and the
            // "Name" field.
            var localizedDisplayName = localizationService.GetText(selectedObject.GetType().Name, property.Name, "Name");

            if (!string.IsNullOrEmpty(localizedDisplayName))
            {
                return localizedDisplayName;
            }

            return property.Name;
        }

        private string? GetDescription(object selectedObject, IPropertyDescriptor property)
        {
            var localizationService = Environment?.LocalizationService;
            var noDescription = string.IsNullOrWhiteSpace(property.Description);

            // An explicit description is returned as is; a null or blank one passes through
            // unchanged when no localization service is available or localization yields nothing.
            if (!noDescription || localizationService == null || selectedObject == null)
            {
                return property.Description;
            }

            var localizedDescription = localizationService.GetText(selectedObject.GetType().Name, property.Name, "Description");

            if (!string.IsNullOrEmpty(localizedDescription))
            {
                return localizedDescription;
            }

            return property.Description;
        }
    }
}
