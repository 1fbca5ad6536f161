namespace BelneVel.Common.Technology.EasyTeachStatusKeyBar
{
    /// <summary>
    /// Raises key events for the modules.
    /// </summary>
    public interface IEasyTeach
    {

        /// <summary>
        /// Triggers an Arrow Key event for the EasyTeach module.
        /// </summary>
        void RaiseEasyTeachKeyEvent(int keyNr, bool isDown);

        /// <summary>
        /// Triggers an Key event for the Ready2Pilot module.
        /// </summary>
        /// <param name="isDown">The direction.
        /// TRUE if "down" direction.
        /// FALSE if "up" direction.
        /// </param>
        void RaiseReady2PilotKeyEvent(int keyNr, bool isDown);
    }
}
