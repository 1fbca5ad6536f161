/*
 * Builds one XPath attribute test of the form @name = 'value'.
 */
using System;
using System.Linq;

namespace BelneVel.FieldbusMerge.Utils.XMLMerger
{
    class XmlAttributeValue
    {
        private readonly String name;
        private readonly String value;

        public XmlAttributeValue(String name, String value)
        {
            this.name = name;
            this.value = value;
        }

        public string GetXPath()
        {
            // A value containing an apostrophe is wrapped in double quotes; for example, name id
            // and value a'b give @id = "a'b".
            var quote = value != null && value.Contains("'") ? "\"" : "'";
            return $"@{name} = {quote}{value}{quote}";
        }
    }
}
