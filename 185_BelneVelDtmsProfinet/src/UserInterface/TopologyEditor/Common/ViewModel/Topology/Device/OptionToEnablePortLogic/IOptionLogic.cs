/*
 * Answers whether an option is enabled for a given subslot number.
 */
namespace BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.Common.ViewModel.Topology.Device.OptionToEnablePortLogic
{
    internal interface IOptionLogic
    {
        bool CheckIsEnable(int subSlotNr);
    }
}
