namespace BelneVel.ToolBaseManagement.FileHandling.ConfigDat
{
    using IntermediateModel;
    using JetBrains.Annotations;

    using BelneVel.Atoms.Kinematic;
    using BelneVel.Atoms.PhysicalObject;

    /// <summary>
    /// This class has currently no dependencies to hardware. In the future, there will be an appropriate derived class that implements the hardware dependent behavior.
    /// </summary>
    public interface IConfigDat
    {
        /// <summary>
        /// Clears all Bases in this template dependent on the current robot's NUMBER_OF_BASES.
        /// </summary>
        void ClearBaseData();

        /// <summary>
        /// Clears the external offset data held in this template.
        /// </summary>
        void ClearExternalOffsetData();

        /// <summary>
        /// Clears the machine data held in this template.
        /// </summary>
        void ClearMachineData();

        /// <summary>
        /// Clears all Tools in this template dependent on the current robot's NUMBER_OF_TOOLS.
        /// </summary>
        void ClearToolData();

        /// <summary>
        /// Clears the load data determination entries held in this template.
        /// </summary>
        void ClearLoadDataDeterminationData();

        /// <summary>
        /// Gets the <see cref="Frame"/> of the Base with the specified number.
        /// </summary>
        /// <param name="baseNumber"> Number of the Base. </param>
        /// <returns> The <see cref="Frame"/> of the Base. </returns>
        Frame GetBaseData(int baseNumber);
        /// <summary>
        /// Gets the identifier of the Base with the specified number.
        /// </summary>
        string GetBaseIdentifier(int baseNumber);

        /// <summary>
        /// Gets the name of the Base with the specified number.
        /// </summary>
        /// <param name="baseNumber"> Number of the Base. </param>
        /// <returns> The name of the specified Base. </returns>
        [NotNull]
        string GetBaseName(int baseNumber);

        /// <summary>
        /// Gets the type of the Base with the specified number.
        /// </summary>
        /// <param name="baseNumber"> Number of the Base. </param>
        /// <returns> The type of the specified Base. </returns>
        [NotNull]
        string GetBaseType(int baseNumber);

        /// <summary>
        /// Gets the machine definition with the specified index.
        /// </summary>
        /// <returns> MACHINE_DEF[machineIndex] </returns>
        [CanBeNull]
        Machine GetMachineDef(int machineIndex);

        /// <summary>
        /// Gets the MACHINE_FRAME_DAT[baseNumber] number of the machine that this Base is attached to.
        /// </summary>
        int GetMachineFrameDat(int baseNumber);

        /// <summary>
        /// Gets the MACHINE_TOOL_DAT[toolNumber] number of the machine that this Tool is attached to.
        /// </summary>
        int GetMachineToolDat(int toolNumber);

        /// <summary>
        /// Gets the checksum that is calculated over the ToolBase data when writing generated LdcData.dat files.
        /// </summary>
        string GetToolBaseChecksum();

        /// <summary>
        /// Gets the <see cref="Frame"/> of the Tool with the specified number.
        /// </summary>
        /// <param name="toolNumber"> Number of the Tool. </param>
        /// <returns> The <see cref="Frame"/> of the Tool. </returns>
        Frame GetToolData(int toolNumber);

        /// <summary>
        /// Gets the identifier of the Tool with the specified number; the result may be null.
        /// </summary>
        [CanBeNull]
        string GetToolIdentifier(int toolNumber);

        /// <summary>
        /// Gets the load data of the Tool with the specified number.
        /// </summary>
        LoadData GetToolLoadData(int toolNumber);

        /// <summary>
        /// Gets the load data mode of the Tool with the specified number.
        /// </summary>
        LoadDataMode GetToolLoadMode(int toolNumber);

        /// <summary>
        /// Gets the load data result of the Tool with the specified number.
        /// </summary>
        LoadDataResult GetToolLoadResult(int toolNumber);

        /// <summary>
        /// Gets the load name of the Tool with the specified number.
        /// </summary>
        string GetToolLoadName(int toolNumber);

        /// <summary>
        /// Gets the name of the Tool with the specified number.
        /// </summary>
        /// <param name="toolNumber"> Number of the Tool. </param>
        /// <returns> The name of the specified Tool. </returns>
        [NotNull]
        string GetToolName(int toolNumber);

        /// <summary>
        /// Gets the type of the Tool with the specified number.
        /// </summary>
        /// <param name="toolNumber"> Number of the Tool. </param>
        /// <returns> The type of the specified Tool. </returns>
        [NotNull]
        string GetToolType(int toolNumber);

        /// <summary>
        /// Gets the bases list size
        /// </summary>
        /// <returns>The bases list size</returns>
        int GetBasesSize();

        /// <summary>
        /// Gets the tools list size
        /// </summary>
        /// <returns>The tools list size</returns>
        int GetToolsSize();

        /// <summary>
        /// Gets the max machines number
        /// </summary>
        /// <returns>The max machines number</returns>
        int GetMaxMachines();

        /// <summary>
        /// Sets the <see cref="Frame"/> of the Base with the specified number.
        /// </summary>
        /// <param name="baseNumber"> Number of the Base. </param>
        /// <param name="frame"> Frame of the Base. </param>
        void SetBaseData(int baseNumber, Frame frame);

        /// <summary>
        /// Sets the identifier of the Base with the specified number; null is allowed.
        /// </summary>
        void SetBaseIdentifier(int baseNumber, [CanBeNull] string identifier);

        /// <summary>
        /// Sets the name of the Base with the specified number.
        /// </summary>
        /// <param name="baseNumber"> Number of the Base. </param>
        /// <param name="name"> Name of the Base. </param>
        void SetBaseName(int baseNumber, [NotNull] string name);

        /// <summary>
        /// Sets the type of the Base with the specified number.
        /// </summary>
        /// <param name="baseNumber"> Number of the Base. </param>
        /// <param name="baseType"> Type of the Base. </param>
        void SetBaseType(int baseNumber, [NotNull] string baseType);

        /// <summary>
        /// Sets the machine definition with the specified index.
        /// </summary>
        void SetMachineDef(int machineIndex, [NotNull] Machine machine);

        /// <summary>
        /// Sets MACHINE_FRAME_DAT[baseNumber] to the number of the machine that this Base is attached to.
        /// </summary>
        /// <param name="baseNumber">The base's index.</param>
        /// <param name="machine">the machine model element.</param>
        void SetMachineFrameDat(int baseNumber, Machine machine);

        /// <summary>
        /// Sets MACHINE_TOOL_DAT[toolNumber] to the number of the machine that this Tool is attached to.
        /// </summary>
        void SetMachineToolDat(int toolNumber, [NotNull] Machine machine);

        /// <summary>
        /// Sets the <see cref="Frame"/> of the Tool with the specified number.
        /// </summary>
        /// <param name="toolNumber"> Number of the Tool. </param>
        /// <param name="loadData"> Frame of the Tool. </param>
        void SetToolData(int toolNumber, Frame loadData);

        /// <summary>
        /// Sets the identifier of the Tool with the specified number; null is allowed.
        /// </summary>
        void SetToolIdentifier(int toolNumber, [CanBeNull] string identifier);

        /// <summary>
        /// Sets the load data of the Tool with the specified number.
        /// </summary>
        void SetToolLoadData(int toolNumber, LoadData loadData);

        /// <summary>
        /// Sets the load data mode of the Tool with the specified number.
        /// </summary>
        void SetToolLoadMode(int toolNumber, LoadDataMode mode);

        /// <summary>
        /// Sets the load data result of the Tool with the specified number.
        /// </summary>
        void SetToolLoadResult(int toolNumber, LoadDataResult result);

        /// <summary>
        /// Sets the load name of the Tool with the specified number.
        /// </summary>
        void SetToolLoadName(int toolNumber, string name);

        /// <summary>
        /// Sets the name of the Tool with the specified number.
        /// </summary>
        /// <param name="toolNumber"> Number of the Tool. </param>
        /// <param name="name"> Name of the Tool. </param>
        void SetToolName(int toolNumber, string name);

        /// <summary>
        /// Sets the type of the Tool with the specified number.
        /// </summary>
        /// <param name="toolNumber"> Number of the Tool. </param>
        /// <param name="toolType"> Type of the Tool. </param>
        void SetToolType(int toolNumber, [NotNull] string toolType);

        /// <summary>
        /// Sets the sizes of the tool and base lists in one call, so GetToolsSize and GetBasesSize
        /// report these values afterwards.
        /// </summary>
        void SetToolsBasesSize(int toolsSize, int basesSize);

        /// <summary>
        /// Sets the number of load data determination entries.
        /// </summary>
        void SetLoadDataDeterminationSize(int size);

        /// <summary>
        /// Sets the joint device index of the Base with the specified index.
        /// </summary>
        void SetJointDeviceIndex(int baseIndex, int jointDeviceIndex);

        /// <summary>
        /// Sets the name, offset and axis of the joint device at the specified index.
        /// </summary>
        void SetJointDevice(int index, string name, double offset, int axis);

        /// <summary>
        /// Updates the size of the joint device index list.
        /// </summary>
        void UpdateJointDeviceIndexSize();

        /// <summary>
        /// Updates the size of the joint device list.
        /// </summary>
        void UpdateJointDeviceSize();

        /// <summary>
        /// Gets a value indicating whether the underlying source is valid.
        /// </summary>
        /// <value>
        /// <c>true</c> if the underlying source is valid; otherwise, <c>false</c>.
        /// </value>
        bool IsValid();

        /// <summary>
        /// Updates the structs with machine relation; this might happen during read access and therefor it causes a 'write back' to the robot.
        /// </summary>
        /// <param name="length">The length of the machine group.</param>
        void UpdateStructsWithMachineRelation(int length);
    }
}
