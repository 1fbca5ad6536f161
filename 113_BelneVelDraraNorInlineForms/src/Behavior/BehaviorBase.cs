namespace BelneVel.DraraNor.InlineForms.Behavior
{
    using BelneVel.Common.Technology.TechHandler2;
    using BelneVel.DraraNor.InlineForms.Configuration;
    using BelneVel.DraraNor.InlineForms.Helper;
    using BelneVel.DraraNor.InlineForms.Interfaces;
    using BelneVel.DraraNor.InlineForms.Movement;
    using BelneVel.DraraNor.InlineForms.NameGenerators;

    /// <summary>
    /// Base class of all behavior classes.
    /// </summary>
    public abstract class BehaviorBase : IBehaviorBase
    {
        #region Fields

        /// <summary>
        /// The movement type of the movement.
        /// </summary>
        private readonly MovementTypes movementType;

        /// <summary>
        /// The open reason of the inlineform of the movement.
        /// </summary>
        private readonly InlineFormOpenReasons openReasons;

        /// <summary>
        /// The parameters of the inlineform of the movement.
        /// </summary>
        private readonly InlineFormParameters parameters;

        /// <summary>
        /// The variables in the program.
        /// </summary>
        private readonly VariableProvider variables;

        /// <summary>
        /// The current local index of the Helpoint and Targetpoint.
        /// </summary>
        private int currentIndex;

        /// <summary>
        /// The name of the helpPoint.
        /// </summary>
        private HelpPointName helpPointName;

        /// <summary>
        /// The name of the point.
        /// </summary>
        private PointName pointName;

        /// <summary>
        /// The number of the next free trigger number in the plc on the robot
        /// </summary>
        private int nextFreeSpsOnOpen;

        #endregion

        #region HelpPointParameterName

        /// <summary>
        /// Gets the behavior specific help point parameter string.
        /// </summary>
        public abstract string HelpPointParameterName
        {
            get;
        }

        #endregion

        #region PointParameterName

        /// <summary>
        /// Gets the behavior specific point parameter string.
        /// </summary>
        public abstract string PointParameterName
        {
            get;
        }

        #endregion

        #region TriggerParameterName

        /// <summary>
        /// Gets the behavior specific trigger parameter name.
        /// </summary>
        public abstract string TriggerParameterName
        {
            get;
        }

        #endregion

        #region GetPointAndTriggerParameter()

        /// <summary>
        /// This method returns a string with the point index and trigger number parameters which change their order
        /// depending on the behavior.
        /// </summary>
        /// <returns>The concatenated point index and trigger number</returns>
        public abstract string GetPointAndTriggerParameter();

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="BehaviorBase"/> class.
        /// </summary>
        /// <param name="movementBase">The movement object.</param>
        protected BehaviorBase(IMovementBase movementBase) : this(movementBase.OpenReason, movementBase.Parameters, movementBase.Variables, movementBase.MovementType)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BehaviorBase" /> class.
        /// </summary>
        /// <param name="inlineFormReason">The inline form reason.</param>
        /// <param name="inlineFormParameters">The inline form parameters.</param>
        /// <param name="variableProvider">The variable provider.</param>
        /// <param name="movementTypes">The movement types.</param>
        protected BehaviorBase(InlineFormOpenReasons inlineFormReason, InlineFormParameters inlineFormParameters, VariableProvider variableProvider, MovementTypes movementTypes)
        {
            // int.MinValue marks the trigger index as not yet resolved; GetTriggerIndex tests for
            // exactly this value, so any other initial value would skip the lookup and be returned
            // as a real trigger.
            this.currentIndex = int.MinValue;
            this.openReasons = inlineFormReason;
            this.parameters = inlineFormParameters;
            this.variables = variableProvider;
            this.movementType = movementTypes;
            // The next free trigger number is read once, when the form opens, so every later read
            // of the trigger properties uses this snapshot, not the live variable.
            this.nextFreeSpsOnOpen = this.variables.GetLocalIntVariable("VW_NFREE_SPS");
        }
        #endregion

        #region HelpPointIndex

        /// <summary>
        /// Gets the index of the helppoint.
        /// </summary>
        public virtual int HelpPointIndex => this.HelpPointName.Index;

        #endregion

        #region HelpPointName

        /// <summary>
        /// Gets the name of the HelpPoint.
        /// </summary>
        public HelpPointName HelpPointName
        {
            get
            {
                // The help point name is built once and cached; later reads return the same
                // instance, so PointName sees a stable help point name.
                if (this.helpPointName == null)
                {
                    this.helpPointName = new HelpPointName(this.openReasons, this.parameters, this.variables, Constants.HelpPointParameterName);
                }

                return this.helpPointName;
            }
        }

        #endregion

        #region NextFreeSpsOnOpen

        /// <summary>
        /// Gets the value of the current next free place in the robot plc on open of the form.
        /// </summary>
        public int NextFreeSpsOnOpen => this.nextFreeSpsOnOpen;

        #endregion

        #region NeedsHelpPoint

        /// <summary>
        /// Gets a value indicating whether this movement needs a help point. Overrides the
        /// value of the base class.
        /// </summary>
        public virtual bool NeedsHelpPoint =>
            this.movementType == MovementTypes.CIR
            || this.movementType == MovementTypes.KCIR
            || this.movementType == MovementTypes.SCIR;

        #endregion

        #region PointIndex

        /// <summary>
        /// Gets the index of the point.
        /// </summary>
        public virtual int PointIndex => this.PointName.Index;

        #endregion

        #region PointName

        /// <summary>
        /// Gets the name of the TargetPoint.
        /// </summary>
        public virtual PointName PointName
        {
            get
            {
                if (this.pointName == null)
                {
                    // The target point name takes the help point's name, so building it also
                    // forces HelpPointName to be created first.
                    this.pointName = new PointName(this.openReasons, this.parameters, this.variables, this.movementType, this.HelpPointName.GetName, Constants.TargetPointParameterName);
                }

                return this.pointName;
            }
        }

        #endregion

        #region SecondTriggerNumber

        /// <summary>
        /// Gets the behavior specific second index.
        /// </summary>
        public virtual int SecondTriggerNumber
        {
            get
            {
                // A stored trigger packs two numbers: the part above 100000 is the second trigger
                // number, the rest is the first. For 300012 this gives 3 here and 12 in
                // TriggerNumber.
                var index = this.GetTriggerIndex() / 100000;
                if (index != 0)
                {
                    return index;
                }

                // With no packed second number, the second trigger falls back to the next free
                // number from open.
                index = this.nextFreeSpsOnOpen;
                // If the first trigger already took the next free number, the second one moves up
                // by one so both never share a number; e.g. with 40 free and the index at 40, this
                // returns 41.
                if (this.currentIndex != index)
                {
                    return index;
                }

                return index + 1;
            }
        }

        #endregion

        #region TriggerNumber

        /// <summary>
        /// Gets the number of the plc trigger.
        /// </summary>
        public virtual int TriggerNumber => this.GetTriggerIndex() % 100000;

        #endregion

        #region TriggerParameter

        /// <summary>
        /// Gets the ilf string for the trigger.
        /// </summary>
        public virtual string TriggerParameter
        {
            get
            {
                // A positive second number is packed back as 100000 * second + first, so 3 and 12
                // are written as "21:300012" for a key of "21"; zero or less writes only the first
                // number.
                return string.Format("{0}:{1}", this.TriggerParameterName, this.SecondTriggerNumber > 0 ? (100000 * this.SecondTriggerNumber) + this.TriggerNumber : this.TriggerNumber);
            }
        }
        #endregion

        #region GetTriggerIndex()

        /// <summary>
        /// If needed creates the variable in the robot data and returns the trigger number.
        /// </summary>
        /// <returns>The trigger index</returns>
        private int GetTriggerIndex()
        {
            // The result is cached after the first call, so the open reason and parameters are
            // evaluated only once per behavior instance.
            if (this.currentIndex != int.MinValue) // Method was called before
            {
                return this.currentIndex;
            }

            // Only edit and touch-up reuse the trigger already stored in the line; any other open
            // reason takes a fresh number.
            if (this.openReasons.OpenAction == OpenActions.OA_EDIT
                || this.openReasons.OpenAction == OpenActions.OA_TOUCH_UP)
            {
                if (this.parameters.ContainsKey(this.TriggerParameterName))
                {
                    this.currentIndex = Functions.ConvertToInt(this.parameters[this.TriggerParameterName]);
                    // A negative stored value is treated as no trigger and falls through to the
                    // next free number, which also overwrites the cached index.
                    if (this.currentIndex >= 0)
                    {
                        return this.currentIndex;
                    }
                }
            }

            // New lines, and edited lines with no usable stored trigger, take the next free number
            // read when the form opened.
            this.currentIndex = this.nextFreeSpsOnOpen;
            return this.currentIndex;
        }
        #endregion
    }
  }
