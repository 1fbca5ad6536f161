/*
 * Decides whether teach property categories are shown and in what order. PathTeachCategory holds
 * localized category titles and a sort rank for each title. PathTeachPropertyProviderVisibility
 * reports a provider as displayable only when the given snapper pipeline contains a stage of its
 * relevant type, either directly or wrapped in a DebugFilterWrapper. The handler subclass lets
 * that type be supplied at construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelveVo.UX.PathSnapper;
using UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.EditorsAndOptimizers;

namespace UX.LanviTix.ProcessLayer.Common.Path.TeachPropertyProviders
{
    public static class PathTeachCategory
    {
        public static readonly string AutoRegressionParameters = Properties.Resources.AutoRegression;
        public static readonly string CurveOffsetParameters = Properties.Resources.PathTeachViewCurveOffset;
        public static readonly string HowToUse = Properties.Resources.HowToUseHeader;
        public static readonly string MotionParameters = Properties.Resources.PathTeachViewMotionParameters;
        public static readonly string SharpCornerParameters = Properties.Resources.SharpCornerParameters;
        public static readonly string SnapperPropertiesParameters = Properties.Resources.SnapperProperties;
        public static readonly string SplineBlockParameters = Properties.Resources.SplineParameters;
        public static readonly string TrimParameters = Properties.Resources.TrimParameters;
        public static readonly string VisualizationParameters = Properties.Resources.VisualizationParameters;

        /// <summary>
        /// Keys are the resource strings read by the fields above. Static initializers run in
        /// textual order, so those fields are already set here. Ranks step by 100; for example,
        /// MotionParameters at 300 sorts after CurveOffsetParameters at 200. Two resources with the
        /// same text would make this initializer throw on the duplicate key.
        /// </summary>
        public static Dictionary<string, int> CategoryOrder { get; set; } =
            new Dictionary<string, int>()
            {
                {HowToUse, 0},
                {SnapperPropertiesParameters, 100},
                {CurveOffsetParameters, 200},
                {MotionParameters, 300},
                {TrimParameters, 400},
                {AutoRegressionParameters, 500},
                {SplineBlockParameters, 600},
                {SharpCornerParameters, 700},
                {VisualizationParameters, 800}
            };
    }

    public abstract class PathTeachPropertyProviderVisibility : IPathTeachPropertyProviderVisibility
    {
        public virtual Type RelevantSnapperStageType => null;

        public virtual bool CanDisplay(IPathSnapperPipeline pipeline)
        {
            // A stage matches if its own type equals RelevantSnapperStageType, or if it is a
            // DebugFilterWrapper whose MyFilter has that type. A null pipeline, no matching stage,
            // or the base class's null type all give false.
            if (pipeline?.Stages.FirstOrDefault(x => x.GetType() == this.RelevantSnapperStageType || (x.GetType() == (typeof(DebugFilterWrapper)) && ((DebugFilterWrapper)x).MyFilter.GetType() == RelevantSnapperStageType)) == null)
            {
                return false;
            }

            return true;
        }
    }

    public class PathTeachPropertyProviderVisibilityHandler : PathTeachPropertyProviderVisibility
    {
        /// <summary>
        /// Get-only, so the type passed to the constructor stays fixed for the instance's lifetime.
        /// </summary>
        public override Type RelevantSnapperStageType { get; }

        public PathTeachPropertyProviderVisibilityHandler(Type relevantSnapperStageType)
        {
            this.RelevantSnapperStageType = relevantSnapperStageType;
        }
    }
}
