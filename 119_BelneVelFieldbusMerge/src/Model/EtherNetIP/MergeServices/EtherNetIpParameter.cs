using System.Xml;

namespace BelneVel.FieldbusMerge.Model.EtherNetIP.MergeServices
{
    internal class EtherNetIpParameter
    {
        /// <summary>
        /// Konstruiert einen Einstellungsparameter für das EtherNet/IP-Protokoll
        /// </summary>
        /// <param name="node">Der Parameter als XMl</param>
        public EtherNetIpParameter(XmlNode node)
        {
            var attributes = node.Attributes;

            if (attributes != null)
            {
                // Only EENUM8 values (compared case-insensitively) are mapped to a caption; every
                // other value type shows the raw stored value.
                if (attributes["valueType"].Value.ToUpper() == "EENUM8")
                {
                    StoredValue = attributes["value"].Value;

                    int intValue;
                    // A non-numeric enum value cannot match a Choice tag, so it is shown as
                    // stored.
                    if (!int.TryParse(StoredValue, out intValue))
                    {
                        DisplayedValue = StoredValue;
                    }
                    else
                    {
                        // Looks up the Choice whose tag equals the stored number, e.g. value "2"
                        // selects Choice[@tag="2"] and displays its caption.
                        var node2 = node.SelectSingleNode($"ChoiceCollection/Choice[@tag=\"{StoredValue}\"]");
                        if (node2?.Attributes != null)
                        {
                            DisplayedValue = node2.Attributes["caption"].Value;
                        }
                        else
                        {
                            // No matching Choice: fall back to the stored value so DisplayedValue
                            // is never left unset once the attributes exist.
                            DisplayedValue = StoredValue;
                        }
                    }
                }
                else
                {
                    StoredValue = attributes["value"].Value;
                    DisplayedValue = StoredValue;
                }

                // When the node has no attributes, Name, StoredValue and DisplayedValue all stay
                // null.
                Name = attributes["label"].Value;
            }
        }

        /// <summary>
        /// Name des Parameters
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Dargestellter Wert des Parameters
        /// </summary>
        /// <remarks>
        /// Parameter die einen ENUM-Wert haben stellen nur einen numerischen Wert dar.
        /// Der angezeigte Wert ist hier das 'caption'-Attribut des 'Choice'-Knotes.
        /// </remarks>
        public string DisplayedValue { get; }

        /// <summary>
        /// Intern gespeicherter Wert des Parameters
        /// </summary>
        public string StoredValue { get; }
    }
}
