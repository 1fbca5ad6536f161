using System.Collections.Generic;

namespace BelneVel.Trace.Config.Model
{
    /// <summary>
    /// One channel of a trace feature, or an index range of it, as shown on the channel and IO pages.
    /// </summary>
    public class ChannelDetails
    {
        public int ID { get; set; }

        public string Name { get; set; }

        public string ModuleName { get; set; }

        public string Type { get; set; }

        /// <summary>
        /// The axes of the channel; grouped channels hold the axes of every channel of that name.
        /// </summary>
        public List<int> Axes { get; set; } = new List<int>();

        public int NumChannels { get; set; }

        /// <summary>
        /// First and last selected index of a channel with several indexes (e.g. inputs 1 to 4096).
        /// </summary>
        public int StartID { get; set; }

        public int EndID { get; set; }

        /// <summary>
        /// Sample rate in milliseconds for channels read from a configuration.
        /// </summary>
        public double Rate { get; set; }

        /// <summary>
        /// The first index of the channel in the feature; index k has the id ID + k - FirstIndex.
        /// </summary>
        internal int FirstIndex { get; set; }

        /// <summary>
        /// The ids of channels grouped into this one (same name on other axes).
        /// </summary>
        internal List<int> GroupedIds { get; set; } = new List<int>();

        public ChannelDetails Clone()
        {
            var clone = (ChannelDetails)this.MemberwiseClone();
            clone.Axes = new List<int>(this.Axes);
            clone.GroupedIds = new List<int>(this.GroupedIds);
            return clone;
        }

        /// <summary>
        /// The channel ids this entry stands for.
        /// </summary>
        internal IEnumerable<int> GetIds()
        {
            if (this.NumChannels > 1)
            {
                for (int index = this.StartID; index <= this.EndID; index++)
                {
                    yield return this.ID + index - this.FirstIndex;
                }
            }
            else
            {
                yield return this.ID;
                foreach (int id in this.GroupedIds)
                {
                    if (id != this.ID)
                    {
                        yield return id;
                    }
                }
            }
        }

        public override string ToString()
        {
            return this.NumChannels > 1 ? string.Format("{0}[{1}..{2}]", this.Name, this.StartID, this.EndID) : this.Name;
        }
    }
}
