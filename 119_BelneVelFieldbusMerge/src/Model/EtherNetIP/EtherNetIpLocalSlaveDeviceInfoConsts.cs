namespace BelneVel.FieldbusMerge.Model.EtherNetIP
{
    /// <summary>
    /// This class provides all constents for local slaves.
    /// </summary>
    public static class EtherNetIpLocalSlaveDeviceInfoConsts
    {
        /// <summary>
        /// The number of local slaves.
        /// </summary>
        public const uint NUMBER_OF_LOCAL_SLAVES = 5;

        /// <summary>
        /// The number of connections including the local slaves and the safety slaves.
        /// </summary>
        public const uint NUMBER_OF_LOCAL_SLAVE_CONNECTIONS = 6;

        /// <summary>
        /// Instance ID of the first local slave.
        /// </summary>
        public const uint INSTANCE_ID_LOCALSLAVE1 = 1;

        /// <summary>
        /// Instance ID of the second local slave.
        /// </summary>
        public const uint INSTANCE_ID_LOCALSLAVE2 = 2;

        /// <summary>
        /// Instance ID of the third local slave.
        /// </summary>
        public const uint INSTANCE_ID_LOCALSLAVE3 = 3;

        /// <summary>
        /// Instance ID of the fourth local slave.
        /// </summary>
        public const uint INSTANCE_ID_LOCALSLAVE4 = 4;

        /// <summary>
        /// Instance ID of the fifth local slave.
        /// </summary>
        public const uint INSTANCE_ID_LOCALSLAVE5 = 5;

        /// <summary>
        /// Instance ID of the own safety slave.
        /// </summary>
        public const uint INSTANCE_ID_LOCALSAFETYSLAVE = 6;


        /// <summary>
        /// The id of the parameter 'Device name'.
        /// </summary>
        public const uint PARAMETER_LOCALSLAVE_DEVICE_NAME = 0x100;

        /// <summary>
        /// The id of the parameter 'Device number'.
        /// </summary>
        public const uint PARAMETER_LOCALSLAVE_DEVICE_NUMBER = 0x200;

        /// <summary>
        /// The id of the parameter 'Device comment'.
        /// </summary>
        public const uint PARAMETER_LOCALSLAVE_DEVICE_COMMENT = 0x300;

        /// <summary>
        /// The id of the parameter 'Activate'.
        /// </summary>
        public const uint PARAMETER_LOCALSLAVE_DEVICE_ACTIVATION = 0x400;

        /// <summary>
        /// The id of the parameter 'Connection healt offset'.
        /// </summary>
        public const uint PARAMETER_LOCALSLAVE_CONNECTION_HEALT_OFFSET = 0x500;

        /// <summary>
        /// The id of the parameter 'Bus error bit enabled'.
        /// </summary>
        public const uint PARAMETER_LOCALSLAVE_BUS_ERROR_BIT_ENABLED = 0x10000000;

        /// <summary>
        /// The id of the parameter 'Bus error bit offset'.
        /// </summary>
        public const uint PARAMETER_LOCALSLAVE_BUS_ERROR_BIT_OFFSET = 0x20000000;

        /// <summary>
        /// The id of the parameter 'Input instance'.
        /// </summary>
        public const uint PARAMETER_LOCALSLAVE_INPUT_INSTANCE = 0x600;

        /// <summary>
        /// The id of the parameter 'Output instance'.
        /// </summary>
        public const uint PARAMETER_LOCALSLAVE_OUTPUT_INSTANCE = 0x700;

        /// <summary>
        /// The id of the parameter 'Configuratio instance'.
        /// </summary>
        public const uint PARAMETER_LOCALSLAVE_CONFIGURATION_INSTANCE = 0x800;

        /// <summary>
        /// The id of the parameter 'Input size'.
        /// </summary>
        public const uint PARAMETER_LOCALSLAVE_INPUT_SIZE = 0x900;

        /// <summary>
        /// The id of the parameter 'Output size'.
        /// </summary>
        public const uint PARAMETER_LOCALSLAVE_OUTPUT_SIZE = 0xA00;

        /// <summary>
        /// The id of the parameter 'Configuration size'.
        /// </summary>
        public const uint PARAMETER_LOCALSLAVE_CONFIGURATION_SIZE = 0xB00;

        /// <summary>
        /// The id of the parameter 'Connection to own safety slave input output size'.
        /// </summary>
        public const uint PARAMETER_LOCALSAFETYSLAVE_INPUT_OUTPUT_SIZE = 0x30000000;

        /// <summary>
        /// The id of the parameter 'Allow modification of safety instances'.
        /// </summary>
        public const uint PARAMETER_ALLOW_MODIFICATION_OF_SAFETY_INSTANCE = 0x30000001;

        /// <summary>
        /// The maximal string length for the name of local slave.
        /// </summary>
        public const uint MAX_STRINGLENGTH_LOCAL_SLAVE_NAME = 50;

        /// <summary>
        /// The maximal string length for the comment of local slave.
        /// </summary>
        public const uint MAX_STRINGLENGTH_LOCAL_SLAVE_COMMENT = 80;

        /// <summary>
        /// UINT32
        /// Static IP address configurable parameter
        /// </summary>
        public const uint PARAMETER__TCP_SETTINGS__CONFIGURATION_STATIC__SCANNER_IP_ADDRESS = 0x20;

        /// <summary>
        /// UINT32
        /// Static IP address configurable parameter
        /// </summary>
        public const uint PARAMETER__TCP_SETTINGS__CONFIGURATION_STATIC__GATEWAY_IP_ADDRESS = 0x30;

        /// <summary>
        /// UINT32
        /// Static IP address configurable parameter
        /// </summary>
        public const uint PARAMETER__TCP_SETTINGS__CONFIGURATION_STATIC__SUB_NETWORK_MASK = 0x40;

        /// <summary>
        /// UINT32
        /// Static IP address configurable value
        /// </summary>
        public const uint ATTRIBUTE__NIC_IP_ADDRESS = 0x50;

        /// <summary>
        /// UINT32
        /// Adapter bus timeout
        /// </summary>
        public const uint PARAMETER__TCP_SETTINGS__CONFIGURATION_STATIC_ADAPTER_BUS_TIMEOUT = 0x60;

        /// <summary>
        /// UINT32
        /// Scanner bus timeout
        /// </summary>
        public const uint PARAMETER__TCP_SETTINGS__CONFIGURATION_STATIC_SCANNER_BUS_TIMEOUT = 0x70;

        /// <summary>
        /// These limits and defaults are mutable static fields, not constants, so any code can
        /// change them at run time for all users.
        /// </summary>
        public static double MIN_OUTPUTS_SIZE = 1;
        /// <summary>
        /// Example: output sizes from 1 to 509 and input sizes from 1 to 505, while the
        /// configuration size may be 0.
        /// </summary>
        public static double MAX_OUTPUTS_SIZE = 509;
        public static double MIN_INPUTS_SIZE = 1;
        public static double MAX_INPUTS_SIZE = 505;
        public static double MIN_CONFIG_SIZE = 0;
        public static double MAX_CONFIG_SIZE = 200;
        /// <summary>
        /// A default of 256 lies inside both the input range and the output range.
        /// </summary>
        public static double PARAMETER_LOCALSLAVE_INPUTOUTPUT_SIZE_DEFAULT = 256;
        public static double PARAMETER_LOCALSLAVE_CONFIG_SIZE_DEFAULT = 0;
        public static double PARAMETER_LOCALSLAVE_BUS_ERROR_BIT_OFFSET_DEFAULT = 1;
    }
}
