using System;
using System.Xml.Schema;


namespace BelneVel.Editors.Xml.SchemaHandling {

    /// <summary>
    /// This class encapsulates infos for the <see cref="ZipArchiveSchemaSetProvider.MissingSchema"/> event
    /// </summary>
    public class IncludeMissingEventArgs : EventArgs {

        /// <summary>
        /// The name is passed as written in the reference or include, not as a path inside the
        /// archive.
        /// </summary>
        public IncludeMissingEventArgs(string missingSchema) {
            MissingSchema = missingSchema;
        }


        /// <summary>
        /// The name of the schema file which cannot be found
        /// </summary>
        public string MissingSchema { get; private set; }

    }
}
