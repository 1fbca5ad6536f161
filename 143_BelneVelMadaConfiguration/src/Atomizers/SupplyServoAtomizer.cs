using BelneVel.Atoms.KinematicMachine;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Model;
using BelneVel.MadaConfiguration.Parsing;
using System;

namespace BelneVel.MadaConfiguration.Atomizers
{
    /// <summary>
    /// A supply servo atomizer is a class to atomize a supply servo file
    /// </summary>
    public class SupplyServoAtomizer : MadaAtomizer
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SupplyServoAtomizer"/> class.
        /// </summary>
        /// <param name="atomizerFactory">The atomizer factory.</param>
        /// <param name="madaFileLoader">The mada file loader.</param>
        /// <param name="parametersFactory">The parameters factory.</param>
        /// <param name="environmentContext">The environment context.</param>
        public SupplyServoAtomizer(IEnvironmentContext environmentContext, IMadaAtomizerFactory atomizerFactory, IMadaFileLoader madaFileLoader, IParametersFactory parametersFactory)
            : base(environmentContext, atomizerFactory, madaFileLoader, parametersFactory)
        {
        }

        #endregion

        /// <summary>
        /// Gets or sets the servo to be atomized with this atomizer.
        /// </summary>
        /// <value>
        /// The servo object to be atomized.
        /// </value>
        public IServo Servo { get; set; }

        /// <summary>
        /// Import servo information
        /// </summary>
        /// <param name="contextInfo">The context info</param>
        public override void ImportMada(ContextInfo contextInfo)
        {
            if (this.Servo == null)
            {
                throw new InvalidOperationException("The atomizer expects a servo but is null!");
            }

            // The file is read from the context before the parameters are checked, and it is not
            // tested for null here.
            SupplyServoFile supplyServo = contextInfo.Get<SupplyServoFile>("SupplyServo");

            IServoParameters servoParameters = this.ParametersFactory.GetParameters<IServoParameters>(this.Servo, MadaAtomizer.EnvironmentContext);

            if (servoParameters == null)
            {
                throw new ArgumentException("The atomizer expects parameters of type IServoParameters!");
            }

            // A new expression is added on every import, so importing twice leaves two
            // expressions.
            IServoExpression servoExpression = servoParameters.Expressions.AddNew();

            SetServoExpressionData(supplyServo, servoExpression);
        }

        /// <summary>
        /// Loads the values from the servo file.
        /// </summary>
        /// <param name="servo">The servo file which contains the values.</param>
        /// <param name="servoExpression">The servo expression in which te values are stored.</param>
        private static void SetServoExpressionData(SupplyServoFile servo, IServoExpression servoExpression)
        {
            servoExpression.Voltage.SetValue(MadaAtomizer.EnvironmentContext, servo.Voltage);
            servoExpression.SpecialCaseKey.SetValue(MadaAtomizer.EnvironmentContext, servo.SpecialCaseKey);
            servoExpression.OriginalFileName.SetValue(MadaAtomizer.EnvironmentContext, servo.FileName);
            // The original file name and XML are stored with the expression alongside its voltage
            // and special case key.
            servoExpression.OriginalData.SetValue(MadaAtomizer.EnvironmentContext, servo.Xml);
        }
    }
}
