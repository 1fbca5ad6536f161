using ConsoLovers.ConsoleToolkit.Core.CommandLineArguments;

namespace Landalia.Projector.Commands.CreateSample
{
    /// <summary>
    /// A SampleIndex that is not given keeps its default of 0, the same value as an explicit index
    /// 0 in this class.
    /// </summary>
    public class CreateSampleArguments
    {
        /// <summary>
        /// The full path to a directory the sample should be created in. If empty, the projects directory is used.
        /// </summary>
        [Argument("Output", "o")]
        [HelpText("The full path to a directory the sample should be created in. If empty, the projects directory is used.")]
        public string Output { get; set; }

        /// <summary>
        /// The index of the sample to create. If not specified, all available sampled will be created.
        /// </summary>
        [Argument("SampleIndex", "i")]
        [HelpText("The index of the sample to create. If not specified, all available sampled will be created.")]
        public int SampleIndex { get; set; }

        /// <summary>
        /// The type of the output file. The default output type is Json
        /// </summary>
        [Argument("OutputType", "t")]
        [HelpText("The type of the output file. The default output type is Json")]
        public OutputType OutputType { get; set; }
    }
}
