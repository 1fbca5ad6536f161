/*
 * Pairs a channel's configuration with how it is drawn; both are fixed at construction.
 */
namespace Landalia.Trace.Core.Model;

public class Channel
{
    public ChannelConfiguration Configuration { get; }
    public ChannelVisualization Visualization { get; }

    public Channel(ChannelConfiguration configuration, ChannelVisualization visualization)
    {
        this.Configuration = configuration;
        this.Visualization = visualization;
    }
}
