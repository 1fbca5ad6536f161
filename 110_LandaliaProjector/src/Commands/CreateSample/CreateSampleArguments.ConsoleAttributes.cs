/*
 * Arguments of the createCell verb, whose help topic is createSample. They hold an output file
 * path and an output type that chooses JSON or protobuf and defaults to JSON.
 */
using ConsoLovers.ConsoleToolkit.Console.Attributes;

namespace Landalia.Projector.Commands.CreateSample
{
    public enum OutputType
    {
        Json,
        Proto
    }

    [Verb(Name = "createCell", HelpTopic = "createSample")]
    public class CreateSampleArguments
    {
        [Option(Resources.Output, Resources.OutputDescription)]
        public string OutputFilePath { get; set; }


        [Option(0, Resources.OutputTypeDescription, HelpText = Resources.OutputTypeDescription)]
        public OutputType OutputType { get; set; } = OutputType.Json;
    }
}
