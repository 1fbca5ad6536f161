/*
 * Fills a motor's configuration parameters from one drive record of the machine-config model. The
 * drive and the files catalog are fixed at construction, but Motor must be assigned before
 * ImportMada runs. ImportMada then derives vendor and robot flags from the context info and grants
 * every access right for three tools. It copies the motor-encoder ratio and appends one new
 * expression. That expression holds the current, the source file name, the file's text read from
 * the catalog, a display name and the maximum speed.
 */
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.MadaConfiguration.Atomizers;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Model;
using BelneVel.MadaConfiguration.Parameters;
using Landalia.MachineConfig.Catalogs;
using Landalia.MachineConfig.Model;
using Protobuf = Google.Protobuf;
using System;
using System.Text;

namespace BelneVel.MadaConfiguration.MachinesCatalog.Convert.MachineToKinematicMachine.Atomizers
{
    internal class MotorProtomizer : MadaAtomizer
    {
        /// <summary>
        /// Drive record whose MotorServoData supplies every value written here; since it is fixed
        /// per instance, repeated ImportMada calls read the same drive.
        /// </summary>
        private readonly Drive protoDrive;
        private readonly IFilesCatalog filesCatalog;

        public MotorProtomizer(IEnvironmentContext environmentContext, IParametersFactory parametersFactory, Drive protoDrive, IFilesCatalog filesCatalog)
            : base(environmentContext, null, null, parametersFactory)
        {
            this.protoDrive = protoDrive;
            this.filesCatalog = filesCatalog;
        }

        /// <summary>
        /// The motor whose parameters and access rights are written; it must be assigned before
        /// ImportMada or that call throws.
        /// </summary>
        public IMotor Motor { get; set; }

        public override void ImportMada(ContextInfo contextInfo)
        {
            if (Motor == null)
            {
                throw new InvalidOperationException("The atomizer expects a motor but is null!");
            }

            var motorParameters = ParametersFactory.GetParameters<IMotorParameters>(Motor, EnvironmentContext);

            // The vendor test upper-cases the value and does a substring match, so any vendor
            // value containing the text counts whatever its casing; a missing key leaves the flag
            // false.
            IsLandalia = contextInfo.Contains("MachineVendor")
                     && contextInfo.Get<string>("MachineVendor").ToUpperInvariant().Contains("LANDALIA");

            // KinematicTypes.Robot has value 0 => it is not mandatory
            IsRobot = !contextInfo.Contains("KinematicType")
                      || contextInfo.Get<KinematicTypeEnum>("KinematicType") == KinematicTypeEnum.Robot;

            SetAccessRightsForThisMotor();

            MotorServoData motorServoData = protoDrive.MotorServoData;

            motorParameters.RatioMotorEncoderNumerator.SetValue(EnvironmentContext, motorServoData.RatioMotorEncoder.Numerator);
            motorParameters.RatioMotorEncoderDenominator.SetValue(EnvironmentContext, motorServoData.RatioMotorEncoder.Denominator);

            // Each call appends a new expression instead of replacing one, so calling ImportMada
            // twice on the same motor leaves two expressions.
            SetMotorExpressionData(motorServoData, motorParameters.Expressions.AddNew());
        }

        /// <summary>
        /// Decodes catalog file bytes as UTF-8 with byte-order-mark detection on, so a leading mark
        /// is consumed and selects the encoding it names rather than showing up in the returned
        /// text.
        /// </summary>
        private static string GetUtf8String(Protobuf.ByteString content)
        {
            using (var contentStream = content.OpenRead())
            using (var reader = new System.IO.StreamReader(contentStream, Encoding.UTF8, true))
            {
                return reader.ReadToEnd();
            }
        }

        private void SetAccessRightsForThisMotor()
        {
            AccessRightsManager.SetAccessRightsForTool(Motor, KnownTools.SmartHMI, AccessRights.AllRightsOn, AccessRights.AllRightsOff);
            AccessRightsManager.SetAccessRightsForTool(Motor, KnownTools.WorkVisual, AccessRights.AllRightsOn, AccessRights.AllRightsOff);
            AccessRightsManager.SetAccessRightsForTool(Motor, KnownTools.CatalogEditor, AccessRights.AllRightsOn, AccessRights.AllRightsOff);
        }

        private void SetMotorExpressionData(MotorServoData protoMotorServoData, IMotorExpression motorExpression)
        {
            motorExpression.Current.SetValue(EnvironmentContext, protoMotorServoData.Current);
            // A null file name is stored as an empty string.
            motorExpression.OriginalFileName.SetValue(EnvironmentContext, protoMotorServoData.MotorData.Name ?? "");
            // The file is looked up in the catalog by MotorData.Id, and its bytes are stored as
            // decoded text rather than raw content.
            motorExpression.OriginalData.SetValue(EnvironmentContext, GetUtf8String(filesCatalog.GetFile(protoMotorServoData.MotorData.Id).Content));
            // The display name is taken from the expression's ToString at this point, after
            // current, file name and data are set but before MaxSpeed.
            motorExpression.SetDisplayName(motorExpression.ToString());
            motorExpression.MaxSpeed.SetValue(EnvironmentContext, protoMotorServoData.MaxSpeed);
        }
    }
}
