/*
 * Holds the limits of a drive box: the maximum counts of ballast resistors and of each pack kind,
 * plus the names of the default and the minimum required ballast resistor. All values are set once
 * in the constructor and are only read afterwards.
 */
namespace BelneVel.MadaConfiguration.Connections.AutoConfiguration
{
    internal class DriveBoxInfo
    {
        private readonly int ballastResistorMaxCount;
        private readonly string defaultBallastResistor;
        private readonly string minRequiredBallastResistor;
        private readonly int powerPackMaxCount;
        private readonly int servoPackMaxCount;
        private readonly int smallPowerPack400MaxCount;
        private readonly int smallPowerPackMaxCount;
        private readonly int smallServoPackMaxCount;

        /// <summary>
        /// Parameter order differs from field order: minRequiredBallastResistor comes last, after
        /// smallServoPackMaxCount, so positional callers must follow this signature and not the
        /// property list.
        /// </summary>
        public DriveBoxInfo(int ballastResistorMaxCount, string defaultBallastResistor, int powerPackMaxCount, int servoPackMaxCount, int smallPowerPackMaxCount,
            int smallPowerPack400MaxCount, int smallServoPackMaxCount, string minRequiredBallastResistor)
        {
            this.minRequiredBallastResistor = minRequiredBallastResistor;
            this.ballastResistorMaxCount = ballastResistorMaxCount;
            this.defaultBallastResistor = defaultBallastResistor;
            this.powerPackMaxCount = powerPackMaxCount;
            this.servoPackMaxCount = servoPackMaxCount;
            this.smallPowerPackMaxCount = smallPowerPackMaxCount;
            this.smallPowerPack400MaxCount = smallPowerPack400MaxCount;
            this.smallServoPackMaxCount = smallServoPackMaxCount;
        }

        /// <summary>
        /// Each getter returns its field as given; counts are not checked for sign and names are
        /// not checked for content.
        /// </summary>
        public int BallastResistorMaxCount => ballastResistorMaxCount;

        public string DefaultBallastResistor => defaultBallastResistor;

        public string MinRequiredBallastResistor => minRequiredBallastResistor;

        public int PowerPackMaxCount => powerPackMaxCount;

        public int ServoPackMaxCount => servoPackMaxCount;

        public int SmallPowerPack400MaxCount => smallPowerPack400MaxCount;

        public int SmallPowerPackMaxCount => smallPowerPackMaxCount;

        public int SmallServoPackMaxCount => smallServoPackMaxCount;

        #region Overrides

        /// <summary>
        /// Lists every limit as a name and value pair on one line; a null resistor name is printed
        /// as empty text.
        /// </summary>
        public override string ToString()
        {
            return $"BallastResistorMaxCount: {BallastResistorMaxCount}, DefaultBallastResistor: {DefaultBallastResistor}, MinRequiredBallastResistor: {MinRequiredBallastResistor}, PowerPackMaxCount: {PowerPackMaxCount}, ServoPackMaxCount: {ServoPackMaxCount}, SmallPowerPackMaxCount: {SmallPowerPackMaxCount}, SmallPowerPack400MaxCount: {SmallPowerPack400MaxCount}, SmallServoPackMaxCount: {SmallServoPackMaxCount}";
        }

        #endregion
    }
}
