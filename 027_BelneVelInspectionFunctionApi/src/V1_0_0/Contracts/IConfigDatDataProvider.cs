namespace BelneVel.InspectionFunctionApi.V1_0_0.Contracts
{
    using System.Collections.Generic;
    using Atoms.Kinematic;
    using Atoms.PhysicalObject;
    using JetBrains.Annotations;
    using BelneVel.InspectionFunctionApi.Contracts;
    using BelneVel.InspectionFunctionApi.Contracts.ReadOnlySyritiaComponents;

    /// <summary>
    /// Read access to tool, base, machine and additional-load data of the configuration data file.
    /// </summary>
    public interface IConfigDatDataProvider
    {
        /// Gets the IReadOnlyKrlDatModel of the ConfigDatModel.
        IReadOnlyKrlDatModel ConfigDatModel { get; }

        /// Gets frame data for the given base number that could be empty.
        Frame GetBaseData(int baseNumber);

        /// Gets the identifier for the given base number or an empty string.
        string GetBaseIdentifier(int baseNumber);

        /// Gets the name for the given base number.
        [NotNull]
        string GetBaseName(int baseNumber);

        /// Gets the maximum base number.
        int GetBasesSize();

        /// Gets the type of the base for the given base number.
        [NotNull]
        string GetBaseType(int baseNumber);

        /// Gets the MACHINE_FRAME_DAT number for the given base number. See $MACHINE_FRAME_DAT -1 means no mapping available for
        /// the base.
        int GetMachineFrameDat(int baseNumber);

        /// Gets the MACHINE_TOOL_DAT number for the given tool number. See $MACHINE_TOOL_DAT -1 means no mapping available for the
        /// tool.
        int GetMachineToolDat(int toolNumber);

        /// Gets the maximum machine size. See $MAX_MACHINES.
        int GetMaxMachines();

        /// Gets the sum of all calibrated tools and base checksums.
        string GetToolBaseChecksum();

        /// Gets frame data for the given tool number that could be empty.
        Frame GetToolData(int toolNumber);

        /// Gets the identifier for the given tool number or an empty string.
        [CanBeNull]
        string GetToolIdentifier(int toolNumber);

        /// Gets load for the given tool number that could be empty.
        LoadData GetToolLoadData(int toolNumber);

        /// Gets the name for the given tool number.
        [NotNull]
        string GetToolName(int toolNumber);

        /// Gets the maximum tool number.
        int GetToolsSize();

        /// <summary>
        /// Instance names for GetAdditionalLoadData.
        /// </summary>
        IEnumerable<string> GetAdditionalLoadDataInstances();

        /// <summary>
        /// Looks up the load for an instance name from GetAdditionalLoadDataInstances.
        /// </summary>
        AdditionalLoadData GetAdditionalLoadData(string instance);

        /// Gets the type of the tool for the given tool number.
        [NotNull]
        string GetToolType(int toolNumber);
    }
}
