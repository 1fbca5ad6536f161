using System;
using System.Collections.Generic;
using System.Globalization;
using Landalia.MachineConfig.Files;
using Landalia.MachineConfig.Files.JntPositionCtrl;
using Landalia.MachineConfig.Io;
using Landalia.MachineConfig.Model;

namespace Landalia.MachineConfig.Generators
{
    /// <summary>
    /// Provides functionality to generate a <see cref="JntPositionCtrlDocument"/>.
    /// </summary>
    public class JntPositionCtrlGenerator : IMachineConfigFileGenerator
    {
        /// <summary>
        /// Gets a value indicating if the file is required to be generated.
        /// </summary>
        /// <param name="generationContext">The generation context.</param>
        /// <returns>True if file generation is required else false.</returns>
        public bool IsGenerationRequired(IControllerGenerationContext generationContext)
        {
            if (generationContext == null)
            {
                throw new ArgumentNullException(nameof(generationContext));
            }

            // required for device firmware
            return generationContext.Controller.FirmwareType == FirmwareType.Device &&
                   generationContext.Robot != null;
        }

        /// <summary>
        /// Generates the file for the given generation context.
        /// </summary>
        /// <param name="generationContext">The generation context.</param>
        /// <returns>The generated file.</returns>
        public IMachineConfigFile Generate(IControllerGenerationContext generationContext)
        {
            if (generationContext == null)
            {
                throw new ArgumentNullException(nameof(generationContext));
            }

            var parameters = new ParametersElement();
            // These header values are fixed and do not depend on the firmware version or the
            // machines.
            var version = new VersionElement { Type = "PIPE", Version = "0.1", Label = "SuPiJntPositionCtrl" };

            // The gain table entry is written only if the robot references a CtrlGainTab; the
            // relative path is written as is and not checked against any file.
            if (generationContext.Robot.RobotProperties.CtrlGainTab != null)
            {
                parameters.CreateCtrlGainTab().Value = "../Mada/CtrlGainTab.bin";
            }

            // Generate assumes a robot is present, as IsGenerationRequired checks.
            parameters.CreateMaxAxisSpeed().Value = GetMaxSpeedFactors(generationContext.Robot);
            parameters.CreateEkoData().Value = "../";

            return new JntPositionCtrlDocument
            {
                Pipe =
                {
                    Name = "SuPiJntPositionCtrl@R1",
                    Version = version,
                    Parameters = parameters
                }
            };
        }

        /// <summary>
        /// Gets the KRC path where the file will be located on the controller.
        /// </summary>
        /// <param name="generationContext">The generation context.</param>
        /// <returns>The KRC path.</returns>
        public KrcPath GetKrcPath(IControllerGenerationContext generationContext)
        {
            return new KrcPath("CONFIG:/SuCo/JntPositionCtrl@R1.xml");
        }

        private string GetMaxSpeedFactors(MachineVariant machine)
        {
            var result = new List<string>();
            // Axes without a factor are skipped rather than padded, so list positions match axis
            // order only when every axis has a factor. Example: factors 0.8, none, 0.5 give "0.8
            // 0.5".
            foreach (var axis in machine.Axes)
            {
                if (axis.Properties.MaximumSpeedFactor.HasValue)
                {
                    // Invariant formatting keeps '.' as the decimal separator whatever the culture
                    // of the machine.
                    result.Add(axis.Properties.MaximumSpeedFactor.Value.ToString(NumberFormatInfo.InvariantInfo));
                }
            }

            // Yields an empty string when no axis has a factor.
            return string.Join(" ", result);
        }
    }
}
