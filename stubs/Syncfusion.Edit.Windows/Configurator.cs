// Stand-in for the Syncfusion WinForms edit control (commercial, not served here): only the members this code calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Xml.Linq;
using Syncfusion.Windows.Forms.Edit.Enums;
using Syncfusion.Windows.Forms.Edit.Implementation.Formatting;

namespace Syncfusion.Windows.Forms.Edit
{
    /// <summary>
    /// A named set of formats read from a language configuration file.
    /// </summary>
    public class ConfigLanguage
    {
        internal ConfigLanguage(string name, IList<SnippetFormat> formats)
        {
            this.Name = name;
            this.Formats = formats;
        }

        public string Name { get; }

        internal IList<SnippetFormat> Formats { get; }

        internal FormatManager CreateFormatManager()
        {
            var manager = new FormatManager();
            // The plain text format always comes first.
            var text = this.Formats.FirstOrDefault(f => f.Name == "Text") ?? DefaultText();
            manager.Add(Copy(text));
            foreach (var format in this.Formats.Where(f => f != text))
            {
                manager.Add(Copy(format));
            }

            return manager;
        }

        internal static SnippetFormat DefaultText() => new SnippetFormat("Text", new Font(FontFamily.GenericMonospace, 10f), Color.Black, Color.Black, UnderlineStyle.Solid, UnderlineWeight.Thin);

        private static SnippetFormat Copy(SnippetFormat f) => new SnippetFormat(f.Name, (Font)f.Font.Clone(), f.FontColor, f.LineColor, f.UnderlineStyle, f.UnderlineWeight);
    }

    /// <summary>
    /// Holds the languages known from configuration files. A file holds ConfigLanguage elements
    /// (attribute name) with format elements (attributes name, Font, FontColor, LineColor,
    /// Underline, UnderlineWeight).
    /// </summary>
    public class Configurator
    {
        private readonly Dictionary<string, ConfigLanguage> languages = new Dictionary<string, ConfigLanguage>();

        public Configurator()
        {
            this.DefaultLanguage = new ConfigLanguage(string.Empty, new List<SnippetFormat> { ConfigLanguage.DefaultText() });
        }

        public ConfigLanguage DefaultLanguage { get; }

        public ICollection<string> KnownLanguageNames => this.languages.Keys;

        public void Append(string fileName, DuplicatesOptions options)
        {
            var fontConverter = new FontConverter();
            foreach (var element in XDocument.Load(fileName).Descendants().Where(e => e.Name.LocalName == "ConfigLanguage"))
            {
                string name = (string)element.Attribute("name") ?? string.Empty;
                var formats = new List<SnippetFormat>();
                foreach (var format in element.Descendants().Where(e => e.Name.LocalName == "format"))
                {
                    string font = (string)format.Attribute("Font");
                    formats.Add(new SnippetFormat(
                        (string)format.Attribute("name") ?? string.Empty,
                        font != null ? (Font)fontConverter.ConvertFromInvariantString(font) : new Font(FontFamily.GenericMonospace, 10f),
                        ReadColor(format, "FontColor"),
                        ReadColor(format, "LineColor"),
                        ReadEnum(format, "Underline", UnderlineStyle.Solid),
                        ReadEnum(format, "UnderlineWeight", UnderlineWeight.Thin)));
                }

                // The options argument is ignored in this stub, so a language whose name is
                // already known is always replaced by the one read last; in the library, this
                // argument decides how a duplicate language is handled.
                this.languages[name] = new ConfigLanguage(name, formats);
            }
        }

        internal ConfigLanguage Find(string name)
        {
            this.languages.TryGetValue(name ?? string.Empty, out ConfigLanguage language);
            return language;
        }

        private static Color ReadColor(XElement element, string attribute)
        {
            string value = (string)element.Attribute(attribute);
            return value == null ? Color.Black : ColorTranslator.FromHtml(value);
        }

        private static T ReadEnum<T>(XElement element, string attribute, T defaultValue) where T : struct
        {
            return Enum.TryParse((string)element.Attribute(attribute), true, out T value) ? value : defaultValue;
        }
    }
}
