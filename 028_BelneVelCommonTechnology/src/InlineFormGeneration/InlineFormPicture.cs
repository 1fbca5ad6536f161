/*
 * Describes a picture item that writes a Picture XML element. The element carries an optional
 * path, an optional left alignment, a translated label and a key.
 */
using System.Text;
using BelneVel.Common.Technology.TechHandler2;

namespace BelneVel.Common.Technology.InlineFormGeneration
{
    public class InlineFormPicture : ChildBase
    {
        internal InlineFormPicture(InlineFormGenerator generator, ResourceProvider resources) : base(generator, resources)
        {
        }

        public bool AlignLeft { get; set; }

        public string Path { get; set; }

        internal override void CreateXml(StringBuilder xml)
        {
            // A null or empty Path leaves the Path attribute out entirely.
            var pathXml = string.IsNullOrEmpty(Path) ? string.Empty : " Path=\"" + XmlWriteHelper.EscapeXmlCharacters(Path) + "\"";
            // With Path "a.png" and AlignLeft true, the element starts as `<Picture Path="a.png"
            // Alignment ="Left"`.
            var alignXml = AlignLeft ? " Alignment =\"Left\"" : string.Empty;

            xml.AppendFormat(@"<Picture{0}{1} Label=""{2}"" Key=""{3}""/>",
                pathXml,
                alignXml,
                XmlWriteHelper.EscapeXmlCharacters(GetTranslation(Label)),
                XmlWriteHelper.EscapeXmlCharacters(Key));

            xml.AppendLine();
        }

        internal override string GetCurrentValue()
        {
            // This returns the raw Path, unescaped and possibly null.
            return Path;
        }

    }
}
