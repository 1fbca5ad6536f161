/*
 * Turns a snippet literal, given either as a bare id or as an XML literal element, into a
 * Declaration whose inherited Id, EditableOccurance, ToolTip, Default and Macros members are
 * filled from that element.
 */
using System;
using System.Xml.Linq;
using JetBrains.Annotations;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.Editors.Common.Snippets
{
    public class Literal : Declaration
    {
        /// <summary>
        /// The id is stored exactly as given; unlike the XML constructor, it is not wrapped in
        /// dollar signs.
        /// </summary>
        public Literal([NotNull] string id)
        {
            if (id == null)
            {
                throw new ArgumentNullException("id");
            }
            Id = id;
        }

        public Literal(XElement literalElement)
        {
            if (literalElement == null)
            {
                throw new ArgumentNullException("literalElement");
            }

            XElement idElement = literalElement.Element("ID");
            if (idElement != null)
            {
                // An ID of "name" becomes "$name$"; without an ID element, Id is left unset.
                Id = "$" + idElement.Value + "$";
            }

            XAttribute value = literalElement.Attribute("EditableOccurance");
            // A missing attribute gives 0, while a non-numeric value makes Int32.Parse throw and
            // ends construction.
            EditableOccurance = value == null ? 0 : Int32.Parse(value.Value);

            XElement toolTipElement = literalElement.Element("ToolTip");
            if (toolTipElement != null)
            {
                ToolTip = toolTipElement.Value;
            }

            XElement defaultElement = literalElement.Element("Default");
            if (defaultElement != null)
            {
                Default = defaultElement.Value;
            }

            // Load Macros
            foreach (XElement macroElement in literalElement.Elements("Macro"))
            {
                XAttribute occurAtt = macroElement.Attribute("Occurance");

                if (occurAtt == null)
                {
                    // Without an Occurance attribute, a single description is added with
                    // occurrence -1.
                    MacroDescription description = new MacroDescription(-1, macroElement.Value);
                    description.Type = macroElement.GetAttributeValue("Type", MacroType.Conversion);
                    Macros.Add(description);
                }
                else
                {
                    // "1, 3,x" adds two descriptions with the same macro text, for occurrences 1
                    // and 3; "x" fails TryParse and is skipped without error.
                    string[] occurArray = occurAtt.Value.Split(',');

                    foreach (string str in occurArray)
                    {
                        int occur;
                        // Only spaces and tabs are trimmed around each entry.
                        if (Int32.TryParse(str.Trim(' ', '\t'), out occur))
                        {
                            MacroDescription description = new MacroDescription(occur, macroElement.Value);
                            description.Type = macroElement.GetAttributeValue("Type", MacroType.Conversion);
                            Macros.Add(description);
                        }
                    }
                }
            }
        }
    }
}
