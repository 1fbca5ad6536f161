/*
 * Describes a preferred connection point as a component name, an index and a channel. A
 * parameterless constructor lets the values be set later, and ToString gives a one-line readout.
 */
namespace BelneVel.MadaConfiguration.Connections
{
    using Interfaces;

    public class PreferredConnection : IPreferredConnection
    {
        public PreferredConnection()
        {
        }

        /// <summary>
        /// Stores the values as given, with no null check on the component name and no range check
        /// on the index or the channel.
        /// </summary>
        public PreferredConnection(string component, int index, int channel)
        {
            this.Component = component;
            this.Index = index;
            this.Channel = channel;
        }

        public string Component
        {
            get;
            set;
        }

        public int Index
        {
            get;
            set;
        }

        public int Channel
        {
            get;
            set;
        }

        public override string ToString()
        {
            return string.Format("Component: {0}, Index: {1}, Channel: {2}", this.Component, this.Index, this.Channel);
        }
    }
}
