/*
 * Wraps an AdditionalCtrlFiles XML element. It builds one AdditionalCtrlFile wrapper per child on
 * first access and caches the list. It finds entries by normalized file name and serializes the
 * cached list into a new element.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using BelneVel.MadaConfiguration.FileGenerators;

namespace BelneVel.MadaConfiguration.Parsing
{
    public class AdditionalCtrlFiles
    {
        private readonly XElement element;
        private IList<AdditionalCtrlFile> additionalCtrlFiles;

        public AdditionalCtrlFiles(XElement element)
        {
            this.element = element;
        }

        public AdditionalCtrlFiles()
        {
            this.element = new XElement(nameof(AdditionalCtrlFiles));
        }

        /// <summary>
        /// The list is built only once, so later adds or removals change the list but not the
        /// wrapped element, and ToXElement writes the list.
        /// </summary>
        public IList<AdditionalCtrlFile> AdditionalCtrlFile =>
            additionalCtrlFiles ?? (additionalCtrlFiles =
                element
                    .Elements(nameof(AdditionalCtrlFile))
                    .Select(x => new AdditionalCtrlFile(x))
                    .ToList());

        /// <summary>
        /// Both the argument and each entry's FileName go through NormalizeRelativePath, then
        /// compare case-insensitively under the current culture. The first match is returned, and
        /// null when nothing matches.
        /// </summary>
        public AdditionalCtrlFile GetFile(string fileName)
        {
            var pathProvider = new Interfaces.FilePathProvider();
            fileName = pathProvider.NormalizeRelativePath(fileName);
            foreach (var additionalCtrlFile in AdditionalCtrlFile)
            {
                if (pathProvider
                    .NormalizeRelativePath(additionalCtrlFile.FileName)
                    .Equals(fileName, System.StringComparison.CurrentCultureIgnoreCase))
                {
                    return additionalCtrlFile;
                }
            }

            return null;
        }

        public XElement ToXElement()
        {
            // Builds a new element from the cached list instead of returning the wrapped one, so
            // the output reflects any edits made to the list.
            XElement xElement = new XElement(nameof(AdditionalCtrlFiles));
            foreach (AdditionalCtrlFile file in AdditionalCtrlFile)
            {
                xElement.Add(file.ToXElement());
            }

            return xElement;
        }
    }
}
