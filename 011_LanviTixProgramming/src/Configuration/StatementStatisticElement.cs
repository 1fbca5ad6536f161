/*
 * Stores one usage entry as a required identifier, which is the collection key, and a required
 * count; ToString prints both, for example "Identifier: X, Count: 3".
 */
using System.Configuration;

namespace LanviTix.Programming.Configuration
{
    public class StatementStatisticElement : ConfigurationElement
    {
        [ConfigurationProperty("identifier", IsRequired = true, IsKey = true)]
        public string Identifier
        {
            get => (string)this["identifier"];
            set => this["identifier"] = value;
        }

        [ConfigurationProperty("count", IsRequired = true)]
        public int Count
        {
            get => (int)this["count"];
            set => this["count"] = value;
        }

        public override string ToString()
        {
            return $"Identifier: {Identifier}, Count: {Count}";
        }
    }
}
