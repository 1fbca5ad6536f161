using System.Globalization;

namespace BelneVel.Krl2.Contracts
{
    /// <summary>
    /// One queued parse job: the file, the model it goes into, the culture to parse in and how
    /// often it has been tried.
    /// </summary>
    public class ParserArguments
    {
        public string Path { get; set; }

        public KrlModel Model { get; set; }

        public CultureInfo Culture { get; set; }

        public int Tries { get; set; }
    }
}
