/*
 * Holds the fourteen motion-related system variable names, among them every Name returned by the
 * motion values shown here, such as $AXIS_ACT and $DIST_LAST.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace BelneVel.KrlInterpreter.Memory.Values.MotionRelevant
{
    public static class MotionMemoryValues
    {
        public static readonly string[] Names = {
            "$AXIS_ACT",
            "$POS_ACT",
            "$PAL_MODE",
            "$OV_ROB",
            "$MOTION_MODE",
            "$CP_VEL_MODE",
            "$SPL_VEL_MODE",
            "$SPL_VEL_RESTR",
            "$DISTANCE",
            "$DIST_NEXT",
            "$DIST_LAST",
            "$TECHVAL",
            "$MOVE_STATE",
            "$VEL_APPL",
        };
    }
}
