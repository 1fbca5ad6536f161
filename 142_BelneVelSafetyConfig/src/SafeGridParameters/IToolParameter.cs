using System.Text.RegularExpressions;


namespace BelneVel.SafetyConfig.SafeGridParameters
{
    /// <summary>
    /// Maps short combinatorics keys like (1.1) for constant string and 
    /// contains some constant string Id for SafeGridParameters.
    /// </summary>
    public interface IToolParameter
    {
        #region TOP level protected

        /// <summary>
        /// ActivationName = "Activation"
        /// </summary>
        string ActivationLabel { get; }
        /// <summary>
        /// NameId = "TOOLS_NAME"
        /// </summary>
        string NameId { get; }
        /// <summary>
        /// NameLabel = "Name"
        /// </summary>
        string NameLabel { get; }
        /// <summary>
        /// ToolRegex = TOOL_NAME or TOOL_ACT or KNEXT.. or TCP_..
        /// </summary>
        Regex ToolRegex { get; }
        /// <summary>
        /// ToolsCount = 16
        /// </summary>
        int ToolsCount { get; }
        /// <summary>
        /// Check if the tool parameter should be enabled, disable in safety IBs.
        /// </summary>
        /// <param name="value">"0" or "1"</param>
        /// <returns>true: if the tool parameter should be enabled.</returns>
        bool? CheckToolIsEnabled(string value);

        #endregion

        #region Get-Functions

        /// <summary>
        /// Maps enum of activation shortname/enumlabel. e.g. "DIV_ACTIVATION_NO_MONITORING" to
        /// "Disabled" etc. for German currenty
        /// </summary>
        /// <param name="value">string or short format like (1.1)</param>
        /// <returns>German labels e.g. Deaktiviert, Immer aktiv or Pro Überwachungseingang</returns>
        string GetActivationEnumLabel(string value);
        /// <summary>
        /// Includes short constant strings like "TOOL_NAME", "TOOL_ACT", "TCP_..." and "KNEXT.X"for 16 tools. 
        /// </summary>
        /// <param name="toolNumber">1..16</param>
        /// <returns>e.g "TOOL_ACT1"..n</returns>
        string GetActivationId(uint toolNumber);
        /// <summary>
        /// Includes short constant strings like "TOOL_NAME", "TOOL_ACT", "TCP_..." and "KNEXT.X"for 16 tools. 
        /// </summary>
        /// <param name="toolNumber">1..16</param>
        /// <returns>e.g "TOOL_NAME1"..n</returns>
        string GetNameId(uint toolNumber);
        /// <summary>
        /// Includes short constant strings like "TOOL_NAME", "TOOL_ACT", "TCP_..." and "KNEXT.X"for 16 tools. 
        /// </summary>
        /// <param name="toolNumber">1..16</param>
        /// <param name="sphereNumber">1..125</param>
        /// <returns>e.g "TOOLACTn"..n</returns>
        string GetSphereIndex(uint toolNumber, uint sphereNumber);
        /// <summary>
        /// Includes short constant strings like "TOOL_NAME", "TOOL_ACT", "TCP_..." and "KNEXT.X"for 16 tools. 
        /// </summary>
        /// <param name="toolNumber">1..16</param>
        /// <returns>e.g "TCP_X1"..n</returns>
        string GetTcpXId(uint toolNumber);
        /// <summary>
        /// Includes short constant strings like "TOOL_NAME", "TOOL_ACT", "TCP_..." and "KNEXT.X"for 16 tools. 
        /// </summary>
        /// <param name="toolNumber">1..16</param>
        /// <returns>e.g "TCP_Y1"..n</returns>
        string GetTcpYId(uint toolNumber);
        /// <summary>
        /// Includes short constant strings like "TOOL_NAME", "TOOL_ACT", "TCP_..." and "KNEXT.X"for 16 tools. 
        /// </summary>
        /// <param name="toolNumber">1..16</param>
        /// <returns>e.g "TCP_Z1"..n</returns>
        string GetTcpZId(uint toolNumber);
        
        #endregion
    }
}
