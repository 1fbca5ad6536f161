/*
 * Exposes a motor's configuration: two integer handles for the motor-to-encoder ratio and a list
 * of expression entries, all under the root "Mada" and created lazily on first access. The list
 * turns each child node it finds into a MotorExpression through CreateMotorExpression, which
 * obtains a properties accessor for that node and passes on the same access rights manager and
 * environment context.
 */
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.AtomsServices.PropertiesNodeHandling;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.MadaConfiguration.Exceptions;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms;

namespace BelneVel.MadaConfiguration.Parameters
{
    public class MotorParameters : NodeParameters, IMotorParameters
    {
        private IPropertiesNodeList<IMotorExpression> expressions;

        /// <summary>
        /// Numerator and denominator are stored as separate integer handles at
        /// "Mada/RatioMotorEncoderNumerator" and "Mada/RatioMotorEncoderDenominator"; this class
        /// does not combine them.
        /// </summary>
        private IProperty<int> ratioMotorEncoderDenominator;

        private IProperty<int> ratioMotorEncoderNumerator;

        /// <summary>
        /// Initializes a new instance of the <see cref="MotorParameters"/> class.
        /// </summary>
        /// <param name="propertiesAccessor">The properties accessor.</param>
        /// <param name="accessRightsManager">The access rights manager.</param>
        /// <param name="context">The environment context.</param>
        public MotorParameters(IPropertiesAccessor propertiesAccessor, IAccessRightsManager accessRightsManager, IEnvironmentContext context)
            : base(propertiesAccessor, accessRightsManager, context)
        {
        }

        public IProperty<int> RatioMotorEncoderNumerator
        {
            get
            {
                return this.ratioMotorEncoderNumerator
                    ?? (this.ratioMotorEncoderNumerator = this.GetPropertyDescription<int>(RootPath, "RatioMotorEncoderNumerator"));
            }
        }

        public IProperty<int> RatioMotorEncoderDenominator
        {
            get
            {
                return this.ratioMotorEncoderDenominator
                    ?? (this.ratioMotorEncoderDenominator = this.GetPropertyDescription<int>(RootPath, "RatioMotorEncoderDenominator"));
            }
        }

        /// <summary>
        /// Gets the MotorExpression List.
        /// </summary>
        /// <value>
        /// The Expresison list <see cref="IPropertiesNodeList{MotorExpression}"/>.
        /// </value>
        public IPropertiesNodeList<IMotorExpression> Expressions
        {
            // The list is built once with the container path "Mada\MotorExpressions", the item
            // name "MotorExpression", and CreateMotorExpression as the factory for each item.
            get { return this.expressions ?? (this.expressions = new PropertiesNodeList<IMotorExpression>(this.PropertiesAccessor, CreateMotorExpression, RootPath + @"\MotorExpressions", "MotorExpression")); }
        }

        /// <summary>
        /// Wraps one child node of the list: the expression gets an accessor obtained for that
        /// node, plus this object's access rights manager and context.
        /// </summary>
        private IMotorExpression CreateMotorExpression(IPropertiesNode node)
        {
            return new MotorExpression(this.PropertiesAccessor.GetNodeAccessor(node), this.accessRightsManager, this.Context);
        }

    }
}
