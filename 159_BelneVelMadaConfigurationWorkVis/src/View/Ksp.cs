/*
 * Controller component variants that each know which drives hang off their ServoLink channels and
 * where to put them on the diagram. Each variant adds getters for the drives beyond those of its
 * base, resolving a drive from the ServoLink connection with the matching zero-based
 * SourceChannelIndex and caching a found result in a private field. In every override of
 * MoveYourDrives the drives are placed in one row below the node, 100 units apart, with the
 * highest-numbered drive at the right end. Ksp600x7 builds on Ksp600, the other variants on Ksp
 * directly.
 */
namespace BelneVel.MadaConfiguration.WorkVisual.View
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using Atoms;
    using Atoms.Device;
    using AtomsServices.Algorithms.Topology;
    using Northwoods.GoXam;
    using ProjectAnalysis;

    public class Ksp300x2 : Ksp
    {
        /// <summary>
        /// Cached result of Drive4; it stays null until the channel 3 connection resolves to a
        /// drive or coupling group, so a failed lookup is simply repeated on the next read.
        /// </summary>
        private DriveOrGroup drive4;

        private DriveOrGroup drive5;

        private DriveOrGroup drive6;

        /// <summary>
        /// No Kpp is passed to the base class for this variant.
        /// </summary>
        /// <summary>
        /// A Ksp300x2 placed by the supplier view, which knows no EtherCAT topology node of it.
        /// </summary>
        public Ksp300x2(IEnumerable<Node> nodes, IControllerComponent component, Node node)
            : this(nodes, component, node, null)
        {
        }

        /// <summary>
        /// Passes null as the last base argument, so this variant never gives Ksp a Kpp.
        /// </summary>
        public Ksp300x2(IEnumerable<Node> nodes, IControllerComponent component, Node node, IEtherCatTopologyNode etherCatTopologyNode)
            : base(nodes, component, node, etherCatTopologyNode, null)
        {
        }

        /// <summary>
        /// Declared new, so this getter is only reached through a reference typed as this class;
        /// inside MoveYourDrives, this.Drive4 binds here.
        /// </summary>
        public new DriveOrGroup Drive4
        {
            get
            {
                if (this.drive4 != null)
                {
                    return this.drive4;
                }

                // Channel indexes are zero-based: Drive4 reads SourceChannelIndex 3, Drive5 index
                // 4 and Drive6 index 5; if several connections share an index, only the first
                // counts.
                var comp = this.Component.GetConnections<IInterfaceConnection>("ServoLink").FirstOrDefault(x => x.SourceChannelIndex == 3);
                if (comp == null)
                {
                    // No connection on this channel means no drive, and nothing is cached, so a
                    // connection made later is still found.
                    return null;
                }

                // The sink is tried as a single drive first and only then as a coupling group; if
                // both give null, the cache stays empty.
                this.drive4 = this.GetDrive(comp.Sink) ?? this.GetCouplingGroup(comp.Sink);
                return this.drive4;
            }
        }

        public new DriveOrGroup Drive5
        {
            get
            {
                if (this.drive5 != null)
                {
                    return this.drive5;
                }

                var comp = this.Component.GetConnections<IInterfaceConnection>("ServoLink").FirstOrDefault(x => x.SourceChannelIndex == 4);
                if (comp == null)
                {
                    return null;
                }

                this.drive5 = this.GetDrive(comp.Sink) ?? this.GetCouplingGroup(comp.Sink);
                return this.drive5;
            }
        }

        public new DriveOrGroup Drive6
        {
            get
            {
                if (this.drive6 != null)
                {
                    return this.drive6;
                }

                var comp = this.Component.GetConnections<IInterfaceConnection>("ServoLink").FirstOrDefault(x => x.SourceChannelIndex == 5);
                if (comp == null)
                {
                    return null;
                }

                this.drive6 = this.GetDrive(comp.Sink) ?? this.GetCouplingGroup(comp.Sink);
                return this.drive6;
            }
        }

        public override void MoveYourDrives()
        {
            // Worked example: a node at X 1000, Y 200 with width 400 gives x = 1000 − 200 + 283 =
            // 1083 and y = 200 + 176 + 50 = 426; every drive in the row shares that y.
            var width = this.Node.Bounds.Width / 2;
            var x = this.Node.Location.X - width + 283;
            var y = this.Node.Location.Y + 176 + 50;
            // Only Drive1 and Drive4 are placed here: Drive4 at x, e.g. 1083, and Drive1 one slot
            // to its left at 983.
            this.Drive1?.Move(new Point(x - 100, y));
            this.Drive4?.Move(new Point(x + 0, y));
        }
    }

    public class Ksp300x4 : Ksp
    {
        /// <summary>
        /// Cache for Drive4, filled only once the channel 3 lookup finds a drive or coupling group.
        /// </summary>
        private DriveOrGroup drive4;

        /// <summary>
        /// A Ksp300x4 placed by the supplier view, which knows no EtherCAT topology node of it.
        /// </summary>
        public Ksp300x4(IEnumerable<Node> nodes, IControllerComponent component, Node node)
            : this(nodes, component, node, null)
        {
        }

        /// <summary>
        /// Passes null as the Kpp, like the other variants that take no Kpp.
        /// </summary>
        public Ksp300x4(IEnumerable<Node> nodes, IControllerComponent component, Node node, IEtherCatTopologyNode etherCatTopologyNode)
            : base(nodes, component, node, etherCatTopologyNode, null)
        {
        }

        public new DriveOrGroup Drive4
        {
            get
            {
                if (this.drive4 != null)
                {
                    return this.drive4;
                }

                // Same zero-based channel 3 lookup as in Ksp300x2, cached the same way.
                var comp = this.Component.GetConnections<IInterfaceConnection>("ServoLink").FirstOrDefault(x => x.SourceChannelIndex == 3);
                if (comp == null)
                {
                    return null;
                }

                this.drive4 = this.GetDrive(comp.Sink) ?? this.GetCouplingGroup(comp.Sink);
                return this.drive4;
            }
        }

        public override void MoveYourDrives()
        {
            var width = this.Node.Bounds.Width / 2;
            var x = this.Node.Location.X - width + 283;
            var y = this.Node.Location.Y + 176 + 50;
            // Four drives 100 units apart: with x = 1083 they land at 783, 883, 983 and 1083; ?.
            // skips a drive that is not connected and leaves its slot empty.
            this.Drive1?.Move(new Point(x - 300, y));
            this.Drive2?.Move(new Point(x - 200, y));
            this.Drive3?.Move(new Point(x - 100, y));
            this.Drive4?.Move(new Point(x + 0, y));
        }
    }

    public class Ksp300x6 : Ksp
    {
        private DriveOrGroup drive4;

        private DriveOrGroup drive5;

        private DriveOrGroup drive6;

        /// <summary>
        /// A Ksp300x6 placed by the supplier view, which knows no EtherCAT topology node of it.
        /// </summary>
        public Ksp300x6(IEnumerable<Node> nodes, IControllerComponent component, Node node)
            : this(nodes, component, node, null)
        {
        }

        /// <summary>
        /// Passes null as the Kpp to Ksp.
        /// </summary>
        public Ksp300x6(IEnumerable<Node> nodes, IControllerComponent component, Node node, IEtherCatTopologyNode etherCatTopologyNode)
            : base(nodes, component, node, etherCatTopologyNode, null)
        {
        }

        public new DriveOrGroup Drive4
        {
            get
            {
                if (this.drive4 != null)
                {
                    return this.drive4;
                }

                // Drive4, Drive5 and Drive6 read channel indexes 3, 4 and 5 in turn and cache only
                // a found result.
                var comp = this.Component.GetConnections<IInterfaceConnection>("ServoLink").FirstOrDefault(x => x.SourceChannelIndex == 3);
                if (comp == null)
                {
                    return null;
                }

                this.drive4 = this.GetDrive(comp.Sink) ?? this.GetCouplingGroup(comp.Sink);
                return this.drive4;
            }
        }

        public new DriveOrGroup Drive5
        {
            get
            {
                if (this.drive5 != null)
                {
                    return this.drive5;
                }

                var comp = this.Component.GetConnections<IInterfaceConnection>("ServoLink").FirstOrDefault(x => x.SourceChannelIndex == 4);
                if (comp == null)
                {
                    return null;
                }

                this.drive5 = this.GetDrive(comp.Sink) ?? this.GetCouplingGroup(comp.Sink);
                return this.drive5;
            }
        }

        public new DriveOrGroup Drive6
        {
            get
            {
                if (this.drive6 != null)
                {
                    return this.drive6;
                }

                var comp = this.Component.GetConnections<IInterfaceConnection>("ServoLink").FirstOrDefault(x => x.SourceChannelIndex == 5);
                if (comp == null)
                {
                    return null;
                }

                this.drive6 = this.GetDrive(comp.Sink) ?? this.GetCouplingGroup(comp.Sink);
                return this.drive6;
            }
        }

        public override void MoveYourDrives()
        {
            var width = this.Node.Bounds.Width / 2;
            var x = this.Node.Location.X - width + 283;
            var y = this.Node.Location.Y + 176 + 50;
            // Six slots from x − 500 to x; with x = 1083 Drive1 lands at 583 and Drive6 at 1083.
            this.Drive1?.Move(new Point(x - 500, y));
            this.Drive2?.Move(new Point(x - 400, y));
            this.Drive3?.Move(new Point(x - 300, y));
            this.Drive4?.Move(new Point(x - 200, y));
            this.Drive5?.Move(new Point(x - 100, y));
            this.Drive6?.Move(new Point(x + 0, y));
        }
    }

    public class Ksp600 : Ksp
    {
        private DriveOrGroup drive4;

        private DriveOrGroup drive5;

        private DriveOrGroup drive6;

        /// <summary>
        /// A Ksp600 placed by the supplier view, which knows no EtherCAT topology node of it.
        /// </summary>
        public Ksp600(IEnumerable<Node> nodes, IControllerComponent component, Node node)
            : this(nodes, component, node, null)
        {
        }

        /// <summary>
        /// Passes null as the Kpp; the Ksp600x7 constructor chains into this one as well.
        /// </summary>
        public Ksp600(IEnumerable<Node> nodes, IControllerComponent component, Node node, IEtherCatTopologyNode etherCatTopologyNode)
            : base(nodes, component, node, etherCatTopologyNode, null)
        {
        }

        /// <summary>
        /// Ksp600x7 inherits Drive4 to Drive6 from here, with the same channel indexes 3 to 5.
        /// </summary>
        public new DriveOrGroup Drive4
        {
            get
            {
                if (this.drive4 != null)
                {
                    return this.drive4;
                }

                var comp = this.Component.GetConnections<IInterfaceConnection>("ServoLink").FirstOrDefault(x => x.SourceChannelIndex == 3);
                if (comp == null)
                {
                    return null;
                }

                this.drive4 = this.GetDrive(comp.Sink) ?? this.GetCouplingGroup(comp.Sink);
                return this.drive4;
            }
        }

        public new DriveOrGroup Drive5
        {
            get
            {
                if (this.drive5 != null)
                {
                    return this.drive5;
                }

                var comp = this.Component.GetConnections<IInterfaceConnection>("ServoLink").FirstOrDefault(x => x.SourceChannelIndex == 4);
                if (comp == null)
                {
                    return null;
                }

                this.drive5 = this.GetDrive(comp.Sink) ?? this.GetCouplingGroup(comp.Sink);
                return this.drive5;
            }
        }

        public new DriveOrGroup Drive6
        {
            get
            {
                if (this.drive6 != null)
                {
                    return this.drive6;
                }

                var comp = this.Component.GetConnections<IInterfaceConnection>("ServoLink").FirstOrDefault(x => x.SourceChannelIndex == 5);
                if (comp == null)
                {
                    return null;
                }

                this.drive6 = this.GetDrive(comp.Sink) ?? this.GetCouplingGroup(comp.Sink);
                return this.drive6;
            }
        }

        public override void MoveYourDrives()
        {
            var width = this.Node.Bounds.Width / 2;
            var x = this.Node.Location.X - width + 283;
            var y = this.Node.Location.Y + 176 + 50;
            // Same six positions as Ksp300x6 but filled from the right, Drive6 first; each getter
            // is read twice, and after a successful lookup the second read comes from the cache.
            if (this.Drive6 != null)
            {
                var point = new Point(x + 0, y);
                this.Drive6.Move(point);
            }

            if (this.Drive5 != null)
            {
                var point = new Point(x - 100, y);
                this.Drive5.Move(point);
            }

            if (this.Drive4 != null)
            {
                var point = new Point(x - 200, y);
                this.Drive4.Move(point);
            }

            if (this.Drive3 != null)
            {
                var point = new Point(x - 300, y);
                this.Drive3.Move(point);
            }

            if (this.Drive2 != null)
            {
                var point = new Point(x - 400, y);
                this.Drive2.Move(point);
            }

            if (this.Drive1 != null)
            {
                var point = new Point(x - 500, y);
                this.Drive1.Move(point);
            }
        }
    }

    public class Ksp600x7 : Ksp600
    {
        /// <summary>
        /// Cache for the seventh drive, on ServoLink channel index 6.
        /// </summary>
        private DriveOrGroup drive7;

        /// <summary>
        /// A Ksp600x7 placed by the supplier view, which knows no EtherCAT topology node of it.
        /// </summary>
        public Ksp600x7(IEnumerable<Node> nodes, IControllerComponent component, Node node)
            : this(nodes, component, node, null)
        {
        }

        /// <summary>
        /// Chains to the four-argument Ksp600 constructor, which passes null as the Kpp.
        /// </summary>
        public Ksp600x7(IEnumerable<Node> nodes, IControllerComponent component, Node node, IEtherCatTopologyNode etherCatTopologyNode)
            : base(nodes, component, node, etherCatTopologyNode)
        {
        }

        /// <summary>
        /// Declared new, so it is only reached through a reference typed as Ksp600x7 or a subclass
        /// of it.
        /// </summary>
        public new DriveOrGroup Drive7
        {
            get
            {
                if (this.drive7 != null)
                {
                    return this.drive7;
                }

                var comp = this.Component.GetConnections<IInterfaceConnection>("ServoLink").FirstOrDefault(x => x.SourceChannelIndex == 6);
                if (comp == null)
                {
                    return null;
                }

                this.drive7 = this.GetDrive(comp.Sink) ?? this.GetCouplingGroup(comp.Sink);
                return this.drive7;
            }
        }

        /// <summary>
        /// Replaces the six-slot placement of Ksp600 to fit a seventh drive: every drive moves one
        /// slot left, so Drive7 sits at x and Drive1 at x − 600, e.g. 483 for x = 1083.
        /// </summary>
        public override void MoveYourDrives()
        {
            var width = this.Node.Bounds.Width / 2;
            var x = this.Node.Location.X - width + 283;
            var y = this.Node.Location.Y + 176 + 50;
            if (this.Drive7 != null)
            {
                var point = new Point(x + 0, y);
                this.Drive7.Move(point);
            }

            if (this.Drive6 != null)
            {
                var point = new Point(x - 100, y);
                this.Drive6.Move(point);
            }

            if (this.Drive5 != null)
            {
                var point = new Point(x - 200, y);
                this.Drive5.Move(point);
            }

            if (this.Drive4 != null)
            {
                var point = new Point(x - 300, y);
                this.Drive4.Move(point);
            }

            if (this.Drive3 != null)
            {
                var point = new Point(x - 400, y);
                this.Drive3.Move(point);
            }

            if (this.Drive2 != null)
            {
                var point = new Point(x - 500, y);
                this.Drive2.Move(point);
            }

            if (this.Drive1 != null)
            {
                var point = new Point(x - 600, y);
                this.Drive1.Move(point);
            }
        }
    }

    /// <summary>
    /// Adds no drive getters and no placement of its own, so all drive handling comes from Ksp.
    /// </summary>
    public class Ksp600x3 : Ksp
    {
        /// <summary>
        /// A Ksp600x3 placed by the supplier view, which knows no EtherCAT topology node and no Kpp of it.
        /// </summary>
        public Ksp600x3(IEnumerable<Node> nodes, IControllerComponent component, Node node)
            : this(nodes, component, node, null, null)
        {
        }

        /// <summary>
        /// The only variant here that passes a given Kpp on to Ksp; the three-argument constructor
        /// supplies null for both the topology node and the Kpp.
        /// </summary>
        public Ksp600x3(IEnumerable<Node> nodes, IControllerComponent component, Node node, IEtherCatTopologyNode etherCatTopologyNode, Kpp kpp)
            : base(nodes, component, node, etherCatTopologyNode, kpp)
        {
        }
    }
}
