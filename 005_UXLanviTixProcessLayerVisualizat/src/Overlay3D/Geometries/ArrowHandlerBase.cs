/*
 * Turns each configured arrow name into a unit direction for a position, using the abstract
 * GetArrowDirection that derived handlers supply.
 */
using System.Collections.Generic;
using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.Geometries
{
    public abstract class ArrowHandlerBase : IArrowHandler
    {
        public virtual IList<string> ArrowNames { get; set; }

        public abstract Vector3? GetArrowDirection(IPosition position, string arrowName);

        /// <summary>
        /// Returns one entry per name, in ArrowNames order, or an empty list for a null position; a
        /// sign below zero flips every direction.
        /// </summary>
        public IList<Vector3?> CollectDirections(IPosition position, int sign)
        {
            var directionList = new List<Vector3?>();

            if (position == null)
            {
                return directionList;
            }

            foreach (var arrowName in ArrowNames)
            {
                var directionVector = GetArrowDirection(position, arrowName);
                // The null stays in the list so that entries keep lining up with the names.
                if (directionVector == null)
                {
                    directionList.Add(directionVector);
                    continue;
                }

                var direction = directionVector;
                direction.Normalize();
                direction *= sign < 0 ? -1 : 1;
                directionList.Add(direction);
            }

            return directionList;
        }
    }
}
