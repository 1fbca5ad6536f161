/*
 * Supplies the four cell-space materials through MEF. Each property looks a material up by its
 * fixed name on every access. Only when that lookup returns null does it create the material,
 * copying the colour of a stock material ("grey", "green", "red" or "light_grey") and setting a
 * fixed opacity.
 */
using LanviTix.SafetyConfiguration._3D.Interfaces;
using System;
using System.ComponentModel.Composition;
using TelveVo.Create3D;

namespace LanviTix.SafetyConfiguration._3D.CellSpace
{
    [Export(typeof(ICellSpaceFeatureMaterial))]
    public sealed class CellSpaceMaterial : ICellSpaceFeatureMaterial
    {
        private const string BasePlaneMaterialName = "safetyCellSpaceBasePlane";
        /// <summary>
        /// The base plane uses opacity 100 and the three surface materials use 30.
        /// </summary>
        private const byte BasePlaneMaterialOpacity = 100;
        private const string WallMaterialInvalidName = "safetyCellSpaceSurfacesInvalid";
        private const string WallMaterialIgnoredName = "safetyCellSpaceSurfacesIgnored";
        private const byte WallMaterialOpacity = 30;
        private const string WallMaterialValidName = "safetyCellSpaceSurfacesValid";
        private readonly IApplication application;

        [ImportingConstructor]
        public CellSpaceMaterial([Import(typeof(IApplication))] IApplication application)
        {
            // A null application is rejected here, so the property getters never see one.
            this.application = application ?? throw new ArgumentNullException(nameof(application));
        }

        public IMaterial BasePlaneMaterial => application.FindMaterial(BasePlaneMaterialName, true) ?? CreateBasePlaneMaterial();
        public IMaterial WallMaterialIgnored => application.FindMaterial(WallMaterialIgnoredName, true) ?? CreateLightGreySurfaceMaterial();
        public IMaterial WallMaterialInvalid => application.FindMaterial(WallMaterialInvalidName, true) ?? CreateRedSurfaceMaterial();
        public IMaterial WallMaterialValid => application.FindMaterial(WallMaterialValidName, true) ?? CreateGreenSurfaceMaterial();

        private IMaterial CreateBasePlaneMaterial()
        {
            var material = application.CreateMaterial(BasePlaneMaterialName);
            // The result of the stock-colour lookup is dereferenced directly, so a material named
            // "grey" must exist or this throws NullReferenceException. The same holds for the
            // other colour names.
            Color color = application.FindMaterial("grey", false).Color;

            material.Color = color;
            material.Opacity = BasePlaneMaterialOpacity;

            return material;
        }

        private IMaterial CreateGreenSurfaceMaterial()
        {
            var material = application.CreateMaterial(WallMaterialValidName);
            Color color = application.FindMaterial("green", false).Color;

            material.Color = color;
            material.Opacity = WallMaterialOpacity;

            return material;
        }

        private IMaterial CreateRedSurfaceMaterial()
        {
            var material = application.CreateMaterial(WallMaterialInvalidName);
            Color color = application.FindMaterial("red", false).Color;

            material.Color = color;
            material.Opacity = WallMaterialOpacity;

            return material;
        }

        private IMaterial CreateLightGreySurfaceMaterial()
        {
            var material = application.CreateMaterial(WallMaterialIgnoredName);
            Color color = application.FindMaterial("light_grey", false).Color;

            material.Color = color;
            material.Opacity = WallMaterialOpacity;

            return material;
        }
    }
}
