/*
 * Connection between a source and a sink that adds one numeric offset to what
 * DomainObjectConnection provides. ToString formats the source, connection id and sink into one
 * arrow-shaped line for debugging. The offset travels through copy construction via SetState,
 * binary serialization and the store's field reader and writer, always under the key _Offset.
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


    /// <summary>
    /// The Serializable attribute pairs with GetObjectData and the SerializationInfo constructor,
    /// which both use the key _Offset.
    /// </summary>
    [Serializable]
    public class ExternalOffsetDriverConnection
          : DomainObjectConnection
            , IExternalOffsetDriverConnection
    {
        /// <summary>
        /// Starts at 0 for new connections until it is set through Offset or loaded.
        /// </summary>
        [Persistent]
        private double _Offset;

        /// <summary>
        /// Creates a readable representation suitable for debugging purposes that identifies this
        /// connection instance.
        /// </summary>
        /// <returns>
        /// A string that represents this object.
        /// </returns>
        public override string ToString()
        {
            // Source and Sink are formatted with their own ToString; for a source A, id 3 and sink
            // B this gives "A --(3)--> B", and a null end leaves an empty slot.
            return
                string.Format(
                    "{0} --({1})--> {2}",
                    this.Source,
                    this.ConnectionId,
                    this.Sink);
        }

        /// <exclude/>
        public ExternalOffsetDriverConnection()
        {}

        /// <exclude/>
        public ExternalOffsetDriverConnection(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent)
           : base(root, container, id, name, index, switches, parent)
        {}
        /// <exclude/>
        public ExternalOffsetDriverConnection(AutomationRoot root, string name, InitializeArgs args)
           : base(root, name, args)
        {}
        /// <exclude/>
        public ExternalOffsetDriverConnection(ExternalOffsetDriverConnection original, AutomationComposite parent, Syritia.Internal.ObjectStore.Model.CopyArguments args)
           : base(original, parent, args)
        {
            // The base copies the connection's inherited state; this copies only the offset.
            this.SetState(original);
        }

        /// <exclude/>
        public ExternalOffsetDriverConnection(ExternalOffsetDriverConnection original)
           : base(original)
        {
            this.SetState(original);
        }

        /// <exclude/>
        public ExternalOffsetDriverConnection(SerializationInfo info, StreamingContext context)
           : base(info, context)
        {
            // GetDouble throws if the _Offset key is absent.
            this._Offset = info.GetDouble("_Offset");
        }

        /// <exclude/>
        public virtual double Offset
        {
           get
           {
              return this._Offset;
           }
           set
           {
              // The name string must match the property name that SetState uses when it raises a
              // change.
              SetField<double>("Offset", ref this._Offset, value);
           }
        }

        public override Type InterfaceType
        {
            get
            {
                return typeof(IExternalOffsetDriverConnection);
            }
        }


        #region Cloning

        /// <exclude/>
        public override AutomationObject Clone()
        {
            return new ExternalOffsetDriverConnection(this);
        }

        /// <exclude/>
        protected override void SetState(AutomationObject original)
        {
            // Inherited state is copied first, then the offset through the typed overload.
            base.SetState(original);
            this.SetState(original as ExternalOffsetDriverConnection);
        }

        /// <exclude/>
        private void SetState(ExternalOffsetDriverConnection original)
        {
            // Compared with !=, so a NaN offset on both sides still counts as a change and raises
            // Offset again.
            if (this._Offset != original._Offset)
            {
                this._Offset = original._Offset;
                this.OnPropertyChanged("Offset");
            }
        }

        #endregion


        #region Factory

        /// <exclude/>
        public override AutomationObject Create(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent)
        {
            // Each Create overload forwards to the constructor with the same parameters.
            return new ExternalOffsetDriverConnection(root, container, id, name, index, switches, parent);
        }

        /// <exclude/>
        public override AutomationObject Create(AutomationObject original, AutomationComposite parent, Syritia.Internal.ObjectStore.Model.CopyArguments args)
        {
            // The direct cast throws if original is not an ExternalOffsetDriverConnection.
            return new ExternalOffsetDriverConnection((ExternalOffsetDriverConnection) original, parent, args);
        }

        /// <exclude/>
        public override AutomationObject Create(AutomationRoot root, string name, InitializeArgs args)
        {
            return new ExternalOffsetDriverConnection(root, name, args);
        }

        #endregion


        #region SerializationInfo

        /// <exclude/>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            // The key must match the one read in the SerializationInfo constructor.
            info.AddValue("_Offset", this._Offset);
        }

        #endregion


        #region Persistence

        /// <exclude/>
        protected override void OnReading(IFieldReader reader)
        {
            base.OnReading(reader);

            // Reads the key that OnWriting writes, after the base has read its own fields.
            this._Offset = reader.ReadValue<double>("_Offset");
        }

        /// <exclude/>
        protected override void OnWriting(IFieldWriter writer)
        {
            base.OnWriting(writer);

            // Renaming this key would stop OnReading from finding offsets already written.
            writer.Write("_Offset", this._Offset);
        }

        #endregion
    }
}
