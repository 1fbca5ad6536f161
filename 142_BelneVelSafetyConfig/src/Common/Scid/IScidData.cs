namespace BelneVel.SafetyConfig.Common.Scid
{
    using System;

    /// <summary>
    /// Date and time of the last activation code change.
    /// </summary>
    public interface IScidData
    {
        /// <summary>
        /// Date and time change separately; a listener that needs both must handle both events.
        /// </summary>
        event EventHandler<EventArgs<uint>> ActivationCodeChangedTimeChanged;

        event EventHandler<EventArgs<ushort>> ActivationCodeChangedDateChanged;

        ushort ActivationCodeChangedDate { get; }

        uint ActivationCodeChangedTime { get; }

        void SaveDataToObjectStore();
    }
}
