namespace BelneVel.Atoms.Device
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    using Syritia.Internal.ObjectStore.Data;
    using Syritia.Internal.ObjectStore.Model;
    using Syritia.ObjectStore.DomainObjects;

    /// <summary>
    /// This option component represents external applications that are required for the execution of an available software option.
    /// </summary>
    [Serializable]
    [SuppressMessage("Microsoft.Usage", "CA2236:CallBaseClassMethodsOnISerializableTypes", Justification = "ISerializable members are removed by IL postprocessors.")]
    public class ExternalTool : NamedDomainModule, IExternalTool, IPersistentObject
    {
        #region variables
        [Persistent]
        private string _ToolName;
        [Persistent]
        private Guid _Identifier;
        [Persistent]
        private string _RepositoryPath;
        #endregion

        /// <summary>
        /// This is the persisted assembly-qualified type name. Renaming the class, namespace or
        /// assembly breaks loading of stored objects.
        /// </summary>
        private static readonly string TypeInfoString = typeof(ExternalTool).FullName + ", BelneVel.AtomsImpl";

        /// <inheritdoc/>
        [KeepImplementation]
        string IPersistentObject.TypeInfo => TypeInfoString;

        #region ctors
        /// <summary>
        /// Initializes a new instance of the <see cref="ExternalTool"/> class.
        /// </summary>
        public ExternalTool()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExternalTool"/> class.
        /// </summary>
        /// <param name="root">The root.</param>
        /// <param name="container">The container.</param>
        /// <param name="id">The identifier.</param>
        /// <param name="name">The name.</param>
        /// <param name="index">The index.</param>
        /// <param name="switches">The switches.</param>
        /// <param name="parent">The designated parent.</param>
        public ExternalTool(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent)
            : base(root, container, id, name, index, switches, parent)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExternalTool"/> class.
        /// </summary>
        /// <param name="root">The root.</param>
        /// <param name="name">The name.</param>
        /// <param name="args">The initialzation arguments.</param>
        public ExternalTool(AutomationRoot root, string name, InitializeArgs args)
            : base(root, name, args)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExternalTool"/> class, by copying the specified original object.
        /// </summary>
        /// <remarks>I will be cloned into the specified parent with the specified copy arguments.</remarks>
        /// <param name="original">The original to copy.</param>
        /// <param name="parent">The designated parent of the clone.</param>
        /// <param name="args">The copy arguments.</param>
        public ExternalTool(ExternalTool original, AutomationComposite parent, CopyArguments args)
            : base(original, parent, args)
        {
            // The tool name, identifier and repository path are copied after the base copy.
            this.SetState(original);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExternalTool"/> class, by copying the specified original object.
        /// </summary>
        /// <param name="original">The original to copy.</param>
        public ExternalTool(ExternalTool original)
            : base(original)
        {
            this.SetState(original);
        }
        #endregion

        #region ISerializable
        /// <summary>
        /// Initializes a new instance of the <see cref="ExternalTool"/> class.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        public ExternalTool(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
            this._ToolName = info.GetString("_ToolName");
            // The identifier travels as a string in this format (see GetObjectData), so it is
            // parsed back with the Guid constructor. The two sides must stay in the same form.
            this._Identifier = new Guid(info.GetString("_Identifier"));
            this._RepositoryPath = info.GetString("_RepositoryPath");
        }
        #endregion

        #region properties
        /// <inheritdoc/>
        public virtual string ToolName
        {
            get { return this._ToolName; }
            set { this.SetField("ToolName", ref this._ToolName, value); }
        }

        /// <inheritdoc/>
        public virtual Guid Identifier
        {
            get { return this._Identifier; }
            set { this.SetField("Identifier", ref this._Identifier, value); }
        }

        /// <inheritdoc/>
        public virtual string RepositoryPath
        {
            get { return this._RepositoryPath; }
            set { this.SetField("RepositoryPath", ref this._RepositoryPath, value); }
        }
        #endregion

        #region AutomationObject
        /// <inheritdoc/>
        public override Type InterfaceType
        {
            get { return typeof(IExternalTool); }
        }

        /// <inheritdoc/>
        public override AutomationObject Clone()
        {
            return new ExternalTool(this);
        }

        /// <inheritdoc/>
        protected override void SetState(AutomationObject original)
        {
            base.SetState(original);
            // The original must be an ExternalTool, because the typed overload dereferences it
            // without a null check.
            this.SetState(original as ExternalTool);
        }

        /// <summary>
        /// A field is assigned and PropertyChanged is raised only when the value actually differs.
        /// </summary>
        private void SetState(ExternalTool original)
        {
            if (this._ToolName != original._ToolName)
            {
                this._ToolName = original._ToolName;
                this.OnPropertyChanged("ToolName");
            }

            // Guid is a value type, so Equals compares the values, not identity.
            if (!this._Identifier.Equals(original._Identifier))
            {
                this._Identifier = original._Identifier;
                this.OnPropertyChanged("Identifier");
            }

            if (this._RepositoryPath != original._RepositoryPath)
            {
                this._RepositoryPath = original._RepositoryPath;
                this.OnPropertyChanged("RepositoryPath");
            }
        }

        /// <inheritdoc/>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Unneccessary")]
        public override AutomationObject Create(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent)
        {
            return new ExternalTool(root, container, id, name, index, switches, parent);
        }

        /// <inheritdoc/>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Unneccessary")]
        public override AutomationObject Create(AutomationObject original, AutomationComposite parent, CopyArguments args)
        {
            return new ExternalTool((ExternalTool)original, parent, args);
        }

        /// <inheritdoc/>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Unneccessary")]
        public override AutomationObject Create(AutomationRoot root, string name, InitializeArgs args)
        {
            return new ExternalTool(root, name, args);
        }

        /// <inheritdoc/>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Unneccessary")]
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("_ToolName", this._ToolName);
            // The Guid is written as a string, unlike OnWriting, which writes the Guid itself.
            info.AddValue("_Identifier", this._Identifier.ToString());
            info.AddValue("_RepositoryPath", this._RepositoryPath);
        }

        /// <inheritdoc/>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Unneccessary")]
        protected override void OnReading(IFieldReader reader)
        {
            base.OnReading(reader);
            this._ToolName = reader.ReadValue<string>("_ToolName");
            // The keys must match those written in OnWriting. A renamed key leaves the field at
            // its default, which for Identifier is the empty Guid.
            this._Identifier = reader.ReadValue<Guid>("_Identifier");
            this._RepositoryPath = reader.ReadValue<string>("_RepositoryPath");
        }

        /// <inheritdoc/>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Unneccessary")]
        protected override void OnWriting(IFieldWriter writer)
        {
            base.OnWriting(writer);
            writer.Write("_ToolName", this._ToolName);
            writer.Write("_Identifier", this._Identifier);
            writer.Write("_RepositoryPath", this._RepositoryPath);
        }
        #endregion
    }
}
