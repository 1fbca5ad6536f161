/*
 * Chains post-processing steps in the order they were added, passing each step's output to the
 * next. Because it also implements IPostProcessorStep, one chain can be added as a step of
 * another.
 */
using System.Collections.Generic;
using BelneVel.AtomsServices.Interfaces.CodeGeneration;

namespace BelneVel.MadaConfiguration.PostProcessing
{
    public class StringPostProcessor : IPostProcessor, IPostProcessorStep
    {
        private readonly List<IPostProcessorStep> postProcessorSteps =
            new List<IPostProcessorStep>();

        /// <summary>
        /// With no steps added, the input is returned unchanged. Steps run in insertion order, so
        /// each one sees the text as earlier steps left it.
        /// </summary>
        public string Process(string input)
        {
            string outputString = input;
            foreach (var postProcessorStep in postProcessorSteps)
            {
                outputString = postProcessorStep.Process(outputString);
            }
            
            return outputString;
        }

        public void AddPostProcessorStep(IPostProcessorStep postProcessorStep)
        {
            postProcessorSteps.Add(postProcessorStep);
        }
    }
}
