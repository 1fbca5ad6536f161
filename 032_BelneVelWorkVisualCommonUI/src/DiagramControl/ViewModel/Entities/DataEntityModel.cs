/*
 * Diagram shape that joints can connect to. It keeps its own list of attached joints, which
 * JointModel fills and empties through AddJoint and RemoveJoint. It raises events around those
 * changes. It also decides whether a new joint may end here, and it propagates update flags to its
 * joints.
 */
using System.Collections.Generic;
using System.Windows;

namespace BelneVel.WorkVisualCommonUI.DiagramControl.ViewModel.Entities
{
    /// <summary>
    /// A diagram shape standing for a data object; joints connect two of them.
    /// </summary>
    public class DataEntityModel : EntityModel
    {
        private readonly List<JointModel> joints = new List<JointModel>();
        private System.Drawing.Icon flagIcon;

        public DataEntityModel(IViewModel parent)
            : base(parent)
        {
        }

        public event JointEventHandler JointAttached;

        public event JointEventHandler JointDetaching;

        public ConnectorModes ConnectorMode { get; set; }

        /// <summary>
        /// A small icon flagging the entity (e.g. the time master); null for none.
        /// </summary>
        public System.Drawing.Icon FlagIcon
        {
            get { return flagIcon; }
            set
            {
                flagIcon = value;
                FirePropertyChanged("FlagIcon");
            }
        }

        public List<JointModel> GetJoints()
        {
            // A copy is returned, so callers can detach joints while iterating without changing
            // the list they loop over.
            return new List<JointModel>(joints);
        }

        public virtual bool CanStartJoint()
        {
            return true;
        }

        /// <summary>
        /// A joint is acceptable when it does not start here and does not repeat an existing connection.
        /// </summary>
        public virtual bool JointIsAcceptable(JointModel joint)
        {
            // A joint that starts at this entity can never end at it as well.
            if (joint.StartEntity == this)
            {
                return false;
            }
            foreach (JointModel j in joints)
            {
                // A second joint from the same start entity to this one is refused. The joint
                // under test is skipped, so re-checking an already attached joint does not reject
                // it against itself.
                if (j != joint && j.StartEntity == joint.StartEntity && j.EndEntity == this)
                {
                    return false;
                }
            }
            return true;
        }

        public virtual bool HitTest(Point point)
        {
            // Unlike CircleModel, this test uses the inclusive bounding box from the top-left
            // corner (ScreenX, ScreenY).
            return point.X >= ScreenX && point.X <= ScreenX + Width && point.Y >= ScreenY && point.Y <= ScreenY + Height;
        }

        public void RelativeMovement(Point vector)
        {
            Position = new Point(Position.X + vector.X, Position.Y + vector.Y);
        }

        public void TriggerNeedUpdate()
        {
            // Joints are marked too because their line ends follow this entity's position.
            NeedUpdate = true;
            foreach (JointModel joint in joints)
            {
                joint.NeedUpdate = true;
            }
        }

        internal void AddJoint(JointModel joint)
        {
            // A joint added twice is stored once, and JointAttached fires only for the first add,
            // after the joint is already in the list.
            if (!joints.Contains(joint))
            {
                joints.Add(joint);
                if (JointAttached != null)
                {
                    JointAttached(this, joint);
                }
            }
        }

        internal void RemoveJoint(JointModel joint)
        {
            if (joints.Contains(joint))
            {
                // JointDetaching fires before removal, so handlers still find the joint in the
                // list.
                if (JointDetaching != null)
                {
                    JointDetaching(this, joint);
                }
                joints.Remove(joint);
            }
        }
    }
}
