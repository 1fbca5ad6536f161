/*
 * Describes a software option as a persisted object: a string identifier, a current and a maximum
 * usage count, a minimum Version, and named child lists of signal groups, required options,
 * dependencies, blob files and external files. Only the four scalar fields are copied by SetState
 * and written by GetObjectData and OnWriting. The list properties hand out CompositionList views
 * keyed by name on this object. The serialization constructor and OnReading must read the same
 * keys the writers use, and each Create overload forwards to the matching constructor.
 */
namespace BelneVel.Atoms.Device
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using Syritia.Internal.ObjectStore.Data;
    using Syritia.Internal.ObjectStore.DomainObjects;
    using Syritia.Internal.ObjectStore.Model;
    using Syritia.ObjectStore.DomainObjects;

    /// <summary>
    /// Software option descriptions provide information about the software option's identity and requirements.
    /// </summary>
    [Serializable]
    [SuppressMessage("Microsoft.Usage", "CA2236:CallBaseClassMethodsOnISerializableTypes", Justification = "ISerializable members are removed by IL postprocessors.")]
    [DebuggerDisplay("{Identifier} V{MinVersion}")]
    public class OptionDescription : NamedDomainModule, IOptionDescription, IPersistentObject
    {
        #region member variables
        /// <summary>
        /// Shown by DebuggerDisplay together with MinVersion. SetState compares it with string
        /// equality, which is ordinal, so a difference only in letter case counts as a change.
        /// </summary>
        [Persistent]
        private string _Identifier;

        /// <summary>
        /// The name NrOfUssages appears as a string key in the serialization constructor,
        /// GetObjectData, OnReading, OnWriting, SetField and OnPropertyChanged; all those literals
        /// must change together with the field.
        /// </summary>
        [Persistent]
        private int _NrOfUssages;

        /// <summary>
        /// No relation to NrOfUssages is enforced in this class; both accept any int, including
        /// zero and negatives.
        /// </summary>
        [Persistent]
        private int _MaxNrOfUssages;

        /// <summary>
        /// System.Version is immutable, so SetState can share the original's instance instead of
        /// cloning it.
        /// </summary>
        [Persistent]
        private Version _MinVersion;
        #endregion

        /// <summary>
        /// Joins the runtime full name of this type with a fixed assembly name and is returned
        /// through the explicit TypeInfo member.
        /// </summary>
        private static readonly string TypeInfoString = typeof(OptionDescription).FullName + ", BelneVel.AtomsImpl";

        /// <inheritdoc/>
        [KeepImplementation]
        string IPersistentObject.TypeInfo => TypeInfoString;

        #region ctors
        /// <summary>
        /// Initializes a new instance of the <see cref="OptionDescription"/> class.
        /// </summary>
        public OptionDescription()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OptionDescription"/> class.
        /// </summary>
        /// <param name="root">The root.</param>
        /// <param name="container">The container.</param>
        /// <param name="id">The id.</param>
        /// <param name="name">the name.</param>
        /// <param name="index">The index.</param>
        /// <param name="switches">The switches.</param>
        /// <param name="parent">The designated parent.</param>
        public OptionDescription(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent)
            : base(root, container, id, name, index, switches, parent)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OptionDescription"/> class.
        /// </summary>
        /// <param name="root">The root.</param>
        /// <param name="name">the name.</param>
        /// <param name="args">The initialization arguments.</param>
        public OptionDescription(AutomationRoot root, string name, InitializeArgs args)
            : base(root, name, args)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OptionDescription"/> class, by copying the specified original object.
        /// </summary>
        /// <remarks>I will be cloned into the specified parent with the specified copy arguments.</remarks>
        /// <param name="original">The original to copy.</param>
        /// <param name="parent">The designated parent of the clone.</param>
        /// <param name="args">The copy arguments.</param>
        public OptionDescription(OptionDescription original, AutomationComposite parent, CopyArguments args)
            : base(original, parent, args)
        {
            // The base constructor handles the parent and copy arguments; SetState then copies the
            // four scalar fields declared here.
            this.SetState(original);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OptionDescription"/> class, by copying the specified original object.
        /// </summary>
        /// <param name="original">The original to copy.</param>
        public OptionDescription(OptionDescription original)
            : base(original)
        {
            // Clone reaches this constructor.
            this.SetState(original);
        }
        #endregion

        #region ISerializable
        /// <summary>
        /// Initializes a new instance of the <see cref="OptionDescription"/> class.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        public OptionDescription(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
            // Keys must match GetObjectData. MinVersion is read back with GetValue and cast,
            // mirroring the typeof(Version) used when it was added.
            this._Identifier = info.GetString("_Identifier");
            this._NrOfUssages = info.GetInt32("_NrOfUssages");
            this._MaxNrOfUssages = info.GetInt32("_MaxNrOfUssages");
            this._MinVersion = (Version)info.GetValue("_MinVersion", typeof(Version));
        }
        #endregion

        #region properties
        /// <inheritdoc/>
        public virtual string Identifier
        {
            get { return this._Identifier; }
            // The string passed to SetField must equal the property name; SetState raises
            // notifications under the same names.
            set { this.SetField("Identifier", ref this._Identifier, value); }
        }

        /// <inheritdoc/>
        public virtual int NrOfUssages
        {
            get { return this._NrOfUssages; }
            set { this.SetField("NrOfUssages", ref this._NrOfUssages, value); }
        }

        /// <inheritdoc/>
        public virtual int MaxNrOfUssages
        {
            get { return this._MaxNrOfUssages; }
            set { this.SetField("MaxNrOfUssages", ref this._MaxNrOfUssages, value); }
        }

        /// <inheritdoc/>
        public virtual Version MinVersion
        {
            get { return this._MinVersion; }
            set { this.SetField("MinVersion", ref this._MinVersion, value); }
        }

        /// <inheritdoc/>
        [Editor(typeof(CompositionEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public virtual IDomainObjectList<ISignalsGroup> Signals
        {
            // Each read creates a new CompositionList tied to this object and the key Signals, so
            // two reads return different wrapper instances. Compare their contents, not their
            // references.
            get { return new CompositionList<ISignalsGroup>(this, "Signals"); }
        }

        /// <inheritdoc/>
        [Editor(typeof(CompositionEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public virtual IDomainObjectList<IOptionDescription> RequiredOptions
        {
            // Follows the same pattern as Signals, with the key RequiredOptions. Like Signals and
            // AllDependencies, it is edited through CompositionEditor; Files and ExternalFiles
            // carry no Editor attribute.
            get { return new CompositionList<IOptionDescription>(this, "RequiredOptions"); }
        }

        /// <inheritdoc/>
        [Editor(typeof(CompositionEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public virtual IDomainObjectList<IDependencyDescription> AllDependencies
        {
            get { return new CompositionList<IDependencyDescription>(this, "AllDependencies"); }
        }

        /// <inheritdoc/>
        public virtual IDomainObjectList<IBlobFile> Files
        {
            // Holds IBlobFile elements, while ExternalFiles below holds IExternalFile objects;
            // both build a new wrapper on each read.
            get { return new CompositionList<IBlobFile>(this, "Files"); }
        }

        /// <inheritdoc/>
        public virtual IDomainObjectList<IExternalFile> ExternalFiles
        {
            get { return new CompositionList<IExternalFile>(this, "ExternalFiles"); }
        }
        #endregion

        #region AutomationObject
        /// <inheritdoc/>
        public override Type InterfaceType
        {
            get { return typeof(IOptionDescription); }
        }

        /// <inheritdoc/>
        public override AutomationObject Clone()
        {
            return new OptionDescription(this);
        }

        /// <inheritdoc/>
        protected override void SetState(AutomationObject original)
        {
            // Base state is copied first. Original must be an OptionDescription, because the
            // as-cast gives null for other types and the typed overload dereferences it.
            base.SetState(original);
            this.SetState(original as OptionDescription);
        }

        private void SetState(OptionDescription original)
        {
            // Each field is assigned and announced only when it differs, so equal values raise no
            // notification.
            if (this._Identifier != original._Identifier)
            {
                this._Identifier = original._Identifier;
                this.OnPropertyChanged("Identifier");
            }

            if (this._NrOfUssages != original._NrOfUssages)
            {
                this._NrOfUssages = original._NrOfUssages;
                this.OnPropertyChanged("NrOfUssages");
            }

            if (this._MaxNrOfUssages != original._MaxNrOfUssages)
            {
                this._MaxNrOfUssages = original._MaxNrOfUssages;
                this.OnPropertyChanged("MaxNrOfUssages");
            }

            // Version overloads != to compare Major, Minor, Build and Revision. A separate
            // instance of 2.1 therefore matches 2.1 and does nothing. However, 2.1 against 2.1.0
            // differs, because Build is -1 in one and 0 in the other, so it assigns and notifies.
            if (this._MinVersion != original._MinVersion)
            {
                this._MinVersion = original._MinVersion;
                this.OnPropertyChanged("MinVersion");
            }
        }

        /// <inheritdoc/>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Unneccessary")]
        public override AutomationObject Create(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent)
        {
            return new OptionDescription(root, container, id, name, index, switches, parent);
        }

        /// <inheritdoc/>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Unneccessary")]
        public override AutomationObject Create(AutomationObject original, AutomationComposite parent, CopyArguments args)
        {
            // The cast throws InvalidCastException for any other AutomationObject.
            return new OptionDescription((OptionDescription)original, parent, args);
        }

        /// <inheritdoc/>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Unneccessary")]
        public override AutomationObject Create(AutomationRoot root, string name, InitializeArgs args)
        {
            return new OptionDescription(root, name, args);
        }

        /// <inheritdoc/>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Unneccessary")]
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("_Identifier", this._Identifier);
            info.AddValue("_NrOfUssages", this._NrOfUssages);
            info.AddValue("_MaxNrOfUssages", this._MaxNrOfUssages);
            // Passing typeof(Version) records the declared type, matching the cast in the
            // serialization constructor. The list properties are not written here.
            info.AddValue("_MinVersion", this._MinVersion, typeof(Version));
        }

        /// <inheritdoc/>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Unneccessary")]
        protected override void OnReading(IFieldReader reader)
        {
            base.OnReading(reader);
            this._Identifier = reader.ReadValue<string>("_Identifier");
            this._NrOfUssages = reader.ReadValue<int>("_NrOfUssages");
            this._MaxNrOfUssages = reader.ReadValue<int>("_MaxNrOfUssages");
            // Follows the same order as OnWriting: base fields first, then the four scalar fields
            // under the same keys.
            this._MinVersion = reader.ReadValue<Version>("_MinVersion");
        }

        /// <inheritdoc/>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Unneccessary")]
        protected override void OnWriting(IFieldWriter writer)
        {
            base.OnWriting(writer);
            writer.Write("_Identifier", this._Identifier);
            writer.Write("_NrOfUssages", this._NrOfUssages);
            writer.Write("_MaxNrOfUssages", this._MaxNrOfUssages);
            writer.Write("_MinVersion", this._MinVersion);
        }
        #endregion
    }
}
