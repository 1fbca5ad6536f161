namespace BRAVIDOR.KRC.VW.Design.Interfaces
{
    /// <summary>
    ///     Defines a fold extension containing a target and a help point index and the trigger indices.
    /// </summary>
    public interface IFoldExtension
    {
        #region Public Properties

        /// <summary>
        ///     Target position of the motion command
        /// </summary>
        E6Pos Destination { get; }

        /// <summary>
        ///     Index of help point belonging to the motion command
        /// </summary>
        int HelpPointNumber { get; }

        /// <summary>
        ///     Second Index of trigger Flags (and so on)
        ///     Last trigger must be -1
        /// </summary>
        int SecondTriggerNumber { get; }

        /// <summary>
        ///     Index of target point belonging to the motion command
        /// </summary>
        int TargetPointNumber { get; }

        /// <summary>
        ///     Index of trigger Flag (Sensor, Busoutput...)
        /// </summary>
        int TriggerNumber { get; }

        #endregion Public Properties
    }
}
