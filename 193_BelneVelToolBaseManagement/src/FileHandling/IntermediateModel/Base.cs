using System.Diagnostics;
using BelneVel.Atoms.Kinematic;

namespace BelneVel.ToolBaseManagement.FileHandling.IntermediateModel
{
    /// <summary>
    /// Data that is read out of a IFrameReference.
    /// </summary>
    [DebuggerDisplay("Name={Name}, Index={Index}, IsWorkPiece={IsWorkPiece}")]
    public class Base : FrameObject
    {
        /// <summary>
        /// Gets an empty instance of the Base class.
        /// </summary>
        public static Base Empty
        {
            get
            {
                return empty;
            }
        }

        /// <summary>
        /// Value indicates whether the referenced object is workpiece or a robot base.
        /// </summary>
        public bool IsWorkPiece { get; set; }

        /// <summary>
        /// A single shared instance; its properties can be set, so a change to it affects every
        /// user of Base.Empty.
        /// </summary>
        static readonly Base empty = new Base
        {
            Name = string.Empty,
            Frame = new Frame()
        };
    }
}
