/*
 * Contract that hands out a distance calculator per collision detector and one calculator for all
 * of them, and can be reset.
 */
namespace UX.LanviTix.ProcessLayer.kLibModules.DistanceCalculator.Manager
{
    using LANDALIA.klib.kdist;
    using TelveVo.Create3D;

    public interface IKLibDistanceCalculatorManager
    {
        BaseDistanceCalculator CalculatorForAll { get; }
        BaseDistanceCalculator GetCalculator(ICollisionDetector detector);
        void Reset();
    }
}
