/*
 * Presents each I/O channel of a device as a bindable row whose value stays in step with the DevIO
 * client in both directions. CreateSignals builds the rows from KDML profile channels or from the
 * DTM's own channels, keeping one direction and either digital or analog types; each non-BOOL row
 * gets one single-bit sub-signal per bit. When a bit changes, the parent packs its sub-signals
 * into DisplayValue (hex for digital, scaled decimal for analog). When DisplayValue is edited, the
 * text is parsed and written back bit by bit inside a client transaction. The isUpdateing flag
 * stops each direction from starting the other, and client events keep Value and IsEnabled current
 * until Dispose unsubscribes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Common.Xml;
using FDTDataTypesSchema = BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;
using FDTDevIOChannelParameterSchema = BelneVel.Dtms.Common.Xml.FDTDevIOChannelParameterSchema;
using BelneVel.Dtms.Common.Xml.Kdml;
using BelneVel.Dtms.DevIO;
using BelneVel.Dtms.DevIO.Resources;

namespace BelneVel.Dtms.DevIO.UserInterface.DevIOView
{
    public class Signal : AViewModelBase, IDataErrorInfo, IDisposable
    {
        #region Fields
        bool isEnabled;
        /// <summary>
        /// Set while one direction of the parent/sub-signal sync runs, so that the notifications it
        /// causes do not start the opposite direction.
        /// </summary>
        bool isUpdateing;
        /// <summary>
        /// Null for BOOL rows. For other rows, index 0 holds the least significant bit.
        /// </summary>
        List<Signal> subSignals;
        /// <summary>
        /// The number of raw counts that shows as 10.0; see ToDecimal and ToUlong.
        /// </summary>
        ulong calibrationFactor;
        bool value;
        string displayValue;
        string name;
        uint bitPosition;
        string address;
        uint bitLength;
        string length;
        FDTDevIOChannelParameterSchema.iecDataType dataType;
        FDTDataTypesSchema.signalType signalType;
        #endregion

        #region Constructors
        /// <summary>
        /// Subscribes to the value and connection events of the client found through the parent
        /// DTM, and takes its current connection state. Dispose removes these subscriptions.
        /// </summary>
        private Signal(IDtmBase dtm) : base(dtm)
        {
            DevIOClient.SignalsChanged += SignalsChanged;
            DevIOClient.ConnectionChanged += ConnectionChanged;
            IsEnabled = DevIOClient.IsConnected;
        }
        /// <summary>
        /// Same subscriptions as above, but on the client that is passed in.
        /// </summary>
        private Signal(IDtmBase dtm, DevIOClient devIoClient) : base(dtm, devIoClient)
        {
            DevIOClient.SignalsChanged += SignalsChanged;
            DevIOClient.ConnectionChanged += ConnectionChanged;
            IsEnabled = DevIOClient.IsConnected;
        }
        /// <summary>
        /// For a non-BOOL DTM channel, creates one sub-signal per bit, numbered from 1, and reads
        /// each bit's current value from the client. For example, BitPosition 16 with BitLength 8
        /// gives "Name#1" to "Name#8" at bits 16 to 23.
        /// </summary>
        private Signal(IDtmBase dtm, DevIOIOChannel ioChannel) : this(dtm)
        {
            if (ioChannel.DataType != FDTDevIOChannelParameterSchema.iecDataType.BOOL)
            {
                List<Signal> subSignals = new List<Signal>();
                for (uint i = 1; i <= ioChannel.BitLength; i++)
                {
                    uint bitPosition = ioChannel.BitPosition + i - 1;
                    // Each sub-signal subscribes to the client events on its own, so it follows
                    // its bit independently; its changes reach the parent through
                    // SubSignalPropertyChanged.
                    Signal subSignal = new Signal(dtm)
                    {
                        IsDigital = true,
                        IsSigned = false,
                        Name = string.Format(CultureInfo.InvariantCulture, "{0}#{1}", ioChannel.DisplayName, i),
                        BitPosition = bitPosition,
                        BitLength = 1,
                        DataType = FDTDevIOChannelParameterSchema.iecDataType.BOOL,
                        SignalType = ioChannel.SignalType,
                        Value = ioChannel.SignalType == FDTDataTypesSchema.signalType.input ? DevIOClient.GetInputValue(bitPosition) : DevIOClient.GetOutputValue(bitPosition)
                    };
                    subSignal.PropertyChanged += SubSignalPropertyChanged;
                    subSignals.Add(subSignal);
                }
                SubSignals = subSignals;
            }
        }
        /// <summary>
        /// KDML variant of the constructor above: bit positions start at BitOffset, and the channel
        /// direction is mapped to a signal type.
        /// </summary>
        private Signal(IDtmBase dtm, DevIOClient devIoClient, IOChannel ioChannel) : this(dtm, devIoClient)
        {
            if (ioChannel.DataType != IecDataType.BOOL)
            {
                List<Signal> subSignals = new List<Signal>();
                for (uint i = 1; i <= ioChannel.BitLength; i++)
                {
                    uint bitPosition = ioChannel.BitOffset + i - 1;
                    Signal subSignal = new Signal(dtm, devIoClient)
                    {
                        IsDigital = true,
                        IsSigned = false,
                        Value = ioChannel.Direction == Direction.Input ? DevIOClient.GetInputValue(bitPosition) : DevIOClient.GetOutputValue(bitPosition),
                        Name = string.Format(CultureInfo.InvariantCulture, "{0}#{1}", ioChannel.Name, i),
                        BitPosition = bitPosition,
                        BitLength = 1,
                        DataType = FDTDevIOChannelParameterSchema.iecDataType.BOOL,
                        SignalType = ioChannel.Direction.GetSignalType()
                    };
                    subSignal.PropertyChanged += SubSignalPropertyChanged;
                    subSignals.Add(subSignal);
                }
                SubSignals = subSignals;
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Hides the base IsEnabled. This one is a stored value refreshed by ConnectionChanged, so
        /// bindings receive change notifications; the base version reads the connection state live.
        /// </summary>
        public bool IsEnabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled != value)
                {
                    isEnabled = value;
                    OnPropertyChanged("IsEnabled");
                }
            }
        }
        void ConnectionChanged(object sender, EventArgs args)
        {
            // Passes the client's current connection state to SetIsEnabled through
            // Dispatcher.CurrentDispatcher.Invoke.
            System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(new Action<bool>(SetIsEnabled), DevIOClient.IsConnected);
        }
        void SetIsEnabled(bool value)
        {
            IsEnabled = value;
        }
        void SignalsChanged(object sender, SignalsChangedEventHandlerArgs args)
        {
            // Notifications for the other direction are ignored. Otherwise the row rereads its bit
            // at BitPosition from the input or output image and stores it through the dispatcher.
            if (args.SignalType != SignalType)
            {
                return;
            }
            bool value;
            if (SignalType == FDTDataTypesSchema.signalType.input)
            {
                value = DevIOClient.GetInputValue(BitPosition);
            }
            else
            {
                value = DevIOClient.GetOutputValue(BitPosition);
            }
            System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(new Action<bool>(SetValue), value);
        }
        void SetValue(bool value)
        {
            Value = value;
        }
        /// <summary>
        /// A sub-signal bit changed, so DisplayValue is recomputed. The test-and-set under the lock
        /// lets only one caller proceed. A notification that arrives while this row is writing its
        /// own sub-signals in UpdateSubSignals finds the flag set and is dropped.
        /// </summary>
        void SubSignalPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            lock (this)
            {
                if (isUpdateing) return;
                isUpdateing = true;
            }
            UpdateValue();
            isUpdateing = false;
        }
        /// <summary>
        /// Packs the sub-signal bits into an integer, with index 0 as the least significant bit.
        /// For bits [1,0,1] at indexes 0 to 2, the loop yields 1, then 2, then 5. When the call
        /// comes from SubSignalPropertyChanged, the DisplayValue assignment reaches
        /// UpdateSubSignals while the flag is held, so nothing is written back.
        /// </summary>
        void UpdateValue()
        {
            if (IsDigital)
            {
                ulong value = 0;
                for (int i = subSignals.Count - 1; i >= 0; i--)
                {
                    value <<= 1;
                    value |= (subSignals[i].Value) ? 1 : (ulong)0;
                }
                // Shows the value in hex with a 0x prefix, left-padded with zeros to a width
                // computed from bitLength.
                DisplayValue = string.Format("0x{0}", value.ToString("X").PadLeft((int)((bitLength + 3) & ~4) >> 2, '0'));
            }
            else
            {
                ulong value = 0;
                for (int i = subSignals.Count - 1; i >= 0; --i)
                {
                    value <<= 1;
                    value |= (subSignals[i].Value) ? 1 : (ulong)0;
                }
                // Analog rows are scaled by ToDecimal and shown with three decimals in the current
                // culture; the same culture is used when UpdateSubSignals parses the text back.
                DisplayValue = ToDecimal(value).ToString("F3");
            }
        }
        public List<Signal> SubSignals
        {
            get { return subSignals; }
            private set
            {
                // Compared by reference, so assigning the same list object again raises nothing.
                if (!object.ReferenceEquals(subSignals, value))
                {
                    subSignals = value;
                    OnPropertyChanged("SubSignals");
                }
            }
        }
        public ulong CalibrationFactor
        {
            get { return calibrationFactor; }
            private set
            {
                if (calibrationFactor != value)
                {
                    calibrationFactor = value;
                    OnPropertyChanged("CalibrationFactor");
                }
            }
        }
        /// <summary>
        /// Only input signals are written back to the client, through SetInputValue. Output values
        /// are stored locally and refreshed from the client by SignalsChanged. Assigning an equal
        /// value writes nothing and raises nothing.
        /// </summary>
        public bool Value
        {
            get { return value; }
            set
            {
                if (this.value != value)
                {
                    this.value = value;
                    if (signalType == FDTDataTypesSchema.signalType.input)
                    {
                        DevIOClient.SetInputValue(BitPosition, value);
                    }
                    OnPropertyChanged("Value");
                }
            }
        }
        public string DisplayValue
        {
            get { return displayValue; }
            set
            {
                if (displayValue != value)
                {
                    displayValue = value;
                    OnPropertyChanged("DisplayValue");
                    // Every change, whether from the UI or from UpdateValue, starts
                    // UpdateSubSignals. Its error text is dropped here and reported through the
                    // IDataErrorInfo indexer instead.
                    UpdateSubSignals();
                }
            }
        }
        /// <summary>
        /// Parses DisplayValue and writes the number into the sub-signals, with the least
        /// significant bit going to sub-signal 0, between BeginTransaction and CommitTransaction
        /// calls on the client. Returns null on success or when there are no sub-signals. Otherwise
        /// it returns a localized format or range error and writes nothing.
        /// </summary>
        string UpdateSubSignals()
        {
            string error = null;
            if (subSignals != null)
            {
                lock (this)
                {
                    if (isUpdateing)
                    {
                        // The early return leaves the flag set, because the sync that is already
                        // running owns it and clears it.
                        return error;
                    }
                    isUpdateing = true;
                }
                if (IsDigital)
                {
                    // Digital text must be "0x" followed by at least one digit. The prefix is
                    // stripped below because HexNumber parsing does not accept it.
                    if (displayValue.Length < 3 || !displayValue.StartsWith("0x"))
                    {
                        error = Dtm.GetLocalizedString("Error_InvalidFormat");
                    }
                    else
                    {
                        ulong value;
                        // A value wider than BitLength is then rejected: with BitLength 8, 0x1FF
                        // is 511, which is not below 1<<8 = 256. A 64-bit row skips that test
                        // because C# masks a ulong shift count of 64 to 0.
                        if (!ulong.TryParse(displayValue.Substring(2), NumberStyles.HexNumber, CultureInfo.CurrentUICulture, out value))
                        {
                            isUpdateing = false;
                            error = Dtm.GetLocalizedString("Error_InvalidFormat");
                        }
                        else if (BitLength < 64 && value >= (1UL << (int)BitLength))
                        {
                            isUpdateing = false;
                            error = Dtm.GetLocalizedString("Error_OutOfRange");
                        }
                        else
                        {
                            DevIOClient.BeginTransaction();
                            for (int i = 0; i < BitLength; i++)
                            {
                                // Bit i goes to sub-signal i, so 0x5 on a 3-bit row sets
                                // sub-signals 0, 1 and 2 to true, false, true. Each assignment
                                // raises PropertyChanged, which SubSignalPropertyChanged ignores
                                // while the flag is set.
                                SubSignals[i].Value = (value & 1) == 1;
                                value >>= 1;
                            }
                            DevIOClient.CommitTransaction();
                        }
                    }
                }
                else
                {
                    decimal value;
                    // Parses in the current culture. The accepted range is 0 to 10 for unsigned
                    // rows and -10 to 10 for signed rows, both ends included.
                    if (!decimal.TryParse(displayValue, out value))
                    {
                        isUpdateing = false;
                        error = Dtm.GetLocalizedString("Error_InvalidFormat");
                    }
                    else if (value > 10M)
                    {
                        error = Dtm.GetLocalizedString("Error_OutOfRange");
                    }
                    else if (!IsSigned && value < 0M)
                    {
                        error = Dtm.GetLocalizedString("Error_OutOfRange");
                    }
                    else if (IsSigned && value < -10M)
                    {
                        error = Dtm.GetLocalizedString("Error_OutOfRange");
                    }
                    else
                    {
                        // ToUlong turns the displayed value back into raw counts, with two's
                        // complement for negatives. The bits are then written as in the hex
                        // branch.
                        ulong intValue = ToUlong(value);
                        DevIOClient.BeginTransaction();
                        for (int i = 0; i < BitLength; i++)
                        {
                            SubSignals[i].Value = (intValue & 1) == 1;
                            intValue >>= 1;
                        }
                        DevIOClient.CommitTransaction();
                    }
                }
            }
            // Clears the flag on every path that did not return early.
            isUpdateing = false;
            return error;
        }
        public string Name
        {
            get { return name; }
            private set
            {
                if (name != value)
                {
                    name = value;
                    OnPropertyChanged("Name");
                }
            }
        }
        public uint BitPosition
        {
            get { return bitPosition; }
            private set
            {
                if (bitPosition != value)
                {
                    bitPosition = value;
                    OnPropertyChanged("BitPosition");
                }
            }
        }
        public string Address
        {
            get
            {
                if (this.address == null)
                {
                    // Byte.bit form; for example, bit position 19 gives "2.3". It is computed on
                    // the first read and cached, so a later BitPosition change does not show here.
                    this.address = string.Format("{0}.{1}", bitPosition >> 3, bitPosition % 8);
                }
                return this.address;
            }
        }
        public uint BitLength
        {
            get { return bitLength; }
            private set
            {
                if (bitLength != value)
                {
                    bitLength = value;
                    OnPropertyChanged("BitLength");
                }
            }
        }
        public string Length
        {
            get
            {
                if (length == null)
                {
                    // Bytes.bits form, so 16 bits gives "2.0". It is cached on the first read,
                    // like Address.
                    length = string.Format("{0}.{1}", bitLength >> 3, bitLength % 8);
                }
                return length;
            }
        }
        public FDTDevIOChannelParameterSchema.iecDataType DataType
        {
            get { return dataType; }
            private set
            {
                if (dataType != value)
                {
                    dataType = value;
                    OnPropertyChanged("DataType");
                }
            }
        }
        public FDTDataTypesSchema.signalType SignalType
        {
            get { return signalType; }
            private set
            {
                if (signalType != value)
                {
                    signalType = value;
                    OnPropertyChanged("SignalType");
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Builds rows from the KDML profile channels that match the wanted direction and the
        /// digital or analog kind. BOOL rows read their bit now. Other rows start with Value false
        /// and get DisplayValue from their sub-signals through UpdateValue, which also passes that
        /// text through UpdateSubSignals back to the sub-signals.
        /// </summary>
        public static List<Signal> CreateSignals(IDeviceDtmBase dtm, DevIOClient devIoClient, KdmlProfile kdml, bool isInput, bool isDigital)
        {
            List<Signal> signals = new List<Signal>();
            foreach (IOChannel ioChannel in kdml.Device.IOChannels)
            {
                if ((ioChannel.Direction == Direction.Input) == isInput)
                {
                    bool isSignalDigital = IsDigitalSignal(ioChannel);
                    if (isDigital == isSignalDigital)
                    {
                        Signal signal = new Signal(dtm, devIoClient, ioChannel)
                        {
                            IsDigital = isSignalDigital,
                            IsSigned = IsSignedSignal(ioChannel),
                            Value = ioChannel.DataType == IecDataType.BOOL ? ioChannel.Direction == Direction.Input ? devIoClient.GetInputValue(ioChannel.BitOffset) : devIoClient.GetOutputValue(ioChannel.BitOffset) : false,
                            Name = ioChannel.Name,
                            BitPosition = ioChannel.BitOffset,
                            BitLength = ioChannel.BitLength,
                            DataType = ioChannel.DataType.GetIecDataType(),
                            SignalType = ioChannel.Direction.GetSignalType(),
                            CalibrationFactor = ioChannel.CalibrationFactor
                        };
                        if (signal.DataType != FDTDevIOChannelParameterSchema.iecDataType.BOOL)
                        {
                            signal.UpdateValue();
                        }
                        signals.Add(signal);
                    }
                }
            }
            // Sorts by Name using culture-sensitive string comparison.
            signals.Sort(delegate (Signal x, Signal y) { return x.Name.CompareTo(y.Name); });
            return signals;
        }
        /// <summary>
        /// Like the KDML overload, but reads the channels from the DTM's own IoChannels and finds
        /// the client through the first channel of the parent communication DTM. Any channel that
        /// is not a DevIOIOChannel makes the cast throw.
        /// </summary>
        public static List<Signal> CreateSignals(IDeviceDtmBase dtm, bool isInput, bool isDigital)
        {
            DevIOClient devIoClient = ((DevIOCommunicationChannel)((DevIOCommunicationDtm)dtm.ParentDtm).CommunicationChannels[0]).DevIOClient;
            List<Signal> signals = new List<Signal>();
            foreach (IIoChannelBase _ioChannel in dtm.IoChannels)
            {
                DevIOIOChannel ioChannel = (DevIOIOChannel)_ioChannel;
                if ((ioChannel.SignalType == FDTDataTypesSchema.signalType.input) == isInput)
                {
                    bool isSignalDigital = IsDigitalSignal(ioChannel);
                    if (isDigital == isSignalDigital)
                    {
                        Signal signal = new Signal(dtm, ioChannel)
                        {
                            IsDigital = isSignalDigital,
                            IsSigned = IsSignedSignal(ioChannel),
                            Name = ioChannel.DisplayName,
                            BitPosition = ioChannel.BitPosition,
                            BitLength = ioChannel.BitLength,
                            DataType = ioChannel.DataType,
                            SignalType = ioChannel.SignalType,
                            Value = ioChannel.DataType == FDTDevIOChannelParameterSchema.iecDataType.BOOL ? ioChannel.SignalType == FDTDataTypesSchema.signalType.input ? devIoClient.GetInputValue(ioChannel.BitPosition) : devIoClient.GetOutputValue(ioChannel.BitPosition) : false,
                            CalibrationFactor = ioChannel.CalibrationFactor
                        };
                        if (signal.DataType != FDTDevIOChannelParameterSchema.iecDataType.BOOL)
                        {
                            signal.UpdateValue();
                        }
                        signals.Add(signal);
                    }
                }
            }
            signals.Sort(delegate (Signal x, Signal y) { return x.Name.CompareTo(y.Name); });
            return signals;
        }

        public bool IsDigital { get; private set; }
        public bool IsSigned { get; private set; }

        #region Methods
        /// <summary>
        /// BOOL and the date and time types count as digital and are shown in hex; every other data
        /// type is analog and shown as a scaled decimal.
        /// </summary>
        static bool IsDigitalSignal(DevIOIOChannel ioChannel)
        {
            switch (ioChannel.DataType)
            {
                case FDTDevIOChannelParameterSchema.iecDataType.BOOL:
                case FDTDevIOChannelParameterSchema.iecDataType.DATEANDTIME:
                case FDTDevIOChannelParameterSchema.iecDataType.TIME:
                case FDTDevIOChannelParameterSchema.iecDataType.TIMEOFDAY:
                case FDTDevIOChannelParameterSchema.iecDataType.DATE:
                    return true;
            }
            return false;
        }
        static bool IsDigitalSignal(IOChannel ioChannel)
        {
            switch (ioChannel.DataType)
            {
                case IecDataType.BOOL:
                case IecDataType.DATEANDTIME:
                case IecDataType.TIME:
                case IecDataType.TIMEOFDAY:
                case IecDataType.DATE:
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Signed types turn on two's complement handling in ToDecimal and ToUlong, and allow input
        /// down to -10.
        /// </summary>
        static bool IsSignedSignal(DevIOIOChannel ioChannel)
        {
            switch (ioChannel.DataType)
            {
                case FDTDevIOChannelParameterSchema.iecDataType.SINT:
                case FDTDevIOChannelParameterSchema.iecDataType.INT:
                case FDTDevIOChannelParameterSchema.iecDataType.DINT: case FDTDevIOChannelParameterSchema.iecDataType.LINT:
                case FDTDevIOChannelParameterSchema.iecDataType.TIME:
                    return true;
            }
            return false;
        }
        static bool IsSignedSignal(IOChannel ioChannel)
        {
            switch (ioChannel.DataType)
            {
                case IecDataType.SINT:
                case IecDataType.INT:
                case IecDataType.DINT: case IecDataType.LINT:
                case IecDataType.TIME:
                    return true;
            }
            return false;
        }
        #endregion
        #endregion

        #region IDataErrorInfo Implementation
        /// <summary>
        /// When binding validation asks about DisplayValue, UpdateSubSignals runs again and its
        /// error text is returned, so the sub-signal write can repeat on each validation. Other
        /// columns report no error.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                string error = null;
                if (columnName == "DisplayValue")
                {
                    error = UpdateSubSignals();
                }
                return error;
            }
        }

        public string Error
        {
            // There is no object-level error; errors are reported only per property.
            get { return null; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Converts raw counts to the displayed value. Signed rows sign-extend from BitLength bits;
        /// the result is then divided by CalibrationFactor and multiplied by 10. Example: BitLength
        /// 16 and raw 0xFFFF give shift 48 and sign mask 0x8000; decrementing gives 0xFFFE, and
        /// inverting within 0xFFFF gives 1, so the result is -1. With CalibrationFactor 1000, raw
        /// 500 shows as 5.000. A CalibrationFactor of 0 makes the decimal division throw.
        /// </summary>
        decimal ToDecimal(ulong value)
        {
            decimal convertedValue;
            if (IsSigned)
            {
                int shift = 64 - (int)this.BitLength;
                ulong mask = (0x8000000000000000 >> shift);
                if ((value & mask) != 0)
                {
                    ulong invMask = (ulong.MaxValue >> shift);
                    --value;
                    convertedValue = -(decimal)(~value & invMask);
                }
                else
                {
                    convertedValue = value;
                }
            }
            else
            {
                // Value is stored as is
                convertedValue = value;
            }
            return (convertedValue / CalibrationFactor) * 10;
        }
        ulong ToUlong(decimal value)
        {
            // Inverse of ToDecimal: scales by CalibrationFactor / 10, truncates toward zero and
            // encodes negatives as BitLength-bit two's complement. Example: -1 with
            // CalibrationFactor 1000 and BitLength 16 gives 100 counts; ~100 within 0xFFFF is
            // 0xFF9B, and adding one gives 0xFF9C.
            value = value / 10 * CalibrationFactor;
            ulong result;
            if (value < 0)
            {
                result = ~(ulong)(-value) & (ulong.MaxValue >> (64 - (int)BitLength));
                ++result;
            }
            else
            {
                result = (ulong)value;
            }
            return result;
        }
        #endregion

        #region IDisposable Implementation

        /// <summary>
        /// Every row detaches from the client events. Non-BOOL rows also detach from and dispose
        /// their sub-signals.
        /// </summary>
        public void Dispose()
        {
            if (DataType == FDTDevIOChannelParameterSchema.iecDataType.BOOL)
            {
                DevIOClient.SignalsChanged -= SignalsChanged;
                DevIOClient.ConnectionChanged -= ConnectionChanged;
            }
            else
            {
                DevIOClient.SignalsChanged -= SignalsChanged;
                DevIOClient.ConnectionChanged -= ConnectionChanged;
                foreach (Signal signal in SubSignals)
                {
                    signal.PropertyChanged -= SubSignalPropertyChanged;
                    signal.Dispose();
                }
            }
        }
        #endregion
    }
}
