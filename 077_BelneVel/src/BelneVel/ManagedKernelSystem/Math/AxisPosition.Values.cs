/*
 * Implements the IAxisPosition axis properties explicitly, so that reads come straight from the
 * native block through SwigUtils while writes go through the class's own A1 to E6 properties.
 * Robot axes read as plain doubles. External axes read as null when their slot holds DInvalid, the
 * marker SwigUtils uses for an unset axis. The index setters serve Robot.Forward, which maps
 * dictionary keys onto them, and ReleaseNative frees the block once and clears the pointer.
 */
using System.Runtime.ExceptionServices;

using static BelneVel.ManagedKernelSystem.Math.SwigUtils;

namespace BelneVel.ManagedKernelSystem.Math
{
    /// <summary>
    /// Reading the axes back through IAxisPosition (the class's own properties only write), and the
    /// release of the native block.
    /// </summary>
    public partial class AxisPosition
    {
        /// <summary>
        /// As explicit implementations, these members are reachable only through an IAxisPosition
        /// reference, not through the class type itself.
        /// </summary>
        double BelneVel.KernelSystem.Mada.IAxisPosition.A1 { get => this.Get(ERobAxisNames.A1); set => this.A1 = value; }
        double BelneVel.KernelSystem.Mada.IAxisPosition.A2 { get => this.Get(ERobAxisNames.A2); set => this.A2 = value; }
        double BelneVel.KernelSystem.Mada.IAxisPosition.A3 { get => this.Get(ERobAxisNames.A3); set => this.A3 = value; }
        double BelneVel.KernelSystem.Mada.IAxisPosition.A4 { get => this.Get(ERobAxisNames.A4); set => this.A4 = value; }
        double BelneVel.KernelSystem.Mada.IAxisPosition.A5 { get => this.Get(ERobAxisNames.A5); set => this.A5 = value; }
        double BelneVel.KernelSystem.Mada.IAxisPosition.A6 { get => this.Get(ERobAxisNames.A6); set => this.A6 = value; }
        double? BelneVel.KernelSystem.Mada.IAxisPosition.E1 { get => this.Get(EExtAxisNames.E1); set => this.E1 = value; }
        double? BelneVel.KernelSystem.Mada.IAxisPosition.E2 { get => this.Get(EExtAxisNames.E2); set => this.E2 = value; }
        double? BelneVel.KernelSystem.Mada.IAxisPosition.E3 { get => this.Get(EExtAxisNames.E3); set => this.E3 = value; }
        double? BelneVel.KernelSystem.Mada.IAxisPosition.E4 { get => this.Get(EExtAxisNames.E4); set => this.E4 = value; }
        double? BelneVel.KernelSystem.Mada.IAxisPosition.E5 { get => this.Get(EExtAxisNames.E5); set => this.E5 = value; }
        double? BelneVel.KernelSystem.Mada.IAxisPosition.E6 { get => this.Get(EExtAxisNames.E6); set => this.E6 = value; }

        internal unsafe void SetRobotAxis(int index, double value)
        {
            // The index is cast to the enum, whose integer value SwigUtils uses directly as the
            // double slot in the block.
            CAxisPosition_Set(this.axisPosition, (ERobAxisNames)index, value);
        }

        internal unsafe void SetExternalAxis(int index, double value)
        {
            // External slots start after the six robot axes, so index 0 here is the seventh double
            // in the block.
            CAxisPosition_Set(this.axisPosition, (EExtAxisNames)index, value);
        }

        private unsafe double Get(ERobAxisNames axis)
        {
            return CAxisPosition_Get(this.axisPosition, axis);
        }

        private unsafe double? Get(EExtAxisNames axis)
        {
            return CAxisPosition_Get(this.axisPosition, axis);
        }

        unsafe void ReleaseNative()
        {
            if (this.axisPosition != null)
            {
                // The block is freed with Marshal.FreeHGlobal, and clearing the pointer keeps a
                // second release from freeing it again.
                @delete(this.axisPosition, 104u);
                this.axisPosition = null;
            }
        }
    }
}
