using System.Collections.Generic;

namespace Syritia.SignalConnection.Controls
{
    /// <summary> Data for the drag and drop data (dragged signals and the source control)</summary>
    internal class SignalViewDragData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SignalViewDragData"/> class.
        /// </summary>
        /// <param name="sender">The current owner of the dragged signals.</param>
        /// <param name="list">The list of the dragged signals</param>
        public SignalViewDragData(object sender, IList<ConnectableSignal> list)
        {
            // Kept so the drop target can tell which view the signals were dragged from.
            Sender = sender;
            // The list is stored as passed, so later changes by the owner show up in the drag
            // data.
            List = list;
        }

        /// <summary> Gets or sets the sender of the drag'n'drop event</summary>
        /// <value>dragged signal source</value>
        public object Sender { get; set; }

        /// <summary> Gets or sets the list of dragged signals</summary>
        /// <value>A list of signals.</value>
        public IList<ConnectableSignal> List { get; set; }
    }
}
