/*
 * Parameterless upgrade steps for an FDT project, plus UpdateAllAtOnce.
 */
namespace BelneVel.Dtms.Base.Base.Upgrade
{
    public interface IFdtProjectUpgrader
    {
        void ExpandBusstructureTree();

        void HideCommunicationChannels();

        void UpdateAllAtOnce();

        void UpdateFdtProjectIcons();
    }
}
