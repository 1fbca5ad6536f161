using System.Collections.Generic;
using System.Text.RegularExpressions;


namespace BelneVel.SafetyConfig.SafeGridParameters
{
    /// <summary>
    /// Maps short combinatorics keys like (1.1, 2.2, ...) for constant string and 
    /// contains some constant string Id for SafeGridParameters.
    /// </summary>
    public interface IToolSphereParameter
    {
        #region TOP level protected

        /// <summary>
        /// Gets count of spheres per tool configuration.
        /// </summary>
        int? SpheresPerConfiguration { get; }

        /// <summary>
        /// Gets count of spheres per tool.
        /// </summary>
        int? SpheresPerTool { get; }

        /// <summary>
        /// SpheresRegex = N{1..16}{1..8}_KI. E.g.:N1001_K1.
        /// </summary>
        Regex SpheresRegex { get; }

        /// <summary>
        /// ToolsSpheresEnabledRegex = N{1..16}_KE. E.g.:N1_KE.
        /// </summary>
        Regex ToolsSpheresEnabledRegex { get; }

        #endregion

        #region Get-Functions

        /// <summary>
        /// Includes short constant strings like "TOOLNn_KE" and "TOOLNmK_KI".
        /// </summary>
        /// <param name="toolNumber">1..16</param>
        /// <param name="sphereNumber">1..8</param>
        /// <returns>e.g "TOOLN2_KE" to "TOOLN16_KE"</returns>
        string GetEnabledId(uint toolNumber, uint sphereNumber);

        /// <summary>
        /// Includes short constant strings like "TOOLNn_KE" and "TOOLNmK_KI".
        /// </summary>
        /// <param name="toolNumber">1..16</param>
        /// <param name="sphereNumber">1..8</param>
        /// <returns>e.g "TOOLN1001K_KI" to "TOOLN161008K_KI"</returns>
        string GetCenterXId(uint toolNumber, uint sphereNumber);

        /// <summary>
        /// Includes short constant strings like "TOOLNn_KE" and "TOOLNmK_KI".
        /// </summary>
        /// <param name="toolNumber">1..16</param>
        /// <param name="sphereNumber">1..8</param>
        /// <returns>e.g "TOOLN1001M_KI" to "TOOLN161008M_KI"</returns>
        string GetCenterYId(uint toolNumber, uint sphereNumber);

        /// <summary>
        /// Includes short constant strings like "TOOLNn_KE" and "TOOLNmK_KI".
        /// </summary>
        /// <param name="toolNumber">1..16</param>
        /// <param name="sphereNumber">1..8</param>
        /// <returns>e.g "TOOLN1001R_KI" to "TOOLN161008R_KI"</returns>
        string GetCenterZId(uint toolNumber, uint sphereNumber);

        /// <summary>
        /// Includes short constant strings like "TOOLNn_KE" and "TOOLNmK_KI".
        /// </summary>
        /// <param name="toolNumber">1..16</param>
        /// <param name="sphereNumber">1..8</param>
        /// <returns>id of the radius parameter of the given sphere</returns>
        string GetRadiusId(uint toolNumber, uint sphereNumber);

        /// <summary>
        /// Returns the ids of one sphere of one tool as a single list, for callers that handle a
        /// whole sphere at once instead of calling each single getter. Uses the same numbering as
        /// those getters: toolNumber 1..16 and sphereNumber 1..8.
        /// </summary>
        IList<string> GetCompleteSphereIdsList(uint toolNumber, uint sphereNumber);

        /// <summary>
        /// Maps enum of sphere-activation shortname/enumlabel.
        /// e.g. "DIV_KI_KE_OFF" to "Disabled" etc. for German currenty
        /// </summary>
        /// <param name="value">string or short format like (1.1, 2.1)</param>
        /// <returns>German labels e.g. Deaktiviert, Immer aktiv or Pro Überwachungseingang</returns>
        string GetEnabledEnumLabel(string value);
        
        #endregion

        #region Getter for constant strings

        /// <summary>
        /// Gets the displayed label "Activation".
        /// </summary>
        /// <returns>Label "Aktivierung".</returns>
        string GetEnabledLabel();
        /// <summary>
        /// Gets the displayed label "Center-X".
        /// </summary>
        /// <returns>Label "Center-X".</returns>
        string GetCenterXLabel();
        /// <summary>
        /// Gets the displayed label "Center-Y".
        /// </summary>
        /// <returns>Label "Center-Y".</returns>
        string GetCenterYLabel();
        /// <summary>
        /// Gets the displayed label "Center-Z".
        /// </summary>
        /// <returns>Label "Center-Z".</returns>
        string GetCenterZLabel();
        /// <summary>
        /// Gets the displayed label "Radius".
        /// </summary>
        /// <returns>Label "Radius".</returns>
        string GetRadiusLabel();

        #endregion

        #region Regex and string pools

        /// <summary>
        /// Gets the pattern string.
        /// </summary>
        /// <param name="toolNumber">1..16</param>
        /// <returns>... to ... regex</returns>
        /// Regular expression: TOOLN1{1..8}_KI to TOOLN16{1..8}_KI
        /// <remarks>n-th tool can has max eight spheres.</remarks>
        Regex ToolNSpheresRegex(uint toolNumber);

        /// <summary>
        /// Gets the pattern string.
        /// </summary>
        /// <param name="toolNumber">1..16</param>
        /// <returns>... to ... regex</returns>
        /// <summary>
        /// Regular expression: TOOLN1_KE to TOOLN16_KE
        /// </summary>
        Regex ToolNSpheresEnabledRegex(uint toolNumber);

        /// <summary>
        /// Gets the pattern string.
        /// </summary>
        /// <param name="toolNumber">1..16</param>
        /// <param name="sphereNumber">1..8</param>
        /// <returns>e.g "TOOLN11001K_KI" to "TOOLN161008K_KI"</returns>
        /// Regular expression: TOOLN1001K_KI to TOOLN161008K_KI
        Regex ToolNSphereMRegex(uint toolNumber, uint sphereNumber);

        /// <summary>
        /// Gets the mask string for the XmlParameterPool "ENABLED_NAME_POOL".
        /// </summary>
        /// <returns>"[value, number, labelvalue]"</returns>
        string GetPoolEnabledIdMask();

        /// <summary>
        /// Gets the mask string for the XmlParameterPool "CENTER_X_NAME_POOL".
        /// </summary>
        /// <returns>"[value, number, labelvalue]"</returns>
        string GetPoolCenterXIdMask();

        /// <summary>
        /// Gets the mask string for the XmlParameterPool "CENTER_Y_NAME_POOL".
        /// </summary>
        /// <returns>"[value, number, labelvalue]"</returns>
        string GetPoolCenterYIdMask();

        /// <summary>
        /// Gets the mask string for the XmlParameterPool "CENTER_Z_NAME_POOL".
        /// </summary>
        /// <returns>"[value, number, labelvalue]"</returns>
        string GetPoolCenterZIdMask();

        /// <summary>
        /// Gets the mask string for the XmlParameterPool "RADIUS_NAME_POOL".
        /// </summary>
        /// <returns>"[value, number, labelvalue]"</returns>
        string GetPoolRadiusIdMask();

        #endregion
    }
}
