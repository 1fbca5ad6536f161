/*
 * Places the drives connected to a KPP-S device on the graph. It extends the three-drive layout of
 * its base class with drives 4 to 6. Each extra drive is found through the component's "ServoLink"
 * interface connections by source channel index. The sink of that connection is looked up first as
 * a drive node and then as a coupling group, and the result is cached in a field. MoveYourDrives
 * reads Drive1 to Drive6 and moves every drive it finds into one row below the device node. Each
 * move goes through Device.Move, so the node is added to the shared static MovedNodes list.
 */
using System.Collections.Generic;
using System.Linq;
using Northwoods.GoXam;
using BelneVel.AtomsServices.Algorithms.Topology;
using BelneVel.Atoms.Device;
using BelneVel.MadaConfiguration.WorkVisual.ViewModel;
using System.Windows;
using BelneVel.Atoms.KinematicMachine;

namespace BelneVel.MadaConfiguration.WorkVisual.View
{
    using System.Diagnostics.CodeAnalysis;
    using Atoms = Syritia.ObjectStore.DomainObjects;

    /// <summary>
    /// A KPP-S device in the MaDa editor.
    /// </summary>
    public class KppSr : Ksp
    {
        /// <summary>
        /// The connected drive 4.
        /// </summary>
        private DriveOrGroup drive4;
        /// <summary>
        /// The connected drive 5.
        /// </summary>
        private DriveOrGroup drive5;
        /// <summary>
        /// The connected drive 6.
        /// </summary>
        private DriveOrGroup drive6;

        /// <summary>
        /// Initializes a new instance of the <see cref="KppSr"/> class.
        /// </summary>
        /// <param name="nodes">All nodes in the editor.</param>
        /// <param name="component">The KPP component.</param>
        /// <param name="node">The node representing the KPP.</param>
        /// <param name="etherCatTopologyNode">The EtherCAT topology node.</param>
        /// <param name="kpp">The kpp.</param>
        public KppSr(IEnumerable<Node> nodes, IControllerComponent component, Northwoods.GoXam.Node node, 
            IEtherCatTopologyNode etherCatTopologyNode, BelneVel.MadaConfiguration.WorkVisual.View.Kpp kpp)
            : base(nodes, component, node, etherCatTopologyNode, kpp)
        {
        }

        /// <summary>
        /// Gets the friendly name of the drive 4.
        /// </summary>
        public DriveOrGroup Drive4
        {
            // The cached value is reused only when it is non-null. If no matching connection or
            // node was found, the field stays null and every later get runs the lookup again.
            get
            {
                if (this.drive4 != null)
                {
                    return this.drive4;
                }

                // Requires Component to be set. If several ServoLink connections use source
                // channel index 3, FirstOrDefault takes the first one.
                IInterfaceConnection interfaceConnection = Component.GetConnections<IInterfaceConnection>("ServoLink").FirstOrDefault(x =>
                    x.SourceChannelIndex == 3);

                if (interfaceConnection == null)
                {
                    return null;
                }

                Atoms.IDomainObject domainObject = interfaceConnection.Sink;

                // A plain drive node is preferred. Only when none matches the sink is a coupling
                // group tried, so one sink never yields both kinds.
                this.drive4 = GetDrive(domainObject) ?? this.GetCouplingGroup(domainObject);

                return this.drive4;
            }
        }

        /// <summary>
        /// Gets the friendly name of the drive 5.
        /// </summary>
        public DriveOrGroup Drive5
        {
            // Same lookup and caching as Drive4, but on the ServoLink connection with source
            // channel index 4.
            get
            {
                if (this.drive5 != null)
                {
                    return this.drive5;
                }

                IInterfaceConnection interfaceConnection = Component.GetConnections<IInterfaceConnection>("ServoLink").FirstOrDefault(x =>
                    x.SourceChannelIndex == 4);

                if (interfaceConnection == null)
                {
                    return null;
                }

                Atoms.IDomainObject domainObject = interfaceConnection.Sink;

                this.drive5 = GetDrive(domainObject) ?? this.GetCouplingGroup(domainObject);

                return this.drive5;
            }
        }

        /// <summary>
        /// Gets the friendly name of the 6 drive.
        /// </summary>
        public DriveOrGroup Drive6
        {
            // Same lookup and caching as Drive4, but on the ServoLink connection with source
            // channel index 5.
            get
            {
                if (this.drive6 != null)
                {
                    return this.drive6;
                }

                IInterfaceConnection interfaceConnection = Component.GetConnections<IInterfaceConnection>("ServoLink").FirstOrDefault(x =>
                    x.SourceChannelIndex == 5);

                if (interfaceConnection == null)
                {
                    return null;
                }

                Atoms.IDomainObject domainObject = interfaceConnection.Sink;

                this.drive6 = GetDrive(domainObject) ?? this.GetCouplingGroup(domainObject);

                return this.drive6;
            }
        }

        /// <summary>
        /// Moves the drives connected to this KPP-SR.
        /// </summary>
        public override void MoveYourDrives()
        {
            // The row starts half a node width left of the node's location and lies
            // VerticalDistanceBetweenDriveAndOpposit (176) below it. For example, Location (500,
            // 200) with width 80 gives point1x 460 and point1y 376.
            double halff = this.Node.Bounds.Width / 2;
            double point1x = this.Node.Location.X - (halff);
            double point1y = this.Node.Location.Y + Device.VerticalDistanceBetweenDriveAndOpposit;
            // Adds an extra gap between drives 1 to 3 and drives 4 to 6. The three groups of
            // drives 1 to 3 sit at -100, 0 and +100 from point1x, and drives 4 to 6 sit at +238,
            // +338 and +438.
            double offset = 38;

            // A drive that did not resolve is skipped and its slot in the row is left empty. The
            // other drives keep their fixed positions.
            if (this.Drive1 != null)
            {
                Point p1 = new Point(point1x - HorizontalDriveDistance, point1y);
                this.Drive1.Move(p1);
            }

            if (this.Drive2 != null)
            {
                Point p2 = new Point(point1x, point1y);
                this.Drive2.Move(p2);
            }

            if (this.Drive3 != null)
            {
                Point p3 = new Point(point1x + HorizontalDriveDistance, point1y);
                this.Drive3.Move(p3);
            }

            if (this.Drive4 != null)
            {
                // With point1x 460, drive 4 lands at x = 460 + 200 + 38 = 698 and drive 6 at 460 +
                // 400 + 38 = 898.
                Point p4 = new Point(point1x + 2 * HorizontalDriveDistance + offset, point1y);
                this.Drive4.Move(p4);
            }

            if (this.Drive5 != null)
            {
                Point p5 = new Point(point1x + 3 * HorizontalDriveDistance + offset, point1y);
                this.Drive5.Move(p5);
            }

            if (this.Drive6 != null)
            {
                Point p6 = new Point(point1x + 4 * HorizontalDriveDistance + offset, point1y);
                this.Drive6.Move(p6);
            }
        }

    }
}
