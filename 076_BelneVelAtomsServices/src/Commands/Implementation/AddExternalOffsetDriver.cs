/*
 * Creates an external offset driver on a kinematic machine and fills in its settings. Execute
 * checks the machine and display name and picks the machine's first kinematic node. Inside an
 * OsTrans opened on the machine, it creates the driver in that node's ExternalOffsetDrivers,
 * copies every argument onto it and ends the update before returning it. DoExecute feeds the
 * public properties into Execute and discards the returned driver, so callers using the command
 * flow must set the properties first.
 */
using System;
using System.Linq;

using Syritia.ObjectStore;

using BelneVel.Atoms.KinematicMachine;

namespace BelneVel.AtomsServices.Commands.Implementation
{
    public class AddExternalOffsetDriver : CommandBase, IAddExternalOffsetDriver
    {
        public AddExternalOffsetDriver(IObjectStore objectStore) : base(objectStore) { }

		public override string CommandName => "AddExternalOffsetDriver";

		public int Debug { get; set; }

		public string DisplayName { get; set; }

		public bool IsStatic { get; set; }

		public IKinematicMachine KinematicMachine { get; set; }

		public PointValues PointOfInterest { get; set; }

		public Sidestep Sidestep { get; set; }

		public double SidestepDistance { get; set; }

		public double SoftwareEndBarrier { get; set; }

		public IExternalOffsetDriver Execute(IKinematicMachine kinematicMachine, string displayName, Sidestep sidestep,
            double sidestepDistance, PointValues pointOfInterest, double softwareEndBarrier, int debug, bool isStatic)
        {
            if (kinematicMachine == null)
            {
                throw new ArgumentNullException("kinematicMachine");
            }

            if (displayName == null)
            {
                throw new ArgumentNullException("displayName");
            }

            // Only the first kinematic node receives the driver. A machine with no nodes is
            // rejected with an ArgumentException naming kinematicMachine.
            var kinematicNode = kinematicMachine.KinematicNodes.FirstOrDefault();
            if (kinematicNode == null)
            {
                throw new ArgumentException("No kinematic node for given machine found", "kinematicMachine");
            }
            using (OsTrans trans = new OsTrans(kinematicMachine))
            {
                var driver = kinematicNode.ExternalOffsetDrivers.AddNew();
                driver.DisplayName = displayName;
                driver.Sidestep = sidestep;
                driver.SidestepDistance = sidestepDistance;
                driver.PointOfInterest = pointOfInterest;
                driver.SoftwareEndBarrier = softwareEndBarrier;
                driver.Debug = debug;
                driver.IsStatic = isStatic;
                // EndUpdate runs after every field is set, and the using block disposes the
                // transaction as the method returns.
                trans.EndUpdate();
                return driver;
            }
        }

        protected override void DoExecute()
        {
            Execute(KinematicMachine, DisplayName, Sidestep, SidestepDistance, PointOfInterest, SoftwareEndBarrier, Debug, IsStatic);
        }
    }
}
