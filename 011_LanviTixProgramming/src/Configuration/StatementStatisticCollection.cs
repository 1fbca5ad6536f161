/*
 * Holds per-command usage counts as a basic-map configuration collection, whose entries are
 * written as "command" elements and keyed by their identifier attribute.
 */
using System.Configuration;

namespace LanviTix.Programming.Configuration
{
    public class StatementStatisticCollection : ConfigurationElementCollection
    {
        public override ConfigurationElementCollectionType CollectionType => ConfigurationElementCollectionType.BasicMap;

        protected override string ElementName => "command";

        public void Clear()
        {
            BaseClear();
        }

        public void Add(StatementStatisticElement statementStatistic)
        {
            BaseAdd(statementStatistic);
        }

        protected override ConfigurationElement CreateNewElement()
        {
            return new StatementStatisticElement();
        }

        /// <summary>
        /// Elements are matched by this key; the cast throws for elements of any other type.
        /// </summary>
        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((StatementStatisticElement)element).Identifier;
        }
    }
}
