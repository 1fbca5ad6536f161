/*
 * Wraps a metadata file whose XML is deserialized into a LinearUnit on first access to LinearUnit,
 * and later accesses reuse that result.
 */
namespace Landalia.MachineConfig.Files {
    using System;
    using System.Xml.Serialization;
    using Io;
    using LinearUnitMetadata;

    internal class LinearUnitMetadataFile {
        private readonly Lazy<LinearUnit> linearUnit;

        public LinearUnitMetadataFile(IFileInfo file) {
            this.linearUnit = new Lazy<LinearUnit>(() => this.Load(file.OpenRead));
        }

        public LinearUnit LinearUnit => this.linearUnit.Value;

        private LinearUnit Load(Func<System.IO.Stream> openRead) {
            var serializer = new XmlSerializer(typeof(LinearUnit));

            // The stream is disposed even if deserialization throws.
            using (var stream = openRead()) {
                return (LinearUnit) serializer.Deserialize(stream);
            }
        }
    }
}
