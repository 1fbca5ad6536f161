using System;
using Landalia.MachineConfig.Files;
using Landalia.MachineConfig.Files.MotionModes;
using Landalia.MachineConfig.Io;
using Landalia.MachineConfig.Model;

namespace Landalia.MachineConfig.Generators
{
    /// <summary>
    /// Class for generation of Motion Modes XML files.
    /// </summary>
    public class MotionModesGenerator : IMachineConfigFileGenerator
    {
        /// <summary>
        /// Determines whether motion modes generation is required.
        /// </summary>
        /// <param name="generationContext">The machine configuration data.</param>
        /// <returns><c>true</c> if generation is required; otherwise <c>false</c>.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="generationContext"/> is <see langword="null"/>.</exception>
        public bool IsGenerationRequired(IControllerGenerationContext generationContext)
        {
            if (generationContext == null)
                throw new ArgumentNullException(nameof(generationContext));

            // Robot is null-conditional, so a context without a robot simply reports false instead
            // of throwing.
            return generationContext.Robot?.RobotProperties != null;
        }

        /// <summary>
        /// Explicit interface implementation: the interface sees an IMachineConfigFile, while
        /// direct callers get the typed document.
        /// </summary>
        IMachineConfigFile IMachineConfigFileGenerator.Generate(IControllerGenerationContext generationContext)
        {
            return Generate(generationContext);
        }

        /// <inheritdoc/>
        public KrcPath GetKrcPath(IControllerGenerationContext generationContext)
        {
            return new KrcPath("CONFIG:/Mada/MotionModes.xml");
        }

        /// <summary>
        /// Generates a <see cref="MotionModesDocument"/> from the specified generation context.
        /// </summary>
        /// <param name="generationContext">The generation context.</param>
        /// <returns>The generated <see cref="MotionModesDocument"/>.</returns>
        /// <exception cref="InvalidOperationException">The context does not provide robot data.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="generationContext"/> is <see langword="null"/>.</exception>
        public MotionModesDocument Generate(IControllerGenerationContext generationContext)
        {
            if (generationContext == null)
                throw new ArgumentNullException(nameof(generationContext));

            // Generate is stricter than IsGenerationRequired and throws when there is no robot at
            // all.
            var robot = generationContext.Robot ?? throw new InvalidOperationException("Robot is not avalaible.");

            var doc = new MotionModesDocument();

            var version = doc.MotionModes;
            // Two version fields are kept, e.g. 8.7.3 gives "8.7" and the info reads "LANDALIA
            // V8.7". Without a firmware version "8.6" is used.
            var firmwareVersion = generationContext.FirmwareVersion != null ? generationContext.FirmwareVersion.ToString(2) : "8.6";

            version.Version = new VersionElement
            {
                Label = string.Empty,
                Schema = new SchemaElement
                {
                    Version = 1
                },
                Info = new InfoElement
                {
                    Version = "LANDALIA V" + firmwareVersion
                }
            };

            // The device element receives the raw firmware version, which may be null, not the
            // fallback string.
            version.Device = robot.ToMotionModesDeviceElement(generationContext.FirmwareVersion);

            return doc;
        }
    }
}
