namespace BelneVel.DraraNor.InlineForms.Helper
{
    /// <summary>
    /// ParameterIds.
    /// </summary>
    public class ParameterIds
    {
        /// Die ID für den Bewegungsart-Parameter (Translatorischer Teil)
        public const string MovementType = "Vwbasis.Move";

        /// Die ID für den Bahngeschwindigkeit-Parameter (Translatorischer Teil)
        public const string PathVelocity = "Vwbasis.VBPath";

        /// Die ID für den PTP-Geschwindigkeit-Parameter (Translatorischer Teil)
        public const string PtpVelocity = "Vwbasis.VBPath";

        /// Die ID für den Endgeschwindigkeit-Parameter (nur bei Spline)
        public const string EndVelocity = "Vwbasis.VE";

        /// Die ID für den Beschleunigung-Parameter (Rotatorischer Teil)
        public const string Acceleration = "Vwbasis.ACC";

        /// <summary>
        /// RobWzg.
        /// </summary>
        public const string RobWzg = "Vwbasis.RobWzg";

        /// <summary>
        /// Base
        /// </summary>
        public const string Base = "Vwbasis.Base";

        /// <summary>
        /// Trigger
        /// </summary>
        public const string Trigger = "Vwbasis.Trig";
    }
}
