/*
 * Models a Kpp device on the diagram and lazily resolves what hangs off it: the Ksp it supplies,
 * and up to three drives or coupling groups wired to ServoLink channels 0, 1 and 2. Each found
 * object is cached in a field, so later reads skip the search; a null result is not cached and is
 * searched again on the next read. The Ksp is found through the EtherCAT topology node when one is
 * known, otherwise through the first SupplyLink sink. MoveYourDrives uses the drive properties to
 * place them in a row below the Kpp node.
 */
#region $REV_GUARD$
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.MadaConfiguration.WorkVisual.View;
using Northwoods.GoXam;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using BelneVel.AtomsServices.Algorithms.Topology;
using BelneVel.CoreUtil;
using Syritia.ObjectStore;

#endregion $REV_GUARD$


namespace BelneVel.MadaConfiguration.WorkVisual.View
{
    #region $REV_AUTO_FIELDS$

    #endregion $REV_AUTO_FIELDS$

    public class Kpp : Device
    {
        /// <summary>
        /// Cache for the Ksp lookups. It stays null after a lookup that returns a KppSr, so that
        /// case is resolved again on every read.
        /// </summary>
        private Ksp                              connectedKsp = null;
        /// <summary>
        /// Caches for the drive or coupling group on ServoLink channels 0, 1 and 2, filled on the
        /// first successful read.
        /// </summary>
        private DriveOrGroup                     drive1 = null;
        private DriveOrGroup                     drive2 = null;
        private DriveOrGroup                     drive3 = null;

        /// <summary>
        /// A Kpp placed by the supplier view, which knows no EtherCAT topology node of it.
        /// </summary>
        public Kpp(IEnumerable<Northwoods.GoXam.Node> nodes, IControllerComponent component, Northwoods.GoXam.Node node)
            : this(nodes, component, node, null)
        {
        }

        /// <summary>
        /// With a topology node, ConnectedKsp searches that node's children; without one, it
        /// follows the SupplyLink connection.
        /// </summary>
        public Kpp(IEnumerable<Northwoods.GoXam.Node> nodes, IControllerComponent component, Northwoods.GoXam.Node node, IEtherCatTopologyNode etherCatTopologyNode)
            : base(nodes, component, node, etherCatTopologyNode)
        {
        }

        /// <summary>
        /// The cached Ksp wins. Otherwise a topology node, when present, decides the path even if
        /// its search finds nothing, so SupplyLink is only tried for a Kpp without a topology node.
        /// </summary>
        public Ksp ConnectedKsp
        {
            get
            {
                if (this.connectedKsp != null)
                {
                    return this.connectedKsp;
                }

                if (this.EtherCatTopologyNode != null)
                {
                    return this.GetKspByEtherCatConnection();
                }

                return GetKspSupplyChainConnection();
            }
        }

        public DriveOrGroup Drive1
        {
            get
            {
                if (this.drive1 != null)
                {
                    return this.drive1;
                }

                // Takes the first ServoLink connection with source channel 0. Its sink is tried as
                // a drive and, if that gives null, as a coupling group; a Kpp wired only on
                // channels 1 and 2 gets null here.
                IInterfaceConnection firstDrive = this.Component.GetConnections<IInterfaceConnection>("ServoLink").FirstOrDefault(x => x.SourceChannelIndex == 0);
                if (firstDrive == null)
                {
                    return null;
                }

                // A null result leaves the cache empty, so the next read repeats the search.
                this.drive1 = this.GetDrive(firstDrive.Sink) ?? this.GetCouplingGroup(firstDrive.Sink);

                return this.drive1;
            }
        }

        public DriveOrGroup Drive2
        {
            get
            {
                if (this.drive2 != null)
                {
                    return this.drive2;
                }

                // Same lookup as Drive1, for source channel 1.
                IInterfaceConnection secondDrive = this.Component.GetConnections<IInterfaceConnection>("ServoLink").FirstOrDefault(x => x.SourceChannelIndex == 1);
                if (secondDrive == null)
                {
                    return null;
                }

                this.drive2 = this.GetDrive(secondDrive.Sink) ?? this.GetCouplingGroup(secondDrive.Sink);

                return this.drive2;
            }
        }

        public DriveOrGroup Drive3
        {
            get
            {
                if (this.drive3 != null)
                {
                    return this.drive3;
                }

                // Same lookup as Drive1, for source channel 2.
                IInterfaceConnection thirdDrive = this.Component.GetConnections<IInterfaceConnection>("ServoLink").FirstOrDefault(x => x.SourceChannelIndex == 2);
                if (thirdDrive == null)
                {
                    return null;
                }

                this.drive3 = this.GetDrive(thirdDrive.Sink) ?? this.GetCouplingGroup(thirdDrive.Sink);

                return this.drive3;
            }
        }

        /// <summary>
        /// Only channels 0 and 1 are checked, so a Kpp wired only on channel 2 returns false.
        /// </summary>
        public virtual bool HasDrives()
        {
            return this.Drive1 != null || this.Drive2 != null;
        }

        public void MoveYourDrives()
        {
            // Example: a node at X 500 with width 200 gives startX = 500 - 100 + 61 = 461. Drives
            // then land at X 361, 461 and 561, all 176 below the node's Y. A missing drive leaves
            // its slot empty instead of shifting the others.
            double halfWidth = this.Node.Bounds.Width/2;
            double startX = this.Node.Location.X - halfWidth + 61;
            // set position of drives

            if (this.Drive1 != null)
            {
                this.Drive1.Move(new Point(startX - 100, this.Node.Location.Y + 176));
            }

            if (this.Drive2 != null)
            {
                this.Drive2.Move(new Point(startX, this.Node.Location.Y + 176));
            }

            if (this.Drive3 != null)
            {
                this.Drive3.Move(new Point(startX + 100, this.Node.Location.Y + 176));
            }
        }

        /// <summary>
        /// Walks the topology node's direct children in order and takes the first one that maps to
        /// a Ksp component with a loaded diagram node. Ksp children without a node are skipped.
        /// </summary>
        private Ksp GetKspByEtherCatConnection()
        {
            if (this.EtherCatTopologyNode == null)
            {
                return null;
            }

            // set ksp under kpp
            foreach (IEtherCatTopologyNode childNode in this.EtherCatTopologyNode.Children)
            {
                IControllerComponent childComp = this.GetComponent(childNode);
                if (childComp != null && this.IsKsp(childComp))
                {
                    Northwoods.GoXam.Node loadedNode = this.FindNode(childComp);
                    if (loadedNode != null)
                    {
                        // The new Ksp gets the child as its topology node and this Kpp as its
                        // owner, and it is cached so the walk runs once.
                        this.connectedKsp = new Ksp(this.nodes, childComp, loadedNode, childNode, this);
                        return this.connectedKsp;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Uses only the first SupplyLink sink. A KSP061sr sink becomes a KppSr that is returned
        /// but not cached; any other sink becomes a cached Ksp, even when FindNode returns null and
        /// null is passed as its node.
        /// </summary>
        private Ksp GetKspSupplyChainConnection()
        {
            IControllerComponent oppositeKsp = this.Component.GetConnectionSinks<IControllerComponent, IInterfaceConnection>("SupplyLink").FirstOrDefault();
            if (oppositeKsp != null)
            {
                Northwoods.GoXam.Node loadedNode = this.FindNode(oppositeKsp);
                if (oppositeKsp.ComponentType.Equals("KSP061sr"))
                {
                    return new KppSr(this.nodes, oppositeKsp, loadedNode, null, this);
                }

                this.connectedKsp = new Ksp(this.nodes, oppositeKsp, loadedNode, null, this);
                return this.connectedKsp;
            }

            return null;
        }
    }
}
