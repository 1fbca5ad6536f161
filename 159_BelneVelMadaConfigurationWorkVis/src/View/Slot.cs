using System;
using JetBrains.Annotations;
using Northwoods.GoXam;
using Point = System.Windows.Point;

namespace BelneVel.MadaConfiguration.WorkVisual.View
{
    /// <summary>
    /// This is basically a slot into which a module can be plugged in.
    /// Its position determines where it can be plugged in.
    /// </summary>
    public class Slot
    {
    /// <summary>
    /// Is there currently anything plugged in to this slot
    /// </summary>
        public bool IsFree => this.Node == null;

        /// <summary>
        /// What node is plugged in to this slot
        /// </summary>
        public Node Node { get; set; }

        /// <summary>
        /// Location of this slot
        /// </summary>
        public int Y { get; set; }

        /// <summary>
        /// Move the given node to the given slot.
        /// </summary>
        /// <param name="node">node to move</param>
        public void MoveTo([NotNull]Node node)
        {
            // Checked at run time too, because NotNull is only an analysis hint.
            if (node == null)
            {
                throw new ArgumentNullException(nameof(node));
            }

            this.Node = node;
            // X is always 0; only the slot's Y sets the position.
            this.Node.Move(new Point(0, this.Y), true);
        }
    }
}
