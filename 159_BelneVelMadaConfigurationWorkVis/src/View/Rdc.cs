/*
 * Represents an Rdc device on the diagram with no behaviour of its own. The constructor passes the
 * node list, component, diagram node and EtherCAT topology node to Device, and all other members
 * come from there.
 */
#region $REV_GUARD$
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.MadaConfiguration.WorkVisual.View;
using Northwoods.GoXam;
using System.Collections.Generic;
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

    public class Rdc : Device
    {
        public Rdc(IEnumerable<Northwoods.GoXam.Node> nodes, IControllerComponent component, Northwoods.GoXam.Node node, IEtherCatTopologyNode etherCatTopologyNode)
            : base(nodes, component, node, etherCatTopologyNode)
        {
        }
    }
}
