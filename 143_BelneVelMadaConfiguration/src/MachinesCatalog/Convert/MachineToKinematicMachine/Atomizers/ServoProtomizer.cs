/*
 * Fills a servo's configuration parameters from one drive record, along the same path as the motor
 * conversion. The drive and the files catalog are fixed at construction, and Servo must be set
 * before ImportMada. ImportMada sets vendor and robot flags from the context info and grants every
 * access right for three tools. It then appends one new expression holding the current, the servo
 * file name, the file's decoded text and a display name. No encoder ratio or maximum speed is
 * written here.
 */
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.MadaConfiguration.Atomizers;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.KrcTypes;
using BelneVel.MadaConfiguration.Model;
using BelneVel.MadaConfiguration.Parameters;
using Landalia.MachineConfig.Catalogs;
using Landalia.MachineConfig.Model;
using Protobuf = Google.Protobuf;
using System;
using System.Text;

namespace BelneVel.MadaConfiguration.MachinesCatalog.Convert.MachineToKinematicMachine.Atomizers
{
    internal class ServoProtomizer : MadaAtomizer
    {
        private readonly Drive protoDrive;
        private readonly IFilesCatalog filesCatalog;

        public ServoProtomizer(
            IEnvironmentContext environmentContext,
            IParametersFactory parametersFactory,
            Drive protoDrive,
            IFilesCatalog filesCatalog)
            : base(environmentContext, null, null, parametersFactory)
        {
            this.protoDrive = protoDrive;
            this.filesCatalog = filesCatalog;
        }

        /// <summary>
        /// The servo to fill; ImportMada throws if it has not been assigned.
        /// </summary>
        public IServo Servo { get; set; }

        public override void ImportMada(ContextInfo contextInfo)
        {
            if (Servo == null)
            {
                throw new InvalidOperationException("The atomizer expects a servo but is null!");
            }

            var servoParameters = ParametersFactory.GetParameters<IServoParameters>(Servo, EnvironmentContext);

            // Case-insensitive substring test on the vendor value; without the key the flag stays
            // false.
            IsLandalia = contextInfo.Contains("MachineVendor")
                     && contextInfo.Get<string>("MachineVendor").ToUpperInvariant().Contains("LANDALIA");

            // KinematicTypes.Robot has value 0 => it is not mandatory
            IsRobot = !contextInfo.Contains("KinematicType")
                      || contextInfo.Get<KinematicTypeEnum>("KinematicType") == KinematicTypeEnum.Robot;

            SetAccessRightsForThisServo();

            // Each call appends another expression rather than replacing an existing one.
            SetServoExpressionData(protoDrive.MotorServoData, servoParameters.Expressions.AddNew());
        }

        /// <summary>
        /// Reads the bytes as UTF-8 but honours a leading byte-order mark, which is consumed and
        /// not returned.
        /// </summary>
        private static string GetUtf8String(Protobuf.ByteString content)
        {
            using (System.IO.Stream contentStream = content.OpenRead())
            using (var reader = new System.IO.StreamReader(contentStream, Encoding.UTF8, true))
            {
                return reader.ReadToEnd();
            }
        }

        private void SetAccessRightsForThisServo()
        {
            AccessRightsManager.SetAccessRightsForTool(Servo, KnownTools.SmartHMI, AccessRights.AllRightsOn, AccessRights.AllRightsOff);
            AccessRightsManager.SetAccessRightsForTool(Servo, KnownTools.WorkVisual, AccessRights.AllRightsOn, AccessRights.AllRightsOff);
            AccessRightsManager.SetAccessRightsForTool(Servo, KnownTools.CatalogEditor, AccessRights.AllRightsOn, AccessRights.AllRightsOff);
        }

        private void SetServoExpressionData(MotorServoData protoMotorServoData, IServoExpression servoExpression)
        {
            servoExpression.Current.SetValue(EnvironmentContext, protoMotorServoData.Current);
            // A null servo file name is stored as an empty string.
            servoExpression.OriginalFileName.SetValue(EnvironmentContext, protoMotorServoData.ServoData.Name ?? "");
            // The catalog is queried with ServoData.Id, and the decoded text is what gets stored.
            servoExpression.OriginalData.SetValue(EnvironmentContext, GetUtf8String(filesCatalog.GetFile(protoMotorServoData.ServoData.Id).Content));
            // The display name reflects the expression's ToString after current, file name and
            // data have been set.
            servoExpression.SetDisplayName(servoExpression.ToString());
        }
    }
}
