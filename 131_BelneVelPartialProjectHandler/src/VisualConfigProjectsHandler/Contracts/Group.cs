/*
 * Wraps an XML group element, reading its provider, system and display names and turning each
 * string under GroupMemberSystemNames into a Signal built from its system name. AdjustKrcData and
 * SetNewId edit the XML and keep the matching properties in step.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Xml.Linq;
namespace BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts
{
    [DebuggerDisplay("{DisplayName}")]
    public sealed class Group
      : ParsedXElement, IGroup, IXElement
    {
        private IList<ISignal> signals;
        public Group(XElement xmlGroup)
          : base(xmlGroup)
        {
            Initialize();
        }

        public String SignalProviderSystemName { get; set; }
        public string SystemName { get; set; }
        public String DisplayName { get; set; }

        public bool IsKrcGroup
        {
            get
            {
                // Ordinal, case-sensitive comparison with the KRC I/O adapter name.
                return "KrcIoAdapter".Equals(SignalProviderSystemName);
            }
        }
        public IList<ISignal> Signals
        {
            get { return signals; }
        }

        public void AdjustKrcData(int oldIndex, int krcIndex)
        {
            // Replaces the bracketed index in the display name, so "In[3]" with old 3 and new 7
            // becomes "In[7]", then reads the value back from the XML.
            XmlElement.SetElementValue("DisplayName", DisplayName.Replace(String.Format("[{0}]", oldIndex), String.Format("[{0}]", krcIndex)));
            DisplayName = XmlElement.Element("DisplayName").Value;
        }

        public void SetNewId(string newId)
        {
            // Overwrites the tail of SystemName with newId: "GRP_0012" with "34" becomes
            // "GRP_0034". An id longer than SystemName makes Substring throw.
            SystemName = SystemName.Substring(0, SystemName.Length - newId.Length) + newId;
            XmlElement.SetElementValue("SystemName", SystemName);
        }

        protected override void Initialize()
        {
            SignalProviderSystemName = XmlElement.Element("SignalProviderSystemName").Value;
            SystemName = XmlElement.Element("SystemName").Value;
            DisplayName = XmlElement.Element("DisplayName").Value;
            // Each member signal keeps its own string element, so later edits to that signal write
            // back into this group's XML; a missing child element throws on .Value.
            var groupMemberElements = XmlElement.Element("GroupMemberSystemNames").Elements("string");
            signals = new List<ISignal>(groupMemberElements.Select(Signal.FromSystemName));
        }
    }
}
