/*
 * Writes a servo's data into its IServoParameters. ImportMada reads the motor/servo file pairs
 * from the context, sets the robot and vendor flags, grants tool access rights on the servo and
 * then fills one servo expression per pair from that pair's servo file. In the cabinet environment
 * the expressions already present are overwritten by index; elsewhere one is appended for each
 * pair. There is no encoder ratio step, so an empty pair list sets the rights but leaves the
 * expressions unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.ObjectStore.DomainObjects;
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
    public class ServoAtomizer : MadaAtomizer
    {
        public ServoAtomizer(IEnvironmentContext environmentContext,
            IMadaAtomizerFactory atomizerFactory, IMadaFileLoader madaFileLoader,
            IParametersFactory parametersFactory)
            : base(environmentContext, atomizerFactory, madaFileLoader, parametersFactory)
        {
        }

        /// <summary>
        /// Set by the factory before each import; the factory reuses this atomizer and only swaps
        /// this value.
        /// </summary>
        public IServo Servo { get; set; }

        public override void ImportMada(ContextInfo contextInfo)
        {
            if (Servo == null)
            {
                throw new InvalidOperationException("The atomizer expects a servo but is null!");
            }

            // Same list the motor import reads; each pair contributes its servo file here.
            var motorServoTuplesList = contextInfo.Get<IList<MotorServoFilePair>>("MotorServoFiles");

            // A null result or one of another type stops the import before any rights or values
            // are set.
            if (!(ParametersFactory.GetParameters<IServoParameters>(Servo, EnvironmentContext) is IServoParameters
                servoParams))
            {
                throw new ArgumentException("The atomizer expects parameters of type IServoParameters!");
            }

            // Same defaults as the motor import: no kinematic type means robot, and no vendor
            // means not Landalia.
            if (contextInfo.Contains("KinematicType"))
            {
                IsRobot = contextInfo.Get<KinematicTypeEnum>("KinematicType") == KinematicTypeEnum.Robot;
            }
            else
            {
                IsRobot = true;
            }

            if (contextInfo.Contains("MachineVendor"))
            {
                IsLandalia = contextInfo.Get<string>("MachineVendor").Contains(LandaliaVendorString);
            }
            else
            {
                IsLandalia = false;
            }

            // Rights are granted before the expressions are filled, so they are in place even for
            // an empty pair list.
            SetAccessRightsForThisServo();

            for (var i = 0; i < motorServoTuplesList.Count; i++)
            {
                var pair = motorServoTuplesList[i];

                IServoExpression servoExpression;
                if (EnvironmentContext.EnvironmentInfo == EnvironmentInfo.Cabinet)
                {
                    // Pair i overwrites expression i; the cabinet must already hold at least as
                    // many expressions as there are pairs.
                    servoExpression = servoParams.Expressions[i];
                }
                else
                {
                    // Outside the cabinet each import appends, so importing twice doubles the
                    // expressions.
                    servoExpression = servoParams.Expressions.AddNew();
                }

                SetServoExpressionData(pair.Servo, servoExpression);
            }
        }

        /// <summary>
        /// Copies the six values from the servo file in a fixed order; no speed is derived, unlike
        /// the motor import.
        /// </summary>
        private static void SetServoExpressionData(ServoFile servo, IServoExpression servoExpression)
        {
            servoExpression.Current.SetValue(EnvironmentContext, servo.Current);
            servoExpression.Voltage.SetValue(EnvironmentContext, servo.Voltage);
            servoExpression.SpecialCaseKey.SetValue(EnvironmentContext, servo.SpecialCaseKey);
            servoExpression.OriginalFileName.SetValue(EnvironmentContext, servo.FileName);
            servoExpression.OriginalData.SetValue(EnvironmentContext, servo.Xml);
            servoExpression.Version.SetValue(EnvironmentContext, servo.ServoVersion);

            // The display name is taken from the expression's ToString only after all values are
            // written.
            servoExpression.SetDisplayName(servoExpression.ToString());
        }

        /// <summary>
        ///     Sets the necessary access rights
        /// </summary>
        private void SetAccessRightsForThisServo()
        {
            using (Logger.CreateBracket("SetAccessRightsForMotor"))
            {
                // The servo must also be an IDomainObject, otherwise this cast throws before any
                // rights are set.
                var servoDomainObject = (IDomainObject)Servo;

                AccessRightsManager.SetAccessRightsForTool(
                    servoDomainObject,
                    KnownTools.SmartHMI,
                    AccessRights.All,
                    AccessRights.None);
                AccessRightsManager.SetAccessRightsForTool(
                    servoDomainObject,
                    KnownTools.WorkVisual,
                    AccessRights.All,
                    AccessRights.None);
                AccessRightsManager.SetAccessRightsForTool(
                    servoDomainObject,
                    KnownTools.CatalogEditor,
                    AccessRights.All,
                    AccessRights.None);
            }
        }
    }
}
