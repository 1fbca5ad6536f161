/*
 * Read-only overview data for one controller, selected by id through SetControllerContext and
 * dropped again through ClearControllerContext.
 */
namespace LanviTix.SafetyConfiguration.UI.Overview
{
    public interface IOverviewViewModel
    {
        string ActivationCode { get; }

        bool ActivationCodeUnsaved { get; }

        string ControllerName { get; }

        string LastModifiedTimeStamp { get; }

        int Version { get; }

        void ClearControllerContext();

        void SetControllerContext(string controllerId);
    }
}
