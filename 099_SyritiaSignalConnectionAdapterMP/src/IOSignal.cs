using System;
using Syritia.SignalConnection;

namespace Syritia.SignalConnection.Adapter.MP
{
    /// <summary>
    /// A variable of the soft-PLC project as a signal: its name, the full name
    /// "&lt;variables logical name&gt;/&lt;name&gt;", its comment and IEC data type. Soft-PLC
    /// variables can be read and written, so the signal serves both directions.
    /// </summary>
    class IOSignal : IIOSignal
    {
        public IOSignal(string name, string fullName, string comment, IecType dataType, string signalProviderSystemName)
        {
            this.name = name;
            this.fullName = fullName;
            this.comment = comment;
            this.dataType = dataType;
            this.signalProviderSystemName = signalProviderSystemName;
        }

        public IOSignal(string name, string fullName, string comment, string dataTypeName, string signalProviderSystemName)
            : this(name, fullName, comment, ConvertToIecType(dataTypeName), signalProviderSystemName)
        {
        }

        /// <summary>
        /// The IEC type of a soft-PLC type name ("BOOL", "dint" ...); Unknown for structures,
        /// arrays and other user types.
        /// </summary>
        public static IecType ConvertToIecType(string dataTypeName)
        {
            if (string.IsNullOrEmpty(dataTypeName))
                return IecType.Unknown;
            IecType type;
            var upper = dataTypeName.Trim().ToUpperInvariant();
            if ((upper.Length > 0) && char.IsLetter(upper[0]) && Enum.TryParse(upper, false, out type))
                return type;
            return IecType.Unknown;
        }

        public string Name
        {
            get { return name; }
        }

        public string FullName
        {
            get { return fullName; }
        }

        public string Comment
        {
            get { return comment; }
        }

        /// <summary>
        /// The variable's comment, as the description of the signal.
        /// </summary>
        public string Description
        {
            get { return comment; }
        }

        public string SignalProviderSystemName
        {
            get { return signalProviderSystemName; }
        }

        public IecType DataType
        {
            get { return dataType; }
        }

        public IOType IOType
        {
            get { return IOType.InputOutput; }
        }

        public bool IsSafeSignal
        {
            get { return false; }
        }

        /// <summary>
        /// Bits of the data type; 0 for types without a fixed width.
        /// </summary>
        public int UsedBitWidth
        {
            get
            {
                switch (dataType)
                {
                    case IecType.Bool:
                        return 1;
                    case IecType.Byte:
                    case IecType.SInt:
                    case IecType.USInt:
                        return 8;
                    case IecType.Word:
                    case IecType.Int:
                    case IecType.UInt:
                        return 16;
                    case IecType.DWord:
                    case IecType.DInt:
                    case IecType.UDInt:
                    case IecType.Real:
                    case IecType.Time:
                        return 32;
                    case IecType.LWord:
                    case IecType.LInt:
                    case IecType.ULInt:
                    case IecType.LReal:
                        return 64;
                    default:
                        return 0;
                }
            }
        }

        public override string ToString()
        {
            return fullName;
        }

        readonly string name;
        readonly string fullName;
        readonly string comment;
        readonly IecType dataType;
        readonly string signalProviderSystemName;
    }
}
