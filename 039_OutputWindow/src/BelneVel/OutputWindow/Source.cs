/*
 * Wraps one source element of an XML configuration and edits it in place. It reads the element's
 * name attribute, reads or writes its switchName attribute, and manages a listeners child whose
 * add entries are keyed by a name attribute. Every change is made to the wrapped element itself,
 * so anything holding the same element or its tree, such as a Sources wrapper, sees it at once.
 * Listener names are compared with string.Equals, so matching is ordinal and case-sensitive.
 */
using System.Linq;

using System.Xml.Linq;

namespace BelneVel.OutputWindow
{
    public class Source
    {
        private readonly XElement element;

        public Source(XElement element)
        {
            this.element = element;
        }

        internal XElement Element
        {
            get { return element; }
        }

        public string SourceName
        {
            get
            {
                // Returns null when the element has no name attribute.
                var xAttribute = element.Attribute("name");
                if (xAttribute == null)
                {
                    return null;
                }
                return xAttribute.Value;
            }
        }

        public string SwitchName
        {
            get
            {
                var xAttribute = element.Attribute("switchName");
                if (xAttribute == null)
                {
                    return null;
                }
                return xAttribute.Value;
            }
            // Creates the switchName attribute when it is absent and overwrites it otherwise.
            set
            {
                var xAttribute = element.Attribute("switchName");
                if (xAttribute == null)
                { 
                    element.Add(new XAttribute("switchName", value));
                }
                else
                {
                    xAttribute.Value = value;
                }
            }
        }

        /// <summary>
        /// The getter reads the first listeners child. The setter appends the given element rather
        /// than replacing one, so callers use it only after the getter has returned null.
        /// </summary>
        private XElement Listeners
        {
            get
            {
                return element.Element("listeners");
            }
            set
            {
                element.Add(value);
            }
        }

        /// <summary>
        /// Creates the listeners child on demand and adds an add entry only if none with this name
        /// exists, so calling it twice leaves a single entry.
        /// </summary>
        public void AddListener(string listenerName)
        {
            if (Listeners == null)
            {
                Listeners = new XElement("listeners");
            }
            var item = Listeners.Elements("add").FirstOrDefault(x =>
            {
                var xAttribute = x.Attribute("name");
                return xAttribute != null && xAttribute.Value.Equals(listenerName);
            });
            if (item == null)
            {
                Listeners.Add(new XElement("add", new XAttribute("name", listenerName)));
            }
        }
        public bool ContainsListener(string listenerName)
        {
            if (Listeners == null)
            {
                return false;
            }
            return Listeners.Elements("add").Any(x =>
            {
                var xAttribute = x.Attribute("name");
                return xAttribute != null && xAttribute.Value.Equals(listenerName);
            });
        }
        /// <summary>
        /// Works like AddListener but reports whether it added an entry: true on the first call for
        /// a name, and false once that name exists.
        /// </summary>
        public bool EnsureListener(string listenerName)
        {
            if (Listeners == null)
            {
                Listeners = new XElement("listeners");
            }
            var element = Listeners.Elements("add").FirstOrDefault(x =>
            {
                var xAttribute = x.Attribute("name");
                return xAttribute != null && xAttribute.Value.Equals(listenerName);
            });
            if (element == null)
            {
                Listeners.Add(new XElement("add", new XAttribute("name", listenerName)));
                return true;
            }
            return false;
        }

        /// <summary>
        /// Removes only the first matching add entry, and does nothing when there is no listeners
        /// child or no match.
        /// </summary>
        public void RemoveListener(string listenerName)
        {
            if (Listeners == null)
            {
                return;
            }
            var element = Listeners.Elements("add").FirstOrDefault(x =>
            {
                var xAttribute = x.Attribute("name");
                return xAttribute != null && xAttribute.Value.Equals(listenerName);
            });
            if (element != null)
            {
                element.Remove();
            }
        }

    }
}
