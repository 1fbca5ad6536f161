/*
 * Data shown in a debug panel header: an image, a short title and a longer text.
 */
using System.Windows.Media;

namespace BelneVel.Debugging
{
    public class HeaderModel
    {
        public ImageSource Image { get; set; }

        public bool IsExpanded { get; set; }

        public string ShortText { get; set; }

        public string Text { get; set; }
    }
}
