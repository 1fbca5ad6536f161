/*
 * Checks whether the current position allows a touch-up for a reference group and controller, and
 * performs that touch-up.
 */
namespace LanviTix.SafetyConfiguration.UI.ReferencePosition
{
    public interface IAxisTouchUpService
    {
        bool IsCurrentPositionValidForTouchUp(uint referenceGroupNumber, string controllerId);

        void TouchUpReferencePosition(uint referenceGroupNumber, string controllerId);
    }
}
