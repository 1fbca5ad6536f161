using Syritia.SignalConnection;

namespace BelneVel.SignalConnection.Common.HelperClasses
{
    /// <summary>
    /// The signal direction of a signal type.
    /// </summary>
    public static class SignalTypeExtensions
    {
        /// <summary>
        /// Input and output signals have their direction; the other kinds (digital, analog, raw) name none.
        /// </summary>
        public static IOType GetIoType(this SignalType signalType)
        {
            switch (signalType)
            {
                case SignalType.Input:
                    return IOType.Input;
                case SignalType.Output:
                    return IOType.Output;
                default:
                    return IOType.Unknown;
            }
        }
    }
}
