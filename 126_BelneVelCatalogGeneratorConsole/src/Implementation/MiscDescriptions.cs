/*
 * Loads an XML content listing into a flat list of ContentDescription objects. Each child of the
 * root is a category named by its local name, and each grandchild becomes one object in that
 * category. Path keeps the listing's directory, and the private constructor means instances come
 * only from Load.
 */
namespace BelneVel.CatalogGeneratorConsole.Implementation
{
    using System.Collections.Generic;
    using System.IO;
    using System.Xml.Linq;

    /// <summary>
    /// Container class for all user misc objects.
    /// </summary>
    internal class MiscDescriptions
    {
        private MiscDescriptions()
        {
            Objects = new List<ContentDescription>();
        }

        internal IList<ContentDescription> Objects { get; private set; }

        internal string Path { get; private set; }

        public static MiscDescriptions Load(string path)
        {
            // Load content.xml file.
            // This file lists the user misc or technology objects.
            var misc = XDocument.Load(path);

            var ret = new MiscDescriptions();
            // This is the folder of the listing file, e.g. "C:\Misc\content.xml" gives "C:\Misc".
            ret.Path = System.IO.Path.GetDirectoryName(path);

            if (misc.Root != null)
            {
                foreach (var cat in misc.Root.Elements())
                {
                    // LocalName drops any XML namespace, so a prefixed category tag still gives
                    // its plain name.
                    string category = cat.Name.LocalName;
                    foreach (var obj in cat.Elements())
                    {
                        var d = new ContentDescription(obj, category);
                        ret.Objects.Add(d);
                    }
                }
            }
            return ret;
        }
    }
}
