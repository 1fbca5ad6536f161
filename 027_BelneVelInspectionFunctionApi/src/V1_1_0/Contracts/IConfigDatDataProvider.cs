namespace BelneVel.InspectionFunctionApi.V1_1_0.Contracts
{
    using System.Collections.Generic;
    using Atoms.Kinematic;
    using Atoms.PhysicalObject;
    using JetBrains.Annotations;
    using BelneVel.InspectionFunctionApi.Contracts;
    using BelneVel.InspectionFunctionApi.Contracts.ReadOnlySyritiaComponents;

    /// <summary>
    /// Same members as version 1.0.0, redeclared so this version's contract stands on its own.
    /// </summary>
    public interface IConfigDatDataProvider
    {
        /// <summary>
        /// Gets the IReadOnlyKrlDatModel of the ConfigDatModel.
        /// </summary>
        IReadOnlyKrlDatModel ConfigDatModel { get; }

        /// <summary>
        /// Gets frame data for the given base number that could be empty.
        /// </summary>
        Frame GetBaseData(int baseNumber);

        /// <summary>
        /// Gets the identifier for the given base number or an empty string.
        /// </summary>
        string GetBaseIdentifier(int baseNumber);

        /// <summary>
        /// Gets the name for the given base number.
        /// </summary>
        [NotNull]
        string GetBaseName(int baseNumber);

        /// <summary>
        /// Gets the maximum base number.
        /// </summary>
        int GetBasesSize();

        /// <summary>
        /// Gets the type of the base for the given base number.
        /// </summary>
        [NotNull]
        string GetBaseType(int baseNumber);

        /// <summary>
        /// Gets the MACHINE_FRAME_DAT number for the given base number. See $MACHINE_FRAME_DAT -1 means no mapping available for the base.
        /// </summary>
        int GetMachineFrameDat(int baseNumber);

        /// <summary>
        /// Gets the MACHINE_TOOL_DAT number for the given tool number. See $MACHINE_TOOL_DAT -1 means no mapping available for the tool.
        /// </summary>
        int GetMachineToolDat(int toolNumber);

        /// <summary>
        /// Gets the maximum machine size. See $MAX_MACHINES.
        /// </summary>
        int GetMaxMachines();

        /// <summary>
        /// Gets the sum of all calibrated tools and base checksums.
        /// </summary>
        string GetToolBaseChecksum();

        /// <summary>
        /// Gets frame data for the given tool number that could be empty.
        /// </summary>
        Frame GetToolData(int toolNumber);

        /// <summary>
        /// Gets the identifier for the given tool number or an empty string.
        /// </summary>
        [CanBeNull]
        string GetToolIdentifier(int toolNumber);

        /// <summary>
        /// Gets load for the given tool number that could be empty.
        /// </summary>
        LoadData GetToolLoadData(int toolNumber);

        /// <summary>
        /// Gets the name for the given tool number.
        /// </summary>
        [NotNull]
        string GetToolName(int toolNumber);

        /// <summary>
        /// Gets the maximum tool number.
        /// </summary>
        int GetToolsSize();

        /// <summary>
        /// Instance names accepted by GetAdditionalLoadData.
        /// </summary>
        IEnumerable<string> GetAdditionalLoadDataInstances();

        /// <summary>
        /// Returns the load for an instance name, and its IsEmpty tells whether any load is set.
        /// </summary>
        AdditionalLoadData GetAdditionalLoadData(string instance);

        /// <summary>
        /// Gets the type of the tool for the given tool number.
        /// </summary>
        [NotNull]
        string GetToolType(int toolNumber);
    }
}
