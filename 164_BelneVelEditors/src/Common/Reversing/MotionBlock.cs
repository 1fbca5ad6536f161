/*
 * Groups consecutive script fragments that GetMovementsList gave one shared motion type.
 */
using System.Collections.Generic;

namespace BelneVel.Editors.Common.Reversing
{
    public class MotionBlock
    {
        internal List<string> Content { get; set; }
        internal BlockMotionType MotionType { get; set; }
    }
}
