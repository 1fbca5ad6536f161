namespace BRAVIDOR.KRC.VW.Design.Spline
{
    /// <summary>
    /// the class contains all constant vars used by spline commands 
    /// </summary>
    public class Constants
    {
        #region constants
        /// <summary>
        /// The variable to identify the end of a spline command 
        /// </summary>
        public const string CmdEndSpline = "ENDSPLINE";
        /// <summary>
        /// The variable to identify the spline command 
        /// </summary>
        public const string CmdSpline = "SPLINE";
        /// <summary>
        /// The variable to identify the spline block command 
        /// </summary>
        public const string CmdSplineBlock = "SPLINEBLOCK";
        /// <summary>
        /// The variable to identify a single spline movement command 
        /// </summary>
        public const string SingleSplCommand = "SMOVE";
        /// <summary>
        /// The variable to identify square / circ spline block 
        /// </summary>
        public const string VarBlockBegin = "BEGIN";
        /// <summary>
        /// The variable to identify square / circ spline block 
        /// </summary>
        public const string VarBlockEnd = "END";
        /// <summary>
        /// The variable to identify square / circ spline block 
        /// </summary>
        public const string VarBlockHeader = "HEADER";
        /// <summary>
        /// The variable to identify circ spline 
        /// </summary>
        public const string VarScir = "SCIRC";
        /// <summary>
        /// The variable to identify linear spline 
        /// </summary>
        public const string VarSlin = "SLIN";
        /// <summary>
        /// The variable to identify spline 
        /// </summary>
        public const string VarSpl = "SPL";
        /// <summary>
        /// The variable to identify PTP spline 
        /// </summary>
        public const string VarSptp = "SPTP";
        #endregion
    }
}
