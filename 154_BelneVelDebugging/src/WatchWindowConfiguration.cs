/*
 * Serializable settings for one watch window, written as a WatchWindow element. It holds the
 * system name as an attribute, plus one column definition each for the name, value, location and
 * group columns. Default builds a fully visible layout for a given system name.
 */
using System.Diagnostics;
using System.Xml.Serialization;
using BelneVel.Contracts;
using BelneVel.Krl2.Contracts;
using BelneVel.Editors;
using Syritia.Components;

namespace BelneVel.Debugging
{
    /// <summary>
    /// Store the configuration of an watch window instance
    /// </summary>
    [DebuggerDisplay("SystemName={SystemName}")]
    [XmlRoot("WatchWindow")]
    public class WatchWindowConfiguration : SyritiaComponentConfigurationListItem
    {
        /// <summary>
        /// Each column definition holds its position index, visibility and width; these four
        /// properties have no XmlAttribute, so they are serialized as child elements.
        /// </summary>
        public WatchWindowColumnDefinition ColumnGroup { get; set; }

        public WatchWindowColumnDefinition ColumnLocation { get; set; }

        public WatchWindowColumnDefinition ColumnName { get; set; }

        public WatchWindowColumnDefinition ColumnValue { get; set; }

        /// <summary>
        /// Gets or sets SystemName
        /// </summary>
        [XmlAttribute]
        public string SystemName { get; set; }

        /// <summary>
        /// The default order is Name, Value, Location, Group at indices 0 to 3, with widths 125,
        /// 125, 80 and 50, and all columns visible; each call returns new instances, so changing
        /// one result does not affect another.
        /// </summary>
        public static WatchWindowConfiguration Default(string systemName)
        {
            return new WatchWindowConfiguration
                   {
                       SystemName = systemName,
                       ColumnName = new WatchWindowColumnDefinition
                                    {
                                        Width = 125,
                                        Index = 0,
                                        Visible = true
                                    },
                       ColumnValue = new WatchWindowColumnDefinition
                                     {
                                         Width = 125,
                                         Index = 1,
                                         Visible = true
                                     },
                       ColumnLocation = new WatchWindowColumnDefinition
                                        {
                                            Width = 80,
                                            Index = 2,
                                            Visible = true
                                        },
                       ColumnGroup = new WatchWindowColumnDefinition
                                     {
                                         Width = 50,
                                         Index = 3,
                                         Visible = true
                                     }
                   };
        }
    }
}
