/*
 * Read-only planner options such as planner mode, time limit, seed, smoothing, single-step and
 * display switches, plus a settable list of UI properties.
 */
namespace UX.LanviTix.ProcessLayer.kLibModules.Planner.SettingsUi
{
    using System.Collections.Generic;
    using LANDALIA.klib.kplan;
    using TelveVo.Create3D;

    public interface IKLibPlannerSettings
    {
        bool PathSmoothing { get; }
        GeometricOMPLAdapter.Planner PlannerMode { get; }
        bool ReturnLastPath { get; }
        uint SeedValue { get; }
        bool ShowDisplay { get; }
        
        bool ShowDisplayAndMessageBoxOnCollision { get; }
        bool SingleStep { get; }
        double TimeLimit { get; }
        IList<IProperty> UxProperties { get; set; }
    }
}
