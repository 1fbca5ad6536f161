using System;
using System.ComponentModel.Composition;
using LanviTix.SafetyConfiguration.Contracts.ToolMonitoring;
using TelveVo.Create3D;

namespace LanviTix.SafetyConfiguration._3D.Tools
{
    /// <summary>
    ///     Provider for the different materials of the safe tool sphere.
    ///     <para>
    ///         Types of sphere materials:
    ///         <list type="bullet">
    ///             <item>
    ///                 <term>Enabled sphere material</term>
    ///                 <description>This material is used when the spheres monitoring is enabled.</description>
    ///             </item>
    ///             <item>
    ///                 <term>Disabled sphere material</term>
    ///                 <description>This material is used when the spheres monitoring is disabled</description>
    ///             </item>
    ///             <item>
    ///                 <term>Ignored sphere material</term>
    ///                 <description>This material is used when the spheres monitoring is ignored.</description>
    ///             </item>
    ///         </list>
    ///     </para>
    /// </summary>
    [Export(typeof(ISphereFeatureMaterial))]
    public sealed class SphereMaterial : ISphereFeatureMaterial
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="SphereMaterial" /> class.
        /// </summary>
        /// <param name="application">The application (must not be null).</param>
        /// <exception cref="ArgumentNullException">Thrown when the <paramref name="application" /> is null.</exception>
        [ImportingConstructor]
        public SphereMaterial([Import(typeof(IApplication))] IApplication application)
        {
            // Materials are looked up by name on each access and created only when missing, so all
            // spheres share one instance per name.
            this.application = application ?? throw new ArgumentNullException("application");
        }

        /// <summary>
        ///     Gets the material for the spheres when their monitoring is disabled.
        /// </summary>
        /// <value>The disabled sphere material.</value>
        public IMaterial DisabledSphereMaterial =>
            application.FindMaterial(DisabledSphereMaterialName, true) ?? CreateDisabledSphereMaterial();

        /// <summary>
        ///     Gets the material for the spheres when their monitoring is enabled.
        /// </summary>
        /// <value>The enabled sphere material.</value>
        public IMaterial EnabledSphereMaterial =>
            application.FindMaterial(EnabledSphereMaterialName, true) ?? CreateEnabledSphereMaterial();

        /// <summary>
        ///     Gets the material for the spheres when their monitoring is ignored.
        /// </summary>
        /// <value>The ignored sphere material.</value>
        public IMaterial IgnoredSphereMaterial =>
            application.FindMaterial(IgnoredSphereMaterialName, true) ?? CreateIgnoredSphereMaterial();

        private IMaterial CreateDisabledSphereMaterial()
        {
            // Fully opaque colour but opacity 40, making disabled spheres more transparent than
            // enabled ones at 90.
            var disabledMaterial = application.CreateMaterial(DisabledSphereMaterialName);
            disabledMaterial.Color = new Color(255, 246, 192, 255);
            disabledMaterial.Opacity = 40;

            return disabledMaterial;
        }

        private IMaterial CreateEnabledSphereMaterial()
        {
            // Same base colour as the disabled material; ambient, specular and a higher opacity of
            // 90 tell them apart.
            var enabledMaterial = application.CreateMaterial(EnabledSphereMaterialName);
            enabledMaterial.Color = new Color(255, 246, 192, 255);
            enabledMaterial.Ambient = new Color(102, 98, 0, 255);
            enabledMaterial.Specular = new Color(102, 98, 0, 255);
            enabledMaterial.Shininess = 0.05d;
            enabledMaterial.Opacity = 90;

            return enabledMaterial;
        }

        private IMaterial CreateIgnoredSphereMaterial()
        {
            var ignoredMaterial = application.CreateMaterial(IgnoredSphereMaterialName);
            // Takes its colour from the existing light_grey material, so that material must exist
            // when this first runs.
            var color = application.FindMaterial("light_grey", false).Color;
            ignoredMaterial.Color = color;
            ignoredMaterial.Opacity = 40;

            return ignoredMaterial;
        }


        #region Private fields

        /// <summary>
        /// These names are the lookup keys in the application's material list; renaming them
        /// creates new materials beside the old ones.
        /// </summary>
        private const string DisabledSphereMaterialName = "safetyToolsDisabledSpheres";
        private const string EnabledSphereMaterialName = "safetyToolsEnabledSpheres";
        private const string IgnoredSphereMaterialName = "safetyToolsIgnoredSpheres";
        private readonly IApplication application;

        #endregion
    }
}
