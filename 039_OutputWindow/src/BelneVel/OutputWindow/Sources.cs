/*
 * Wraps a parent XML element and views each of its source children through a Source created per
 * call, so edits made through those Source objects land directly in this element's tree. Sources
 * are identified by their name attribute. Adding a source whose name is already present is
 * skipped, and listener changes are applied to every source at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace BelneVel.OutputWindow
{
    public class Sources
    {
        private readonly XElement element;
        public Sources(XElement element)
        {
            this.element = element;
        }

        public IList<string> Names
        {
            get
            {
                var result = new List<string>();
                var sourceElements = element.Elements("source");
                foreach (var sourceElement in sourceElements)
                {
                    var source = new Source(sourceElement);
                    // A source without a name attribute contributes null to the list.
                    result.Add(source.SourceName);
                }
                return result;
            }
        }

        public Source this[string sourceName]
        {
            get
            {
                // An unknown name throws ArgumentException carrying that name; otherwise the first
                // source with that name is wrapped.
                if (!Contains(sourceName))
                {
                    throw new ArgumentException(sourceName);
                }
                return new Source(element.Elements("source").FirstOrDefault(x =>
                {
                    var xAttribute = x.Attribute("name");
                    return xAttribute != null && xAttribute.Value == sourceName;
                }));
            }
        }

        public void AddListener(string listenerName)
        {
            var sourceElements = element.Elements("source");
            foreach (var sourceElement in sourceElements)
            {
                var source = new Source(sourceElement);
                if (!source.ContainsListener(listenerName))
                {
                    source.AddListener(listenerName);
                }
            }
        }

        public void AddSource(Source source)
        {
            if (source == null)
            {
                return;
            }
            // Sources are deduplicated by name, so a second source with an existing name is not
            // added.
            if (Contains(source.SourceName))
            {
                return;
            }
            element.Add(source.Element);
        }

        /// <summary>
        /// Creates a source element with both attributes when the name is not yet present.
        /// Otherwise nothing changes, and an existing switchName is kept.
        /// </summary>
        public void AddSource(string sourceName, string switchName)
        {
            if (!Contains(sourceName))
            {
                element.Add(new XElement("source",
                           new XAttribute("name", sourceName),
                           new XAttribute("switchName", switchName)));
            }
        }

        public bool Contains(string sourceName)
        {
            return element.Elements("source").Any(x =>
            {
                var xAttribute = x.Attribute("name");
                return xAttribute != null && xAttribute.Value == sourceName;
            });
        }

        /// <summary>
        /// Each source drops its first add entry with this name; sources without such an entry are
        /// left unchanged.
        /// </summary>
        public void RemoveListener(string listenerName)
        {
            var sourceElements = element.Elements("source");
            foreach (var sourceElement in sourceElements)
            {
                var source = new Source(sourceElement);
                source.RemoveListener(listenerName);
            }
        }

    }
}
