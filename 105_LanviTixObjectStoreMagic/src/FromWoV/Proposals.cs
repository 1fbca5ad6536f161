/*
 * Wraps the raw controller proposals from auto-configuration as numbered ProposalControllerItem
 * entries and picks the best of them. The constructor chooses one header type for all items,
 * numbers the items within each proposed controller type, and computes BestProposal at once, so
 * BestProposal is fixed after construction.
 */
using BelneVel.Atoms.Device;
using BelneVel.MadaConfiguration.Connections;
using BelneVel.MadaConfiguration.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace LanviTix.ObjectStoreMagic.FromWoV
{
    internal class Proposals
    {
        private readonly List<ProposalControllerItem> controllerProposals;

        public Proposals(IMadaServices madaServices, IDeviceController deviceController,
            ICollection<ControllerProposal> proposals)
        {
            controllerProposals = new List<ProposalControllerItem>();

            var headerType = ProposalHeaderType.MachineName;
            // Headers switch to include the sensor family when any two proposed position sensors,
            // across all proposals, differ in component type.
            if (AreDifferentPositionSensorsUsed(proposals))
            {
                headerType = ProposalHeaderType.MachineNameWithSensorFamily;
            }

            var sameGroup = proposals.GroupBy(x => x.ProposedController.ControllerType);
            foreach (var group in sameGroup)
            {
                // Numbering restarts for each controller type: two proposals for type A and one
                // for type B are numbered 1, 2 and 1.
                var number = 1;
                foreach (var proposal in group)
                {
                    var item = new ProposalControllerItem(madaServices, deviceController, proposal, number++, headerType);
                    controllerProposals.Add(item);
                }
            }

            BestProposal = GetBestProposal(controllerProposals);
        }

        public ProposalControllerItem BestProposal { get; }

        public IList<ProposalControllerItem> ControllerProposals
        {
            get { return controllerProposals; }
        }

        private static bool AreDifferentPositionSensorsUsed(IEnumerable<ControllerProposal> controllerProposals)
        {
            // The first sensor type seen becomes the reference; proposals without sensors do not
            // affect the result.
            string ptrFamily = null;
            foreach (var controllerProposal in controllerProposals)
            {
                foreach (var sensor in controllerProposal.ProposedPositionSensors)
                {
                    if (ptrFamily == null)
                    {
                        ptrFamily = sensor.ComponentType;
                    }
                    else if (ptrFamily != sensor.ComponentType)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        private static ProposalControllerItem GetBestProposal(IList<ProposalControllerItem> controllerProposals)
        {
            // A robot-preferred package wins even when a non-preferred one has lower change
            // effort. The lowest effort is taken within the preferred set, or otherwise among all
            // items, and an empty list gives null. OrderBy is stable, so ties keep insertion
            // order.
            var bestPreferredProposal = controllerProposals.Where(c => c.ControllerProposal.IsRobotPreferedPackage)
                .OrderBy(x => x.ChangeEffort).FirstOrDefault();
            return bestPreferredProposal ?? controllerProposals.OrderBy(x => x.ChangeEffort).FirstOrDefault();
        }
    }
}
