namespace BelneVel.AtomsServices.Commands
{
    using System;
    using System.Globalization;

    using Syritia.ObjectStore;

    using BelneVel.Atoms.Actions;
    using BelneVel.Atoms.Device;
    using BelneVel.Atoms.Path;

    /// <summary>
    /// This class is used to create a new profile node.
    /// </summary>
    public class CreateProfileNodeCommand : CommandBase
    {
        /// <summary>
        /// The parameter profile.
        /// </summary>
        private IParameterProfile parameterProfile;

        /// <summary>
        /// The motion node.
        /// </summary>
        private IMotionNode motionNode;

        /// <summary>
        /// The expression.
        /// </summary>
        private string expression;

        /// <summary>
        /// The distance.
        /// </summary>
        private double distance;

        /// <summary>
        /// The profile node.
        /// </summary>
        private IProfileNode profileNode;

        /// <summary>
        /// Initializes a new instance of the <see cref="CreateProfileNodeCommand"/> class.
        /// </summary>
        /// <param name="objectStore">The object store of the new command.</param>
        public CreateProfileNodeCommand(IObjectStore objectStore)
            : base(objectStore)
        {
        }

        /// <summary>
        /// Gets the command name. The command name may consist of ASCII characters, numbers and
        /// underscores and has to start with a letter or underscore.
        /// </summary>
        public override string CommandName
        {
            get
            {
                return "CreateProfileNodeCommand";
            }
        }

        /// <summary>
        /// Executes this command.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">The Expression property was invalid.</exception>
        /// <exception cref="InvalidOperationException">The Expression property was invalid.</exception>
        protected override void DoExecute()
        {
            // Profile, motion node and both their paths must exist before any object is created.
            this.CheckPreferences();

            var expressionToUse = this.GetExpression();
            // A null parameter value gives an empty expression, which is rejected here rather than
            // stored.
            if (string.IsNullOrEmpty(expressionToUse))
            {
                throw new InvalidOperationException("The Expression property was invalid.");
            }

            this.profileNode = this.ObjectStore.DomainObjectManager.CreateDomainObject(typeof(IProfileNode)) as IProfileNode;
            this.profileNode.Distance = this.distance;
            this.profileNode.Expression = expressionToUse;
            // The node is added to the motion node first; the profile then adds it too, and the
            // property keeps the instance returned by the profile's Add.
            this.motionNode.ProfileNodes.Add(this.profileNode);

            this.profileNode = this.parameterProfile.ProfileNodes.Add(this.profileNode);
        }

        /// <summary>
        /// Gets the expression.
        /// </summary>
        /// <returns>The expression.</returns>
        private string GetExpression()
        {
            // An explicit expression, even an empty one, wins over the parameter value and is then
            // rejected by DoExecute if empty.
            if (this.expression != null)
            {
                return this.expression;
            }

            var value = this.parameterProfile.Target.Parameter.Value;
            if (value == null)
            {
                return string.Empty;
            }

            // bool, int and double are formatted with the invariant culture, so 1.5 always becomes
            // "1.5" and never "1,5".
            if (this.parameterProfile.Target.Parameter.ValueType == typeof(bool))
            {
                return ((bool)value).ToString(CultureInfo.InvariantCulture);
            }

            if (this.parameterProfile.Target.Parameter.ValueType == typeof(int))
            {
                return ((int)value).ToString(CultureInfo.InvariantCulture);
            }

            if (this.parameterProfile.Target.Parameter.ValueType == typeof(double))
            {
                return ((double)value).ToString(CultureInfo.InvariantCulture);
            }

            // Other value types use their own ToString, which may depend on the current culture.
            return value.ToString();
        }

        /// <summary>
        /// Checks the preferences.
        /// </summary>
        /// <exception cref="InvalidOperationException">The parameter profile must not be null.</exception>
        /// <exception cref="InvalidOperationException">The path of the parameter profile must not be null.</exception>
        /// <exception cref="InvalidOperationException">The motion node must not be null.</exception>
        /// <exception cref="InvalidOperationException">The path of the motion node must not be null.</exception>
        /// <exception cref="System.InvalidOperationException">The parameter profile must not be null.</exception>
        /// <exception cref="System.InvalidOperationException">The path of the parameter profile must not be null.</exception>
        /// <exception cref="System.InvalidOperationException">The motion node must not be null.</exception>
        /// <exception cref="System.InvalidOperationException">The path of the motion node must not be null.</exception>
        private void CheckPreferences()
        {
            if (this.parameterProfile == null)
            {
                throw new InvalidOperationException("The parameter profile must not be null.");
            }

            if (this.parameterProfile.Path == null)
            {
                throw new InvalidOperationException("The path of the parameter profile must not be null.");
            }

            if (this.motionNode == null)
            {
                throw new InvalidOperationException("The motion node must not be null.");
            }

            if (this.motionNode.Path == null)
            {
                throw new InvalidOperationException("The path of the motion node must not be null.");
            }
        }

        /// <summary>
        /// Gets or sets the parameter profile.
        /// </summary>
        public IParameterProfile ParameterProfile
        {
            get
            {
                return this.parameterProfile;
            }

            set
            {
                this.parameterProfile = value;  
            }
        }

        /// <summary>
        /// Gets or sets the motion node.
        /// </summary>
        public IMotionNode MotionNode
        {
            get
            {
                return this.motionNode;
            }

            set
            {
                this.motionNode = value;
            }
        }

        /// <summary>
        /// Gets or sets the expression.
        /// </summary>
        public string Expression
        {
            get
            {
                return this.expression;
            }

            set
            {
                this.expression = value;
            }
        }

        /// <summary>
        /// Gets or sets the distance.
        /// </summary>
        public double Distance
        {
            get
            {
                return this.distance;
            }

            set
            {
                this.distance = value;
            }
        }

        /// <summary>
        /// Gets the profile node.
        /// </summary>
        public IProfileNode ProfileNode
        {
            get
            {
                return this.profileNode;
            }
        }
    }
}
