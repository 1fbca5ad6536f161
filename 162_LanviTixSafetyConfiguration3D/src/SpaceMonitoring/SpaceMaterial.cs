/*
 * Supplies the materials used to draw safety spaces in their different states, exported through
 * MEF as ISpaceMonitoringFeatureMaterial. Each property looks up a material by a fixed name in the
 * application. When the lookup returns null, it creates a material with that name and copies its
 * color from a named stock material. Edge materials get only a color, while surface materials also
 * get SurfaceOpacity. Nothing is cached here, so every property read repeats the lookup.
 */
using System;
using System.ComponentModel.Composition;
using LanviTix.SafetyConfiguration.Contracts;
using LanviTix.SafetyConfiguration.Contracts.Enums;
using LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring;

namespace LanviTix.SafetyConfiguration._3D.SpaceMonitoring
{
    [Export(typeof(ISpaceMonitoringFeatureMaterial))]
    public class SpaceMaterial : ISpaceMonitoringFeatureMaterial
    {
        private const string IgnoredSpaceEdgesMaterialName = "safetyIgnoredSpaceEdges";

        private const string IgnoredSpaceSurfaceMaterialName = "safetyIgnoredSpaceSurfaces";

        private const string ProtectedAlarmSpaceEdgesMaterialName = "safetyProtectedAlarmSpaceEdges";

        private const string ProtectedSpaceSurfaceMaterialName = "safetyProtectedSpaceSurfaces";

        private const string StoppingSpaceEdgesMaterialName = "safetyStoppingSpaceEdges";

        /// <summary>
        /// Applied only by the three surface factories; edge materials keep whatever opacity
        /// CreateMaterial gives them.
        /// </summary>
        private const byte SurfaceOpacity = 30;

        private const string WorkingAlarmSpaceEdgesMaterialName = "safetyWorkingAlarmSpaceEdges";

        private const string WorkingAlarmSpaceSurfaceMaterialName = "safetyWorkingAlarmSpaceSurfaces";

        private readonly TelveVo.Create3D.IApplication application;

        [ImportingConstructor]
        public SpaceMaterial([Import(typeof(TelveVo.Create3D.IApplication))] TelveVo.Create3D.IApplication application)
        {
            // A null application is rejected at construction, so the property getters can call it
            // without checks.
            this.application = application ?? throw new ArgumentNullException(nameof(application));
        }

        /// <summary>
        /// Light grey marks an ignored space: SignalSpaceAppearance uses this pair while a space's
        /// signal is inactive.
        /// </summary>
        public TelveVo.Create3D.IMaterial IgnoredSpaceEdgesMaterial =>
            application.FindMaterial(IgnoredSpaceEdgesMaterialName, true) ?? CreateLightGreyEdgesMaterial();

        public TelveVo.Create3D.IMaterial IgnoredSpaceSurfaceMaterial =>
            application.FindMaterial(IgnoredSpaceSurfaceMaterialName, true) ?? CreateLightGreySurfaceMaterial();

        /// <summary>
        /// Protected alarm edges and protected surfaces share blue, and working alarm edges and
        /// surfaces share green. Stopping edges are black and have no matching surface property.
        /// </summary>
        public TelveVo.Create3D.IMaterial ProtectedAlarmSpaceEdgesMaterial =>
            application.FindMaterial(ProtectedAlarmSpaceEdgesMaterialName, true) ?? CreateBlueEdgesMaterial();

        public TelveVo.Create3D.IMaterial WorkingAlarmSpaceEdgesMaterial =>
            application.FindMaterial(WorkingAlarmSpaceEdgesMaterialName, true) ?? CreateGreenEdgesMaterial();

        public TelveVo.Create3D.IMaterial StoppingSpaceEdgesMaterial =>
            application.FindMaterial(StoppingSpaceEdgesMaterialName, true) ?? CreateBlackEdgesMaterial();

        public TelveVo.Create3D.IMaterial ProtectedSpaceSurfaceMaterial =>
            application.FindMaterial(ProtectedSpaceSurfaceMaterialName, true) ?? CreateBlueSurfaceMaterial();

        public TelveVo.Create3D.IMaterial WorkingAlarmSpaceSurfaceMaterial =>
            application.FindMaterial(WorkingAlarmSpaceSurfaceMaterialName, true) ?? CreateGreenSurfaceMaterial();

        private TelveVo.Create3D.IMaterial CreateBlackEdgesMaterial()
        {
            // Uses the same name constant as the lookup in StoppingSpaceEdgesMaterial, so the
            // created material carries the name the getter searches for.
            TelveVo.Create3D.IMaterial blackMaterial = application.CreateMaterial(StoppingSpaceEdgesMaterialName);
            // Only the color is copied from the stock material found with the false flag; its
            // other settings are not taken over.
            blackMaterial.Color = application.FindMaterial("black", false).Color;
            return blackMaterial;
        }

        private TelveVo.Create3D.IMaterial CreateBlueEdgesMaterial()
        {
            TelveVo.Create3D.IMaterial blueMaterial = application.CreateMaterial(ProtectedAlarmSpaceEdgesMaterialName);
            blueMaterial.Color = application.FindMaterial("blue", false).Color;
            return blueMaterial;
        }

        private TelveVo.Create3D.IMaterial CreateBlueSurfaceMaterial()
        {
            TelveVo.Create3D.IMaterial blueMaterial = application.CreateMaterial(ProtectedSpaceSurfaceMaterialName);
            blueMaterial.Color = application.FindMaterial("blue", false).Color;
            // Apart from the name, setting opacity is the only difference between this surface
            // factory and CreateBlueEdgesMaterial.
            blueMaterial.Opacity = SurfaceOpacity;
            return blueMaterial;
        }

        private TelveVo.Create3D.IMaterial CreateGreenEdgesMaterial()
        {
            TelveVo.Create3D.IMaterial greenMaterial = application.CreateMaterial(WorkingAlarmSpaceEdgesMaterialName);
            greenMaterial.Color = application.FindMaterial("green", false).Color;
            return greenMaterial;
        }

        private TelveVo.Create3D.IMaterial CreateGreenSurfaceMaterial()
        {
            TelveVo.Create3D.IMaterial greenMaterial = application.CreateMaterial(WorkingAlarmSpaceSurfaceMaterialName);
            greenMaterial.Color = application.FindMaterial("green", false).Color;
            greenMaterial.Opacity = SurfaceOpacity;
            return greenMaterial;
        }

        private TelveVo.Create3D.IMaterial CreateLightGreyEdgesMaterial()
        {
            TelveVo.Create3D.IMaterial lightGreyMaterial = application.CreateMaterial(IgnoredSpaceEdgesMaterialName);
            // Follows the same pattern as the other factories; this light-grey pair is the
            // fallback for IgnoredSpaceEdgesMaterial and IgnoredSpaceSurfaceMaterial.
            lightGreyMaterial.Color = application.FindMaterial("light_grey", false).Color;
            return lightGreyMaterial;
        }

        private TelveVo.Create3D.IMaterial CreateLightGreySurfaceMaterial()
        {
            TelveVo.Create3D.IMaterial lightGreyMaterial = application.CreateMaterial(IgnoredSpaceSurfaceMaterialName);
            lightGreyMaterial.Color = application.FindMaterial("light_grey", false).Color;
            lightGreyMaterial.Opacity = SurfaceOpacity;
            return lightGreyMaterial;
        }
    }
}
