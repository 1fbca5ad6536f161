/*
 * Looks up kinematic references by identifier in an XML file that is loaded on the first lookup
 * and then kept in memory. The file's KinematicReferences root holds Kinematic elements. Each
 * one's TrafoName and RDC attributes and its AdditionalComponent children become one
 * KinematicReference in References. GetReference matches without regard to case: first on the
 * identifier as given, then on the form that CreateNewCatalogLogic.GetMaterialNameWithoutVoltage
 * returns for it.
 */
namespace BelneVel.CatalogGeneratorConsole.Implementation
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml;
    using System.Xml.Linq;
    using JetBrains.Annotations;
    using Configuration;
    using Interfaces;

    internal class KinematicReferencesProvider : IKinematicReferencesProvider
    {
        /// <summary>
        /// This flag is set only after the whole file has been read. If loading throws, it stays
        /// false and the next lookup reads the file again.
        /// </summary>
        private bool isInitialized;

        public KinematicReferencesProvider([NotNull] string filePath)
        {
            // An empty path also throws ArgumentNullException. Whether the file exists is not
            // checked until the first lookup.
            if (string.IsNullOrEmpty(filePath))
            {
                throw new ArgumentNullException("filePath");
            }
            SourceFile = new FileInfo(filePath);
            References = new List<KinematicReference>();
        }

        public KinematicReference GetReference(string identifier)
        {
            Initialize();
            // FirstOrDefault takes the first match, so a later entry with the same identifier is
            // never returned. A null identifier matches an entry whose TrafoName attribute was
            // missing.
            KinematicReference kinRef = References.FirstOrDefault(r => string.Equals(r.Identifier, identifier, StringComparison.InvariantCultureIgnoreCase));
            if (kinRef == null)
            {
                // This fallback runs only when the exact match fails. It uses the same
                // case-insensitive comparison on the normalized name.
                string normalizedIdentifier = CreateNewCatalogLogic.GetMaterialNameWithoutVoltage(identifier);
                kinRef = References.FirstOrDefault(r => string.Equals(r.Identifier, normalizedIdentifier, StringComparison.InvariantCultureIgnoreCase));
            }
            return kinRef;
        }

        internal IList<KinematicReference> References { get; private set; }
        internal FileInfo SourceFile { get; private set; }

        private void Initialize()
        {
            if (this.isInitialized)
            {
                return;
            }

            if (!SourceFile.Exists)
            {
                throw new FileNotFoundException("Could not finde kinematic references file.", SourceFile.FullName);
            }

            using (XmlReader reader = XmlReader.Create(SourceFile.FullName))
            {
                XDocument doc = XDocument.Load(reader);

                XElement root = doc.Element("KinematicReferences");
                // A root with the wrong name throws here, whereas the list parsers return an empty
                // list in that case.
                if (root == null)
                {
                    throw new InvalidOperationException("Invalid XML schema for source file given.");
                }

                foreach (XElement element in root.Elements("Kinematic"))
                {
                    XAttribute trafoAttribute = element.Attribute("TrafoName");
                    XAttribute rdcAttribute = element.Attribute("RDC");
                    KinematicReference reference = new KinematicReference
                                                       {
                                                           Identifier = trafoAttribute != null ? trafoAttribute.Value : null,
                                                           RDC = rdcAttribute != null ? rdcAttribute.Value : null
                                                       };
                    XElement components = element.Element("AdditionalComponents");
                    if (components != null)
                    {
                        reference.Components = new List<string>();
                        IEnumerable<XElement> componentElements = components.Elements("AdditionalComponent");
                        // Empty component values are dropped. When there is no
                        // AdditionalComponents element at all, Components is left untouched.
                        reference.Components.AddRange(componentElements.Select(c => c.Value).Where(c => !string.IsNullOrEmpty(c)));
                    }
                    this.References.Add(reference);
                }
            }

            this.isInitialized = true;
        }
    }
}
