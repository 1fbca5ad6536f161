using Syritia;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.Device;
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using BelneVel.Atoms.PhysicalObject;

namespace BelneVel.Atoms.KinematicMachine
{
    /// <summary>
    /// Persistent axis node of a kinematic machine. Its only own stored field is the axis type; the
    /// joint, the master drive and the external offset drivers are held as compositions of the
    /// object store.
    /// </summary>
    [Serializable]
    public class KinematicNode : PhysicalObject.PhysicalObject, Syritia.Internal.ObjectStore.Data.IPersistentObject, IKinematicNode
    {
        /// <summary>
        /// The type name is fixed to the implementation assembly, so saved data keeps resolving to
        /// this class whatever assembly the type is loaded from.
        /// </summary>
        private static readonly string TypeInfoString = string.Concat(typeof(KinematicNode).FullName, ", BelneVel.AtomsImpl");

        [Persistent]
        private AxisTypeEnum _AxisType;

        public KinematicNode()
        {
        }

        public KinematicNode(Syritia.Internal.ObjectStore.Model.AutomationRoot root, Syritia.Internal.ObjectStore.Model.AutomationComposite container, int id, string name, int index, short switches, Syritia.Internal.ObjectStore.Model.AutomationComposite parent)
            : base(root, container, id, name, index, switches, parent)
        {
        }

        public KinematicNode(Syritia.Internal.ObjectStore.Model.AutomationRoot root, string name, Syritia.Internal.ObjectStore.Model.InitializeArgs args)
            : base(root, name, args)
        {
            // Both compositions are registered only on this initializing path; the load and copy
            // paths are expected to bring them along through the base class.
            base.InitializeComposition("Joint", typeof(IKinematicJoint), 0);
            base.InitializeComposition("MasterDrive", typeof(IDrive), 0);
        }

        public KinematicNode(KinematicNode original, Syritia.Internal.ObjectStore.Model.AutomationComposite parent, Syritia.Internal.ObjectStore.Model.CopyArguments args)
            : base(original, parent, args)
        {
            // The base copies inherited state first, then the axis type is copied here.
            SetState(original);
        }

        public KinematicNode(KinematicNode original)
            : base(original)
        {
            SetState(original);
        }

        public KinematicNode(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The key must match the one written in GetObjectData, or deserialization fails.
            _AxisType = (AxisTypeEnum)info.GetValue("_AxisType", typeof(AxisTypeEnum));
        }

        /// <summary>
        /// Gets or sets the ID of the coupling group this node belongs to, or null if this node is not a slave in a coupling relationship.
        /// </summary>
        public string CouplingGroupId
        {
            // The value sits in the machine-data property tree under a path, not in a field, so it
            // is not part of SetState or the serialization methods of this class.
            get { return NodeHelpers.GetValue<string>(PropertiesRoot, "Mada/CouplingGroupId"); }
            set { NodeHelpers.SetValue(PropertiesRoot, "Mada/CouplingGroupId", value); }
        }

        /// <summary>
        /// Gets a value indicating if this node belongs to a coupling group in which decoupling is supported.
        /// </summary>
        public bool DecouplingPossible
        {
            // True as soon as the property exists, even if its value is null or empty.
            get { return NodeHelpers.ContainsProperty(PropertiesRoot, "Mada/CouplingGroupId"); }
        }

        /// <summary>
        /// Gets or sets the axis type.
        /// </summary>
        [Obsolete("Obsolete since WoV 3.0")]
        public virtual AxisTypeEnum AxisType
        {
            get { return _AxisType; }
            // SetField is used so the change goes through the store's change notification, not a
            // plain field write.
            set { base.SetField<AxisTypeEnum>("AxisType", ref _AxisType, value); }
        }

        /// <summary>
        /// Gets the kinematic node group this node belongs to.
        /// </summary>
        public virtual IKinematicNodeGroup Group
        {
            get { return base.GetConsumer<IKinematicNodeGroup>("Group"); }
        }

        /// <summary>
        /// Gets or sets the joint of this node.
        /// </summary>
        [Editor(typeof(CompositionEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [Obsolete("Obsolete since WoV 3.0")]
        public virtual IKinematicJoint Joint
        {
            get { return base.GetComposition<IKinematicJoint>("Joint"); }
            set { base.SetComposition<IKinematicJoint>("Joint", value); }
        }

        /// <summary>
        /// Selects the kinematic system that this node is part of, or <see langword="null"/> if there is no such kinematic system.
        /// </summary>
        public virtual IKinematicMachine KinematicMachine
        {
            // Null when the node is not placed directly under a kinematic machine; GetIdentifier
            // handles that case, but the index methods below dereference it without a check.
            get { return base.Parent as IKinematicMachine; }
        }

        /// <summary>
        /// Gets or sets the master drive of this node.
        /// </summary>
        public virtual IDrive MasterDrive
        {
            get { return base.GetComposition<IDrive>("MasterDrive"); }
            set { base.SetComposition<IDrive>("MasterDrive", value); }
        }

        /// <summary>
        /// Gets the external offset drivers of this node.
        /// </summary>
        public virtual IDomainObjectList<IExternalOffsetDriver> ExternalOffsetDrivers
        {
            // A new wrapper is built on every get; it points at the stored composition and holds
            // no list of its own.
            get { return new Syritia.Internal.ObjectStore.DomainObjects.CompositionList<IExternalOffsetDriver>(this, "ExternalOffsetDrivers"); }
        }

        /// <summary>
        /// Gets actual interface type.
        /// </summary>
        public override Type InterfaceType
        {
            get { return typeof(IKinematicNode); }
        }

        /// <summary>
        /// Gets all drives in the master-slave hierarchy of the master drive of this node.
        /// </summary>
        public System.Collections.Generic.IEnumerable<IDrive> GetDrives()
        {
            // Empty when there is no master drive, never null.
            var drives = new System.Collections.Generic.List<IDrive>();
            if (MasterDrive != null)
            {
                drives.AddRange(GetDriveAndAllSlaves(MasterDrive));
            }
            return drives;
        }

        /// <summary>
        /// Gets the recommended identifier for the node, if this is an axis, or string.Empty otherwise.
        /// </summary>
        public string GetIdentifier()
        {
            // A node without a machine falls back to the label "E1" instead of throwing.
            if (KinematicMachine == null)
            {
                // This really should never happen. Impossible to deliver a proper identifier with this knowledge.
                return "E1";
            }

            // A robot axis gets "A" plus its 1-based position on its own machine, e.g. the third
            // node gives "A3".
            if (KinematicMachine.IsRobot)
            {
                // Robots don't know KR and External Axes semantics, so just hand over with a Machinewide index base 1.
                return $"A{GetIndex(IndexScope.Machinewide, 1)}";
            }
            else
            {
                // For machine axes, we need to know if the machine is controller bound and then return the index accordingly.
                if (KinematicMachine.Controller == null)
                    return $"{(IsKrcAxis() ? "E" : "M")}{GetKrcAxisIndex(IndexScope.Machinewide, 1, true)}";

                // A machine axis gets "E" when it is a KRC axis and "M" otherwise, numbered
                // 1-based and counted separately for each kind. Robots are skipped. Counting is
                // across the controller when there is one, and within the machine when there is
                // none. Example: one non-robot machine ahead with 2 KRC and 1 other axis, and this
                // node a KRC axis at position 0, gives "E3".
                return $"{(IsKrcAxis() ? "E" : "M")}{GetKrcAxisIndex(IndexScope.Controllerwide, 1, true)}";
            }
        }


        /// <summary>
        /// Gets index of <see cref="IKinematicNode"/> in <see cref="IKinematicMachine"/>.
        /// </summary>
        /// <param name="scope">
        /// Scope of index. Must be either <see cref="IndexScope.Machinewide"/> or,
        /// in case this <see cref="IKinematicNode"/> belongs to a subordinate <see cref="IKinematicMachine"/>,
        /// <see cref="IndexScope.Controllerwide"/>.
        /// </param>
        /// <returns>Index of this <see cref="IKinematicNode"/> in <see cref="IKinematicMachine"/>.</returns>
        /// <remarks>
        /// If <paramref name="scope"/> is <see cref="IndexScope.Machinewide"/>, the returned index takes
        /// into account the position of the <see cref="IKinematicNode"/> in <see cref="IKinematicMachine"/>.
        /// Thus an axis of the mechanical system is addressed.<br></br>
        /// If <see cref="IndexScope.Controllerwide"/> is requested, the returned index takes into account
        /// all coupled mechanical systems in kinematic chain of controller. All axes of the mechanical system
        /// are assigned a unique index. In case of a <see cref="IKinematicMachine{TJoint,TNode}"/>, this is
        /// the requested axis index. In case of a <see cref="IRobot"/>, the static global index is requested.
        /// </remarks>
        /// <exception cref="ArgumentOutOfRangeException">
        /// Unsupported scope requested.
        /// </exception>
        public int GetIndex(IndexScope scope)
        {
            // Zero-based, and robot axes are counted.
            return GetIndex(scope, 0, false);
        }

        /// <summary>
        /// Gets index of <see cref="IKinematicNode"/> in <see cref="IKinematicMachine"/>.
        /// </summary>
        /// <param name="scope">
        /// Scope of index. Must be either <see cref="IndexScope.Machinewide"/> or,
        /// in case this <see cref="IKinematicNode"/> belongs to a subordinate <see cref="IKinematicMachine"/>,
        /// <see cref="IndexScope.Controllerwide"/>.
        /// </param>
        /// <param name="baseIndex">
        /// The base of the index, either 0 or 1.
        /// </param>
        /// <returns>Index of this <see cref="IKinematicNode"/> in <see cref="IKinematicMachine"/>.</returns>
        /// <remarks>
        /// If <paramref name="scope"/> is <see cref="IndexScope.Machinewide"/>, the returned index takes
        /// into account the position of the <see cref="IKinematicNode"/> in <see cref="IKinematicMachine"/>.
        /// Thus an axis of the mechanical system is addressed.<br></br>
        /// If <see cref="IndexScope.Controllerwide"/> is requested, the returned index takes into account
        /// all coupled mechanical systems in kinematic chain of controller. All axes of the mechanical system
        /// are assigned a unique index. In case of a <see cref="IKinematicMachine{TJoint,TNode}"/>, this is
        /// the requested axis index. In case of a <see cref="IRobot"/>, the static global index is requested.
        /// </remarks>
        /// <exception cref="ArgumentOutOfRangeException">
        /// Unsupported scope requested.
        /// </exception>
        public int GetIndex(IndexScope scope, int baseIndex)
        {
            return GetIndex(scope, baseIndex, false);
        }

        /// <summary>
        /// Gets index of <see cref="IKinematicNode"/> in <see cref="IKinematicMachine"/>.
        /// </summary>
        /// <param name="scope">
        /// Scope of index. Must be either <see cref="IndexScope.Machinewide"/> or,
        /// in case this <see cref="IKinematicNode"/> belongs to a subordinate <see cref="IKinematicMachine"/>,
        /// <see cref="IndexScope.Controllerwide"/>.
        /// </param>
        /// <param name="baseIndex">
        /// The base of the index, either 0 or 1.
        /// </param>
        /// <param name="ignoreRobot">
        /// If <paramref name="scope"/> is <see cref="IndexScope.Controllerwide"/>, a value of <see langword="true"/>
        /// instructs the method to not count axes belonging to robots.
        /// </param>
        /// <returns>Index of this <see cref="IKinematicNode"/> in <see cref="IKinematicMachine"/>.</returns>
        /// <remarks>
        /// If <paramref name="scope"/> is <see cref="IndexScope.Machinewide"/>, the returned index takes
        /// into account the position of the <see cref="IKinematicNode"/> in <see cref="IKinematicMachine"/>.
        /// Thus an axis of the mechanical system is addressed.<br></br>
        /// If <see cref="IndexScope.Controllerwide"/> is requested, the returned index takes into account
        /// all coupled mechanical systems in kinematic chain of controller. All axes of the mechanical system
        /// are assigned a unique index. In case of a <see cref="IKinematicMachine{TJoint,TNode}"/>, this is
        /// the requested axis index. In case of a <see cref="IRobot"/>, the static global index is requested.
        /// However, if robot counting is disabled, the dynamic index in the chain is returned.
        /// </remarks>
        /// <exception cref="ArgumentOutOfRangeException">
        /// Unsupported scope requested.
        /// </exception>
        public int GetIndex(IndexScope scope, int baseIndex, bool ignoreRobot)
        {
            // Counts all axes, KRC or not.
            return GetIndex(scope, baseIndex, ignoreRobot, false);
        }
        /// <summary>
        /// Gets index of <see cref="IKinematicNode"/> in <see cref="IKinematicMachine"/>.
        /// </summary>
        /// <param name="scope">
        /// Scope of index. Must be either <see cref="IndexScope.Machinewide"/> or,
        /// in case this <see cref="IKinematicNode"/> belongs to a subordinate <see cref="IKinematicMachine"/>,
        /// <see cref="IndexScope.Controllerwide"/>.
        /// </param>
        /// <param name="baseIndex">
        /// The base of the index, either 0 or 1.
        /// </param>
        /// <param name="ignoreRobot">
        /// If <paramref name="scope"/> is <see cref="IndexScope.Controllerwide"/>, a value of <see langword="true"/>
        /// instructs the method to not count axes belonging to robots.
        /// </param>
        /// <param name="krcAxesOnly">
        /// If <paramref name="scope"/> is <see cref="IndexScope.Controllerwide"/>, a value of <see langword="true"/>
        /// instructs the method to only count KR axes and ignore external axes.
        /// </param>
        /// <returns>Index of this <see cref="IKinematicNode"/> in <see cref="IKinematicMachine"/>.</returns>
        /// <remarks>
        /// If <paramref name="scope"/> is <see cref="IndexScope.Machinewide"/>, the returned index takes
        /// into account the position of the <see cref="IKinematicNode"/> in <see cref="IKinematicMachine"/>.
        /// Thus an axis of the mechanical system is addressed.<br></br>
        /// If <see cref="IndexScope.Controllerwide"/> is requested, the returned index takes into account
        /// all coupled mechanical systems in kinematic chain of controller. All axes of the mechanical system
        /// are assigned a unique index. In case of a <see cref="IKinematicMachine{TJoint,TNode}"/>, this is
        /// the requested axis index. In case of a <see cref="IRobot"/>, the static global index is requested.
        /// However, if robot counting is disabled, the dynamic index in the chain is returned.
        /// </remarks>
        /// <exception cref="ArgumentOutOfRangeException">
        /// Unsupported scope requested.
        /// </exception>
        public int GetIndex(IndexScope scope, int baseIndex, bool ignoreRobot, bool krcAxesOnly)
        {
            // KRC counting keeps separate counters for KRC axes and other axes. The result can
            // therefore differ from the plain position index below.
            if (krcAxesOnly)
            {
                return this.GetKrcAxisIndex(scope, baseIndex, ignoreRobot);
            }

            switch (scope)
            {
                case IndexScope.Controllerwide:
                    {
                        return GetControllerwideIndex(baseIndex, ignoreRobot);
                    }
                case IndexScope.Machinewide:
                    {
                        return GetMachinewideIndex(baseIndex);
                    }
                default:
                    {
                        // Any scope besides the two handled ones is rejected.
                        throw new ArgumentOutOfRangeException("scope");
                    }
            }
        }

        [KeepImplementation]
        string Syritia.Internal.ObjectStore.Data.IPersistentObject.TypeInfo
        {
            get { return TypeInfoString; }
        }

        public override Syritia.Internal.ObjectStore.Model.AutomationObject Clone()
        {
            return new KinematicNode(this);
        }

        protected override void SetState(Syritia.Internal.ObjectStore.Model.AutomationObject original)
        {
            base.SetState(original);
            // The downcast is null if original is another type, and the private overload would
            // then throw.
            SetState(original as KinematicNode);
        }

        private void SetState(KinematicNode original)
        {
            // The compare-then-assign form raises PropertyChanged only when the value actually
            // differs.
            if (_AxisType != original._AxisType)
            {
                _AxisType = original._AxisType;
                base.OnPropertyChanged("AxisType");
            }
        }

        public override Syritia.Internal.ObjectStore.Model.AutomationObject Create(Syritia.Internal.ObjectStore.Model.AutomationRoot root, Syritia.Internal.ObjectStore.Model.AutomationComposite container, int id, string name, int index, short switches, Syritia.Internal.ObjectStore.Model.AutomationComposite parent)
        {
            return new KinematicNode(root, container, id, name, index, switches, parent);
        }

        public override Syritia.Internal.ObjectStore.Model.AutomationObject Create(Syritia.Internal.ObjectStore.Model.AutomationObject original, Syritia.Internal.ObjectStore.Model.AutomationComposite parent, Syritia.Internal.ObjectStore.Model.CopyArguments args)
        {
            return new KinematicNode((KinematicNode)original, parent, args);
        }

        public override Syritia.Internal.ObjectStore.Model.AutomationObject Create(Syritia.Internal.ObjectStore.Model.AutomationRoot root, string name, Syritia.Internal.ObjectStore.Model.InitializeArgs args)
        {
            return new KinematicNode(root, name, args);
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // The enum is stored under the same key that the deserializing constructor reads.
            info.AddValue("_AxisType", _AxisType);
        }

        protected override void OnReading(Syritia.Internal.ObjectStore.Data.IFieldReader reader)
        {
            base.OnReading(reader);
            // The store reader and writer use the same field name as the binary serialization
            // path; all three have to stay in step.
            _AxisType = reader.ReadValue<AxisTypeEnum>("_AxisType");
        }

        protected override void OnWriting(Syritia.Internal.ObjectStore.Data.IFieldWriter writer)
        {
            base.OnWriting(writer);
            writer.Write("_AxisType", _AxisType);
        }

        protected override void OnRemoved(Syritia.Internal.ObjectStore.Model.AutomationComposite obj)
        {
            base.OnRemoved(obj);
        }

        protected override void OnSupplierRemoved(Syritia.Internal.ObjectStore.Model.AutomationObject obj)
        {
            base.OnSupplierRemoved(obj);
        }

        protected override void OnResolveReferences(Syritia.Internal.ObjectStore.Model.AutomationObject copyRoot, Syritia.Internal.ObjectStore.Model.AutomationObject originalRoot, Syritia.Internal.ObjectStore.Model.AutomationObject original)
        {
            base.OnResolveReferences(copyRoot, originalRoot, original);
        }

        private int GetMachinewideIndex(int baseIndex)
        {
            // Position in the machine's node list plus the base. For example, node 2 with base 1
            // gives 3.
            return GetAxisIndexForMachine() + baseIndex;
        }

        private int GetControllerwideIndex(int baseIndex, bool ignoreRobot)
        {
            IDeviceController controller = KinematicMachine.Controller;
            // The machine order is all robots first, then the other machines, in active-device
            // order.
            System.Collections.Generic.IEnumerable<IKinematicMachine> machines = GetMachineSequence(controller, /*includeRobots*/true);

            // Each machine before this node's own machine adds its full node count; this machine
            // then adds the node's own position. Example: a robot with 6 axes, then this machine
            // with the node at position 1 and base 1, gives 6 + 1 + 1 = 8.
            int ret = 0;
            foreach (IKinematicMachine machine in machines)
            {
                // When robots are ignored they add nothing to the sum.
                if (ignoreRobot && machine.IsRobot)
                {
                    continue;
                }
                else if (machine != this.KinematicMachine)
                {
                    ret += machine.KinematicNodes.Count;
                }
                else
                {
                    ret += GetAxisIndexForMachine();
                    // Machines after this node's own machine are never counted.
                    break;
                }
            }

            // Returns just the base when this machine is not among the controller's active
            // devices.
            return ret + baseIndex;
        }

        private int GetKrcAxisIndex(IndexScope scope, int baseIndex, bool ignoreRobot)
        {
            switch (scope)
            {
                case IndexScope.Controllerwide:
                    {
                        // A null controller throws here, which is why GetIdentifier chooses
                        // Machinewide in that case.
                        IDeviceController controller = KinematicMachine.Controller;
                        System.Collections.Generic.IEnumerable<IKinematicMachine> machines = GetMachineSequence(controller, /*includeRobots*/true);

                        int others = 0;
                        int krcAxis = 0;
                        foreach (IKinematicMachine machine in machines)
                        {
                            if (ignoreRobot && machine.IsRobot)
                            {
                                continue;
                            }
                            else if (machine != this.KinematicMachine)
                            {
                                int mKrc, mOthers;
                                ComputeNodeCounts(machine, out mKrc, out mOthers);
                                krcAxis += mKrc;
                                others += mOthers;
                            }
                            else
                            {
                                // The nodes ahead of this one on its own machine are added to the
                                // KRC or the non-KRC count, according to their own kind.
                                int position = GetAxisIndexForMachine();
                                int i = 0;
                                foreach (IKinematicNode node in machine.KinematicNodes)
                                {
                                    if (i++ >= position)
                                        break;
                                    if (IsKrcAxis(node))
                                        krcAxis++;
                                    else
                                        others++;
                                }
                                break;
                            }
                        }

                        // find out if this node is KRC or not
                        if (IsKrcAxis())
                        {
                            return krcAxis + baseIndex;
                        }
                        else
                        {
                            return others + baseIndex;
                        }

                    }
                case IndexScope.Machinewide:
                    {
                        // Same result as GetMachinewideIndex; the KRC split does not apply within
                        // a single machine.
                        return GetAxisIndexForMachine() + baseIndex;
                    }
                default:
                    {
                        throw new ArgumentOutOfRangeException("scope");
                    }
            }
        }

        private bool IsKrcAxis()
        {
            return IsKrcAxis(this);
        }

        private bool IsKrcAxis(IKinematicNode node)
        {
            // The "Mada/Interpolator" value decides the kind: exactly "KRC" (case-sensitive) means
            // a KRC axis, and any other value, including null, does not.
            if (NodeHelpers.ContainsProperty(node.PropertiesRoot, "Mada/Interpolator"))
            {
                // find out if this node is KRC or not
                var interpolatorType = NodeHelpers.GetValue<string>(node.PropertiesRoot, "Mada/Interpolator");
                return Object.Equals("KRC", interpolatorType);
            }
            else
            {
                // a node without interpolator information is counted on the KRC side of the chain
                return true;
            }
        }

        /// <summary>
        /// Splits one machine's nodes into KRC and non-KRC counts, using the same rule as
        /// IsKrcAxis.
        /// </summary>
        private void ComputeNodeCounts(IKinematicMachine machine, out int krcAxis, out int others)
        {
            krcAxis = 0;
            others = 0;
            foreach (IKinematicNode node in machine.KinematicNodes)
            {
                if (IsKrcAxis(node))
                    krcAxis++;
                else
                    others++;
            }
        }

        private int GetAxisIndexForMachine()
        {
            // Throws instead of returning -1, so a detached node never yields a negative index.
            var ret = this.KinematicMachine.KinematicNodes.IndexOf(this);
            if (ret >= 0)
            {
                return ret;
            }
            else
            {
                throw new InvalidOperationException(String.Format("Node {0} is not part of machine {1}", this.DisplayName, this.KinematicMachine.DisplayName));
            }
        }

        private System.Collections.Generic.IEnumerable<IDrive> GetDriveAndAllSlaves(IDrive drive)
        {
            // Depth-first, with each drive placed before its slaves. A cycle in the slave links
            // would recurse without end.
            var ret = new System.Collections.Generic.List<IDrive> { drive };
            foreach (IDrive s in drive.SlaveDrives)
            {
                ret.AddRange(GetDriveAndAllSlaves(s));
            }

            return ret;
        }

        private System.Collections.Generic.IEnumerable<IKinematicMachine> GetMachineSequence(IDeviceController controller, bool includeRobots)
        {
            IDomainObjectList<IActiveDevice> activeDevices = controller.ActiveDevices;

            // The robot list is materialized once so the Contains check below does not re-run the
            // query for each device.
            var robots = activeDevices.OfType<IKinematicMachine>().Where(m => m.IsRobot).ToList();
            var ret = new System.Collections.Generic.List<IKinematicMachine>(activeDevices.Count);

            if (includeRobots)
            {
                ret.AddRange(robots);
            }

            foreach (IActiveDevice ad in activeDevices)
            {
                // Non-robot machines keep their order in the device list; devices that are not
                // kinematic machines are left out.
                if (ad is IKinematicMachine km && !robots.Contains(km))
                {
                    ret.Add(km);
                }
            }

            return ret;
        }
    }
}
