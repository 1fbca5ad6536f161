/*
 * Models a Ksp device on the diagram as one link in a chain. ConnectedKsp builds the next Ksp and
 * hands it the same owning Kpp, so repeated reads follow the chain, each link caching only its own
 * successor. The next link comes from the EtherCAT topology children when a topology node is
 * known, otherwise from the first SupplyLink sink. Drives or coupling groups on ServoLink channels
 * 0 to 2 are cached on the first successful read. MoveYourDrives lays them out below the Ksp node
 * with the same offsets Kpp uses.
 */
#region $REV_GUARD$
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.MadaConfiguration.WorkVisual.View;
using Northwoods.GoXam;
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

    public class Ksp : Device
    {
        /// <summary>
        /// Cache for the next Ksp in the chain; null results are not stored.
        /// </summary>
        private Ksp       connectedKsp = null;
        /// <summary>
        /// Caches for the drive or coupling group on ServoLink channels 0, 1 and 2.
        /// </summary>
        private DriveOrGroup drive1       = null;
        private DriveOrGroup drive2       = null;
        private DriveOrGroup drive3       = null;

        /// <summary>
        /// The owning Kpp stored here is passed unchanged to every Ksp this one creates, so all
        /// links share it.
        /// </summary>
        public Ksp(IEnumerable<Northwoods.GoXam.Node> nodes, IControllerComponent component, Northwoods.GoXam.Node node, IEtherCatTopologyNode etherCatTopologyNode, Kpp kpp)
            : base(nodes, component, node, etherCatTopologyNode)
        {
            this.Kpp = kpp;
        }

        public Kpp Kpp { get; private set; }

        /// <summary>
        /// The cached value wins. Otherwise a topology node decides the path even if its search
        /// finds nothing, and SupplyLink is only used without one.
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

                return this.GetKspSupplyChainConnection();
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
                // a drive, then as a coupling group, and a null result is not cached.
                IInterfaceConnection firstDrive = this.Component.GetConnections<IInterfaceConnection>("ServoLink").FirstOrDefault(x => x.SourceChannelIndex == 0);
                if (firstDrive == null)
                {
                    return null;
                }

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

        public DriveOrGroup AnyDrive
        {
            // Returns the first non-null of Drive1, Drive2 and Drive3. A Ksp wired on channels 1
            // and 2 yields Drive2, and the result is null only when all three are missing.
            get { return this.Drive1 != null ? this.Drive1 : this.Drive2 != null ? this.Drive2 : this.Drive3; }
        }

        public virtual void MoveYourDrives()
        {
            // Example: a node at X 300 with width 160 gives startX = 300 - 80 + 61 = 281. Drives
            // land at 181, 281 and 381, all 176 below the node's Y; missing drives leave gaps.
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
        /// Unlike the Kpp lookup, every first SupplyLink sink becomes a plain, cached Ksp. A
        /// missing diagram node is passed as null, and no topology node is set, so the next link
        /// also follows SupplyLink.
        /// </summary>
        private Ksp GetKspSupplyChainConnection()
        {
            IControllerComponent oppositeKsp = this.Component.GetConnectionSinks<IControllerComponent, IInterfaceConnection>("SupplyLink").FirstOrDefault();
            if (oppositeKsp != null)
            {
                Node loadedNode = this.FindNode(oppositeKsp);
                this.connectedKsp = new Ksp(this.nodes, oppositeKsp, loadedNode, null, Kpp);
                return this.connectedKsp;
            }

            return null;
        }

        /// <summary>
        /// Takes the first topology child that maps to a Ksp component with a loaded node. The
        /// child becomes the new Ksp's topology node, so the next link searches topology too.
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
                        this.connectedKsp = new Ksp(this.nodes, childComp, loadedNode, childNode, Kpp);
                        return this.connectedKsp;
                    }
                }
            }

            return null;
        }
    }
}
