using Syritia.Components;
using BelneVel.Interfaces.Safety;
using LanviTix.AtomsUtils;
using LanviTix.ProgrammingCore;
using System;
using System.ComponentModel.Composition;
using TelveVo.Create3D;

namespace LanviTix.SafetyConfiguration.InfrastructureServices
{
    /// <summary>
    /// Defines an instance that can be used to detect the code changes that must be generated.
    /// </summary>
    /// <seealso cref="ICodeGenerationDetector" />
    [Export(typeof(ICodeGenerationDetector))]
    public class CodeGenerationDetector : ICodeGenerationDetector
    {
        private readonly IAtomsResolver atomsResolver;
        /// <summary>
        /// Resolved lazily so the service is fetched on first checksum request, not during MEF
        /// composition; a missing service yields null then.
        /// </summary>
        private readonly Lazy<ISafetyConfigProvider> safetyConfigProvider;

        /// <summary>
        /// Defines an unique id which identifies the detector and it is used for storyed the checksum associated with the detector.
        /// </summary>
        /// <value>
        /// The detector identifier.
        /// </value>
        public string Id { get { return "SafetyConfiguration"; } }

        /// <summary>
        /// Initializes a new instance of the <see cref="CodeGenerationDetector" /> class.
        /// </summary>
        /// <param name="syritiaFramework">The syritia framework.</param>
        /// <param name="atomsResolver">The safety IO resolver.</param>
        [ImportingConstructor]
        public CodeGenerationDetector([Import] ISyritiaComponentFramework syritiaFramework
                                     , [Import] IAtomsResolver atomsResolver)
        {
            this.atomsResolver = atomsResolver;
            this.safetyConfigProvider = new Lazy<ISafetyConfigProvider>(() => syritiaFramework.GetService(typeof(ISafetyConfigProvider)) as ISafetyConfigProvider);
        }

        /// <summary>
        /// Gets the checksum representing the current code generation from the simulation components.
        /// </summary>
        /// <param name="simComponent">An interface that provides access and manipulation methods to VisualComponent's robot.</param>
        /// <returns>
        /// The calculated checksum.
        /// </returns>
        public string GetCurrentGenerationChecksum(ISimComponent simComponent)
        {
            var controller = atomsResolver.GetDeviceController(simComponent);
            // Components without a device controller get an empty checksum instead of an error.
            if (controller == null)
                return string.Empty;

            // Throws NullReferenceException if the provider service is absent; a null
            // configuration result is not guarded either.
            var safetyConfigAccess = this.safetyConfigProvider.Value.GetSafetyConfiguration(controller);
            // Save runs on the UI thread before the activation code is read, so the checksum
            // reflects the saved state.
            Caliburn.Micro.Execute.OnUIThread(() =>
            {
                safetyConfigAccess.Save();
            });
            
            // The checksum is the activation code's bytes in hex, upper-cased so equal codes
            // always compare equal as strings.
            return BelneVel.SafetyConfig.Common.SCHelpers.ConvertToHexString(BitConverter.GetBytes(safetyConfigAccess.SafetyProjectMetaData.ActivationCode)).ToUpperInvariant();
        }
    }
}
