/*
 * Declares a service that turns a controller, or a prepared generation context, into generated
 * machine data. Each of the twelve artifacts comes as a pair: an Is...Required check and a
 * Generate... method taking the same IControllerGenerationContext, so a caller can ask first and
 * generate only when the check says so. Single-file artifacts return FileData, while the model,
 * safety kinematics and safe mada outputs return DirectoryData, as do both GenerateAll overloads.
 */
using Landalia.MachineConfig.Model;

namespace Landalia.MachineConfig.Generators
{
    public interface IMachineConfigFilesGeneratorService
    {
        /// <summary>
        /// This overload starts from a bare Controller, while the next one starts from a generation
        /// context that is already built.
        /// </summary>
        DirectoryData GenerateAll(Controller controller);
        /// <summary>
        /// Taking the context directly lets a caller reuse one context for this call and for the
        /// single-artifact methods below.
        /// </summary>
        DirectoryData GenerateAll(IControllerGenerationContext generationContext);

        bool IsChainDataGenerationRequired(IControllerGenerationContext generationContext);
        FileData GenerateChainData(IControllerGenerationContext generationContext);

        bool IsAxisDataGenerationRequired(IControllerGenerationContext generationContext);
        FileData GenerateAxisData(IControllerGenerationContext generationContext);

        bool IsModelGenerationRequired(IControllerGenerationContext generationContext);
        DirectoryData GenerateModel(IControllerGenerationContext generationContext);

        bool IsSafetyKinematicsGenerationRequired(IControllerGenerationContext generationContext);
        DirectoryData GenerateSafetyKinematics(IControllerGenerationContext generationContext);

        bool IsSafetyBusTopologyGenerationRequired(IControllerGenerationContext generationContext);
        FileData GenerateSafetyBusTopology(IControllerGenerationContext generationContext);

        bool IsEkoDataGenerationRequired(IControllerGenerationContext generationContext);
        FileData GenerateEkoData(IControllerGenerationContext generationContext);

        bool IsMotionModesGenerationRequired(IControllerGenerationContext generationContext);
        FileData GenerateMotionModes(IControllerGenerationContext generationContext);

        bool IsJntPositionCtrlRequired(IControllerGenerationContext generationContext);
        FileData GenerateJntPositionCtrl(IControllerGenerationContext generationContext);

        bool IsStiffTabRequired(IControllerGenerationContext generationContext);
        FileData GenerateStiffTab(IControllerGenerationContext generationContext);

        bool IsDampTabRequired(IControllerGenerationContext generationContext);
        FileData GenerateDampTab(IControllerGenerationContext generationContext);

        bool IsMicMadaRequired(IControllerGenerationContext generationContext);
        FileData GenerateMicMada(IControllerGenerationContext generationContext);

        bool IsSafeMadaRequired(IControllerGenerationContext generationContext);
        DirectoryData GenerateSafeMada(IControllerGenerationContext generationContext);
    }
}
