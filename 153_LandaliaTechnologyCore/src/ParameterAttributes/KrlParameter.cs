using System;
using BelneVel.Krl2.Annotations;

namespace Landalia.TechnologyCore.ParameterAttributes
{
    /// <summary>
    /// Binds a parameter to the logic that names, orders, exports and imports its KRL value;
    /// everything delegates to ParameterLogic.
    /// </summary>
    public class KrlParameter : ParameterAttribute, IKrlParameter
    {
        private IKrlParameterLogic parameterLogic;


        /// <summary>
        ///     Initializes a new instance of the <see cref="KrlParameter" /> class.
        /// </summary>
        /// <param name="parameterName">The name of the Krl parameter.</param>
        public KrlParameter([NotNull] string parameterName) : this(new DefaultLogic { ParameterName = parameterName })
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="KrlParameter" /> class.
        /// </summary>
        /// <param name="parameterLogic">The logic to use for this parameter.</param>
        public KrlParameter([NotNull] IKrlParameterLogic parameterLogic)
        {
            // A null logic is rejected here because every member below dereferences ParameterLogic
            // without a check.
            ParameterLogic = parameterLogic ?? throw new ArgumentNullException(nameof(parameterLogic));
        }

        /// <summary>
        ///     Gets the name of the Krl parameter.
        /// </summary>
        [NotNull]
        public string ParameterName => ParameterLogic.GetName();

        /// <summary>
        ///     Gets the value of the Krl parameter as a string.
        /// </summary>
        public string GetKrlParameterValue() => ParameterLogic.GetValue();

        /// <summary>
        ///     Gets the order of the KRL parameter.
        /// </summary>
        public int? Order => ParameterLogic.GetOrder();

        /// <summary>
        ///     Gets a value indicating whether the parameter is enabled.
        /// </summary>
        public bool IsEnabled => ParameterLogic.IsEnabled();

        /// <summary>
        ///     Gets or sets the logic to use.
        /// </summary>
        public IKrlParameterLogic ParameterLogic
        {
            get => parameterLogic;
            set
            {
                if (parameterLogic == value)
                {
                    return;
                }

                parameterLogic = value;
                // The logic gets a back-reference to this attribute so it can reach the attached
                // parameter's value.
                if (parameterLogic != null)
                {
                    // A logic that is replaced keeps its old Attribute reference; it is not
                    // cleared here.
                    parameterLogic.Attribute = this;
                }

                // Members that delegate to the logic, such as ParameterName and Order, change too
                // but are not announced.
                RaisePropertyChanged(nameof(ParameterLogic));
            }
        }

        public string ParameterValue => GetKrlParameterValue();

        /// <summary>
        ///     Imports the given KRL value
        /// </summary>
        public void ImportValue(string krlParameterValue)
        {
            ParameterLogic.ImportValue(krlParameterValue);
        }
    }
}
