/*
 * Plain settable channel entry; initializers make a new instance visible with color index 27 and
 * line thickness 2.0 until a setter replaces them.
 */
namespace Landalia.Trace.Core.Model.Serialization
{
    public class Channel
    {
        public string ChannelName { get; set; } = string.Empty;
        public string ChannelGroupName { get; set; } = string.Empty;
        public string ComponentName { get; set; } = string.Empty;
        public bool IsVisible { get; set; } = true;
        public int LineColorIndex { get; set; } = 27;
        public double LineThickness { get; set; } = 2.0;
    }
}
