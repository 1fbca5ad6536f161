namespace BelneVel.SafetyConfig.Common.Descriptions.Model
{
    /// <summary>
    /// Parameter header of a device.
    /// </summary>
    public struct DeviceParamStruct
    {
        /// <summary>
        /// Public struct fields: a copy is independent, so an edit changes only that copy.
        /// </summary>
        public uint LocationID;
        public uint CRC;
        public string Type;
        public string Comment;
        public uint DataLength;
        public uint StartCRCOffset;
    }
}
