/*
 * Loads a template XML file and turns each Template element under the root into a description, and
 * each of its File elements into a file description. Attributes are read through string casts, so
 * absent ones become null. A file's text is encoded as UTF-8 once, and its description hands out a
 * fresh read-only stream over those bytes on every open.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace BelneVel.Templates
{
    /// <summary>
    /// Reads a *.template file: &lt;Templates&gt;&lt;Template DisplayName Category Description Icon TargetType
    /// TargetVersion&gt;&lt;File Name Extension&gt;CDATA source&lt;/File&gt;…&lt;/Template&gt;…&lt;/Templates&gt;.
    /// </summary>
    public class TemplateDescriptionParser
    {
        #region Public Methods and Operators

        /// <summary>
        /// A template without DisplayName is named after the file. Missing attributes give null.
        /// </summary>
        public IList<TemplateDescription> Parse(FileInfo templateFile)
        {
            XDocument document = XDocument.Load(templateFile.FullName);
            // Only direct children of the root named Template are read; a root without any gives
            // an empty list.
            return document.Root.Elements("Template").Select(t => new TemplateDescription
            {
                DisplayName = (string)t.Attribute("DisplayName") ?? Path.GetFileNameWithoutExtension(templateFile.Name),
                Category = (string)t.Attribute("Category"),
                Description = (string)t.Attribute("Description"),
                Icon = (string)t.Attribute("Icon"),
                TargetType = (string)t.Attribute("TargetType"),
                TargetVersion = (string)t.Attribute("TargetVersion"),
                Files = t.Elements("File").Select(ToFileDescription).ToList()
            }).ToList();
        }

        #endregion

        #region Methods

        private static TemplateFileDescription ToFileDescription(XElement file)
        {
            // file.Value joins all text under the element, so CDATA and plain text both count; an
            // empty File element gives zero bytes.
            byte[] content = Encoding.UTF8.GetBytes(file.Value);
            return new TemplateFileDescription
            {
                Name = (string)file.Attribute("Name"),
                Extension = (string)file.Attribute("Extension") ?? string.Empty,
                OpenRead = () => new MemoryStream(content, false)
            };
        }

        #endregion
    }
}
