/*
 * Supplies offline port validation tooltips for the EtherCAT topology editor; the text returned
 * does not depend on the port passed in.
 */
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;

namespace BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor
{
    public class EtherCatValidationTooltipService : IValidationTooltipService
    {
        public string GetOfflinePortValidationTooltip(string port)
        {
            return "TODO";
        }
    }
}
