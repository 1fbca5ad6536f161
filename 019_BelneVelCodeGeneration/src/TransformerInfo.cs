/*
 * Bundles one transformer with the plug-in source that supplied it, together with the mode,
 * suppression flag, controller and platform model that the caller sets. Process passes that
 * controller and platform model to the transformer, so both must be set before it is called.
 */
namespace BelneVel.CodeGeneration
{
    using System;
    using JetBrains.Annotations;
    using BelneVel.Atoms.Device;
    using BelneVel.CodeGeneration.PlugIn;

    internal class TransformerInfo
    {
        private Type type;
        private string name;

        public TransformerInfo([NotNull] ITransformer<IDeviceController, IPlatformModel> transformer, [NotNull] IPlugInSource extension)
        {
            this.Extension = extension ?? throw new ArgumentNullException("extension");
            this.Transformer = transformer ?? throw new ArgumentNullException("transformer");
        }

        public IPlugInSource Extension { get; }

        public ITransformer<IDeviceController, IPlatformModel> Transformer { get; }

        public Type Type
        {
            // Describes the extension, not the transformer, so all transformers of one extension
            // share the same Type and Name; each is computed once and then cached.
            get { return this.type ?? (this.type = this.Extension.GetType()); }
        }

        public string Name
        {
            get { return this.name ?? (this.name = this.Type.Name); }
        }

        public CallingMode Mode { get; set; }

        public bool Suppressed { get; set; }

        public IPlatformModel PlatformModel { get; set; }

        public IDeviceController Controller { get; set; }

        public void Process()
        {
            this.Transformer.Process(this.Controller, this.PlatformModel);
        }
    }
}
