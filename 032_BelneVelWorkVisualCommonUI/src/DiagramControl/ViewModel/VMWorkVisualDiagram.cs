/*
 * Abstract view model that ties diagram entities to named domain objects from an object store.
 * AddEntityAt records each entity under its domain object and subscribes to that object's
 * ObjectChanged; BindDomainList subscribes to lists and keeps a snapshot per list name; entity
 * removal and ObjectStoreChanged notifications undo both. Mouse handlers from the base class are
 * extended to show or hide a ContextControl entity, whose commands come from the diagram provider
 * and from the subclass's GetContext. Selection is mirrored both ways with the UI framework's
 * SelectedObject. Entity positions are stored as a per-object property named after the diagram,
 * inside object-store transactions that are rolled back on failure.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using Syritia.UIFramework;
using BelneVel.Atoms;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.WorkVisualCommonUI.DiagramControl.Interfaces;
using BelneVel.WorkVisualCommonUI.DiagramControl.ViewModel.Entities;
using Brush = System.Windows.Media.Brush;
using Color = System.Drawing.Color;
using Point = System.Windows.Point;

namespace BelneVel.WorkVisualCommonUI.DiagramControl.ViewModel
{
    /// <summary>
    /// Base class for all WorkVisual diagrams.
    /// </summary>
    public abstract class VMWorkVisualDiagram : DiagramViewModelBaseClass
    {
        /// <summary>
        /// Prefix of the per-object position property. The constructor stores the given name with
        /// spaces replaced by '\0', and every position method builds the property name as
        /// diagramName + "DiagramPosition".
        /// </summary>
        private readonly string diagramName;

        /// <summary>
        /// Stores entities that are bound to domain objects.
        /// </summary>
        private readonly Dictionary<INamedDomainObject, DataEntityModel>
            domainObjectDictionary = new Dictionary<INamedDomainObject, DataEntityModel>();

        /// <summary>
        /// Per domain object, the lists currently subscribed to DomainObjectListChanged.
        /// BindDomainList adds each list instance at most once, and the private RemoveBinding drops
        /// the key once its list runs empty, so every key present holds at least one list.
        /// </summary>
        private readonly Dictionary<INamedDomainObject, List<IDomainObjectList>> domainObjectListDictionary =
            new Dictionary<INamedDomainObject, List<IDomainObjectList>>();

        /// <summary>
        /// Stores the initial list of bound references for checking for changes.
        /// </summary>
        private readonly Dictionary<IDomainObject, Dictionary<string, IDomainObjectList>> domainObjectListRepository =
            new Dictionary<IDomainObject, Dictionary<string, IDomainObjectList>>();

        /// <summary>
        /// Looked up from the object store in the constructor; it is used both to read the current
        /// selection and to publish the diagram's own selection.
        /// </summary>
        private readonly IUIFramework2 uiFramework;

        /// <summary>
        /// Set first by InitContextControl with the provider as context, then replaced by
        /// AddCommandsToContextControl each time the context control is shown.
        /// </summary>
        private Command helpCommand;
        /// <summary>
        /// When false, ShowContextControl does nothing while the selected joint's DefaultState is
        /// Fixed.
        /// </summary>
        private bool showContextMenuOnFixedJoint = true;

        protected VMWorkVisualDiagram(IViewModel parent, IDiagramProvider diagramProvider,
            INamedDomainObject namedDomainObject, string diagramName) : base(parent)
        {
            // Makes OnNamedDomainObjectChanged copy each object's DisplayName into its entity's
            // DescriptionText.
            UseDisplayName = true;

            DiagramProvider = diagramProvider;

            NamedDomainObject = namedDomainObject;
            // Example: "Work Flow" is stored as "Work\0Flow", so its position property is named
            // "Work\0FlowDiagramPosition".
            this.diagramName = diagramName.Replace(' ', '\0');

            // ActiveCommandChanged switches the diagram's tool and clears the selection.
            // ObjectStoreChanged removes entities and list bindings of objects deleted from the
            // store.
            DiagramProvider.ActiveCommandChanged += DiagramProviderActiveCommandChanged;
            DiagramProvider.ObjectStore.ObjectStoreChanged += OnObjectStoreChanged;
            ContextControl = new ContextControlModel(this, this, DiagramProvider.ObjectStore);
            // Must run after ContextControl is assigned, because it adds the provider's toggle
            // commands to that control.
            InitContextControl();

            RessourceService = DiagramProvider.ObjectStore.GetService<ICommonResourceService2>();
            uiFramework = DiagramProvider.ObjectStore.GetService<IUIFramework2>();

            // Must follow the uiFramework assignment above, since the UIFramework property only
            // returns that field.
            UIFramework.SelectedObjectChanged += UiFrameworkSelectedObjectChanged;
        }

        public INamedDomainObject NamedDomainObject { get; private set; }
        /// <summary>
        /// Supplies the object store, the commands and their command infos used throughout the
        /// class; set once in the constructor.
        /// </summary>
        public IDiagramProvider DiagramProvider { get; private set; }
        /// <summary>
        /// The context control is itself an entity: it becomes visible by being added to Entities
        /// and is hidden by being removed from it.
        /// </summary>
        protected ContextControlModel ContextControl { get; private set; }

        //  Controls if the diagram should be updated when the datamodel changes from the object store
        protected bool UpdateFromObjectStore { get; set; }

        /// <summary>
        /// Provides access to the entities diagram.
        /// </summary>
        protected Dictionary<INamedDomainObject, DataEntityModel> DomainObjectDictionary
        {
            get { return domainObjectDictionary; }
        }

        protected ICommonResourceService2 RessourceService { get; private set; }

        protected bool ShowContextMenuOnFixedJoint
        {
            get { return showContextMenuOnFixedJoint; }
            set { showContextMenuOnFixedJoint = value; }
        }

        /// <summary>
        /// Set to true by the constructor; when false, domain object changes only trigger DoLayout.
        /// </summary>
        protected bool UseDisplayName { get; set; }

        protected IUIFramework2 UIFramework
        {
            get { return uiFramework; }
        }

        /// <summary>
        /// Writes the current position of every bound entity back to the object store. Positions
        /// equal to the stored value are skipped, so no transaction is started when nothing moved.
        /// </summary>
        public virtual void Closed()
        {
            UpdateModelPositionsInObjectStore();
        }

        public override void OnRightMouseUpOnArrow(object dataContext, MouseButtonEventArgs mouseButtonEventArgs)
        {
            base.OnRightMouseUpOnArrow(dataContext, mouseButtonEventArgs);
            // A right click on an arrow shows the context control only when something is selected
            // afterwards. A right click on the empty canvas always shows it.
            if (SelectedDataEntities.Count != 0 || SelectedJoint != null)
            {
                ShowContextControl();
            }
        }

        public override void OnLeftMouseDownOnArrow(object dataContext, MouseButtonEventArgs mouseButtonEventArgs)
        {
            base.OnLeftMouseDownOnArrow(dataContext, mouseButtonEventArgs);
            // Every left press, whether on an arrow, the canvas or an entity, hides the context
            // control after the base handler has run.
            HideContextControl();
        }

        /// <summary>
        /// Runs the base disposal first. It then detaches this class's handler from each bound
        /// domain object, releases every list binding and unsubscribes from the UI framework's
        /// selection event; domainObjectDictionary keeps its entries.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();

            //  Unbind the data model elements
            foreach (var dictEntry in DomainObjectDictionary)
            {
                dictEntry.Key.ObjectChanged -= OnNamedDomainObjectChanged;
            }
            RemoveBindings();
            UIFramework.SelectedObjectChanged -= UiFrameworkSelectedObjectChanged;
        }


        #region OnMouse Methods

        protected override void OnLeftMouseButtonDownOnCanvas(Point pt, MouseButtonEventArgs mouseButtonEventArgs)
        {
            base.OnLeftMouseButtonDownOnCanvas(pt, mouseButtonEventArgs);
            HideContextControl();
        }

        protected override void OnLeftMouseButtonUpOnCanvas(Point pt, MouseButtonEventArgs mouseButtonEventArgs)
        {
            base.OnLeftMouseButtonUpOnCanvas(pt, mouseButtonEventArgs);
        }

        protected override void OnRightMouseButtonDownOnCanvas(Point point, MouseButtonEventArgs mouseButtonEventArgs)
        {
            base.OnRightMouseButtonDownOnCanvas(point, mouseButtonEventArgs);
            HideContextControl();
        }

        protected override void OnRightMouseButtonUpOnCanvas(Point point, MouseButtonEventArgs mouseButtonEventArgs)
        {
            base.OnRightMouseButtonUpOnCanvas(point, mouseButtonEventArgs);
            // A right button release on the empty canvas always shows the context control,
            // whatever is selected.
            ShowContextControl();
        }

        protected override void OnLeftMouseDownOnDataEntity(DataEntityModel dataEntity,
            MouseButtonEventArgs mouseButtonEventArgs)
        {
            base.OnLeftMouseDownOnDataEntity(dataEntity, mouseButtonEventArgs);
            HideContextControl();
        }

        protected override void OnLeftMouseUpOnDataEntity(DataEntityModel dataEntity,
            MouseButtonEventArgs mouseButtonEventArgs)
        {
            // In DefineRelation mode the base handler is skipped entirely, and a release over an
            // entity ends a relation drag. With no dragged joint the release does nothing in this
            // mode.
            if (ActiveCommand == DiagramCommandsEnum.DefineRelation)
            {
                if (DraggedJoint != null)
                {
                    // JointIsAcceptable decides whether the dragged joint may end on this entity.
                    // Only then is the subclass asked to relate the start entity's domain object
                    // to this one. The dragged joint is removed in both cases.
                    if (dataEntity.JointIsAcceptable(DraggedJoint))
                    {
                        // Neue Relation erstellen
                        EstablishConnection(DraggedJoint.StartEntity.Data as INamedDomainObject,
                            dataEntity.Data as INamedDomainObject);
                    }

                    // Gezogenes Joint entfernen
                    RemoveJoint(DraggedJoint);
                }
            }
            else
            {
                base.OnLeftMouseUpOnDataEntity(dataEntity, mouseButtonEventArgs);
            }
        }

        protected override void OnRightMouseUpOnDataEntity(DataEntityModel dataEntity,
            MouseButtonEventArgs mouseButtonEventArgs)
        {
            base.OnRightMouseUpOnDataEntity(dataEntity, mouseButtonEventArgs);
            // Same rule as for arrows: the context control opens only while an entity or a joint
            // is selected.
            if (SelectedDataEntities.Count != 0 || SelectedJoint != null)
            {
                ShowContextControl();
            }
        }

        #endregion

        #region Binding and Unbinding Methods

        protected bool ContainsDomainObject(INamedDomainObject domainObject)
        {
            return domainObjectDictionary.ContainsKey(domainObject);
        }

        /// <summary>
        /// Gets a diagram element by a reference to domain object. Null is returned if doesnt match.
        /// </summary>
        /// <param name="domainObject">The element that diagram should have linked to.</param>
        /// <returns>Diagram element element that is represented by domain object. Can return null</returns>
        protected DataEntityModel GetDataEntity(INamedDomainObject domainObject)
        {
            // A null domainObject makes ContainsKey throw ArgumentNullException instead of
            // returning null.
            if (domainObjectDictionary.ContainsKey(domainObject))
            {
                return domainObjectDictionary[domainObject];
            }
            return null;
        }

        /// <summary>
        /// Binds a domain object list and a data model.
        /// </summary>
        /// <param name="domainObject">The domain object that should bound to a data model.</param>
        /// <param name="domainObjectList">The domain object list to bound.</param>
        protected void BindDomainList(INamedDomainObject domainObject, IDomainObjectList domainObjectList)
        {
            // The first binding for a domain object creates its list entry, with room for three
            // lists, and its snapshot table keyed by list name.
            if (!domainObjectListDictionary.ContainsKey(domainObject))
            {
                domainObjectListDictionary.Add(domainObject, new List<IDomainObjectList>(3));
            }

            if (!domainObjectListRepository.ContainsKey(domainObject))
            {
                domainObjectListRepository.Add(domainObject, new Dictionary<string, IDomainObjectList>());
            }
            // The snapshot is read through the list's Context and Name, not through domainObject.
            // It is refreshed even when the list is already bound, so binding again resets the old
            // list that the next change reports.
            if (domainObjectListRepository[domainObject].ContainsKey(domainObjectList.Name))
            {
                domainObjectListRepository[domainObject][domainObjectList.Name] =
                    DomainObjectsHelper.GetPropertyValue<IDomainObjectList>(domainObjectList.Context,
                        domainObjectList.Name);
            }
            else
            {
                var ok = DomainObjectsHelper.GetPropertyValue<IDomainObjectList>(domainObjectList.Context,
                    domainObjectList.Name);

                domainObjectListRepository[domainObject].Add(domainObjectList.Name, ok);
            }

            // A list instance that is already bound is not subscribed again, so
            // DomainObjectListChanged runs once per change however often BindDomainList is called.
            if (domainObjectListDictionary[domainObject].Contains(domainObjectList))
            {
                return;
            }

            domainObjectList.ListChanged += DomainObjectListChanged;
            domainObjectListDictionary[domainObject].Add(domainObjectList);
        }

        /// <summary>
        /// Unbinds a domain object list and data model.
        /// </summary>
        /// <param name="domainObject">The domain object whose domain object list is bound to a data model.</param>
        protected void RemoveBinding(INamedDomainObject domainObject)
        {
            // Loops on the first element because the private RemoveBinding removes entries from
            // this list; it stops when the key disappears with the last list removed.
            while (domainObjectListDictionary.ContainsKey(domainObject)
                   && domainObjectListDictionary[domainObject].Count > 0)
            {
                var lst = domainObjectListDictionary[domainObject][0];
                RemoveBinding(domainObject, lst);
            }
        }

        protected void RemoveBindings()
        {
            // Always takes the first remaining key. RemoveBinding(key) removes that key when its
            // last list is unbound, so the count falls by one on each pass and the loop ends.
            while (domainObjectListDictionary.Count > 0)
            {
                var key = domainObjectListDictionary.Keys.ElementAt(0);
                RemoveBinding(key);
            }
        }

        #endregion

        #region EntityList Change Events

        /// <summary>
        /// Is called when a domain object list has changed.
        /// </summary>
        /// <param name="context">The domain object context.</param>
        /// <param name="domainObjectList">>The current DomainObject list.</param>
        /// <param name="oldDomainObjectList">The previously, cached DomainObject list</param>
        /// <param name="listChangedEventArgs">The <see cref="ListChangedEventArgs"/> instance containing the event data.</param>
        protected virtual void OnDomainObjectListChanged(INamedDomainObject context,
            IDomainObjectList domainObjectList, IDomainObjectList oldDomainObjectList,
            ListChangedEventArgs listChangedEventArgs)
        {
        }

        #endregion

        #region Diagram Operation Methods

        /// <summary>
        /// Establishes a relation between two domain objects.
        /// </summary>
        /// <param name="source">The source domain object.</param>
        /// <param name="target">The target domain object.</param>
        protected abstract void EstablishConnection(INamedDomainObject source, INamedDomainObject target);

        /// <summary>
        /// Clears all diagram entities (including joints) on the diagram canvas.
        /// </summary>
        protected virtual void ClearVisuals()
        {
            // Only event handlers, selection and visuals are cleared here; domainObjectDictionary
            // and the list bindings keep their entries.
            foreach (var dictEntry in domainObjectDictionary)
            {
                dictEntry.Key.ObjectChanged -= OnNamedDomainObjectChanged;
            }
            SelectedJoint = null;
            SelectedDataEntities.Clear();
            DataEntities.Clear();
        }

        /// <summary>
        /// Gets the joint between two data entities.
        /// </summary>
        /// <param name="start">The start.</param>
        /// <param name="end">The end.</param>
        /// <returns>the joint between two data entities</returns>
        protected JointModel GetJoint(INamedDomainObject start, INamedDomainObject end)
        {
            // Direction matters: a joint running from end to start is not found. Data is compared
            // with ==, and the first match is returned. Unlike JointExists, this loop does not
            // skip joints whose StartEntity or EndEntity is null.
            foreach (var joint in Joints)
            {
                if (joint.StartEntity.Data == start && joint.EndEntity.Data == end)
                {
                    return joint;
                }
            }

            return null;
        }

        /// <summary>
        /// Attaches a joint between two data entities.
        /// </summary>
        /// <param name="from">The start entity.</param>
        /// <param name="to">The end entity.</param>
        /// <returns>The created joint.</returns>
        protected JointModel AttachJoint(INamedDomainObject from, INamedDomainObject to)
        {
            // Both objects must already have entities on this diagram; otherwise null is returned
            // and nothing is attached.
            if (from != null
                && to != null
                && domainObjectDictionary.ContainsKey(from)
                && domainObjectDictionary.ContainsKey(to))
            {
                return AttachJointToEntities(domainObjectDictionary[from], domainObjectDictionary[to], true);
            }

            return null;
        }

        /// <summary>
        /// Checks if joint between two data entities already exists.
        /// </summary>
        /// <param name="from">The start entity.</param>
        /// <param name="to">The end entity.</param>
        /// <returns>True if joint exists, False otherwise.</returns>
        protected bool JointExists(INamedDomainObject from, INamedDomainObject to)
        {
            foreach (var joint in Joints)
            {
                if (joint.StartEntity != null
                    && joint.EndEntity != null
                    && joint.StartEntity.Data == from
                    && joint.EndEntity.Data == to)
                {
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// Loads each bound object's stored position into its entity, the screen location cache and
        /// the position cache. For an object without the property, one is created from its
        /// EntityScreenLocsCache value. All creations share one transaction that is committed after
        /// the loop. Any exception rolls back and is rethrown, and DoLayout runs only on success.
        /// </summary>
        protected void InitializeModelPositionsInObjectStore()
        {
            try
            {
                foreach (var key in DomainObjectDictionary.Keys)
                {
                    var propName = diagramName + "DiagramPosition";

                    if (key.ContainsProperty(propName))
                    {
                        //  Init the position in the model
                        var pos = key.GetPropertyValue<Point>(propName);
                        EntityScreenLocsCache[key] = pos;

                        DomainObjectDictionary[key].Position = pos;
                        AddPositionToCache(DomainObjectDictionary[key]);
                    }
                    else
                    {
                        // StartTransactionIf is called for each missing property. The commit below
                        // runs once, and only if IsTransactionActive reports a transaction.
                        DiagramProvider.ObjectStore.CurrentTransactionDomain.StartTransactionIf("Add item");
                        key.CreateProperty(propName, EntityScreenLocsCache[key]);
                    }
                }

                if (DiagramProvider.ObjectStore.CurrentTransactionDomain.IsTransactionActive)
                {
                    DiagramProvider.ObjectStore.CurrentTransactionDomain.CommitTransaction();
                }

                DoLayout();
            }
            catch (Exception)
            {
                DiagramProvider.ObjectStore.CurrentTransactionDomain.RollbackTransaction();
                throw;
            }
        }


        /// <summary>
        /// Registers the entity returned by the base class under its domain object and subscribes
        /// to ObjectChanged. For a domain object that already has an entity, Dictionary.Add throws
        /// ArgumentException after the base has already added the entity.
        /// </summary>
        protected DataEntityModel AddEntityAt(Point position, DataEntityModel entity,
            INamedDomainObject namedDomainObject, ConnectorModes connectorMode)
        {
            var result = base.AddEntityAt(position, entity, (object)namedDomainObject, connectorMode);

            DomainObjectDictionary.Add(namedDomainObject, result);
            BindDomainObject(namedDomainObject);

            return result;
        }

        protected void BindDomainObject(INamedDomainObject namedDomainObject)
        {
            namedDomainObject.ObjectChanged += OnNamedDomainObjectChanged;
        }


        /// <summary>
        /// The handler, the list bindings and the dictionary entry are released before the base
        /// removes the entity. Entities whose Data is not an INamedDomainObject go straight to the
        /// base removal.
        /// </summary>
        protected override void RemoveEntity(DataEntityModel model)
        {
            var obj = model.Data as INamedDomainObject;
            if (obj != null)
            {
                obj.ObjectChanged -= OnNamedDomainObjectChanged;
                RemoveBinding(obj);
                DomainObjectDictionary.Remove(obj);
                HideContextControl();
            }
            base.RemoveEntity(model);
        }


        /// <summary>
        /// Removes entity that is bound to a domain object from diagram.
        /// </summary>
        /// <param name="namedDomainObject">The entity element that should be removed.</param>
        protected virtual void RemoveEntity(INamedDomainObject namedDomainObject)
        {
            // Objects with no entity on this diagram are ignored, which lets OnObjectStoreChanged
            // pass every deleted object here.
            if (domainObjectDictionary.ContainsKey(namedDomainObject))
            {
                RemoveEntity(domainObjectDictionary[namedDomainObject]);
            }
        }

        #endregion

        #region Domain Object Event Handlers

        protected virtual void OnNamedDomainObjectChanged(object sender, ObjectChangedEventArgs e)
        {
            // Changes raised by objects that are no longer in the dictionary are ignored.
            if ((sender is INamedDomainObject) && DomainObjectDictionary.ContainsKey(sender as INamedDomainObject))
            {
                var namedDomainObject = sender as INamedDomainObject;

                if (UseDisplayName)
                {
                    DomainObjectDictionary[namedDomainObject].DescriptionText = namedDomainObject.DisplayName;
                }

                DoLayout();
            }
        }

        #endregion

        #region ContextControl

        protected virtual void AddCommandsToContextControl()
        {
            // The help command is requested anew for the current GetContext result each time. It
            // is added only when the provider returns one.
            helpCommand = DiagramProvider.GetHelpCommand(GetContext());

            if (helpCommand != null)
            {
                ContextControl.AddCommand(helpCommand, DiagramProvider.GetCommandInfoForCommand(helpCommand),
                    GetContext());
            }
        }

        /// <summary>
        /// Gets the context to show for the context control.
        /// </summary>
        protected abstract object[] GetContext();

        #endregion

        #region Event Handlers

        protected virtual void UiFrameworkSelectedObjectChanged(object sender, EventArgs e)
        {
            // A selection is mirrored only when it is wrapped in a SelectionObject whose primary
            // SelectedObject is an INamedDomainObject.
            var selectedObject = UIFramework.SelectedObject as SelectionObject;

            if ((selectedObject != null) && (selectedObject.SelectedObject is INamedDomainObject))
            {
                DataEntityModel dataEntity;

                // The previous selection is cleared only when the primary object has an entity
                // here. Otherwise the entities for SelectedObjects are added to whatever is
                // already selected.
                if (domainObjectDictionary.TryGetValue(selectedObject.SelectedObject as INamedDomainObject,
                    out dataEntity))
                {
                    DeselectEntities();
                    DeselectJoint(SelectedJoint);

                    SelectEntity(dataEntity);
                }

                if (selectedObject.SelectedObjects != null)
                {
                    // Only INamedDomainObject elements in SelectedObjects are considered; other
                    // types are skipped.
                    foreach (var obj in selectedObject.SelectedObjects.OfType<INamedDomainObject>())
                    {
                        if (domainObjectDictionary.TryGetValue(obj, out dataEntity))
                        {
                            SelectEntity(dataEntity);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles the ObjectStoreChanged event of the ObjectStore control.
        /// </summary>
        protected virtual void OnObjectStoreChanged(object sender, ObjectStoreChangeEventArgs e)
        {
            //  Process deleted domain objects
            foreach (var domainObject in e.RemovedDomainObjects)
            {
                // RemoveEntity already unbinds the lists of an object that has an entity, so the
                // check below finds no key in that case. It only matters for objects that have
                // bound lists but no entity on this diagram.
                if (domainObject is INamedDomainObject)
                {
                    RemoveEntity(domainObject as INamedDomainObject);
                    if (domainObjectListDictionary.ContainsKey(domainObject as INamedDomainObject))
                    {
                        foreach (var lst in domainObjectListDictionary[domainObject as INamedDomainObject])
                        {
                            lst.ListChanged -= DomainObjectListChanged;
                            // Removing the key inside the loop is possible because the loop walks
                            // the List held by the entry, not the dictionary. The Remove calls
                            // after the first find no key.
                            domainObjectListDictionary.Remove(domainObject as INamedDomainObject);
                        }
                    }
                }
            }
        }

        protected override void OnEntitySelected(EntityModel model, EntityStates state)
        {
            base.OnEntitySelected(model, state);
            // Publishes the selection to the UI framework only when exactly one entity is selected
            // and the state is Selected. It also requires that the framework does not already hold
            // a SelectionObject for the same Data. Multi-selection and reselecting the current
            // object leave the framework's selection as it is.
            if (model.Data != null && model.Data is INamedDomainObject
                                   && (!(uiFramework.SelectedObject is SelectionObject)
                                       || (uiFramework.SelectedObject as SelectionObject).SelectedObject != model.Data)
                                   && SelectedDataEntities.Count == 1
                                   && state == EntityStates.Selected)
            {
                uiFramework.SelectedObject = new SelectionObject(model.Data);
            }
        }
        #endregion

        #region Helper Methods

        /// <summary>
        /// Returns quietly when the object or the list is not bound. Besides detaching the handler,
        /// it drops the snapshot stored under the list's Name. Once the object's last list is gone
        /// it drops the object's key, which ends the loops in RemoveBinding and RemoveBindings.
        /// </summary>
        private void RemoveBinding(INamedDomainObject domainObject, IDomainObjectList domainObjectList)
        {
            if (!domainObjectListDictionary.ContainsKey(domainObject))
            {
                return;
            }

            if (!domainObjectListDictionary[domainObject].Contains(domainObjectList))
            {
                return;
            }


            domainObjectList.ListChanged -= DomainObjectListChanged;
            domainObjectListDictionary[domainObject].Remove(domainObjectList);
            if (domainObjectListRepository.ContainsKey(domainObject)
                && domainObjectListRepository[domainObject].ContainsKey(domainObjectList.Name))
            {
                domainObjectListRepository[domainObject].Remove(domainObjectList.Name);
            }

            if (domainObjectListDictionary[domainObject].Count == 0)
            {
                domainObjectListDictionary.Remove(domainObject);
            }
        }

        private void InitContextControl()
        {
            // The context here is the provider itself; AddCommandsToContextControl replaces this
            // command with one for GetContext when the control is shown.
            helpCommand = DiagramProvider.GetHelpCommand(new object[] { DiagramProvider });

            // Toggle commands are added only here, during construction.
            foreach (Command command in DiagramProvider.DiagramToggleCommands)
            {
                ContextControl.AddToggleCommand(command, DiagramProvider.GetCommandInfoForCommand(command));
            }
        }

        private void HideContextControl()
        {
            // Removing the control from Entities hides it, and its commands are cleared.
            // ShowContextControl adds them again each time it shows the control.
            if (ContextControl != null && Entities.Contains(ContextControl))
            {
                Entities.Remove(ContextControl);
                ContextControl.ClearCommands();
            }
        }

        private void ShowContextControl()
        {
            if (!showContextMenuOnFixedJoint
                && SelectedJoint != null
                && SelectedJoint.DefaultState == EntityStates.Fixed)
            {
                return;
            }
            AddCommandsToContextControl();

            // When the control is already visible, it is removed, cleared and re-added with a
            // freshly built command set. The commands added just above are discarded in that case.
            if (!Entities.Contains(ContextControl))
            {
                Entities.Add(ContextControl);
            }
            else
            {
                HideContextControl();
                AddCommandsToContextControl();
                Entities.Add(ContextControl);
            }
        }

        /// <summary>
        /// Writes each entity's Position into its object's position property. Changed values are
        /// set under an "Edit item" transaction, missing properties are created under "Add item",
        /// and equal values are skipped. One commit follows the loop, and any exception rolls back
        /// and is rethrown. Every object passed in must be a key of domainObjectDictionary, or the
        /// indexer throws KeyNotFoundException.
        /// </summary>
        private void UpdateModelPositionsInObjectStore(IEnumerable<INamedDomainObject> namedDomainObjects)
        {
            try
            {
                foreach (var key in namedDomainObjects)
                {
                    var propName = diagramName + "DiagramPosition";

                    if (key.ContainsProperty(propName))
                    {
                        var pos = key.GetPropertyValue<Point>(propName);


                        if (DomainObjectDictionary[key].Position != pos)
                        {
                            DiagramProvider.ObjectStore.CurrentTransactionDomain.StartTransactionIf("Edit item");
                            key.SetProperty(propName, DomainObjectDictionary[key].Position);
                        }
                    }
                    else
                    {
                        DiagramProvider.ObjectStore.CurrentTransactionDomain.StartTransactionIf("Add item");
                        key.CreateProperty(propName, DomainObjectDictionary[key].Position);
                    }
                }

                if (DiagramProvider.ObjectStore.CurrentTransactionDomain.IsTransactionActive)
                {
                    DiagramProvider.ObjectStore.CurrentTransactionDomain.CommitTransaction();
                }
            }
            catch (Exception)
            {
                DiagramProvider.ObjectStore.CurrentTransactionDomain.RollbackTransaction();
                throw;
            }
        }

        private void UpdateModelPositionsInObjectStore()
        {
            UpdateModelPositionsInObjectStore(DomainObjectDictionary.Keys);
        }

        /// <summary>
        /// Copies stored positions onto the entities whose positions differ, refreshes the position
        /// cache and calls TriggerNeedUpdate on each changed entity, then lays out once. Objects
        /// without the property keep their current position.
        /// </summary>
        private void UpdateModelPositionsFromObjectStore()
        {
            foreach (var key in DomainObjectDictionary.Keys)
            {
                var propName = diagramName + "DiagramPosition";

                if (key.ContainsProperty(propName))
                {
                    var pos = key.GetPropertyValue<Point>(propName);
                    if (DomainObjectDictionary[key].Position != pos)
                    {
                        DomainObjectDictionary[key].Position = pos;
                        AddPositionToCache(DomainObjectDictionary[key]);
                        DomainObjectDictionary[key].TriggerNeedUpdate();
                    }
                }
            }
            DoLayout();
        }

        /// <summary>
        /// Single-object form of the loop above, without the final DoLayout. When the property
        /// exists, the object must be a key of domainObjectDictionary.
        /// </summary>
        private void UpdateModelPositionFromObjectStore(INamedDomainObject domainObject)
        {
            var propName = diagramName + "DiagramPosition";

            if (domainObject.ContainsProperty(propName))
            {
                var pos = domainObject.GetPropertyValue<Point>(propName);
                if (DomainObjectDictionary[domainObject].Position != pos)
                {
                    DomainObjectDictionary[domainObject].Position = pos;
                    AddPositionToCache(DomainObjectDictionary[domainObject]);
                    DomainObjectDictionary[domainObject].TriggerNeedUpdate();
                }
            }
        }

        #endregion

        #region DiagramProvider

        private void DiagramProviderActiveCommandChanged(object sender, ActiveCommandChangedEventArgs e)
        {
            // The provider's command becomes the diagram's active command, and any entity
            // selection is dropped.
            ActiveCommand = e.Command;
            DeselectEntities();
        }

        #endregion

        #region INotifyListChanged Event Handlers

        /// <summary>
        /// The snapshot lookup uses lst.Context and lst.Name, so it succeeds only when
        /// BindDomainList stored an entry for that context and name; otherwise it throws
        /// KeyNotFoundException. The hook receives the stored snapshot as the old list. The
        /// snapshot is then re-read, so the next change is compared against the state after this
        /// one.
        /// </summary>
        private void DomainObjectListChanged(object sender, ListChangedEventArgs e)
        {
            if (sender is IDomainObjectList)
            {
                var lst = sender as IDomainObjectList;
                var oldList = domainObjectListRepository[lst.Context][lst.Name];

                OnDomainObjectListChanged(lst.Context as INamedDomainObject, lst, oldList, e);
                domainObjectListRepository[lst.Context][lst.Name] =
                    DomainObjectsHelper.GetPropertyValue<IDomainObjectList>(lst.Context, lst.Name);
            }
        }

        #endregion
    }
}
