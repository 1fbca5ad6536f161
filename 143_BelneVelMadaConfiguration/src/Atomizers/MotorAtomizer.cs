/*
 * Writes a motor's data into its IMotorParameters. ImportMada takes the motor/servo file pairs
 * from the context and checks that the motor and its parameters exist. It then grants tool access
 * rights on the motor, copies the encoder ratio from the first pair and fills one motor expression
 * per pair in list order. In the cabinet environment existing expressions are overwritten by
 * index; elsewhere a new expression is appended for each pair. GetMaxMotorSpeed turns each motor
 * file's speed/torque curve into the top speed stored on its expression.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using JetBrains.Annotations;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.Atoms;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Model;
using BelneVel.MadaConfiguration.Parameters;
using BelneVel.MadaConfiguration.Parsing;

namespace BelneVel.MadaConfiguration.Atomizers
{
    public class MotorAtomizer : MadaAtomizer
    {
        public MotorAtomizer(IEnvironmentContext environmentContext,
            IMadaAtomizerFactory atomizerFactory, IMadaFileLoader madaFileLoader,
            IParametersFactory parametersFactory)
            : base(environmentContext, atomizerFactory, madaFileLoader, parametersFactory)
        {
        }

        /// <summary>
        /// Set by the factory before each import; it must be set before ImportMada is called.
        /// </summary>
        public IMotor Motor { get; set; }

        public override void ImportMada(ContextInfo contextInfo)
        {
            if (Motor == null)
            {
                throw new InvalidOperationException("The atomizer expects a motor but is null!");
            }

            // The pairs are expected under the "MotorServoFiles" key, and their list order fixes
            // the order of the expressions.
            var motorServoTuplesList = contextInfo.Get<IList<MotorServoFilePair>>("MotorServoFiles");

            // A null result or one of another type ends the import here, before any rights or
            // values are set.
            if (!(ParametersFactory.GetParameters<IMotorParameters>(Motor, EnvironmentContext) is IMotorParameters
                motorParams))
            {
                throw new ArgumentException("The atomizer expects parameters of type IMotorParameters!");
            }

            // A missing vendor entry means not Landalia; a missing kinematic type counts as a
            // robot.
            IsLandalia = contextInfo.Contains("MachineVendor") &&
                     contextInfo.Get<string>("MachineVendor").Contains(LandaliaVendorString);
            IsRobot = !contextInfo.Contains("KinematicType") ||
                      contextInfo.Get<KinematicTypeEnum>("KinematicType") == KinematicTypeEnum.Robot;

            // Rights are set before any parameter value is written.
            SetAccessRightsForThisMotor();

            // Only the first pair's encoder ratio is used, so the list must hold at least one
            // pair; an empty list fails here before any expression is touched.
            motorParams.RatioMotorEncoderNumerator.SetValue(EnvironmentContext,
                motorServoTuplesList[0].Motor.EncoderData.RatioMotorEncoderNumerator);
            motorParams.RatioMotorEncoderDenominator.SetValue(EnvironmentContext,
                motorServoTuplesList[0].Motor.EncoderData.RatioMotorEncoderDenominator);

            for (var i = 0; i < motorServoTuplesList.Count; i++)
            {
                var pair = motorServoTuplesList[i];

                IMotorExpression motorExpression;
                if (EnvironmentContext.EnvironmentInfo == EnvironmentInfo.Cabinet)
                {
                    // Pair i overwrites expression i, so the cabinet must already hold at least as
                    // many expressions as there are pairs.
                    motorExpression = motorParams.Expressions[i];
                }
                else
                {
                    // Outside the cabinet each import appends, so a repeated import adds a second
                    // set of expressions.
                    motorExpression = motorParams.Expressions.AddNew();
                }

                SetMotorExpressionData(pair.Motor, motorExpression);
            }
        }

        /// <summary>
        /// Example: elements (0 Nm, 3000), (0 Nm, 3200) and (5 Nm, 2500) give 3000, the lowest
        /// speed at zero torque; without any zero-torque element the highest speed of all is
        /// returned.
        /// </summary>
        public static double GetMaxMotorSpeed(
            [NotNull] IList<MotorSpeedTorqueElement> elements)
        {
            if (elements == null)
            {
                throw new ArgumentNullException("elements");
            }

            if (!elements.Any())
            {
                throw new ArgumentException("Speed / torque elements missing", "elements");
            }

            // Torques within 0.000001 of zero count as zero, so small rounding leftovers in the
            // file still qualify.
            var freeFromTorqueElements =
                elements.Where(e => Math.Abs(e.Torque) < 0.000001d).ToList();
            if (!freeFromTorqueElements.Any())
            {
                return elements.Max(e => e.Speed);
            }

            return freeFromTorqueElements.Min(e => e.Speed);
        }

        private void SetAccessRightsForThisMotor()
        {
            using (Logger.CreateBracket("SetAccessRightsForMotor"))
            {
                // The motor must also be an IDomainObject, otherwise this cast throws.
                var motorDomainObject = (IDomainObject)Motor;

                AccessRightsManager.SetAccessRightsForTool(
                    motorDomainObject,
                    KnownTools.SmartHMI,
                    AccessRights.All,
                    AccessRights.None);
                AccessRightsManager.SetAccessRightsForTool(
                    motorDomainObject,
                    KnownTools.WorkVisual,
                    AccessRights.All,
                    AccessRights.None);
                AccessRightsManager.SetAccessRightsForTool(
                    motorDomainObject,
                    KnownTools.CatalogEditor,
                    AccessRights.All,
                    AccessRights.None);
            }
        }

        /// <summary>
        /// Copies the file's values in order and sets the display name from the expression's
        /// ToString after all of them are written. The maximum speed comes last, so a file without
        /// speed/torque elements throws only after the other values are set.
        /// </summary>
        private void SetMotorExpressionData(MotorFile motor, IMotorExpression motorExpression)
        {
            motorExpression.Current.SetValue(EnvironmentContext, motor.Current);
            motorExpression.Voltage.SetValue(EnvironmentContext, motor.Voltage);
            motorExpression.SpecialCaseKey.SetValue(EnvironmentContext, motor.SpecialCaseKey);
            motorExpression.OriginalFileName.SetValue(EnvironmentContext, motor.FileName);
            motorExpression.OriginalData.SetValue(EnvironmentContext, motor.Xml);
            motorExpression.Version.SetValue(EnvironmentContext, motor.MotorVersion);
            motorExpression.SetDisplayName(motorExpression.ToString());

            Logger.Debug("Getting max. motor rotation speed from file '{0}'", motor.FileName);
            motorExpression.MaxSpeed.SetValue(EnvironmentContext, GetMaxMotorSpeed(motor.SpeedTorqueData.SpeedTorque));
        }
    }
}
