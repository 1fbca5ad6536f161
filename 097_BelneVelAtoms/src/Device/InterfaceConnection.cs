/*
 * Models a persisted link from a source to a sink: which channel index is used on each side, plus
 * an enabled flag and a user-defined flag. These four fields travel through three parallel paths
 * that must stay in step: the SerializationInfo constructor with GetObjectData, the OnReading and
 * OnWriting hooks, and the copy path, where the copy constructors and Clone end in SetState. The
 * Create overloads are factories that forward to the matching constructor. Adding a field means
 * extending every path with the same key string.
 */
namespace BelneVel.Atoms.Device
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;

    using Syritia.Internal.ObjectStore.Data;
    using Syritia.Internal.ObjectStore.Model;
    using Syritia.ObjectStore.DomainObjects;

    /// <summary>
    /// This class models a connection between the interface channels of two domain objects.
    /// </summary>
    [Serializable]
    [SuppressMessage("Microsoft.Usage", "CA2236:CallBaseClassMethodsOnISerializableTypes", Justification = "ISerializable members are removed by IL postprocessors.")]
    public class InterfaceConnection : DomainObjectConnection, IInterfaceConnection, IPersistentObject
    {
        #region member variables
        /// <summary>
        /// Index of the channel used on the source side. No range check is made in this class, so
        /// any int, including a negative one, is stored as given.
        /// </summary>
        [Persistent]
        private int _SourceChannelIndex;
        [Persistent]
        private int _SinkChannelIndex;
        /// <summary>
        /// No constructor sets this field, so it starts false unless a copy or a read overwrites
        /// it.
        /// </summary>
        [Persistent]
        private bool _IsEnabled;
        /// <summary>
        /// Starts true only through the name-and-args constructor; the parameterless and id-based
        /// constructors leave it false until a read or copy overwrites it.
        /// </summary>
        [Persistent]
        private bool _IsUserDefined;
        #endregion

        /// <summary>
        /// Joins the runtime full name of this type with a fixed assembly name and is returned
        /// through the explicit IPersistentObject.TypeInfo member.
        /// </summary>
        private static readonly string TypeInfoString = typeof(InterfaceConnection).FullName + ", BelneVel.AtomsImpl";

        /// <inheritdoc/>
        [KeepImplementation]
        string IPersistentObject.TypeInfo => TypeInfoString;

        /// <inheritdoc/>
        [KeepImplementation]
        public virtual INamedDomainObject ConnectionOpposite => this.GetCustomers(typeof(INamedDomainObject)).Cast<INamedDomainObject>().FirstOrDefault();

        /// <inheritdoc/>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Unneccessary")]
        public override string ToString()
        {
            // Source, ConnectionId and Sink come from the base class and are formatted with their
            // own ToString. For example, a source printing Pump, id 7 and a sink printing Valve
            // give "Pump --(7)--> Valve"; a null operand prints as empty text.
            return string.Format("{0} --({1})--> {2}", this.Source, this.ConnectionId, this.Sink);
        }

        #region ctors
        /// <summary>
        /// Initializes a new instance of the <see cref="InterfaceConnection"/> class.
        /// </summary>
        public InterfaceConnection()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InterfaceConnection"/> class.
        /// </summary>
        /// <param name="root">The root.</param>
        /// <param name="container">The container.</param>
        /// <param name="id">The id.</param>
        /// <param name="name">The name.</param>
        /// <param name="index">The index.</param>
        /// <param name="switches">The switches.</param>
        /// <param name="parent">The parent.</param>
        public InterfaceConnection(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent)
            : base(root, container, id, name, index, switches, parent)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InterfaceConnection"/> class.
        /// </summary>
        /// <param name="root">The root.</param>
        /// <param name="name">the name.</param>
        /// <param name="args">The initialization arguments.</param>
        public InterfaceConnection(AutomationRoot root, string name, InitializeArgs args)
            : base(root, name, args)
        {
            // The default of true here must agree with the DefaultValue attribute on
            // IsUserDefined; if one changes, change the other. The result is stored straight into
            // the field, not through SetField.
            this._IsUserDefined = this.SetDefaultValue<bool>(true);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InterfaceConnection"/> class, by copying the specified original object.
        /// </summary>
        /// <remarks>I will be cloned into the specified parent with the specified copy arguments.</remarks>
        /// <param name="original">The original to copy.</param>
        /// <param name="parent">The designated parent of the clone.</param>
        /// <param name="args">The copy arguments.</param>
        public InterfaceConnection(InterfaceConnection original, AutomationComposite parent, CopyArguments args)
            : base(original, parent, args)
        {
            // The base constructor takes the parent and copy arguments; this call then copies the
            // four fields declared in this class.
            this.SetState(original);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InterfaceConnection"/> class, by copying the specified original object.
        /// </summary>
        /// <param name="original">The original to copy.</param>
        public InterfaceConnection(InterfaceConnection original)
            : base(original)
        {
            // Clone reaches this constructor.
            this.SetState(original);
        }
        #endregion

        #region ISerializable
        /// <summary>
        /// Initializes a new instance of the <see cref="InterfaceConnection"/> class.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        public InterfaceConnection(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
            // Keys must equal those written in GetObjectData; GetInt32 and GetBoolean throw
            // SerializationException when a key is absent, so data lacking one fails to load here.
            this._SourceChannelIndex = info.GetInt32("_SourceChannelIndex");
            this._SinkChannelIndex = info.GetInt32("_SinkChannelIndex");
            this._IsEnabled = info.GetBoolean("_IsEnabled");
            this._IsUserDefined = info.GetBoolean("_IsUserDefined");
        }
        #endregion

        #region properties

        /// <inheritdoc/>
        public virtual int SourceChannelIndex
        {
            get { return this._SourceChannelIndex; }
            // The string passed to SetField must match the property name, as must the names
            // SetState passes to OnPropertyChanged.
            set { this.SetField("SourceChannelIndex", ref this._SourceChannelIndex, value); }
        }

        /// <inheritdoc/>
        public virtual int SinkChannelIndex
        {
            get { return this._SinkChannelIndex; }
            set { this.SetField("SinkChannelIndex", ref this._SinkChannelIndex, value); }
        }

        /// <inheritdoc/>
        public virtual bool IsEnabled
        {
            get { return this._IsEnabled; }
            set { this.SetField("IsEnabled", ref this._IsEnabled, value); }
        }

        /// <inheritdoc/>
        [DefaultValue(true)]
        public virtual bool IsUserDefined
        {
            get { return this._IsUserDefined; }
            set { this.SetField("IsUserDefined", ref this._IsUserDefined, value); }
        }
        #endregion

        #region AutomationObject
        /// <inheritdoc/>
        public override Type InterfaceType
        {
            get { return typeof(IInterfaceConnection); }
        }

        /// <inheritdoc/>
        public override AutomationObject Clone()
        {
            // Uses the single-argument copy constructor, so no new parent or copy arguments are
            // applied.
            return new InterfaceConnection(this);
        }

        /// <inheritdoc/>
        protected override void SetState(AutomationObject original)
        {
            // Inherited state is copied first, then this class's fields. Original must be an
            // InterfaceConnection, because the as-cast yields null for other types and the typed
            // overload reads original's fields directly.
            base.SetState(original);
            this.SetState(original as InterfaceConnection);
        }

        private void SetState(InterfaceConnection original)
        {
            // Each field is written directly, not through SetField, and only when it differs;
            // copying from an equal object raises no notifications. Example: source index 2 copied
            // onto 2 does nothing; copied onto 5, it sets 2 and raises SourceChannelIndex.
            if (this._SourceChannelIndex != original._SourceChannelIndex)
            {
                this._SourceChannelIndex = original._SourceChannelIndex;
                this.OnPropertyChanged("SourceChannelIndex");
            }

            if (this._SinkChannelIndex != original._SinkChannelIndex)
            {
                this._SinkChannelIndex = original._SinkChannelIndex;
                this.OnPropertyChanged("SinkChannelIndex");
            }

            if (this._IsEnabled != original._IsEnabled)
            {
                this._IsEnabled = original._IsEnabled;
                this.OnPropertyChanged("IsEnabled");
            }

            if (this._IsUserDefined != original._IsUserDefined)
            {
                this._IsUserDefined = original._IsUserDefined;
                this.OnPropertyChanged("IsUserDefined");
            }
        }

        /// <inheritdoc/>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Unneccessary")]
        public override AutomationObject Create(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent)
        {
            return new InterfaceConnection(root, container, id, name, index, switches, parent);
        }

        /// <inheritdoc/>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Unneccessary")]
        public override AutomationObject Create(AutomationObject original, AutomationComposite parent, CopyArguments args)
        {
            // The cast throws InvalidCastException if original is any other AutomationObject.
            return new InterfaceConnection((InterfaceConnection)original, parent, args);
        }

        /// <inheritdoc/>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Unneccessary")]
        public override AutomationObject Create(AutomationRoot root, string name, InitializeArgs args)
        {
            return new InterfaceConnection(root, name, args);
        }

        /// <inheritdoc/>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Unneccessary")]
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);
            // These key strings are the contract with the serialization constructor above.
            info.AddValue("_SourceChannelIndex", this._SourceChannelIndex);
            info.AddValue("_SinkChannelIndex", this._SinkChannelIndex);
            info.AddValue("_IsEnabled", this._IsEnabled);
            info.AddValue("_IsUserDefined", this._IsUserDefined);
        }

        /// <inheritdoc/>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Unneccessary")]
        protected override void OnReading(IFieldReader reader)
        {
            base.OnReading(reader);
            // Read keys mirror those OnWriting writes; renaming a key on one side only leaves
            // stored values unreadable.
            this._SourceChannelIndex = reader.ReadValue<int>("_SourceChannelIndex");
            this._SinkChannelIndex = reader.ReadValue<int>("_SinkChannelIndex");
            this._IsEnabled = reader.ReadValue<bool>("_IsEnabled");
            this._IsUserDefined = reader.ReadValue<bool>("_IsUserDefined");
        }

        /// <inheritdoc/>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Unneccessary")]
        protected override void OnWriting(IFieldWriter writer)
        {
            base.OnWriting(writer);
            // The base fields are written first, matching OnReading, which also calls the base
            // method first.
            writer.Write("_SourceChannelIndex", this._SourceChannelIndex);
            writer.Write("_SinkChannelIndex", this._SinkChannelIndex);
            writer.Write("_IsEnabled", this._IsEnabled);
            writer.Write("_IsUserDefined", this._IsUserDefined);
        }
        #endregion
    }
}
