using System;
using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.Common.General.Utilities
{
    /// <summary>
    /// Raising the events of position statements for statements taken from a position's statement list.
    /// </summary>
    public static class EventSetExtensions
    {
        /// <summary>
        /// Raises the event of the statement when it is a position statement; other statements hold
        /// no positions and have no such event.
        /// </summary>
        public static void Raise(this IEventSet<IPositionStatement> eventSet, IStatement statement, object sender, EventArgs e)
        {
            if (eventSet != null && statement is IPositionStatement positionStatement)
            {
                eventSet.Raise(positionStatement, sender, e);
            }
        }
    }
}
