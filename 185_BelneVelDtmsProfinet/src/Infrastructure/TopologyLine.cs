/*
 * Exposes the shared UI topology line in the Profinet infrastructure namespace. Both constructors
 * pass straight through, and the first takes a name and a route point list that are marked not
 * null.
 */
namespace BelneVel.Dtms.Profinet.Infrastructure
{
    using System.Collections.Generic;
    using System.Windows;

    using JetBrains.Annotations;

    public class TopologyLine : Base.UserInterface.Common.TopologyLine
    {
        public TopologyLine([NotNull] string name, [NotNull] IList<Point> route)
            : base(name, route)
        {
        }

        public TopologyLine()
        {
        }
    }
}
