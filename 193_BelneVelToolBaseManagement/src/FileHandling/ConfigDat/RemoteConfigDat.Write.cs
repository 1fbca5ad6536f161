/*
 * Gives the write half of RemoteConfigDat. Every clear, set, size and update member throws
 * NotSupportedException, so a caller that uses this source as a write target fails on its first
 * write. Nothing on the controller changes.
 */
using System;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.ToolBaseManagement.FileHandling.IntermediateModel;

namespace BelneVel.ToolBaseManagement.FileHandling.ConfigDat
{
    /// <summary>
    /// The controller's variables are only read through this source (import back to the model); writing goes through
    /// a generated $config.dat (ConfigDatImplementation).
    /// </summary>
    public partial class RemoteConfigDat
    {
        /// <summary>
        /// A new exception with the same fixed message is built for each call, so every write
        /// member reports the same error.
        /// </summary>
        private static NotSupportedException ReadOnly() => new NotSupportedException("RemoteConfigDat is read-only.");

        /// <summary>
        /// The clear members throw before anything is removed, so the data read earlier stays as it
        /// was.
        /// </summary>
        public void ClearBaseData() => throw ReadOnly();
        public void ClearExternalOffsetData() => throw ReadOnly();
        public void ClearMachineData() => throw ReadOnly();
        public void ClearToolData() => throw ReadOnly();
        public void ClearLoadDataDeterminationData() => throw ReadOnly();
        /// <summary>
        /// The setters throw at once. Their arguments are neither checked nor used, so a null
        /// frame, machine or name gives the same NotSupportedException as a valid one.
        /// </summary>
        public void SetBaseData(int baseNumber, Frame frame) => throw ReadOnly();
        public void SetBaseIdentifier(int baseNumber, string identifier) => throw ReadOnly();
        public void SetBaseName(int baseNumber, string name) => throw ReadOnly();
        public void SetBaseType(int baseNumber, string baseType) => throw ReadOnly();
        public void SetMachineDef(int machineIndex, Machine machine) => throw ReadOnly();
        public void SetMachineFrameDat(int baseNumber, Machine machine) => throw ReadOnly();
        public void SetMachineToolDat(int toolNumber, Machine machine) => throw ReadOnly();
        public void SetToolData(int toolNumber, Frame loadData) => throw ReadOnly();
        public void SetToolIdentifier(int toolNumber, string identifier) => throw ReadOnly();
        public void SetToolLoadData(int toolNumber, LoadData loadData) => throw ReadOnly();
        public void SetToolLoadMode(int toolNumber, LoadDataMode mode) => throw ReadOnly();
        public void SetToolLoadResult(int toolNumber, LoadDataResult result) => throw ReadOnly();
        public void SetToolLoadName(int toolNumber, string name) => throw ReadOnly();
        public void SetToolName(int toolNumber, string name) => throw ReadOnly();
        public void SetToolType(int toolNumber, string toolType) => throw ReadOnly();
        /// <summary>
        /// Resizing the tool, base and load data tables is refused like any other write.
        /// </summary>
        public void SetToolsBasesSize(int toolsSize, int basesSize) => throw ReadOnly();
        public void SetLoadDataDeterminationSize(int size) => throw ReadOnly();
        public void SetJointDeviceIndex(int baseIndex, int jointDeviceIndex) => throw ReadOnly();
        public void SetJointDevice(int index, string name, double offset, int axis) => throw ReadOnly();
        /// <summary>
        /// The update members that resize the joint device and machine-related structures throw
        /// too, even though they take no values.
        /// </summary>
        public void UpdateJointDeviceIndexSize() => throw ReadOnly();
        public void UpdateJointDeviceSize() => throw ReadOnly();
        public void UpdateStructsWithMachineRelation(int length) => throw ReadOnly();
    }
}
