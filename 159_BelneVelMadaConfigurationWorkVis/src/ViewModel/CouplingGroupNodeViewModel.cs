/*
 * Shows a group of coupled kinematic nodes as one diagram node, built from CouplingGroupData and
 * one CouplingNodeViewModel per member. Its caption properties join each member's machine, drive
 * or label into a comma-separated list after a localized heading. IsSimulated and
 * IsForceControlled are true when any member qualifies. Nodes caches the members' kinematic nodes
 * on first read, so later changes to GroupNodes are not reflected there or in IsForceControlled.
 */
using JetBrains.Annotations;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.MadaConfiguration.Connections;
using BelneVel.MadaConfiguration.Model;
using BelneVel.MadaConfiguration.WorkVisual.ViewModel.DriveConfiguration;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using BelneVel.MadaConfiguration.Helpers;
using Syritia.ObjectStore;

namespace BelneVel.MadaConfiguration.WorkVisual.ViewModel
{
    public class CouplingGroupNodeViewModel : NodeViewModel
    {
        /// <summary>
        /// The base domain object comes from a static helper because it must be computed before
        /// this constructor's body assigns any fields.
        /// </summary>
        public CouplingGroupNodeViewModel(CouplingGroupData couplingGroupData, IList<CouplingNodeViewModel> groupNodes, IMadaConnectionManager connectionManager) : base(connectionManager, GetDomainObject(couplingGroupData))
        {
            CouplingGroupData = couplingGroupData;
            GroupNodes = groupNodes;
        }

        public CouplingGroupData CouplingGroupData { get; private set; }
        public string CouplingToolTip => Properties.Resources.CouplingGroupToolTip;
        public IList<CouplingNodeViewModel> GroupNodes { get; private set; }
        public ImageSource ImageSource => normal;
        public bool IsForceControlled => Nodes.Any(ForceSensorHelper.IsForceControlled);
        public bool IsSimulated => GroupNodes.Any(groupNode => groupNode.IsSimulated);

        public string MachineInfo
        {
            get
            {
                var sb = new StringBuilder();
                foreach (CouplingNodeViewModel couplingNode in GroupNodes)
                {
                    sb.AppendFormat("{0}, ", couplingNode.Node.MasterDrive.GetMachine());
                }
                // Removes the trailing ", " left by the loop, so "M1, M2, " becomes "M1, M2". With
                // no members the builder stays empty and only the heading and colon remain.
                if (sb.Length > 1)
                    sb.Length -= 2;
                return string.Format("{0}: {1}", Properties.Resources.machines, sb);
            }
        }

        public string MotorInfo
        {
            get
            {
                var sb = new StringBuilder();
                foreach (CouplingNodeViewModel couplingNode in GroupNodes)
                {
                    sb.AppendFormat("{0}, ", couplingNode.Node.MasterDrive.DefaultName());
                }
                if (sb.Length > 1)
                    sb.Length -= 2;
                return string.Format("{0}: {1}", Properties.Resources.drives, sb);
            }
        }

        public string Names
        {
            get
            {
                var sb = new StringBuilder();
                foreach (CouplingNodeViewModel couplingNode in GroupNodes)
                {
                    sb.AppendFormat("{0}, ", couplingNode.Text);
                }
                if (sb.Length > 1)
                    sb.Length -= 2;
                return string.Format("{0}: {1}", Properties.Resources.CouplingGroup, sb);
            }
        }

        /// <summary>
        /// Built lazily on first access and never rebuilt.
        /// </summary>
        public IList<IKinematicNode> Nodes => nodes ?? (nodes = GroupNodes.Select(g => g.Node).ToList());

        /// <summary>
        /// Members are matched with Equals on their Node, and a null argument returns false without
        /// scanning the members.
        /// </summary>
        public bool Contains(IKinematicNode node)
        {
            if (node == null)
                return false;
            foreach (CouplingNodeViewModel groupNode in GroupNodes)
            {
                if (groupNode.Node.Equals(node))
                    return true;
            }
            return false;
        }

        public override string ToString()
        {
            return string.Format("CouplingGroupNodeViewModel -> {0}", CouplingGroupData);
        }

        /// <summary>
        /// Only IsSimulated is re-raised; a binding then re-reads it, which queries every member's
        /// drive parameters again.
        /// </summary>
        public override void UpdateIcons()
        {
            RaisePropertyChanged("IsSimulated", null, null);
        }

        /// <summary>
        /// A nonzero CouplingDriveIndex makes the first drive the base object; otherwise the first
        /// kinematic node is used. First throws if the chosen collection is empty.
        /// </summary>
        private static BelneVel.Atoms.INamedDomainObject GetDomainObject(CouplingGroupData couplingGroupData)
        {
            if (couplingGroupData.CouplingDriveIndex != 0)
                return couplingGroupData.Drives.First();
            return couplingGroupData.Nodes.First();
        }

        /// <summary>
        /// One bitmap shared by all instances, loaded from a pack URI into the WorkVisual
        /// assembly's resources.
        /// </summary>
        private static readonly BitmapImage normal
            = new BitmapImage(new Uri("pack://application:,,,/BelneVel.MadaConfiguration.WorkVisual;component/View/Resources/Motor.png"));

        private IList<IKinematicNode> nodes;
    }
}
