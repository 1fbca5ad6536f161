using System.Diagnostics;

namespace BelneVel.ToolMediator
{
    /// <summary>
    /// Tracing Class providing General TraceSource Object. The Class cannot be instanziated
    /// </summary>   
    class Tracing
    {
        #region Constructor
        /// <summary>
        /// Private constructor of Class; prevents instantiation
        /// </summary>
        private Tracing() { }
        #endregion

        #region Members
        
        /// <summary>
        /// TraceSource Object, which can be used for tracing activity
        /// </summary>
        internal static TraceSource BelneVelToolMediator = new TraceSource("BelneVel.ToolMediator", SourceLevels.Error);
        #endregion
    }
}
