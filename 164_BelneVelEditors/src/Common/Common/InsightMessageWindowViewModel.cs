/*
 * Holds the text and severity of one insight message and derives from the severity the icon to
 * show and whether that icon is visible. Both values are set once in the constructor.
 */
using System.Windows;
using System.Windows.Media;
using BelneVel.Editors.Resources;

namespace BelneVel.Editors.Common.Common
{
    public class InsightMessageWindowViewModel
    {
        public InsightMessageWindowViewModel(string message, InsightMessageType messageType)
        {
            this.Message = message;
            this.MessageType = messageType;
        }

        public ImageSource Icon
        {
            get
            {
                // Each known severity maps to its shared icon, and any other enum value yields no
                // icon.
                switch (this.MessageType)
                {
                    case InsightMessageType.Info:
                        return Icons.Information;
                    case InsightMessageType.Warning:
                        return Icons.Warning;
                    case InsightMessageType.Error:
                        return Icons.Error;
                    default:
                        return null;
                }
            }
        }

        public Visibility IconVisibility
        {
            get
            {
                // Info hides the icon even though Icon returns one for Info, so only warnings,
                // errors and unknown values reserve the icon area.
                return this.MessageType == InsightMessageType.Info
                    ? Visibility.Collapsed
                    : Visibility.Visible;
            }
        }

        public string Message { get; private set; }

        public InsightMessageType MessageType { get; private set; }
    }
}
