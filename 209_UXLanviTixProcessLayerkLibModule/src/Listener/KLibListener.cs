namespace UX.LanviTix.ProcessLayer.kLibModules.Listener
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Diagnostics;
    using System.Linq;
    using System.Threading;
    using Caliburn.Micro;
    using Converter;
    using LANDALIA.klib.kgeo;
    using LANDALIA.klib.kkin;
    using Extensions;
    using UX.LanviTix.ProcessLayer.kLibModules.ActionProperties;
    using TelveVo.Create3D;

    /// <summary>
    /// Listens to changes of the scene to update the converted KLib scene
    /// </summary>
    [Export(typeof(IKLibListener))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    internal class KLibListener : IKLibListener, IDisposable
    {
        /// <summary>
        /// Host application whose world is watched; its WorldRoot and components are the source of
        /// every change mirrored into _scene.
        /// </summary>
        protected IApplication _application;

        /// <summary>
        /// Planning scene kept in step with the live world; it is replaced by a new reference
        /// whenever kinematics structures are added or removed, so callers must not cache it.
        /// </summary>
        protected PhysicsScene _scene;

        #region Private Fields

        private readonly IKLibConverter _converter;

        private readonly IMessageService _messageService;

        /// <summary>
        /// Keeps the exact lambda attached to each joint's VALUE property so it can be detached
        /// later; a fresh lambda would not match and could never be removed.
        /// </summary>
        private readonly Dictionary<ISimNode, System.ComponentModel.PropertyChangedEventHandler> _jointValueHandlers =
            new Dictionary<ISimNode, System.ComponentModel.PropertyChangedEventHandler>();

        /// <summary>
        /// When false, changes are only recorded and applied by UpdateScene; when true they are
        /// applied to _scene as they arrive.
        /// </summary>
        private bool _autoUpate;

        private List<string> _componentsAdded;

        private List<string> _componentsRemoved;

        /// <summary>
        /// Set while SceneUpdated is being raised, so the throttled call and the delayed thread do
        /// not raise it at the same time.
        /// </summary>
        private bool _isInvoked;

        /// <summary>
        /// Guards _isInvoked and _stopWatch between the calling thread and the delayed thread.
        /// </summary>
        private readonly object _invokeLock = new object();

        /// <summary>
        /// Pending joint values keyed by node id, in degrees as read from the property; the last
        /// value per joint wins.
        /// </summary>
        private Dictionary<string, double> _jointsChanged;

        /// <summary>
        /// Pending node transforms keyed by node id; only the latest transform per node is kept.
        /// </summary>
        private Dictionary<string, Matrix> _nodesChanged;

        /// <summary>
        /// Milliseconds of quiet after the last change before the background thread raises a final
        /// SceneUpdated.
        /// </summary>
        private int _sceneUpdateDelayAfter;

        /// <summary>
        /// Minimum milliseconds between two throttled SceneUpdated calls.
        /// </summary>
        private int _sceneUpdateDelayBetween;

        /// <summary>
        /// Measures time since the last SceneUpdated; it exists only after SetAutoUpdate(true),
        /// which the throttling relies on.
        /// </summary>
        private Stopwatch _stopWatch;

        /// <summary>
        /// At most one delayed-notice thread runs at a time; a new one starts only when the
        /// previous has finished.
        /// </summary>
        private Thread _thread;

        private bool disposedValue;

        #endregion

        #region Constructors and Destructors

        [ImportingConstructor]
        protected KLibListener(
            [Import] IApplication application,
            [Import] IKLibConverter converter,
            [Import] IMessageService messageService)
        {
            this._application = application;
            this._converter = converter;
            this._messageService = messageService;
        }

        #endregion

        #region Public Events

        public event EventHandler SceneUpdated;

        #endregion

        #region Public Methods and Operators

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Sets <code>_autoUpdate</code> to define if the listener should automatically update the <code>_scene</code> to changes in the VC scene. 
        /// If <code>false</code> scene update must be invoked manual by <code>UpdateScene()</code>.
        /// </summary>
        /// <param name="value">
        /// If <code>true</code> the <code>_scene</code> will be updated automatically. 
        /// If <code>false</code> scene update must be invoked manual by <code>UpdateScene()</code>.
        /// </param>
        public void SetAutoUpdate(bool value)
        {
            // Switching to false leaves the stopwatch and delays as they were, and already pending
            // changes stay queued until UpdateScene.
            this._autoUpate = value;

            if (value)
            {
                // Started here so the first change can raise SceneUpdated once the between-delay
                // has passed.
                this._stopWatch = new Stopwatch();
                this._stopWatch.Start();
                // Defaults: 200 ms between notices and 2000 ms after the last change, unless
                // KLibProperties supplies other values.
                this._sceneUpdateDelayBetween =
                    KLibProperties.GetInstance().GetValue<int>(KLibProperties.ListenerUpdateDelay, 200);
                this._sceneUpdateDelayAfter =
                    KLibProperties.GetInstance().GetValue<int>(KLibProperties.ListenerUpdateAfterDelay, 2000);
            }
        }

        #endregion

        #region Methods

        public void CreateListener(PhysicsScene scene)
        {
            // Pending change lists start empty for each new scene, so changes recorded against a
            // previous scene are dropped.
            this._scene = scene;
            this._jointsChanged = new Dictionary<string, double>();
            this._nodesChanged = new Dictionary<string, Matrix>();
            this._componentsAdded = new List<string>();
            this._componentsRemoved = new List<string>();
            // Handlers are attached only after the collections exist, since any handler may write
            // to them at once.
            this.AddEventHandlers();
        }

        private void AddEventHandlers()
        {
            // Each subscription is removed before it is added so repeated calls never register a
            // handler twice.
            this._application.LayoutClosing -= this.Application_LayoutClosing;
            this._application.LayoutClosing += this.Application_LayoutClosing;
            this._application.World.ComponentAdded -= this.World_ComponentAdded;
            this._application.World.ComponentAdded += this.World_ComponentAdded;
            this._application.World.ComponentRemoving -= this.World_ComponentRemoving;
            this._application.World.ComponentRemoving += this.World_ComponentRemoving;
            // Hooks every node already in the world; components added later are hooked in
            // World_ComponentAdded.
            this.AddRemoveTransformationChanged(this._application.World.WorldRoot, false);
        }

        /// <summary>
        /// Adds/Removes the <code>SimNode_TransformationChanged()</code> EventHandler to/from the simNode and all its children.
        /// </summary>
        /// <param name="simNode">
        /// The <code>ISimNode</code> that gets the EventHandler added/removed together with all its children.
        /// </param>
        /// <param name="onlyRemove">
        /// If <code>false</code> adds the EventHandler. 
        /// If <code>true</code> removes it.
        /// </param>
        protected virtual void AddRemoveTransformationChanged(ISimNode simNode, bool onlyRemove)
        {
            // A null node is ignored, so components without a root node add nothing.
            if (simNode == null)
            {
                return;
            }

            // keep all child nodes to add the handlers to all selectable objects
            IList<ISimNode> allChildNodes = simNode.AllChildNodes();
            // AllChildNodes returns a fresh list, so adding the start node here does not change
            // the tree.
            allChildNodes.Add(simNode);

            // A node with a VALUE DOF gets only the joint handler, never TransformationChanged;
            // joint motion is tracked through the value alone.
            foreach (var node in allChildNodes)
            {
                // add handler to joint if node has Dof with property VALUE
                if (node.Dof != null && node.Dof.PropertyNames.Contains("VALUE"))
                {
                    IProperty valueProperty = node.Dof.Properties.First(x => x.Name == "VALUE");
                    System.ComponentModel.PropertyChangedEventHandler handler;
                    // Any earlier handler for this node is removed first, so re-adding a component
                    // leaves exactly one handler.
                    if (this._jointValueHandlers.TryGetValue(node, out handler))
                    {
                        valueProperty.PropertyChanged -= handler;
                        this._jointValueHandlers.Remove(node);
                    }

                    if (!onlyRemove)
                    {
                        // Captures the node so the handler knows which joint changed; the sender
                        // is the property, not the node.
                        handler = (sender, args) => { this.JointValueChanged(node, (IProperty)sender); };
                        this._jointValueHandlers[node] = handler;
                        valueProperty.PropertyChanged += handler;
                    }
                }
                else
                {
                    // Removing first keeps the subscription single when the same subtree is hooked
                    // more than once.
                    node.TransformationChanged -= this.SimNode_TransformationChanged;
                    if (!onlyRemove)
                    {
                        node.TransformationChanged += this.SimNode_TransformationChanged;
                    }
                }
            }
        }

        protected void Application_LayoutClosing(object sender, LayoutClosingEventArgs e)
        {
            // Once the layout closes no more world events are followed; CreateListener must be
            // called again to resume.
            this.RemoveEventHandlers();
        }

        /// <summary>
        /// Disposes this instances of <code>KLibListener.cs</code> and removes all event handlers.
        /// </summary>
        /// <param name="disposing">
        /// <code>TRUE</code>: managed and unmanaged resources; <code>FALSE</code>: unmanaged resources only.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            // Guards against removing handlers twice when Dispose is called repeatedly.
            if (!this.disposedValue)
            {
                if (disposing)
                {
                    this.RemoveEventHandlers();
                }

                this.disposedValue = true;
            }
        }

        protected virtual void RemoveEventHandlers()
        {
            this._application.LayoutClosing -= this.Application_LayoutClosing;
            this._application.World.ComponentAdded -= this.World_ComponentAdded;
            this._application.World.ComponentRemoving -= this.World_ComponentRemoving;
            // Passing true only detaches handlers from every node in the world.
            this.AddRemoveTransformationChanged(this._application.World.WorldRoot, true);
        }

        protected void World_ComponentAdded(object sender, ComponentAddedEventArgs e)
        {
            if (e == null)
            {
                return;
            }

            ISimComponent addedComponent = e.Component;
            // Hooked before conversion so moves of the new component are tracked in both modes.
            this.AddRemoveTransformationChanged(addedComponent.RootNode, false);

            // if autoUpate add the added components directly, else save the id of its root node to list _componentsAdded
            if (!this._autoUpate)
            {
                // Only the root node id is stored; UpdateScene looks up the component again by
                // this id.
                this._componentsAdded.Add(addedComponent.RootNode.ToGNodeID());
                return;
            }

            // add the added ISimComponent to _scene
            PhysicsScene updatedScene =
                this._converter.ConvertSimComponents(new List<ISimComponent>() { addedComponent }, true);

            // get GeometricNodes and add them to root
            foreach (var geometricNode in updatedScene.getRoot().getChildren())
            {
                // Converted nodes are moved under the live root; the temporary scene is not used
                // after this.
                this._scene.getRoot().addChild(geometricNode);
            }

            // get KinematicsStructures and add them
            foreach (var kinematicsStructure in updatedScene.getKinematicsStructures())
            {
                // Each added structure yields a new PhysicsScene; createRef is needed so the scene
                // sees the new kinematics list.
                KinematicsStructureRefVector newKinematics = this._scene.getKinematicsStructures();
                newKinematics.Add(kinematicsStructure);

                PhysicsScene newScene = PhysicsScene.createRef(this._scene.getRoot(), newKinematics);
                this._scene = newScene;
            }

            this.InvokeUpdateEventAfterThreshold();
        }

        /// <summary>
        /// Detaches the removed <code>ISimComponent</code> from the scene.
        /// </summary>
        /// <param name="sender">
        /// The <code>ISimWolrd</code>.
        /// </param>
        /// <param name="e">
        /// The <code>ComponentRemovingEventArgs</code>.
        /// </param>
        protected void World_ComponentRemoving(object sender, ComponentRemovingEventArgs e)
        {
            if (e == null)
            {
                return;
            }

            ISimComponent removedComponent = e.Component;
            // Handlers are removed before anything else so the leaving component sends no further
            // events.
            this.AddRemoveTransformationChanged(removedComponent.RootNode, true);

            // A duplicate id is not recorded twice; while auto update is off the removal is only
            // recorded and left to UpdateScene.
            if (!this._autoUpate)
            {
                if (!this._componentsRemoved.Contains(removedComponent.RootNode.ToGNodeID()))
                {
                    this._componentsRemoved.Add(removedComponent.RootNode.ToGNodeID());
                }

                return;
            }

            // search GeometricNode with id and detach from scene
            foreach (var geometricNode in this._scene.getRoot().getChildren())
            {
                if (geometricNode.getID().getName() == removedComponent.RootNode.ToGNodeID())
                {
                    this._scene.getRoot().detachChild(geometricNode);

                    // if GeometricNode is in _scene search also in kinematic structures and remove
                    SearchDetachedNodeInKinematics(geometricNode);
                }
            }

            this.InvokeUpdateEventAfterThreshold();
        }

        private void InvokeUpdateEventAfterThreshold()
        {
            // With no subscribers nothing is timed and no thread is started.
            if (this.SceneUpdated == null)
            {
                return;
            }

            // invoke event when stopwatch is greater than _sceneUpdateDelayBetween
            bool invoke;
            lock (this._invokeLock)
            {
                invoke = this._stopWatch.ElapsedMilliseconds > this._sceneUpdateDelayBetween && !this._isInvoked;
                if (invoke)
                {
                    this._isInvoked = true;
                }
            }

            if (invoke)
            {
                try
                {
                    this.SceneUpdated(this, EventArgs.Empty);
                }
                catch (Exception ex)
                {
                    // A failing subscriber is reported and does not stop scene updates.
                    IoC.Get<IMessageService>().AppendMessage("KLibListener: " + ex.Message, MessageLevel.Error);
                }

                lock (this._invokeLock)
                {
                    this._isInvoked = false;
                    // Restarting moves both the throttle window and the after-delay of the background
                    // thread.
                    this._stopWatch.Restart();
                }
            }

            // single threaded event invoke after _sceneUpdateDelayAfter ms
            if (this._thread == null || !this._thread.IsAlive)
            {
                this._thread = new Thread(
                    () =>
                        {
                            // Busy-waits until the stopwatch passes _sceneUpdateDelayAfter and no
                            // other notice is running; each restart extends the wait.
                            while (true)
                            {
                                lock (this._invokeLock)
                                {
                                    if (this._stopWatch.ElapsedMilliseconds >= this._sceneUpdateDelayAfter
                                        && !this._isInvoked)
                                    {
                                        this._isInvoked = true;
                                        break;
                                    }
                                }
                            }
                            try
                            {
                                // Raised on this worker thread, not the thread that made the
                                // change.
                                this.SceneUpdated(this, EventArgs.Empty);
                            }
                            catch (Exception e)
                            {
                                IoC.Get<IMessageService>().AppendMessage("KLibListener: " + e.Message, MessageLevel.Error);
                            }

                            lock (this._invokeLock)
                            {
                                this._isInvoked = false;
                                this._stopWatch.Restart();
                            }
                        });
                this._thread.Start();
            }
        }

        /// <summary>
        /// Method handles the <code>PropertyChanged</code> EventHandler from any ISimNode that has the Property <code>"VALUE"</code> (Move Action) AND 
        /// sets the joint values in <code>_scene</code> when "AutoUpdate" is true.
        /// </summary>
        /// <param name="node">
        /// The <code>ISimNode</code>.
        /// </param>
        /// <param name="property">
        /// The property that has been changed in the <code>ISimNode</code>.
        /// </param>
        private void JointValueChanged(ISimNode node, IProperty property)
        {
            // Values are stored as read from the property, in degrees for rotary joints;
            // conversion happens in UpdateScene.
            if (!this._autoUpate)
            {
                if (!this._jointsChanged.ContainsKey(node.ToGNodeID()))
                {
                    this._jointsChanged.Add(node.ToGNodeID(), (double)property.Value);
                }
                else
                {
                    this._jointsChanged[node.ToGNodeID()] = (double)property.Value;
                }

                return;
            }

            foreach (KinematicsStructure ks in this._scene.getKinematicsStructures())
            {
                foreach (Joint joint in ks.getJoints())
                {
                    // Joints are matched by the name of their geometric node, which equals the
                    // node's ToGNodeID.
                    if (joint.getGeometricNode().getID().getName() == node.ToGNodeID())
                    {
                        // since every PositionProperty of a SimNode has degrees (LANDALIA.klib.kkin.JointUnit.ANGLE_1) as unit, we have to convert it
                        joint.setValue((double)property.Value
                            * (joint.getUnit() == JointUnit.ANGLE_1
                                   ? LANDALIA.klib.kcore.kcore.DEG2RAD
                                   : 1));

                        this.InvokeUpdateEventAfterThreshold();
                        // Only the first matching joint is set, since node ids are unique within
                        // the scene.
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Searches the <code>detachedNode</code> in all <code>KinematicStructures</code> and removes if inside.
        /// </summary>
        /// <param name="detachedNode">
        /// The <code>GeometricNode</code>.
        /// </param>
        private void SearchDetachedNodeInKinematics(GeometricNode detachedNode)
        {
            KinematicsStructureRefVector KinematicStructures = this._scene.getKinematicsStructures();
            // Removing inside the loop shifts the next structure to index i, which this loop then
            // skips.
            for (int i = 0; i < KinematicStructures.Count; i++)
            {
                foreach (var node in KinematicStructures[i].getBase().getSubtreeNodes())
                {
                    if (detachedNode.getID().getName().Equals(node.getID().getName()))
                    {
                        // The whole structure is dropped when any of its nodes matches the
                        // detached node.
                        KinematicStructures.RemoveAt(i);
                        // create new PhysicsScene to update view
                        PhysicsScene updatedScene = PhysicsScene.createRef(
                            this._scene.getRoot(), KinematicStructures);
                        this._scene = updatedScene;
                        // Leaves only the node loop of this structure; the outer loop still
                        // continues.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Sets the transformation in <code>_scene</code> to the changed node when "AutoUpdate" is true.
        /// </summary>
        /// <param name="sender">
        /// The <code>ISimNode</code>.
        /// </param>
        /// <param name="e">
        /// Empty event args.
        /// </param>
        private void SimNode_TransformationChanged(object sender, EventArgs e)
        {
            // Handlers are attached to ISimNode only, so the cast always holds.
            ISimNode changedNode = (ISimNode)sender;

            if (!this._autoUpate)
            {
                if (!this._nodesChanged.ContainsKey(changedNode.ToGNodeID()))
                {
                    this._nodesChanged.Add(changedNode.ToGNodeID(), changedNode.TransformationInReference);
                }
                else
                {
                    this._nodesChanged[changedNode.ToGNodeID()] = changedNode.TransformationInReference;
                }

                return;
            }

            // All matching nodes in the subtree are set, not only the first one.
            foreach (var node in this._scene.getRoot().getSubtreeNodes())
            {
                if (node.getID().getName() == changedNode.ToGNodeID())
                {
                    node.setTransform(
                        changedNode.TransformationInReference.ToHMatrix());
                }
            }

            this.InvokeUpdateEventAfterThreshold();
        }

        #region Interface Methods

        public void InvokeSceneUpdate()
        {
            // Raised at once with no throttling and regardless of auto update.
            this.SceneUpdated?.Invoke(this, EventArgs.Empty);
        }

        public void UpdateScene()
        {
            // With auto update on there is nothing queued; with no scene yet, CreateListener has
            // not run.
            if (this._autoUpate || this._scene == null)
            {
                return;
            }

            // An id both added and removed before this call is skipped in both directions, e.g.
            // added [A,B] and removed [B] adds only A.
            List<string> componentsAdded =
                this._componentsAdded.Except(this._componentsRemoved).ToList();

            if (!componentsAdded.IsNullOrEmpty())
            {
                // Components are looked up again by id; ones no longer in the world are silently
                // skipped.
                PhysicsScene updatedScene = this._converter.ConvertSimComponents(
                    this._application.World.Components.Where(x => componentsAdded.Contains(x.RootNode.ToGNodeID()))
                        .ToList(),
                    true);

                // get GeometricNodes and add them to root
                foreach (var geometricNode in updatedScene.getRoot().getChildren())
                {
                    this._scene.getRoot().addChild(geometricNode);
                }

                // get KinematicsStructures and add them
                foreach (var kinematicsStructure in updatedScene.getKinematicsStructures())
                {
                    KinematicsStructureRefVector newKinematics = this._scene.getKinematicsStructures();
                    newKinematics.Add(kinematicsStructure);

                    PhysicsScene newScene = PhysicsScene.createRef(this._scene.getRoot(), newKinematics);
                    this._scene = newScene;
                }
            }
            var componentsRemoved = this._componentsRemoved.Except(this._componentsAdded).ToList();

            if (!componentsRemoved.IsNullOrEmpty())
            {
                // search GeometricNode with id and detach from scene
                foreach (var removedComponent in componentsRemoved)
                {
                    foreach (var geometricNode in this._scene.getRoot().getChildren())
                    {
                        if (geometricNode.getID().getName() == removedComponent)
                        {
                            this._scene.getRoot().detachChild(geometricNode);

                            // if GeometricNode is in _scene search also in kinematic structures and remove
                            SearchDetachedNodeInKinematics(geometricNode);
                        }
                    }
                }
            }

            // Cleared only after both lists are used, since each is filtered against the other.
            this._componentsAdded.Clear();
            this._componentsRemoved.Clear();

            // Transforms are applied after additions so moves of newly added components find their
            // nodes.
            foreach (var nodeChanged in this._nodesChanged)
            {
                GeometricNode node = this._scene.getRoot().getSubtreeNodes()
                    .FirstOrDefault(x => x.getID().getName() == nodeChanged.Key);

                // A missing node is reported and the rest are still applied.
                if (node == null)
                {
                    _messageService.AppendMessage(
                        "Node with name " + nodeChanged.Key + " not found.",
                        MessageLevel.Error);
                }
                else
                {
                    node.setTransform(nodeChanged.Value.ToHMatrix());
                }
            }

            this._nodesChanged.Clear();

            foreach (var jointChanged in this._jointsChanged)
            {
                // Joints are looked up by the name of their geometric node, matching the keys
                // stored in JointValueChanged.
                Joint joint = this._scene.getKinematicsStructures().Select(x => x.getJoints()).SelectMany(x => x)
                    .FirstOrDefault(x => x.getGeometricNode().getID().getName() == jointChanged.Key);

                if (joint == null)
                {
                    _messageService.AppendMessage(
                        "Joint with name " + jointChanged.Key + " not found.",
                        MessageLevel.Error);
                }
                else
                {
                    // since every PositionProperty of a SimNode has degrees (LANDALIA.klib.kkin.JointUnit.ANGLE_1) as unit, we have to convert it
                    joint.setValue(
                        jointChanged.Value
                        * (joint.getUnit() == JointUnit.ANGLE_1
                               ? LANDALIA.klib.kcore.kcore.DEG2RAD
                               : 1));
                }
            }

            this._jointsChanged.Clear();
        }

        #endregion
        #endregion
    }
}
