namespace Syritia.Tool
{
    /// <summary>
    /// Interface for using the tool caller.
    /// </summary>
    public interface IToolCaller
    {
        /// <summary>
        /// Open the specified tool.
        /// </summary>
        /// <param name="toolSystemNameSource">The system name of the caller tool, used for error logging purposes e.g. "ReportII"</param>
        /// <param name="toolSystemName">The system name of the tool to be opened. Use "INFOFRAME", "ITALICAFRAME" or "ItalicaViewer".</param>
        void OpenTool(string toolSystemNameSource, string toolSystemName);
    }
}
