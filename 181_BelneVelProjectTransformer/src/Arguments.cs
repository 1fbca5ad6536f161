/*
 * Holds the command-line options that Program fills from args, then reads to choose a transformer
 * and the files to process.
 */
using BelneVel.ProjectTransformer.Contracts;

namespace BelneVel.ProjectTransformer
{
    internal class Arguments
    {
        public string Source{ get; set; }
        public string Destination{ get; set; }
        public ProjectFormat SourceFormat{ get; set; }
        public ProjectFormat DestinationFormat{ get; set; }
        public TransformAction Action{ get; set; }
        public bool Recursive{ get; set; }
    }
}
