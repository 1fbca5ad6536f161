namespace BelneVel.Atoms.Device
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;

    using Syritia.Archive;
    using Syritia.Internal.ObjectStore.Data;
    using Syritia.Internal.ObjectStore.Model;
    using Syritia.ObjectStore.DomainObjects;

    /// <summary>
    /// This DomainObject represents an external file that is kept in the custom file archive of the solution.
    /// </summary>
    [Serializable]
    [SuppressMessage("Microsoft.Usage", "CA2236:CallBaseClassMethodsOnISerializableTypes", Justification = "ISerializable members are removed by IL postprocessors.")]
    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Unneccessary")]
    public class ExternalFile : NamedDomainObject, IPersistentObject, IExternalFile
    {
        #region member variables
        [Persistent]
        private ExternalFileManifest _Manifest;

        [Persistent]
        private string _ArchiveFolderPath;
        #endregion

        #region base methods
        /// <inheritdoc/>
        protected override void OnAdded(AutomationComposite composite)
        {
            base.OnAdded(composite);
            // Only a file that exists in the subject root's custom archive is pulled in.
            // Otherwise, or when there is no subject, the path is kept as it is.
            if (this.Subject != null && this.Subject.Root.CustomFileArchive.FileExists(this.ArchiveFolderPath))
            {
                // The source handle must be taken before the path is rewritten below, because the
                // rewritten path no longer names the file in the subject root's archive.
                IArchiveFile source = this.Subject.Root.CustomFileArchive.GetFile(this.ArchiveFolderPath);
                // This prefixes the subject root's name so that files from different roots get
                // distinct paths here. For example, "Tools\a.dat" from root "Cell" becomes
                // "Cell\Tools\a.dat".
                this.ArchiveFolderPath = this.Subject.Root.Name + '\\' + this.ArchiveFolderPath;
                // A file already present under the prefixed path is reused rather than
                // overwritten, so adding a second object that points at the same file copies it
                // only once.
                if (!this.Root.CustomFileArchive.FileExists(this.ArchiveFolderPath))
                {
                    this.CopyFileInSolution(source);
                }
            }
        }

        /// <summary>
        /// Copies the content of source into destination in chunks of CopyBufferSize bytes. Both
        /// streams are closed at the end.
        /// </summary>
        private static void CopyBinaryFile(IArchiveFile source, IArchiveFile destination)
        {
            const int CopyBufferSize = chunksize;

            Stream source_stream = source.OpenRead();
            Stream destination_stream = destination.OpenWrite();
            byte[] buffer = new byte[CopyBufferSize];
            int bytesToWrite;
            do
            {
                bytesToWrite = source_stream.Read(buffer, 0, CopyBufferSize);
                destination_stream.Write(buffer, 0, bytesToWrite);
            }
            while (bytesToWrite > 0);
            source_stream.Close();
            destination_stream.Close();
        }

        // copy the source file into the custom file archive of this solution
        private void CopyFileInSolution(IArchiveFile source)
        {
            IArchiveFile destination = this.Root.CustomFileArchive.CreateFile(this.ArchiveFolderPath);
            destination.Attributes = source.Attributes;
            CopyBinaryFile(source, destination);
        }

        #endregion

        private const int chunksize = 4096;

        /// <summary>
        /// This is the assembly-qualified type name stored with persisted objects. It must stay in
        /// step with the assembly name and namespace, or stored data will no longer resolve to this
        /// class.
        /// </summary>
        private static readonly string TypeInfoString = typeof(ExternalFile).FullName + ", BelneVel.AtomsImpl";

        /// <inheritdoc/>
        [KeepImplementation]
        string IPersistentObject.TypeInfo => TypeInfoString;

        #region ctors
        /// <summary>
        /// Initializes a new instance of the <see cref="ExternalFile"/> class.
        /// </summary>
        public ExternalFile()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExternalFile"/> class.
        /// </summary>
        /// <param name="root">The root.</param>
        /// <param name="container">The container.</param>
        /// <param name="id">The id.</param>
        /// <param name="name">the name.</param>
        /// <param name="index">The index.</param>
        /// <param name="switches">The switches.</param>
        /// <param name="parent">The parent.</param>
        public ExternalFile(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent)
            : base(root, container, id, name, index, switches, parent)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExternalFile"/> class.
        /// </summary>
        /// <param name="root">The root.</param>
        /// <param name="name">the name.</param>
        /// <param name="args">The initialization arguments.</param>
        public ExternalFile(AutomationRoot root, string name, InitializeArgs args)
            : base(root, name, args)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExternalFile"/> class, by copying the specified original object.
        /// </summary>
        /// <remarks>I will be cloned into the specified parent with the specified copy arguments.</remarks>
        /// <param name="original">The original to copy.</param>
        /// <param name="parent">The designated parent of the clone.</param>
        /// <param name="args">The copy arguments.</param>
        public ExternalFile(ExternalFile original, AutomationComposite parent, CopyArguments args)
            : base(original, parent, args)
        {
            // This copies the manifest and path from the original after the base copy has taken
            // over the common state.
            this.SetState(original);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExternalFile"/> class, by copying the specified original object.
        /// </summary>
        /// <param name="original">The original.</param>
        public ExternalFile(ExternalFile original)
            : base(original)
        {
            this.SetState(original);
        }
        #endregion

        #region ISerializable
        /// <summary>
        /// Initializes a new instance of the <see cref="ExternalFile"/> class.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        public ExternalFile(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
            // The keys here must match those written in GetObjectData.
            this._Manifest = (ExternalFileManifest)info.GetValue("_Manifest", typeof(ExternalFileManifest));
            this._ArchiveFolderPath = info.GetString("_ArchiveFolderPath");
        }
        #endregion

        #region properties
        /// <inheritdoc/>
        public virtual ExternalFileManifest Manifest
        {
            // The value is read through GetField rather than directly, unlike the plain string
            // properties.
            get { return this.GetField<ExternalFileManifest>(this._Manifest); }
            set { this.SetField("Manifest", ref this._Manifest, value); }
        }

        /// <inheritdoc/>
        [System.ComponentModel.ReadOnly(true)]
        public virtual string ArchiveFolderPath
        {
            // The path is rewritten by OnAdded when the object joins another root. For that reason
            // it is read-only in property grids.
            get { return this._ArchiveFolderPath; }
            set { this.SetField("ArchiveFolderPath", ref this._ArchiveFolderPath, value); }
        }
        #endregion

        #region AutomationObject
        /// <inheritdoc/>
        public override Type InterfaceType
        {
            get { return typeof(IExternalFile); }
        }

        /// <inheritdoc/>
        public override AutomationObject Clone()
        {
            return new ExternalFile(this);
        }

        /// <inheritdoc/>
        protected override void SetState(AutomationObject original)
        {
            base.SetState(original);
            // The original must be an ExternalFile, because the typed overload dereferences it
            // without a null check.
            this.SetState(original as ExternalFile);
        }

        /// <summary>
        /// Each field changes and raises PropertyChanged only when it differs, so copying equal
        /// state raises no events.
        /// </summary>
        private void SetState(ExternalFile original)
        {
            if (this._Manifest != original._Manifest)
            {
                // The manifest is cloned rather than shared, so later edits to one object's
                // manifest do not reach the other.
                this._Manifest = this.CloneField<ExternalFileManifest>(original._Manifest);
                this.OnPropertyChanged("Manifest");
            }

            if (this._ArchiveFolderPath != original._ArchiveFolderPath)
            {
                this._ArchiveFolderPath = original._ArchiveFolderPath;
                this.OnPropertyChanged("ArchiveFolderPath");
            }
        }

        /// <inheritdoc/>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Unneccessary")]
        public override AutomationObject Create(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent)
        {
            return new ExternalFile(root, container, id, name, index, switches, parent);
        }

        /// <inheritdoc/>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Unneccessary")]
        public override AutomationObject Create(AutomationObject original, AutomationComposite parent, CopyArguments args)
        {
            return new ExternalFile((ExternalFile)original, parent, args);
        }

        /// <inheritdoc/>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Unneccessary")]
        public override AutomationObject Create(AutomationRoot root, string name, InitializeArgs args)
        {
            return new ExternalFile(root, name, args);
        }

        /// <inheritdoc/>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Unneccessary")]
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);
            // The manifest is stored with declared type object, and the serialization constructor
            // casts it back to ExternalFileManifest.
            info.AddValue("_Manifest", this._Manifest, typeof(object));
            info.AddValue("_ArchiveFolderPath", this._ArchiveFolderPath);
        }

        /// <inheritdoc/>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Unneccessary")]
        protected override void OnReading(IFieldReader reader)
        {
            base.OnReading(reader);
            // The field names read here must match those written in OnWriting.
            this._Manifest = reader.ReadValue<ExternalFileManifest>("_Manifest");
            this._ArchiveFolderPath = reader.ReadValue<string>("_ArchiveFolderPath");
        }

        /// <inheritdoc/>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Unneccessary")]
        protected override void OnWriting(IFieldWriter writer)
        {
            base.OnWriting(writer);
            writer.Write("_Manifest", this._Manifest);
            writer.Write("_ArchiveFolderPath", this._ArchiveFolderPath);
        }
        #endregion
    }
}
