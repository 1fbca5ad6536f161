/*
 * Extends the dat-file lookups with typed readers for machine data such as workspaces, axis
 * couplings, home positions, software bounds, gear ratios and transformation frames. Each reader
 * is keyed by axis number, by machine number, or by nothing. The nullable motion limits take a
 * delegate that supplies the default value, and the reference-returning members may return null or
 * an empty result, as the implementation decides.
 */
using Landalia.MachineConfig.Model;
using System.Collections.Generic;

namespace Landalia.MachineConfig.Files
{
    public interface IMachineDat : IDatFile
    {
        IEnumerable<AxesWorkspace> GetAxesWorkspaces();

        IEnumerable<AxisCoupling> GetAxisCouplings(int axisNumber);
        /// <summary>
        /// Takes a machine number, not an axis number, like the other machine-keyed readers in this
        /// interface.
        /// </summary>
        IEnumerable<string> GetAxisIdentifiers(int machineNumber);

        int[] GetAxisSequence();

        DeltaWorkspace GetDeltaWorkspace();

        string GetExternalMachineType(int machineNumber);

        IEnumerable<AxisHomePosition> GetHomePositions(int axisNumber);

        int? GetMasteringSequence(int axisNumber);

        double? GetMaximumJerk(int axisNumber, System.Func<double?> defaultValue);

        double? GetAccelerationCommand(int axisNumber, System.Func<double?> defaultValue);

        double? GetVelocityCommand(int axisNumber, System.Func<double?> defaultValue);

        double? GetMaximumJerkOrientationAcceleration(System.Func<double?> defaultValue);

        double? GetMaximumJerkPathAcceleration(System.Func<double?> defaultValue);

        double? GetVelocityCommandPathAcceleration(System.Func<double?> defaultValue);

        double? GetVelocityCommandOrientationAcceleration(System.Func<double?> defaultValue);

        double? GetAccelerationCommandPathAcceleration(System.Func<double?> defaultValue);

        double? GetAccelerationCommandOrientationAcceleration(System.Func<double?> defaultValue);

        Fraction GetMotorAxisGearRatio(int axisNumber);

        int[] GetSingulPos();

        AxisRange GetSoftwareBounds(int axisNumber);

        bool? GetTransformationDisabled(int machineNumber);

        IEnumerable<Frame> GetTransformationFrames(int machineNumber);

        IEnumerable<AxisWorkspaceRange> GetWorkspaceRanges(int axisNumber);
        IEnumerable<int> GetExternalTransformationAxisSequence(int machineNumber);
    }
}
