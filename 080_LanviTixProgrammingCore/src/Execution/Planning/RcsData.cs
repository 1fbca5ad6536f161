/*
 * Writes named parameter values to the robot controller through the owner's motion controller,
 * formatting load data into "$LOAD_<axis>" parameter names. Modify is the single path every write
 * takes: it does nothing for a VC motion execution, skips values equal to the last one the
 * controller accepted, and ignores rejected writes. ModifyLoad splits a load into mass,
 * centre-of-mass and inertia parts and sends only the parts that are set.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using BelneVel.KrlInterpreter.MotionExecution;
using TelveVo.Create3D;
using TelveVo.Create3D.Rrs;

namespace LanviTix.ProgrammingCore.Execution.Planning
{
    internal class RcsData
    {
        /// <summary>
        /// Holds only values the controller accepted. Keys compare case-insensitively, so
        /// "$load_1.m" and "$LOAD_1.M" share one entry.
        /// </summary>
        private readonly Dictionary<string, string> lastSetValues;
        public RcsData(LanviTixMotionExecution owner)
        {
            Owner = owner;
            lastSetValues = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
        }
        public LanviTixMotionExecution Owner { get; }

        public void Modify(string parameterId, string value)
        {
            if (Owner.IsVcMotionExecution)
                return;

            // A value equal to the last accepted one is not sent again; values compare as exact,
            // case-sensitive strings.
            if (lastSetValues.TryGetValue(parameterId, out var lastValue) && lastValue == value)
                return;

            try
            {
                Owner.RrsLandaliaMotionController.RrsRobotInstance.ModifyRcsData(1, parameterId, value);
                // Cached only after the call returns, so a write rejected with
                // RrsNegativeStatusException is not recorded and the same value is sent again next
                // time.
                lastSetValues[parameterId] = value;
            }
            catch (RrsNegativeStatusException)
            {
            }
        }

        public void ModifyLoad(string axis, ILoadData loadData)
        {
            // A null load writes nothing; absent parts keep whatever the controller already holds.
            if (loadData == null)
                return;
            if (loadData.M.HasValue)
            {
                // For axis "1" and mass 2.5 this sends "$LOAD_1.M" = "2.5"; the invariant culture
                // keeps '.' as the decimal separator on every locale.
                Modify("$LOAD_" + axis + ".M", loadData.M.Value.ToString(CultureInfo.InvariantCulture));
            }
            
            if (loadData.Cm != null)
            {
                ModifyLoadCm(axis, loadData.Cm);
            }
            
            if (loadData.J != null)
            {
                ModifyLoadInertia(axis, loadData.J);
            }
        }

        /// <summary>
        /// Each inertia component X, Y and Z becomes its own parameter, and only set components are
        /// written.
        /// </summary>
        private void ModifyLoadInertia(string axis, IInertia loadDataJ)
        {
            if (loadDataJ.X.HasValue)
            {
                Modify("$LOAD_" + axis + ".J.X", loadDataJ.X.Value.ToString(CultureInfo.InvariantCulture));
            }
            if (loadDataJ.Y.HasValue)
            {
                Modify("$LOAD_" + axis + ".J.Y", loadDataJ.Y.Value.ToString(CultureInfo.InvariantCulture));
            }
            if (loadDataJ.Z.HasValue)
            {
                Modify("$LOAD_" + axis + ".J.Z", loadDataJ.Z.Value.ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// The six centre-of-mass components are written one by one as ".CM.X" through ".CM.C",
        /// skipping unset ones.
        /// </summary>
        private void ModifyLoadCm(string axis, IFrame loadDataCm)
        {
            if (loadDataCm.X.HasValue)
            {
                Modify("$LOAD_" + axis + ".CM.X", loadDataCm.X.Value.ToString(CultureInfo.InvariantCulture));
            }
            if (loadDataCm.Y.HasValue)
            {
                Modify("$LOAD_" + axis + ".CM.Y", loadDataCm.Y.Value.ToString(CultureInfo.InvariantCulture));
            }
            if (loadDataCm.Z.HasValue)
            {
                Modify("$LOAD_" + axis + ".CM.Z", loadDataCm.Z.Value.ToString(CultureInfo.InvariantCulture));
            }
            if (loadDataCm.A.HasValue)
            {
                Modify("$LOAD_" + axis + ".CM.A", loadDataCm.A.Value.ToString(CultureInfo.InvariantCulture));
            }
            if (loadDataCm.B.HasValue)
            {
                Modify("$LOAD_" + axis + ".CM.B", loadDataCm.B.Value.ToString(CultureInfo.InvariantCulture));
            }
            if (loadDataCm.C.HasValue)
            {
                Modify("$LOAD_" + axis + ".CM.C", loadDataCm.C.Value.ToString(CultureInfo.InvariantCulture));
            }
        }
    }
}
