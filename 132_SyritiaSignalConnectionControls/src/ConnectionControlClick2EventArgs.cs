/*
 * Immutable event data that carries two flags, set once in the constructor and exposed read-only
 * as DoubleClick and Left.
 */
using System;

namespace Syritia.SignalConnection.Controls {
    public class ConnectionControlClick2EventArgs : EventArgs {
        private bool doubleClick;
        private bool left;
        public ConnectionControlClick2EventArgs(bool doubleClick, bool left) {
            this.doubleClick = doubleClick;
            this.left = left;
        }

        public bool DoubleClick { get { return doubleClick; } }
        public bool Left { get { return left;  } }
    }
}
