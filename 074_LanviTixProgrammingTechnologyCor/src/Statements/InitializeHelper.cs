/*
 * Creates the module variables and the default assignment text that a new spline block statement
 * needs. Each Create method asks for the next number for a prefix, registers a variable of default
 * or given data under that numbered name, and returns the name. GetDefaultSplineAssignments then
 * embeds both returned names into one comma-separated assignment list, so callers create the
 * variables first and pass the names in.
 */
using BelneVel.Krl2.DataModel;
using LanviTix.ProgrammingCore.Conversion;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.ProgrammingCore.Transformation;
using LanviTix.Programming.Statements;
using TelveVo.Create3D;

namespace LanviTix.Programming.TechnologyCore.Statements
{
    internal static class InitializeHelper
    {
        public static string CreateNewSplineMovementDataVariable(IModuleVariables moduleVariables, MotionSplineBlockType splineBlockType)
        {
            string variableName;
            // Only PtpSplineBlock gets PTP movement data; every other block type falls through to
            // the CP branch with the LCPDAT prefix.
            if (splineBlockType == MotionSplineBlockType.PtpSplineBlock)
            {
                // The same prefix is passed to the counter and used in the name, e.g. if the next
                // number for "PPDAT" is 3 the variable becomes "PPDAT3".
                variableName = $"PPDAT{moduleVariables.GetNextVariableNumber("PPDAT")}";
                moduleVariables.GetOrCreateVariable(variableName, StatementDefaults.GetDefaultPtpSplineBlockMovementData());
            }
            else
            {
                variableName = $"LCPDAT{moduleVariables.GetNextVariableNumber("LCPDAT")}";
                moduleVariables.GetOrCreateVariable(variableName, StatementDefaults.GetDefaultSplineBlockMovementData());
            }

            return variableName;
        }

        public static string CreateNewFrameDataVariable(IModuleVariables moduleVariables, FrameData frameData)
        {
            // The frame data is converted to the KRL model form before being stored under a name
            // such as "FS2".
            var variableName = $"FS{moduleVariables.GetNextVariableNumber("FS")}";
            moduleVariables.GetOrCreateVariable(variableName, frameData.ToKrlModelFrameData());
            return variableName;
        }

        public static string GetDefaultSplineAssignments(MotionSplineBlockType splineBlockType, string movementDataName, string frameDataName)
        {
            if (splineBlockType == MotionSplineBlockType.PtpSplineBlock)
            {
                // Tool, base, IPO mode and load are read from fields of the frame variable, e.g.
                // with "FS2" the base becomes SBASE(FS2.BASE_NO); velocity, acceleration and
                // approximation use the joint and PTP functions.
                return $"$VEL_AXIS[1] = SVEL_JOINT(100.0), " + 
                       $"$TOOL = STOOL2({frameDataName}), " +
                       $"$BASE = SBASE({frameDataName}.BASE_NO), " +
                       $"$IPO_MODE = SIPO_MODE({frameDataName}.IPO_FRAME), " +
                       $"$LOAD = SLOAD({frameDataName}.TOOL_NO), " +
                       $"$ACC_AXIS[1] = SACC_JOINT({movementDataName}), " +
                       $"$APO = SAPO_PTP({movementDataName}), " +
                       $"$GEAR_JERK[1] = SGEAR_JERK({movementDataName}), " + // Needed to leave PTP 
                       $"$COLLMON_TOL_PRO[1] = USE_CM_PRO_VALUES(0)";
            }
            else
            {
                // The CP list also takes orientation and circ type from the movement data
                // variable, and it is what any block type other than PtpSplineBlock receives.
                return $"$VEL = SVEL_CP(2.0, , {movementDataName}), " + 
                       $"$TOOL = STOOL2({frameDataName}), " +
                       $"$BASE = SBASE({frameDataName}.BASE_NO), " +
                       $"$IPO_MODE = SIPO_MODE({frameDataName}.IPO_FRAME), " +
                       $"$LOAD = SLOAD({frameDataName}.TOOL_NO), " +
                       $"$ACC = SACC_CP({movementDataName}), " +
                       $"$APO = SAPO({movementDataName}), " +
                       $"$ORI_TYPE = SORI_TYP({movementDataName}), " +
                       $"$CIRC_TYPE = SCIRC_TYP({movementDataName}), " +
                       $"$JERK = SJERK({movementDataName}), " + // Needed to leave LIN or CIRC
                       $"$COLLMON_TOL_PRO[1] = USE_CM_PRO_VALUES(0)";
            }
        }
    }
}
