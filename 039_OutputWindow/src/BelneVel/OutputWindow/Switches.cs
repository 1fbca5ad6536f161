using System.Linq;
using System.Xml.Linq;

namespace BelneVel.OutputWindow
{
    /// <summary>
    /// Wraps a configuration section whose "add" children each describe one trace switch by their
    /// name attribute. Edits go straight into the wrapped XElement.
    /// </summary>
    public class Switches
    {
        private readonly XElement element;

        public Switches(XElement element)
        {
            this.element = element;
        }

        public XElement Element
        {
            get { return this.element; }
        }

        /// <summary>
        /// Returns only the first "add" with a matching name, wrapped in a new Switch on every
        /// call, or null if none matches.
        /// </summary>
        public Switch this[string switchName]
        {
            get
            {
                var xElement = Element.Elements("add")
                    .FirstOrDefault(x =>
                    {
                        // Entries without a name attribute are skipped rather than throwing.
                        var n = x.Attribute("name");
                        // The comparison is ordinal and case-sensitive, so "Trace" and "trace" are
                        // different switches.
                        return n != null && n.Value.Equals(switchName);
                    });

                if (xElement != null)
                {
                    return new Switch(xElement);
                }

                return null;
            }
        }

        /// <summary>Adds a switch to the list of switches</summary>
        /// <param name="switchToEnsure">The switch to add</param>
        public void Add(string switchToEnsure)
        {
            // Adding an existing name does nothing, so the current value of that switch is kept.
            if (!Contains(switchToEnsure))
            {
                // New switches are appended last and log everything ("All").
                Element.Add(new XElement("add", new XAttribute("name", switchToEnsure), new XAttribute("value", "All")));
            }
        }

        /// <summary>Checks if a certain switch exists in the switch list</summary>
        /// <param name="switchName">The switch to search for</param>
        /// <returns>True if the switch is part of the list</returns>
        public bool Contains(string switchName)
        {
            return Element.Elements("add")
                .Any(x =>
                {
                    var n = x.Attribute("name");
                    return n != null && n.Value.Equals(switchName);
                });
        }

        /// <summary>Checks if a certain switch exists in the switch list</summary>
        /// <param name="switchToCheck">The switch to search for</param>
        /// <returns>True if the switch is part of the list</returns>
        public bool Contains(Switch switchToCheck)
        {
            // A null switch throws here, because its name is read before any check.
            return Contains(switchToCheck.SwitchName);
        }

        /// <summary>Gets the switch or null if it does not exist.</summary>
        /// <param name="switchName">The switch to search for</param>
        public Switch Get(string switchName)
        {
            var xElement = Element.Elements("add")
                   .FirstOrDefault(x =>
                    {
                        var n = x.Attribute("name");
                        return n != null && n.Value.Equals(switchName);
                    });

            if (xElement != null)
            {
                return new Switch(xElement);
            }

            return null;
        }
    }
}
