/*
 * Pairs an axis reference with a settable selection flag for picking axes.
 */
using BelneVel.Interfaces.Safety;

namespace BelneVel.SafetyConfig.ViewModel.Interfaces
{
    public interface ISelectableSpaceAxis
    {
        ISafetyAxis AxisRef { get; }

        bool IsSelected { get; set; }
    }
}
