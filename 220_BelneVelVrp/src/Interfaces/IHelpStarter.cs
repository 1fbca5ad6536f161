namespace BelneVel.Vrp.Interfaces
{
    public interface IHelpStarter
    {
        /// <summary>
        /// Independent of StartHelp, which opens an html entry file rather than a PDF.
        /// </summary>
        bool IsPdfReaderRegistered { get; }

        /// <summary>
        /// This method searches for the entry html file in the directory specified on the parameter
        /// <paramref name="helpFileDirectory" />, and directs the standard browser to that file.
        /// </summary>
        /// <param name="helpFileDirectory">The path of the installed help directory (ENG, FR etc.)</param>
        void StartHelp(string helpFileDirectory);
    }
}
