/*
 * Represents a persistent kinematic machine device. Its child collections (nodes, node groups,
 * calibrated frames and TCPs, home positions and motion descriptors) are reached through
 * composition lists built on each property read. Motion masters are held as references in a lazily
 * created ObjectReferenceList field. EndNodes and DefaultEndNode walk the nodes' geometric states
 * and frame references to find the nodes that no other node of this machine hangs from. The four
 * persisted fields are copied in SetState and saved and loaded through both ISerializable and the
 * field reader/writer, and each path must use the same key names on both sides.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Versioning;
using System.Security.Permissions;
using System.Xml.Serialization;
using Syritia.Internal.ObjectStore;
using Syritia.Internal.ObjectStore.Data;
using Syritia.Internal.ObjectStore.DomainObjects;
using Syritia.Internal.ObjectStore.Model;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.PhysicalObject;

namespace BelneVel.Atoms.KinematicMachine
{
    [Serializable()]
    public class KinematicMachine : ActiveDevice, IPersistentObject, IKinematicMachine, IProductData
    {
        /// <summary>
        /// Property path read from the first node group's property tree to decide whether the
        /// machine is a robot.
        /// </summary>
        private const string MadaKrcGrouptype = "Mada\\Krc\\GroupType";

        [Persistent()]
        private string _MadaRootPath;
		/// <summary>
		/// May be null until the MotionMasters getter creates it, so the callbacks below check for
		/// null before using it.
		/// </summary>
		[Persistent()]
		private ObjectReferenceList _MotionMasters;
        [Persistent()]
        private string _CompatibleDeviceController;
        [Persistent()]
        private KinematicTypeEnum _KinematikType;
   
        
        /// <summary>
        /// True only when the first node group's properties root holds the group type
        /// MainAxisModel. An empty group list or a null properties root gives false.
        /// </summary>
        public bool IsRobot
        {
            get
            {
                // Each read of KinematicNodeGroups builds a new wrapper, so the list is read once
                // into a local.
                var nodeGroups = KinematicNodeGroups;
                if (nodeGroups.Count > 0)
                {
                    if (nodeGroups[0].PropertiesRoot == null)
                    {
                        return false;
                    }
                    try
                    {
                        // First attempt: read the value as a string and compare it with the enum
                        // name, for example "MainAxisModel".
                        if (NodeHelpers.GetValue<string>(nodeGroups[0].PropertiesRoot, MadaKrcGrouptype) == KinematicGroupType.MainAxisModel.ToString())
                        {
                            return true;
                        }
                    }
                    catch (Exception)
                    {
                        // Reached only when the typed read throws. A successful read of a
                        // different string falls through to false without trying this parse.
                        try
                        {
                            var value = NodeHelpers.GetProperty(nodeGroups[0].PropertiesRoot, MadaKrcGrouptype).Value.ToString();
                            // Enum.Parse accepts a member name or its numeric text. Any exception
                            // in this fallback makes the property false.
                            if ((KinematicGroupType)Enum.Parse(typeof(KinematicGroupType), value) == KinematicGroupType.MainAxisModel)
                            {
                                return true;
                            }
                        }
                        catch (Exception)
                        {
                            return false;
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// The assembly name is appended so the persisted type name still resolves after the class
        /// moves, because the type lives in BelneVel.AtomsImpl and not in the namespace assembly.
        /// </summary>
        private static readonly string TypeInfoString = typeof(KinematicMachine).FullName + ", BelneVel.AtomsImpl";



        /// <summary>
        /// Picks the first end node whose first geometric state has frame or TCP references. If
        /// none has them, it takes the last end node, and null when there are no end nodes. For end
        /// nodes [A, B, C] where only B has a TCP reference, B is returned; with no references at
        /// all, C is returned.
        /// </summary>
        [KeepImplementation()]
        public IKinematicNode DefaultEndNode()
        {
            var endNodes = EndNodes();
            var ret = endNodes.FirstOrDefault(HasTcpOrFrameReferences);

            return ret ?? endNodes.LastOrDefault();
        }

        /// <summary>
        /// Only the first geometric state is inspected. Null or empty collections count as having
        /// no references.
        /// </summary>
        private static bool HasTcpOrFrameReferences(IKinematicNode node)
        {
            if(node.GeometricStates == null || node.GeometricStates.Count <= 0)
            {
                return false;
            }
            var geometricState = node.GeometricStates[0];
            return (geometricState.FrameReferences != null && geometricState.FrameReferences.Count > 0) || (geometricState.TcpReferences != null && geometricState.TcpReferences.Count > 0);
        }

        /// <summary>
        /// Keeps a node unless one of its frame references is used by a geometric state whose
        /// physical object is a kinematic node of this same machine. Nodes used only by other
        /// machines' nodes still count as end nodes. The result follows KinematicNodes order, which
        /// DefaultEndNode relies on for its first and last picks.
        /// </summary>
        [KeepImplementation()]
		public IList<IKinematicNode> EndNodes()
		{
            var ret = new List<IKinematicNode>(1);
            foreach (var n in KinematicNodes)
            {
                var haveFrameRef = false;
                foreach (var state in n.GeometricStates)
                {
                    foreach (var fr in state.FrameReferences)
                    {
                        foreach (var g in fr.GetCustomers(typeof(IGeometricState)).OfType<IGeometricState>())
                        {
                            // Reference comparison with this instance; a customer node in a copied
                            // machine does not match.
                            if (g.PhysicalObject is IKinematicNode customer && customer.KinematicMachine == this)
                            {
                                // One matching customer is enough; the breaks below leave the
                                // state and frame loops as well.
                                haveFrameRef = true;
                                break;
                            }
                        }
                        if (haveFrameRef)
                        {
                            break;
                        }
                    }
                    if(haveFrameRef)
                    {
                        break;
                    }
                }

                if (haveFrameRef == false)
                {
                    ret.Add(n);
                }
            }
            return ret;
		}

        
        [KeepImplementation()]
        string IPersistentObject.TypeInfo
        {
            get { return TypeInfoString; }
        }
  
        public KinematicMachine()
        {
        }

        public KinematicMachine(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent) : base (root, container, id, name, index, switches, parent)
        {
        }

        /// <summary>
        /// Of the constructors here, only this initializing one calls InitializeComposition, and
        /// only for HomePositions.
        /// </summary>
        public KinematicMachine(AutomationRoot root, string name, InitializeArgs args) : base (root, name, args)
        {
			InitializeComposition("HomePositions", typeof(IDomainObjectList<IJointsPosition>), 1);
        }
		
		/// <summary>
		/// The base copy runs first; SetState then copies this class's four fields.
		/// </summary>
		public KinematicMachine(KinematicMachine original, AutomationComposite parent, CopyArguments args) : base(original, parent, args)
		{
			SetState(original);
		}

		public KinematicMachine(KinematicMachine original) : base(original)
        {
			SetState(original);
        }
		
		/// <summary>
		/// Reads exactly the keys written by GetObjectData. SerializationInfo throws if a key is
		/// missing, so renaming one side alone breaks loading.
		/// </summary>
		public KinematicMachine(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			_MadaRootPath = info.GetString("_MadaRootPath");
			_MotionMasters = info.GetValue("_MotionMasters", typeof(ObjectReferenceList)) as ObjectReferenceList;
			_CompatibleDeviceController = info.GetString("_CompatibleDeviceController");
            _KinematikType = (KinematicTypeEnum)info.GetValue("_KinematikType", typeof(KinematicTypeEnum));
		}

        [Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
		public virtual IDomainObjectList<ICalibratedFrame> CalibratedFrames
		{
			get
			{
				// The string names the composition and must match the name used elsewhere for it,
				// as with HomePositions in the initializing constructor.
				return new CompositionList<ICalibratedFrame>(this, "CalibratedFrames");
			}
		}

        [Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
		public virtual IDomainObjectList<ICalibratedTcp> CalibratedTCPs
		{
			get
			{
				return new CompositionList<ICalibratedTcp>(this, "CalibratedTCPs");
			}
		}

        [Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
		public virtual IDomainObjectList<IJointsPosition> HomePositions
		{
			get
			{
				// Same composition name that the initializing constructor registers.
				return new CompositionList<IJointsPosition>(this, "HomePositions");
			}
		}

        [Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
        [Obsolete("Not used anymore.")]
        public virtual IDomainObjectList<IJointsPosition> JointsPositions
        {
            get
            {
                return new CompositionList<IJointsPosition>(this, "JointsPositions");
            }
        }

        [Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
		public virtual IDomainObjectList<IKinematicNode> KinematicNodes
		{
			get
			{
				return new CompositionList<IKinematicNode>(this, "KinematicNodes");
			}
		}

        [Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
		public virtual IDomainObjectList<IKinematicNodeGroup> KinematicNodeGroups
		{
			get
			{
				return new CompositionList<IKinematicNodeGroup>(this, "KinematicNodeGroups");
			}
		}

        [Obsolete("Obsolete since WoV 3.0")]
		public virtual string MadaRootPath
		{
			get { return _MadaRootPath; }
			set { SetField<string>("MadaRootPath", ref _MadaRootPath, value); }
		}

        [Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
		public virtual IDomainObjectList<IMotionDescriptor> MotionDescriptors
		{
			get
			{
				return new CompositionList<IMotionDescriptor>(this, "MotionDescriptors");
			}
		}

        [Select("KinematicNodes/KinematicNode")]
		public virtual IKinematicNode RootNode
		{
			get
			{
				// Returns the single object at this path, which matches the Select attribute on
				// the property.
				return SelectSingleObject<IKinematicNode>("KinematicNodes/KinematicNode");
			}
		}

        [Editor(typeof(AssociationEditor), typeof(UITypeEditor))]
		public virtual IDomainObjectList<IKinematicMachine> MotionMasters
		{
			get
			{
				// Created on first access so the association list always has a backing reference
				// list, including after loading left the field null.
				if (_MotionMasters == null)
				{
					_MotionMasters = new ObjectReferenceList(this);
				}
				return new AssociationList<IKinematicMachine>(_MotionMasters, "MotionMasters");
			}
		}

        [Obsolete("Obsolete since WoV 3.0")]
        public virtual string CompatibleDeviceController
        {
            get { return _CompatibleDeviceController; }
            set { SetField<string>("CompatibleDeviceController", ref _CompatibleDeviceController, value); }
        }

        public virtual KinematicTypeEnum KinematikType
        {
            get { return _KinematikType; }
            set { SetField<KinematicTypeEnum>("KinematikType", ref _KinematikType, value); }
        }

        [Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
        [Obsolete("Obsolete since WoV 3.0")]
        public virtual IDomainObjectList<IMadaParameter> MachineData
        {
            get
            {
                return new CompositionList<IMadaParameter>(this, "MachineData");
            }
        }

        public override Type InterfaceType
        {
            get
            {
                return typeof(IKinematicMachine);
            }
        }
		
        /// <summary>
        /// Uses the single-argument copy constructor, which copies base state and then this class's
        /// fields.
        /// </summary>
        public override AutomationObject Clone()
        {
            return new KinematicMachine(this);
        }

        /// <summary>
        /// The base state is copied first. The original must be a KinematicMachine, because the
        /// typed overload reads its fields.
        /// </summary>
        protected override void SetState(AutomationObject original)
        {
			base.SetState(original);
			SetState(original as KinematicMachine);
		}
		

        /// <summary>
        /// Each field is assigned only when it differs, and a change notification is then raised
        /// under the property's name. MotionMasters is compared by reference, so a distinct list is
        /// cloned with this machine as its owner rather than shared.
        /// </summary>
        private void SetState(KinematicMachine original)
        {
			if (_MadaRootPath != original._MadaRootPath)
			{
				_MadaRootPath = original._MadaRootPath;
				OnPropertyChanged("MadaRootPath");
			}
			if (_MotionMasters != original._MotionMasters)
			{
				_MotionMasters = ObjectReferenceList.Clone(original._MotionMasters, this, _MotionMasters);
				OnPropertyChanged("MotionMasters");
			}
			if (_CompatibleDeviceController != original._CompatibleDeviceController)
			{
				_CompatibleDeviceController = original._CompatibleDeviceController;
				OnPropertyChanged("CompatibleDeviceController");
			}
			if (_KinematikType != original._KinematikType)
			{
				_KinematikType = original._KinematikType;
				OnPropertyChanged("KinematikType");
			}
        }

        public override AutomationObject Create(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent)
        {
            return new KinematicMachine(root, container, id, name, index, switches, parent);
        }

        public override AutomationObject Create(AutomationObject original, AutomationComposite parent, CopyArguments args)
        {
            return new KinematicMachine((KinematicMachine)original, parent, args);
        }

        public override AutomationObject Create(AutomationRoot root, string name, InitializeArgs args)
        {
            return new KinematicMachine(root, name, args);
        }

        #region ISerializable implementation

        /// <summary>
        /// The key names must match those read in the serialization constructor.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
			base.GetObjectData(info, context);
			info.AddValue("_MadaRootPath", _MadaRootPath);
			info.AddValue("_MotionMasters", _MotionMasters, typeof(ObjectReferenceList));
            info.AddValue("_CompatibleDeviceController", _CompatibleDeviceController);
            info.AddValue("_KinematikType", _KinematikType);
        }

        #endregion

        #region IReaderWriter implementation

        /// <summary>
        /// Base fields are read first, then this class's fields, using the same names that
        /// OnWriting writes.
        /// </summary>
        protected override void OnReading(IFieldReader reader)
        {
			base.OnReading(reader);
			_MadaRootPath = reader.ReadValue<string>("_MadaRootPath");
			// The reference list is read with this machine passed as its owner.
			_MotionMasters = ObjectReferenceList.Read(this, reader, "_MotionMasters");
            _CompatibleDeviceController = reader.ReadValue<string>("_CompatibleDeviceController");
            _KinematikType = reader.ReadValue<KinematicTypeEnum>("_KinematikType");
		}

        /// <summary>
        /// Key names and order mirror OnReading; change both together.
        /// </summary>
        protected override void OnWriting(IFieldWriter writer)
        {
			base.OnWriting(writer);
			writer.Write("_MadaRootPath", _MadaRootPath);
			ObjectReferenceList.Write(writer, "_MotionMasters", _MotionMasters);
            writer.Write("_CompatibleDeviceController", _CompatibleDeviceController);
            writer.Write("_KinematikType", _KinematikType);
        }

        #endregion // IReaderWriter implementation

        #region Callbacks

        /// <summary>
        /// Lets the motion master reference list react to the removal of obj before the base class
        /// handles it.
        /// </summary>
        protected override void OnRemoved(AutomationComposite obj)
        {
			ObjectReferenceList.OnSourceRemoved(_MotionMasters, obj);
			base.OnRemoved(obj);
        }
		
        /// <summary>
        /// CreateMemento runs only when the removed supplier is actually a motion master, and
        /// before the list is changed, so the state before removal is captured.
        /// </summary>
        protected override void OnSupplierRemoved(AutomationObject obj)
        {
			base.OnSupplierRemoved(obj);
			if (_MotionMasters != null && _MotionMasters.Contains(obj))
			{
				CreateMemento();
				_MotionMasters.Remove(obj);
			}
        }

        /// <summary>
        /// After a copy, the motion master references are rebuilt from the original's list against
        /// the copy and original roots. The original must be a KinematicMachine.
        /// </summary>
        protected override void OnResolveReferences(AutomationObject copyRoot, AutomationObject originalRoot, AutomationObject original)
        {
            base.OnResolveReferences(copyRoot, originalRoot, original);
			_MotionMasters = ObjectReferenceList.OnResolveReference(copyRoot, this, originalRoot, (original as KinematicMachine)._MotionMasters);
        }
        #endregion
    }
}
