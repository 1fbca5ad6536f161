/*
 * Domain object holding the settings of an external offset driver attached to a kinematic node: a
 * sidestep distance and mode, a point of interest, a software end barrier, a debug value and a
 * static flag. Axis is the only computed member; it asks the parent node for its machine-scope
 * index and is never stored. Each setting travels through copy construction via SetState, binary
 * serialization, and the store's field reader and writer under one shared set of keys.
 */
namespace BelneVel.Atoms.KinematicMachine
{
    using System;
    using System.Drawing.Design;
    using System.Runtime.Serialization;
    using Syritia.Internal.ObjectStore.Data;
    using Syritia.Internal.ObjectStore.DomainObjects;
    using Syritia.Internal.ObjectStore.Model;
    using Syritia.ObjectStore.DomainObjects;
    using BelneVel.Atoms.Device;
    using BelneVel.Atoms.Kinematic;


    /// <summary>
    /// The Serializable attribute pairs with GetObjectData and the SerializationInfo constructor,
    /// whose keys must match.
    /// </summary>
    [Serializable]
    public class ExternalOffsetDriver
          : NamedDomainObject
            , IExternalOffsetDriver
    {
        /// <summary>
        /// Field initializers run for every constructor, so a new driver starts at 100000, and
        /// loading from serialization or the store then overwrites it.
        /// </summary>
        [Persistent]
        private double _SidestepDistance = 100000;
        [KeepImplementation]
        public virtual int Axis
        {
            get
            {
                // Gives -1 when the parent is not a kinematic node; otherwise it returns the
                // node's index from GetIndex with machine scope and the arguments shown.
                return (this.KinematicNode == null) ? -1 : this.KinematicNode.GetIndex(IndexScope.Machine, 0, false, true);
            }
        }

        /// <summary>
        /// With no initializer, this starts at the default value of Sidestep.
        /// </summary>
        [Persistent]
        private Sidestep _Sidestep;
        /// <summary>
        /// New drivers default to PointValues.Tool until set or loaded.
        /// </summary>
        [Persistent]
        private PointValues _PointOfInterest = PointValues.Tool;
        [Persistent]
        private double _SoftwareEndBarrier = 0.01;
        [Persistent]
        private int _Debug;
        [Persistent]
        private bool _IsStatic;


        /// <exclude/>
        public ExternalOffsetDriver()
        {}

        /// <exclude/>
        public ExternalOffsetDriver(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent)
           : base(root, container, id, name, index, switches, parent)
        {}
        /// <exclude/>
        public ExternalOffsetDriver(AutomationRoot root, string name, InitializeArgs args)
           : base(root, name, args)
        {}
        /// <exclude/>
        public ExternalOffsetDriver(ExternalOffsetDriver original, AutomationComposite parent, Syritia.Internal.ObjectStore.Model.CopyArguments args)
           : base(original, parent, args)
        {
            // The base copies inherited state; this copies the six settings.
            this.SetState(original);
        }

        /// <exclude/>
        public ExternalOffsetDriver(ExternalOffsetDriver original)
           : base(original)
        {
            this.SetState(original);
        }

        /// <exclude/>
        public ExternalOffsetDriver(SerializationInfo info, StreamingContext context)
           : base(info, context)
        {
            // These keys must match GetObjectData, and the typed getters throw if a key is absent.
            this._SidestepDistance = info.GetDouble("_SidestepDistance");

            // Direct casts, so a stored value of another type throws rather than giving a default.
            this._Sidestep    = (Sidestep)info.GetValue("_Sidestep", typeof(Sidestep));
            this._PointOfInterest = (PointValues)info.GetValue("_PointOfInterest", typeof(PointValues));
            this._SoftwareEndBarrier = info.GetDouble("_SoftwareEndBarrier");
            this._Debug = info.GetInt32("_Debug");
            this._IsStatic  = info.GetBoolean("_IsStatic");
        }

        /// <exclude/>
        public virtual IKinematicNode KinematicNode
        {
            get
            {
                // Axis depends on this: when the parent is not an IKinematicNode, Axis is -1.
                return this.Parent as IKinematicNode;
            }
        }

        public virtual double SidestepDistance
        {
            get
            {
                return this._SidestepDistance;
            }
            set
            {
                // The name string must match the property name used in SetState notifications.
                SetField<double>("SidestepDistance", ref this._SidestepDistance, value);
            }
        }

        /// <exclude/>
        public virtual Sidestep Sidestep
        {
           get
           {
              return this._Sidestep;
           }
           set
           {
              SetField<Sidestep>("Sidestep", ref this._Sidestep, value);
           }
        }

        /// <exclude/>
        public virtual PointValues PointOfInterest
        {
           get
           {
              return this._PointOfInterest;
           }
           set
           {
              SetField<PointValues>("PointOfInterest", ref this._PointOfInterest, value);
           }
        }

        /// <exclude/>
        public virtual double SoftwareEndBarrier
        {
           get
           {
              return this._SoftwareEndBarrier;
           }
           set
           {
              SetField<double>("SoftwareEndBarrier", ref this._SoftwareEndBarrier, value);
           }
        }

        /// <exclude/>
        public virtual int Debug
        {
           get
           {
              return this._Debug;
           }
           set
           {
              SetField<int>("Debug", ref this._Debug, value);
           }
        }

        /// <exclude/>
        public virtual bool IsStatic
        {
           get
           {
              return this._IsStatic;
           }
           set
           {
              SetField<bool>("IsStatic", ref this._IsStatic, value);
           }
        }

        public override Type InterfaceType
        {
            get
            {
                return typeof(IExternalOffsetDriver);
            }
        }


        #region Cloning

        /// <exclude/>
        public override AutomationObject Clone()
        {
            return new ExternalOffsetDriver(this);
        }

        /// <exclude/>
        protected override void SetState(AutomationObject original)
        {
            base.SetState(original);
            this.SetState(original as ExternalOffsetDriver);
        }

        /// <exclude/>
        private void SetState(ExternalOffsetDriver original)
        {
            // Doubles are compared with !=, so a NaN in both objects still counts as a difference
            // and raises SidestepDistance on every copy.
            if (this._SidestepDistance != original._SidestepDistance)
            {
                this._SidestepDistance = original._SidestepDistance;
                this.OnPropertyChanged("SidestepDistance");
            }
            // The enum and int fields are compared by value, and only differing ones raise a
            // change.
            if (this._Sidestep != original._Sidestep)
            {
                this._Sidestep = original._Sidestep;
                this.OnPropertyChanged("Sidestep");
            }
            if (this._PointOfInterest != original._PointOfInterest)
            {
                this._PointOfInterest = original._PointOfInterest;
                this.OnPropertyChanged("PointOfInterest");
            }
            if (this._SoftwareEndBarrier != original._SoftwareEndBarrier)
            {
                this._SoftwareEndBarrier = original._SoftwareEndBarrier;
                this.OnPropertyChanged("SoftwareEndBarrier");
            }
            if (this._Debug != original._Debug)
            {
                this._Debug = original._Debug;
                this.OnPropertyChanged("Debug");
            }
            if (this._IsStatic != original._IsStatic)
            {
                this._IsStatic = original._IsStatic;
                this.OnPropertyChanged("IsStatic");
            }
        }

        #endregion


        #region Factory

        /// <exclude/>
        public override AutomationObject Create(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent)
        {
            // Each Create overload forwards to the matching constructor, so an existing instance
            // can produce new ones.
            return new ExternalOffsetDriver(root, container, id, name, index, switches, parent);
        }

        /// <exclude/>
        public override AutomationObject Create(AutomationObject original, AutomationComposite parent, Syritia.Internal.ObjectStore.Model.CopyArguments args)
        {
            // The direct cast throws if original is not an ExternalOffsetDriver.
            return new ExternalOffsetDriver((ExternalOffsetDriver) original, parent, args);
        }

        /// <exclude/>
        public override AutomationObject Create(AutomationRoot root, string name, InitializeArgs args)
        {
            return new ExternalOffsetDriver(root, name, args);
        }

        #endregion


        #region SerializationInfo

        /// <exclude/>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The base writes first; Axis is not written because it is read from the parent each
            // time.
            base.GetObjectData(info, context);

            info.AddValue("_SidestepDistance", this._SidestepDistance);

            info.AddValue("_Sidestep", this._Sidestep);
            info.AddValue("_PointOfInterest", this._PointOfInterest);
            info.AddValue("_SoftwareEndBarrier", this._SoftwareEndBarrier);
            info.AddValue("_Debug", this._Debug);
            info.AddValue("_IsStatic", this._IsStatic);
        }

        #endregion


        #region Persistence

        /// <exclude/>
        protected override void OnReading(IFieldReader reader)
        {
            // Reads the same six keys that OnWriting writes, after the base has read its fields.
            base.OnReading(reader);

            this._SidestepDistance = reader.ReadValue<double>("_SidestepDistance");

            this._Sidestep = reader.ReadValue<Sidestep>("_Sidestep");
            this._PointOfInterest = reader.ReadValue<PointValues>("_PointOfInterest");
            this._SoftwareEndBarrier = reader.ReadValue<double>("_SoftwareEndBarrier");
            this._Debug = reader.ReadValue<int>("_Debug");
            this._IsStatic = reader.ReadValue<bool>("_IsStatic");
        }

        /// <exclude/>
        protected override void OnWriting(IFieldWriter writer)
        {
            base.OnWriting(writer);

            // These key names are what OnReading and the SerializationInfo constructor look up.
            writer.Write("_SidestepDistance", this._SidestepDistance);

            writer.Write("_Sidestep", this._Sidestep);
            writer.Write("_PointOfInterest", this._PointOfInterest);
            writer.Write("_SoftwareEndBarrier", this._SoftwareEndBarrier);
            writer.Write("_Debug", this._Debug);
            writer.Write("_IsStatic", this._IsStatic);
        }

        #endregion
    }
}
