/*
 * Wraps one trace feature file. The constructor keeps the path and builds a Feature.Trace from it
 * once, and every other member reads from or hands its work to that single instance. Name, rates,
 * triggers and channel details come straight from the feature. Axes is worked out from its
 * channels. ToString shows the Name, so lists bound to these objects display module names.
 */
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.Trace.Config.Model
{
    /// <summary>
    /// A trace module that can be recorded, described by its trace feature file.
    /// </summary>
    public class ModuleDetails
    {
        private readonly Feature.Trace feature;

        public ModuleDetails(string featureFile)
        {
            this.FeatureFile = featureFile;
            // Create runs once per instance; later property reads and calls all use this object
            // and never reread the file.
            this.feature = Feature.Trace.Create(featureFile);
        }

        public string FeatureFile { get; }

        public string Name => this.feature.Name;

        /// <summary>
        /// Only axes above zero are kept, without duplicates and in ascending order. For example,
        /// channels with axes 2, 0, 1, 2 give [1, 2].
        /// </summary>
        public List<int> Axes => this.feature.Channels.Where(c => c.Axis > 0).Select(c => c.Axis).Distinct().OrderBy(a => a).ToList();

        public int[] Rates => this.feature.Rates;

        public List<TranslatedTriggerDetails> GetAllTriggers()
        {
            return this.feature.GetTriggers(null);
        }

        public List<TranslatedTriggerDetails> GetAllTriggers(List<int> axes)
        {
            return this.feature.GetTriggers(axes);
        }

        public List<ChannelDetails> GetChannelDetails(bool grouped)
        {
            // The same call as the three-argument overload with exclude true and an empty types
            // array.
            return this.feature.GetChannelDetails(grouped, true, new string[0]);
        }

        public List<ChannelDetails> GetChannelDetails(bool grouped, bool exclude, string[] types)
        {
            return this.feature.GetChannelDetails(grouped, exclude, types);
        }

        public List<ChannelDetails> GetChannelDetails(List<int> axes, bool grouped, bool exclude, string[] types)
        {
            return this.feature.GetChannelDetails(grouped, exclude, types, axes);
        }

        public override string ToString()
        {
            return this.Name;
        }
    }
}
