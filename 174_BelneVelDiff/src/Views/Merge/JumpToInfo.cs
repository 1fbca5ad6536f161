using System;

namespace BelneVel.Diff.Views.Merge
{
    /// <summary>
    /// Where the side display asks the diff editor to jump to.
    /// </summary>
    public class JumpToInfo : EventArgs
    {
        public enum JumpType
        {
            SetPosition,
            First,
            Last,
            Next,
            Previous
        }

        public JumpType Type { get; set; }

        public double JumpPosition { get; set; }
    }
}
