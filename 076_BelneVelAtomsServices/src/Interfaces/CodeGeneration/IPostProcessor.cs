/*
 * A step maps one string to another. A post-processor is itself a step that accepts further steps,
 * so one processor can be added as a step of another.
 */
namespace BelneVel.AtomsServices.Interfaces.CodeGeneration
{
    public interface IPostProcessorStep
    {
        #region Methods

        string Process(string input);

        #endregion
    }

    public interface IPostProcessor : IPostProcessorStep
    {
        #region Methods

        void AddPostProcessorStep(IPostProcessorStep postProcessorStep);

        #endregion
    }
}
