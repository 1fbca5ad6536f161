namespace Syritia.Online.Services
{
    /// <summary>
    /// A breakpoint on the controller with its source span.
    /// </summary>
    public class Breakpoint
    {
        public string SourceFile { get; set; }

        public int StartLine { get; set; }

        public int StartColumn { get; set; }

        public int EndLine { get; set; }

        public int EndColumn { get; set; }

        public bool Enabled { get; set; }
    }
}
