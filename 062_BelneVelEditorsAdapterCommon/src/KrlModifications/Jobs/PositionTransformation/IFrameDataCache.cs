/*
 * Declares lookups of tool and base data by number, enumeration of all tools and all bases, and
 * the highest tool and base numbers.
 */
using System.Collections.Generic;
using BelneVel.EditorsAdapter.Common.KinematicTransformation;

namespace BelneVel.EditorsAdapter.Common.KrlModifications.Jobs.PositionTransformation {
   public interface IFrameDataCache {
      ToolBaseData GetBase (int baseNumber);
      ToolBaseData GetTool (int toolNumber);

      IEnumerable<ToolBaseData> GetAllTools ();
      IEnumerable<ToolBaseData> GetAllBases ();
      int HighestToolNumber { get; }
      int HighestBaseNumber { get; }
   }
}
