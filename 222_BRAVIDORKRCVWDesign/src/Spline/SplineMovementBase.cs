namespace BRAVIDOR.KRC.VW.Design.Spline
{
    using System;
    using System.Collections.Specialized;
    using BRAVIDOR.KRC.VW.Design.Interfaces;

    /// <summary>
    ///     A base class for movements with or without spline.
    ///     Defines members that are available with all spline types.
    /// </summary>
    public abstract class SplineMovementBase : SplineBase
    {
        #region Constant Fields

        private const int MaxAcceleration = 100;
        private const int MaxVelocity = 2000;
        private const int MinAcceleration = 1;
        private const int MinVelocity = 1;

        #endregion Constant Fields

        #region Constructors

        /// <summary>
        ///     Initiates a new instance of type <see cref="SplineMovementBase" />.
        /// </summary>
        /// <param name="movementType">Movement type read from VW Source.</param>
        /// <param name="velocity">velocity read from VW Source.</param>
        /// <param name="acceleration">Acceleration read from VW Source.</param>
        /// <param name="oriType">Ori type read from VW Source.</param>
        /// <param name="oriVisible">Defines a value whether the source will generate the ori type.</param>
        /// <param name="constVelocity">The constant velocity value read from VW Source.</param>
        /// <param name="theSourceString">Source code from VW Source.</param>
        /// <param name="theLineNumber">Source code line number from VW Source.</param>
        /// <param name="parentPoint">The index to the target point for parent.</param>
        /// <param name="targetPoint">The index to the target point.</param>
        /// <param name="helpPoint">The index to the help point.</param>
        /// <param name="trigger">The index to the trigger.</param>
        /// <param name="secondTrigger">The second index to the trigger or -1 if there is no trigger.</param>
        protected SplineMovementBase(string movementType, int velocity, int acceleration,
            string oriType, bool oriVisible, string constVelocity,
            string theSourceString, int theLineNumber,
            int parentPoint, int targetPoint, int helpPoint,
            int trigger, int secondTrigger = -1)
            : base(
                movementType, theSourceString, theLineNumber, parentPoint, targetPoint, helpPoint, trigger,
                secondTrigger)
        {
            PlcTriggerTime = 0;
            Velocity = velocity;
            Acceleration = acceleration;
            OriType = oriType;
            OriVisible = oriVisible;
            ConstVelocity = constVelocity;

            // The movement type is accepted when it occurs anywhere in MovementTypePattern,
            // ignoring case, so any substring of the pattern passes. A null type throws from
            // IndexOf before any check runs.
            if (MovementTypePattern.IndexOf(movementType, StringComparison.InvariantCultureIgnoreCase) < 0)
            {
                // The message arguments use the MovementType property set by the base constructor,
                // not the raw parameter.
                var stringCollection = new StringCollection
                {
                    @"Movement type",
                    MovementType
                };
                throw new VWProgramException(VWProgramError.WrongMovementType, stringCollection);
            }

            // Both bounds are inclusive, so 1 and 2000 pass and 0 or 2001 throw. The collection
            // carries the name, the value and both limits for the error text.
            if (Velocity < MinVelocity || Velocity > MaxVelocity)
            {
                var stringCollection = new StringCollection
                {
                    @"Velocity",
                    Velocity.ToString(System.Globalization.CultureInfo.InvariantCulture),
                    MinVelocity.ToString(System.Globalization.CultureInfo.InvariantCulture),
                    MaxVelocity.ToString(System.Globalization.CultureInfo.InvariantCulture)
                };
                throw new VWProgramException(VWProgramError.XXOutOfRange, stringCollection);
            }

            // Acceleration is limited to 1 through 100 inclusive, with the same four-part argument
            // list as velocity.
            if (Acceleration < MinAcceleration || Acceleration > MaxAcceleration)
            {
                var stringCollection = new StringCollection
                {
                    @"Acceleration",
                    Acceleration.ToString(System.Globalization.CultureInfo.InvariantCulture),
                    MinAcceleration.ToString(System.Globalization.CultureInfo.InvariantCulture),
                    MaxAcceleration.ToString(System.Globalization.CultureInfo.InvariantCulture)
                };
                throw new VWProgramException(VWProgramError.XXOutOfRange, stringCollection);
            }

            // A null or empty ori type is allowed and skips this check. Otherwise it must occur,
            // ignoring case, within the fixed literal.
            if (!string.IsNullOrEmpty(OriType) && @"IgnoreStandard"
                .IndexOf(oriType, StringComparison.InvariantCultureIgnoreCase) < 0)
            {
                var stringCollection = new StringCollection
                {
                    @"Ori type",
                    OriType
                };
                throw new VWProgramException(VWProgramError.NotSpecified, stringCollection);
            }

            // A value found in the literal, ignoring case, ends construction normally. Every other
            // value falls through to the throw below.
            if (@"-EINAUS".IndexOf(ConstVelocity, StringComparison.InvariantCultureIgnoreCase) >= 0)
            {
                return;
            }

            {
                // The properties are already assigned when any check throws, but the instance is
                // never returned to the caller.
                var stringCollection = new StringCollection
                {
                    @"Const Volocity",
                    ConstVelocity
                };
                throw new VWProgramException(VWProgramError.NotSpecified, stringCollection);
            }
        }

        #endregion Constructors

        #region Public Properties

        /// <summary>
        ///     Gets acceleration.
        /// </summary>
        public int Acceleration { get; private set; }

        /// <summary>
        ///     Gets the constant velocity.
        /// </summary>
        public string ConstVelocity { get; private set; }

        /// <summary>
        ///     Gets ori type.
        /// </summary>
        public string OriType { get; private set; }

        /// <summary>
        ///     Gets or sets a value whether the source will generate the ori type.
        /// </summary>
        public bool OriVisible { get; set; }

        /// <summary>
        /// Velocity is validated in the constructor to lie in MinVelocity..MaxVelocity.
        /// </summary>
        public int Velocity { get; private set; }

        #endregion Public Properties

        #region Protected Properties

        /// <summary>
        ///     Gets a pattern defining the supported movement types.
        /// </summary>
        protected virtual string MovementTypePattern => @"SCIRSLINSPL";

        #endregion Protected Properties

        #region Public Properties

        /// <summary>
        ///     Gets the trigger time for the PLC target.
        /// </summary>
        public int PlcTriggerTime { get; private set; }

        #endregion Public Properties
    }
}
