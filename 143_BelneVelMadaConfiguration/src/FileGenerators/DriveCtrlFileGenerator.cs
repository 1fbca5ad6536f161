using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.MadaConfiguration.Database;
using BelneVel.MadaConfiguration.Exceptions;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Parsing;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace BelneVel.MadaConfiguration.FileGenerators
{
    /// <summary>
    /// Class:DriveCtrlFileGenerator
    /// </summary>
    public class DriveCtrlFileGenerator : MadaFileGenerator
    {
        protected internal readonly Version LastVersionWithoutConversion = new Version(8, 6, 0, 0);

        /// <summary>
        /// The pattern is unanchored, so it matches any name containing MECHPARAM0071 to
        /// MECHPARAM0079. ConvertBackward uses it to drop the dummy parameters.
        /// </summary>
        private readonly Regex dummyParameterRegex = new Regex("MECHPARAM007[1-9]", RegexOptions.Compiled);

        public DriveCtrlFileGenerator(IMadaFileGeneratorFactory madaFileGeneratorFactory, IMadaFileModel madaFileFileModel, IParametersFactory parametersFactory, IEnvironmentContext environmentContext)
        : base(madaFileGeneratorFactory, madaFileFileModel, parametersFactory, environmentContext) { }

        #region Methods

        public virtual string GenerateMadaFile(IDrive drive, string driveName, string machineName)
        {
            VersionElement version = GetVersion(null);

            // For example, driveName "A1" gives Mada\NGAxis\CtrlA1.xml. This is also the returned
            // path, and with the common user config prefix it becomes the manifest path.
            string filePath = string.Format("Mada\\NGAxis\\Ctrl{0}.xml", driveName);
            Logger.Info("Starting generation of drive controller file '{0}' for drive '{1}'.", filePath, drive.DisplayName);
            Logger.Indent();

            try
            {
                var manifestPath = @"Config:\User\Common\" + filePath;

                var ngCtrlFile = new NGCtrlFile(version, manifestPath);
                // The file is tagged with the target version, which is the same version that
                // drives the parameter conversion below.
                ngCtrlFile.KrcVersion = VersionToGenerateFor;

                IDriveParametersKrc driveParameterKrc = ParametersFactory.GetParameters<IDriveParametersKrc>(drive, EnvironmentContext);
                IDriveControllerInfo controllerInfo = MadaDataBase.GetDriveControllerInfo(MadaServices.GetDriveControlId(drive));

                ngCtrlFile.Machine.Name = machineName;
                ngCtrlFile.Controller.ID = controllerInfo.Id;

                // Global parameters are written before control parameters, in the order the
                // conversion yields them.
                var convertedParameters = GetConvertedGlobalControlParameters(driveParameterKrc.GlobalControlParameters, VersionToGenerateFor, driveName);
                foreach (var convertedParameter in convertedParameters)
                {
                    WriteGlobalParameter(ngCtrlFile, convertedParameter);

                }

                foreach (var parameter in driveParameterKrc.ControlParameters)
                {
                    WriteParameter(ngCtrlFile, parameter);
                }

                // Add manifest for the Ctrl(Axis*).xml
                ngCtrlFile.Manifest = new ExternalFileManifest()
                {
                    ElementType = "Config",
                    ActionParameter = manifestPath,
                    AdditionType = ExternalFileAdditionType.Add
                };

                MadaFileModel.AddFile(ngCtrlFile);
            }
            finally
            {
                // Unindenting in finally keeps the log indentation balanced if the parameter
                // lookup or writing throws. The success message is logged only when nothing
                // escaped.
                Logger.Unindent();
            }

            Logger.Info("Successfully generated drive controller file '{0}' for drive '{1}'.", filePath, drive.DisplayName);

            return filePath;
        }

        /// <summary>
        /// This method handles conversion of <see cref="IGlobalControlParameter"/> between controller versions.
        /// If no conversion is needed, then the method will return all the provided IGlobalControlParameter instances.
        /// </summary>
        /// <param name="globalControlParameters">The global control parameters to convert to the specified controller version</param>
        /// <param name="controllerVersion">The controller version</param>
        /// <param name="driveName">The name of the drive</param>
        /// <returns>Returns converted <see cref="IGlobalControlParameter"/>(if converion was needed), else returns
        /// the parameters as them are.</returns>
        internal IEnumerable<IGlobalControlParameter> GetConvertedGlobalControlParameters(IEnumerable<IGlobalControlParameter> globalControlParameters, Version controllerVersion, String driveName)
        {
            // Only the exact name "A1" is converted; every other drive gets its parameters back
            // unchanged.
            if (driveName == "A1")
            {
                // The sequence is materialized once because it is searched with Any and then
                // enumerated again by a converter.
                var parameters = globalControlParameters.ToArray();

                // Forward conversion runs only when ControlMode is present. Parameters already in
                // the new layout, e.g. containing MECHPARAM0070 instead, are returned as they are.
                if (controllerVersion > LastVersionWithoutConversion)
                {
                    if (parameters.Any(p => p.Name == "ControlMode"))
                    {
                        // Conversion is needed.
                        return ConvertToForward(parameters);
                    }
                }
                // Backward conversion runs only when MECHPARAM0070 is present. For example,
                // version 8.5 with ControlMode already present skips conversion.
                if (controllerVersion <= LastVersionWithoutConversion)
                {
                    if (parameters.Any(p => p.Name == "MECHPARAM0070"))
                        return ConvertBackward(parameters);
                }

                // Conversion can be skipped.
                return parameters;
            }

            return globalControlParameters;
        }

        /// <summary>
        /// This is an iterator method, so nothing runs until the result is enumerated. In
        /// GenerateMadaFile that happens in the foreach that writes the parameters.
        /// </summary>
        private IEnumerable<IGlobalControlParameter> ConvertBackward(IGlobalControlParameter[] parameters)
        {
            foreach (var parameter in parameters)
            {
                // MECHPARAM0070 is turned back into ControlMode with index 300, and MECHPARAM0069
                // and MECHPARAM0071–0079 are dropped, undoing what ConvertToForward adds. All
                // other parameters pass through in their original order.
                if (parameter.Name == "MECHPARAM0070")
                {
                    // Update index value and name.
                    var convertedParameter = InMemoryGlobalControlParameter.FromOriginal(parameter);
                    convertedParameter.Name = "ControlMode";
                    convertedParameter.Index.Value = 300;

                    yield return convertedParameter;
                }
                else if (!dummyParameterRegex.IsMatch(parameter.Name) && parameter.Name != "MECHPARAM0069")
                {
                    // Ignore "dummy" parameters and MECHPARAM0069.
                    yield return parameter;
                }
            }
        }

        private IEnumerable<IGlobalControlParameter> ConvertToForward(IGlobalControlParameter[] parameters)
        {
            // Existing parameters.
            foreach (var parameter in parameters)
            {
                // ControlMode is emitted as MECHPARAM0070 with index 60, at its original position
                // in the sequence.
                if (parameter.Name == "ControlMode")
                {
                    // Update index value and name.
                    var convertedParameter = InMemoryGlobalControlParameter.FromOriginal(parameter);
                    convertedParameter.Name = "MECHPARAM0070";
                    convertedParameter.Index.Value = 60;

                    yield return convertedParameter;
                }
                else
                {
                    yield return parameter;
                }
            }

            // Dummy parameters.
            if (parameters.All(x => x.Name != "MECHPARAM0069"))
            {
                yield return InMemoryGlobalControlParameter.FromValues("MECHPARAM0069", 197, "2", "ro", "0", "0", "Off", null);
            }
            // For i from 1 to 9, the name is MECHPARAM007i with index 60 + i; for example, i = 3
            // gives MECHPARAM0073 at index 63. Names already present are not added again.
            for (var i = 1; i <= 9; i++)
            {
                var name = string.Format("MECHPARAM007{0}", i);
                if (parameters.All(x => x.Name != name))
                {
                    yield return InMemoryGlobalControlParameter.FromValues(name, (uint)(60 + i), "999", "rwv", "0", "0", "Off", "MLI");
                }
            }
        }

        /// <summary>
        /// Writes an instance of <see cref="IGlobalControlParameter" /> into a <paramref name="ctrlFile" />.
        /// </summary>
        /// <param name="ctrlFile">The <see cref="NGCtrlFile" /> to append the given <see cref="IGlobalControlParameter" /> with..</param>
        /// <param name="parameterInfo">The <see cref="IGlobalControlParameter" /> to write into <paramref name="ctrlFile" />.</param>
        private void WriteGlobalParameter(NGCtrlFile ctrlFile, IGlobalControlParameter parameterInfo)
        {
            var param = new GlobalParameter();

            param.Name = parameterInfo.Name;
            param.Index = parameterInfo.Index.Value;
            param.MinValue = parameterInfo.MinValue.Value;
            param.MaxValue = parameterInfo.MaxValue.Value;
            param.EvalBoundary = parameterInfo.EvalBoundary.Value;
            param.Access = parameterInfo.Access.Value;
            param.Value = parameterInfo.Value.Value;

            // Type is set only when it exists and is non-empty; otherwise it is left unset on the
            // written parameter.
            if (parameterInfo.Type.Exists && !string.IsNullOrEmpty(parameterInfo.Type.Value))
            {
                param.Type = parameterInfo.Type.Value;
            }
            ctrlFile.GlobalParameters.Add(param);
        }

        /// <summary>
        /// Writes a driver controller parameter into the specified <see cref="NGCtrlFile" />.
        /// </summary>
        /// <param name="ctrlFile">The <see cref="NGCtrlFile" /> to write the specified parameter with.</param>
        /// <param name="parameter">The <see cref="IControlParameter" /> to write via the specified <paramref name="ctrlFile" />.</param>
        private void WriteParameter(NGCtrlFile ctrlFile, IControlParameter parameter)
        {
            // Unlike global parameters, control parameters carry no single value. Their values are
            // written as one Set per parameter set, in the order of ParameterSets.
            var param = new global::BelneVel.MadaConfiguration.Parsing.Parameter();
            param.Name = parameter.Name;
            param.Index = parameter.Index.Value;
            param.MinValue = parameter.MinValue.Value;
            param.MaxValue = parameter.MaxValue.Value;
            param.EvalBoundary = parameter.EvalBoundary.Value;
            param.Access = parameter.Access.Value;

            foreach (var parameterSet in parameter.ParameterSets)
            {
                param.Sets.Add(new global::BelneVel.MadaConfiguration.Parsing.Set(parameterSet.Name, parameterSet.Value));
            }

            ctrlFile.Parameters.Add(param);
        }

        #endregion
    }
}
