namespace BelneVel.Dtms.Profinet.Network.DceRpc.PnioResponse
{
    using System;

    using Base.Enums;
    using Base.UserInterface.TopologyEditor.Common.Interfaces;

    using Pnio;

    using UserInterface.TopologyEditor.Common.Interfaces;

    /// <summary>
    /// Equality and hashing use only Location, Message and Severity. Slot, SubSlot, Time and
    /// Parameter are ignored, so repeats of an alarm at different times compare equal.
    /// </summary>
    public class PnioAlarm : IEquatable<PnioAlarm>, IProfinetTopologyAlarm
    {
        public PnioAlarm(AlarmSeverity severity, string message, string location, ushort slot, ushort subSlot, object parameter)
        {
            Location = location;
            Slot = slot;
            SubSlot = subSlot;
            InitData(severity, message, parameter);
        }

        /// <summary>
        /// diagnosisData must be non-null.
        /// </summary>
        public PnioAlarm(AlarmSeverity alarmSeverity, string message, DiagnosisData diagnosisData, object parameter)
        {
            this.Location = diagnosisData.Location;
            this.Slot = diagnosisData.SlotNumber;
            this.SubSlot = diagnosisData.SubslotNumber;
            this.InitData(alarmSeverity, message, parameter);
        }

        public bool Equals(PnioAlarm other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other)) return true;
            // Keep this field set in step with GetHashCode, or equal alarms could hash
            // differently.
            return string.Equals(Location, other.Location) && string.Equals(Message, other.Message) && Severity == other.Severity;
        }

        /// <summary>
        ///     Connected module source of the alarm.
        /// </summary>
        public string Location { get; }

        /// <summary>
        ///     Message presented to the user.
        /// </summary>
        public string Message { get; private set; }

        /// <summary>
        ///     Parameter inserted into the alarm message.
        /// </summary>
        public object Parameter { get; private set; }

        public AlarmSeverity Severity { get; private set; }

        /// <summary>
        ///     Pnio slot for source of alarm.
        /// </summary>
        public ushort Slot { get; }

        /// <summary>
        ///     Pnio subslot for source of alarm.
        /// </summary>
        public ushort SubSlot { get; }

        /// <summary>
        ///     Time of alarm occurring.
        /// </summary>
        public DateTime Time { get; private set; }

        /// <summary>
        ///     Operator equality compare.
        /// </summary>
        /// <param name="left">Left compared instance.</param>
        /// <param name="right">Right compared instance.</param>
        /// <returns>True if equal.</returns>
        public static bool operator ==(PnioAlarm left, PnioAlarm right)
        {
            // object.Equals treats two nulls as equal and one null as unequal, then calls the
            // override.
            return Equals(left, right);
        }

        /// <summary>
        ///     Operator inequality compare.
        /// </summary>
        /// <param name="left">Left compared instance.</param>
        /// <param name="right">Right compared instance.</param>
        /// <returns>True if not equal.</returns>
        public static bool operator !=(PnioAlarm left, PnioAlarm right)
        {
            return !Equals(left, right);
        }

        /// <summary>
        ///     Standard Equals.
        /// </summary>
        /// <param name="obj">Compared object.</param>
        /// <returns>True if equal.</returns>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Exact type match, so a subclass instance never equals a base instance.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((PnioAlarm)obj);
        }

        /// <summary>
        ///     GetHashCode Method.
        /// </summary>
        public override int GetHashCode()
        {
            // The 397 multiplier mixes the fields, and unchecked lets the product wrap on overflow
            // instead of throwing.
            unchecked
            {
                int hashCode = Location != null ? Location.GetHashCode() : 0;
                hashCode = (hashCode * 397) ^ (Message != null ? Message.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (int)Severity;
                return hashCode;
            }
        }

        /// <summary>
        ///     Method converts PnioAlarm to human readable string.
        /// </summary>
        /// <returns>Human readable string.</returns>
        public override string ToString()
        {
            // Message is a composite format string where {0} is Time, {1} is Location and {2} is
            // Parameter. For example, "{1}: error {2}" with "Slot 3" and 17 gives "Slot 3: error
            // 17". Stray braces or an index above 2 throw FormatException.
            return string.Format(Message, Time, Location, Parameter);
        }

        private void InitData(AlarmSeverity alarmSeverity, string message, object parameter)
        {
            this.Message = message;
            // Local time when this object was created, not when the device raised the alarm.
            this.Time = DateTime.Now;
            this.Parameter = parameter;
            this.Severity = alarmSeverity;
        }
    }
}
