// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System.ComponentModel;

namespace TelveVo.UX.Shared
{
    public partial interface IActionItem : INotifyPropertyChanged
    {
        string Id { get; }

        /// <summary>How the item is shown (text button, image button ...).</summary>
        string ControlType { get; }

        void Execute();

        /// <summary>The command's text.</summary>
        string Content { get; }

        /// <summary>Name of the icon shown for the command.</summary>
        string IconName { get; }

        bool CanExecute { get; }

        /// <summary>Any object the caller attaches to the command (e.g. the view it runs for).</summary>
        object Tag { get; set; }

        /// <summary>Asks the command again whether it can run and tells bound views.</summary>
        void EvaluateCanExecute();
    }
}
