/*
 * Defines the approach directions and sends each OnStart call through a static, swappable
 * implementation that starts as AimUp.Instance. Callers hold a wrapper instance whose OnStart
 * passes the statements, axis and config on unchanged to whatever Implementation holds right now.
 * ResetToDefaultImplementation restores the object captured when the type was first initialised.
 */
using System.Collections.Generic;
using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.AxisOptimisation.AimUp
{
    public enum ApproachAxis
    {
        PlusZ,
        MinusZ,
        PlusY,
        MinusY,
        PlusX,
        MinusX,
        PlusSurfaceNormalR,
        MinusSurfaceNormalR,
        PlusSurfaceNormalL,
        MinusSurfaceNormalL,
        PlusBisector,
        MinusBisector,
        // Names the positioner position editor (013) uses.
        ZMinus = MinusZ,
        YPlus = PlusY,
        YMinus = MinusY,
        XMinus = MinusX,
    }

    public interface IPositionerApproach
    {
        void OnStart(IList<IPositionStatement> statements, ApproachAxis approach_vec_name, int PositionerConfig);
    }

    public class PositioerApproachImplementation : IPositionerApproach
    {
        /// <summary>
        /// Evaluated once at type initialisation, so a reset restores this same object even if
        /// AimUp.Instance later changes.
        /// </summary>
        private static IPositionerApproach DefaultImplementation = AimUp.Instance;

        /// <summary>
        /// Static, so a replacement affects every wrapper instance until reset.
        /// </summary>
        public static IPositionerApproach Implementation { get; set; } = DefaultImplementation;

        public void OnStart(IList<IPositionStatement> statements, ApproachAxis approach_vec_name, int PositionerConfig)
        {
            Implementation.OnStart(statements, approach_vec_name, PositionerConfig);
        }

        public static void ResetToDefaultImplementation() => Implementation = DefaultImplementation;
    }
}
