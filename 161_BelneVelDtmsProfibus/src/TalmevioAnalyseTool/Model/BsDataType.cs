namespace BelneVel.Dtms.Profibus.TalmevioAnalyseTool.Model
{
    /// <summary>
    /// A data type of a PROFIBUS module's manufacturer-specific configuration data: its name and
    /// its size in bytes (0 when the size comes from the configuration's length byte).
    /// </summary>
    public class BsDataType
    {
        public BsDataType(string dataType, int numOfBytes)
        {
            DataType = dataType;
            NumOfBytes = numOfBytes;
        }

        /// <summary>The type's name, e.g. "unsigned" or "hexString".</summary>
        public string DataType { get; set; }

        /// <summary>The size in bytes; the parser adjusts it to the bytes that are left.</summary>
        public int NumOfBytes { get; set; }
    }
}
