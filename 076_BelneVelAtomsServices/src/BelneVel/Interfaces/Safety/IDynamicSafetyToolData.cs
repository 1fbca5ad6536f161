/*
 * Data for dynamic safety tools, whose spheres come from SpherePool. ResetAllToDefaults resets
 * every tool, while IDynamicSafetyTool.ResetToDefaults resets only one.
 */
namespace BelneVel.Interfaces.Safety
{
    public interface IDynamicSafetyToolData : ISafetyToolData
    {
        #region Properties

        ISpherePool SpherePool { get; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Resets all settings.
        /// </summary>
        void ResetAllToDefaults();

        #endregion Methods
    }
}
