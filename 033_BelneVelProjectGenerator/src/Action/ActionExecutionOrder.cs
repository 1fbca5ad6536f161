namespace BelneVel.ProjectGenerator.Action
{
    /// <summary>
    /// Defines the execution order of the GeneratorActionElements.
    /// </summary>
    public enum ActionExecutionOrder
    {
        /// <summary>
        /// Execution order for creating device controller.
        /// </summary>
        DeviceController = 10,

        /// <summary>
        /// Execution order for setting properties of a device controller.
        /// </summary>
        DeviceControllerProperties = 15,
        
        /// <summary>
        /// Execution order for creating kinematic machine.
        /// </summary>
        KinematicMachine = 20,

        /// <summary>
        /// Execution order to add controller component to project.
        /// </summary>
        AddControllerComponent = 30,

        /// <summary>
        /// Execution order to add Com-DTMs to project.
        /// </summary>
        AddComDTM = 115,

        /// <summary>
        /// Execution order to add Ethercat Com-DTMs to project.
        /// </summary>
        AddEthercatComDTM = 110,

        /// <summary>
        /// Execution order to add device dtms to project.
        /// </summary>
        AddEthercatDeviceDTM = 120,

        /// <summary>
        /// Execution order to set com dtm parameters.
        /// </summary>
        SetComDTMParameters = 125,

        /// <summary>
        /// Execution order to set ethercat dtm parameters.
        /// </summary>
        SetEthercatDTMParameters = 130,

        /// <summary>
        /// Execution order to set parameters of other elements, e.g. EthercatDevice.
        /// </summary>
        SetElementParameters = 200,

        /// <summary>
        /// Execution order to complete project, e.g. disconnect none needed dtms.
        /// </summary>
        CompleteProject = 250,

        /// <summary>
        /// Execution order to add krc files to project.
        /// </summary>
        AddKrcSetupFiles = 310,

        /// <summary>
        /// Execution order to add mada files to project.
        /// </summary>
        AddMadaFiles = 320,

        /// <summary>
        /// Execution order to add waggon driver files to project.
        /// </summary>
        AddWaggonFiles = 330,

        /// <summary>
        /// Execution order to add option to project.
        /// </summary>
        AddOption = 400,

        /// <summary>
        /// Execution order to set safety parameters.
        /// </summary>
        SetSafetyParameters = 900
    }
}
