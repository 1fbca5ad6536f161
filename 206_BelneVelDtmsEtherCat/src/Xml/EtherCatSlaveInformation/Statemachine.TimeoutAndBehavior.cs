/*
 * Round-trips a "StateMachine" element with two optional children, Behavior and Timeout, each
 * parsed by SerializerHelper.Read into its own class and written back through that class's
 * WriteXml. Both are cleared before parsing, so a missing child stays null and is skipped on
 * output; Behavior is always written before Timeout whatever order the input used.
 */
using System.Xml;
using System.Xml.Serialization;

using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation
{

    internal class Statemachine : IXmlReadable
	{

		private StatemachineTimeout timeoutField;

		/// <summary>
		/// Both child objects are replaced, not merged, on each ReadXml call.
		/// </summary>
		private Behavior behaviorField;
        
        public StatemachineTimeout Timeout
		{
			get
			{
				return this.timeoutField;
			}
			set
			{
				this.timeoutField = value;
			}
		}

        public Behavior Behavior
		{
			get
			{
				return this.behaviorField;
			}
			set
			{
				this.behaviorField = value;
			}
		}

        
        public void ReadXml(XmlReader reader)
        {
            var isEmpty = reader.IsEmptyElement;

            // read the attributes
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);
                // Only namespace declarations are tolerated as attributes; StateMachine defines
                // none of its own.
                if (reader.Name == "xmlns" || reader.Prefix == "xmlns")
                {
                    continue;
                }

                SerializerHelper.UnexpectedAttribute(reader);
            }

            this.behaviorField = null;
            this.timeoutField = null;

            if (isEmpty)
            {
                // exit in case of an empty element
                return;
            }

            var end = false;
            // move into the elements
            while (!end && reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        // Children are matched by LocalName, so a namespace prefix on Behavior or
                        // Timeout does not change which branch is taken.
                        switch (reader.LocalName)
                        {
                            case "Behavior":
                                this.behaviorField = SerializerHelper.Read<Behavior>(reader);
                                continue;
                            case "Timeout":
                                // A repeated child replaces the earlier one, so the last Timeout
                                // or Behavior in the element wins.
                                this.timeoutField = SerializerHelper.Read<StatemachineTimeout>(reader);
                                continue;

                            default:
                                SerializerHelper.UnexpectedElement(reader);
                                continue;
                        }

                    case XmlNodeType.Comment:
                    case XmlNodeType.Whitespace:
                        continue;
                    case XmlNodeType.EndElement:
                        // The end tag of StateMachine stops the loop and is left as the current
                        // node.
                        end = true;
                        break;
                    default:
                        SerializerHelper.UnexpectedNodeType(reader);
                        continue;

                }
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("StateMachine");

            if (this.Behavior != null)
            {
                this.Behavior.WriteXml(writer);
            }

            if (this.Timeout != null)
            {
                this.Timeout.WriteXml(writer);
            }

            writer.WriteEndElement();
        }
    }
}
