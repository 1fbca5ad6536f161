using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace BelneVel.Trace.Config.Model.Feature
{
    /// <summary>
    /// A trace feature file: what one trace module can record (channels, triggers, sample rates).
    /// </summary>
    [XmlRoot("Trace")]
    public class Trace
    {
        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(Trace));

        /// <summary>
        /// Schema the feature files are validated against; no validation when empty or missing.
        /// </summary>
        public static string SchemaFile { get; set; }

        /// <summary>
        /// Directory holding one feature file per module, named after the module.
        /// </summary>
        public static string TraceFeatureDirectory { get; set; }

        [XmlAttribute]
        public string Name { get; set; }

        /// <summary>
        /// Supported sample rates in microseconds.
        /// </summary>
        [XmlElement("Rate")]
        public int[] Rates { get; set; } = new int[0];

        [XmlElement("Channel")]
        public ChannelDefinition[] Channels { get; set; } = new ChannelDefinition[0];

        [XmlElement("Trigger")]
        public TriggerDefinition[] Triggers { get; set; } = new TriggerDefinition[0];

        public static Trace Create(string featureFile)
        {
            using (var reader = XmlReader.Create(featureFile, Config.Trace.CreateReaderSettings(SchemaFile)))
            {
                return (Trace)Serializer.Deserialize(reader);
            }
        }

        /// <summary>
        /// The feature of the module of a configuration, or null when the directory has none.
        /// </summary>
        public static Trace GetTraceFeature(Config.Module module)
        {
            string file = Path.Combine(TraceFeatureDirectory ?? string.Empty, module.Name + ".xml");
            return File.Exists(file) ? Create(file) : null;
        }

        /// <summary>
        /// The channels of the given types (exclude false) or of all other types (exclude true).
        /// Grouped, channels of one name on several axes become one entry.
        /// </summary>
        public List<ChannelDetails> GetChannelDetails(bool grouped, bool exclude, string[] types)
        {
            return this.GetChannelDetails(grouped, exclude, types, null);
        }

        internal List<ChannelDetails> GetChannelDetails(bool grouped, bool exclude, string[] types, List<int> axes)
        {
            var result = new List<ChannelDetails>();
            foreach (var channel in this.Channels.Where(c => types.Contains(c.Type) != exclude))
            {
                if (axes != null && !axes.Contains(channel.Axis))
                {
                    continue;
                }

                var group = grouped && channel.Axis > 0 ? result.FirstOrDefault(r => r.Name == channel.Name && r.Axes.Count > 0) : null;
                if (group != null)
                {
                    group.Axes.Add(channel.Axis);
                    group.GroupedIds.Add(channel.ID);
                    continue;
                }

                result.Add(this.ToDetails(channel));
            }

            return result;
        }

        /// <summary>
        /// The channels of a configuration given by their ids, with its rate in milliseconds.
        /// Grouped, the indexes of one multi-index channel become ranges; else each index is an entry.
        /// </summary>
        public List<ChannelDetails> GetChannelDetailsByIds(List<int> ids, double rate, bool grouped, bool exclude, string[] types)
        {
            var result = new List<ChannelDetails>();
            foreach (var channel in this.Channels.Where(c => types.Contains(c.Type) != exclude))
            {
                var indexes = ids.Where(id => id >= channel.ID && id < channel.ID + Math.Max(channel.NumChannels, 1))
                                 .Select(id => id - channel.ID + channel.StartID).OrderBy(i => i).ToList();
                for (int i = 0; i < indexes.Count; i++)
                {
                    var details = this.ToDetails(channel);
                    details.Rate = rate;
                    details.StartID = indexes[i];
                    while (grouped && i + 1 < indexes.Count && indexes[i + 1] == indexes[i] + 1)
                    {
                        i++;
                    }

                    details.EndID = indexes[i];
                    result.Add(details);
                }
            }

            return result;
        }

        internal List<TranslatedTriggerDetails> GetTriggers(List<int> axes)
        {
            return this.Triggers.Where(t => axes == null || axes.Contains(t.Axis)).Select(t => new TranslatedTriggerDetails
            {
                ID = t.ID,
                Name = t.Name,
                ModuleName = this.Name,
                Axes = t.Axis > 0 ? new List<int> { t.Axis } : new List<int>(),
                Param1Name = t.Param1,
                Param2Name = t.Param2,
                Param3Name = t.Param3,
                Param4Name = t.Param4
            }).ToList();
        }

        private ChannelDetails ToDetails(ChannelDefinition channel)
        {
            return new ChannelDetails
            {
                ID = channel.ID,
                Name = channel.Name,
                ModuleName = this.Name,
                Type = channel.Type,
                Axes = channel.Axis > 0 ? new List<int> { channel.Axis } : new List<int>(),
                NumChannels = channel.NumChannels,
                FirstIndex = channel.StartID,
                StartID = channel.StartID,
                EndID = channel.StartID + Math.Max(channel.NumChannels, 1) - 1,
                GroupedIds = new List<int> { channel.ID }
            };
        }
    }
}
