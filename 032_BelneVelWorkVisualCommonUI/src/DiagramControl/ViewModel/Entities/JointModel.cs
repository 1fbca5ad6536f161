/*
 * Line between two data entities. The start end follows StartEntity or falls back to the joint's
 * own Position. The end follows EndEntity or falls back to the loose EndPoint while it has no end
 * entity. AttachToEntities registers the joint in both entities' lists after validation, and
 * DetachFromEntities unregisters it. Both keep the StartEntity and EndEntity references. DoLayout
 * re-syncs Position and announces the computed coordinates, because they change whenever either
 * entity moves. The colour properties only hold defaults set in the constructor.
 */
using System.Windows;
using System.Windows.Media;

namespace BelneVel.WorkVisualCommonUI.DiagramControl.ViewModel.Entities
{
    /// <summary>
    /// A connection line from a start entity to an end entity, or to a loose end point while it is dragged.
    /// </summary>
    public class JointModel : EntityModel
    {
        private Point endPoint;
        private int thickness;
        private bool isHitTestVisible = true;

        public JointModel(IViewModel parent)
            : base(parent)
        {
            DefaultState = EntityStates.Nothing;
            DefaultColor = Colors.Black;
            HighlightColor = Colors.Orange;
            DraggingColor = Colors.Gray;
            SelectedColor = Colors.Blue;
            FixedColor = Colors.DarkGray;
        }

        public DataEntityModel StartEntity { get; set; }

        public DataEntityModel EndEntity { get; set; }

        public EntityStates DefaultState { get; set; }

        public Color DefaultColor { get; set; }

        public Color HighlightColor { get; set; }

        public Color DraggingColor { get; set; }

        public Color SelectedColor { get; set; }

        public Color FixedColor { get; set; }

        public Point EndPoint
        {
            get { return endPoint; }
            set
            {
                endPoint = value;
                // X2 and Y2 are raised, not ScreenX2 and ScreenY2, because the line's end
                // coordinates fall back to EndPoint when there is no end entity.
                FirePropertyChanged("X2");
                FirePropertyChanged("Y2");
            }
        }

        public double ScreenX2
        {
            get { return EndPoint.X; }
            set { EndPoint = new Point(value, EndPoint.Y); }
        }

        public double ScreenY2
        {
            get { return EndPoint.Y; }
            set { EndPoint = new Point(EndPoint.X, value); }
        }

        public double X1
        {
            // With no start entity, the joint's own Position stands in for the start point.
            get { return StartEntity != null ? StartEntity.Position.X : Position.X; }
        }

        public double Y1
        {
            get { return StartEntity != null ? StartEntity.Position.Y : Position.Y; }
        }

        public double X2
        {
            get { return EndEntity != null ? EndEntity.Position.X : EndPoint.X; }
        }

        public double Y2
        {
            get { return EndEntity != null ? EndEntity.Position.Y : EndPoint.Y; }
        }

        public int Thickness
        {
            get { return thickness; }
            set
            {
                thickness = value;
                FirePropertyChanged("Thickness");
            }
        }

        public bool IsHitTestVisible
        {
            get { return isHitTestVisible; }
            set
            {
                isHitTestVisible = value;
                FirePropertyChanged("IsHitTestVisible");
            }
        }

        public void ResetEntityState()
        {
            // With the constructor default, this sets State back to EntityStates.Nothing.
            State = DefaultState;
        }

        /// <summary>
        /// Registers the joint at both ends. Fails without two distinct ends, or when the end entity
        /// does not accept it (unless the test is ignored).
        /// </summary>
        public bool AttachToEntities(bool ignoreAcceptanceTest)
        {
            // Both ends are needed and must differ. Otherwise nothing is registered and false is
            // returned.
            if (StartEntity == null || EndEntity == null || StartEntity == EndEntity)
            {
                return false;
            }
            // Only the end entity is asked, so a start entity's own CanStartJoint is not checked
            // here.
            if (!ignoreAcceptanceTest && !EndEntity.JointIsAcceptable(this))
            {
                return false;
            }
            // Repeating a successful attach does not duplicate the joint, because AddJoint ignores
            // joints already listed.
            StartEntity.AddJoint(this);
            EndEntity.AddJoint(this);
            NeedUpdate = true;
            return true;
        }

        public void DetachFromEntities()
        {
            // Each present end removes the joint independently, so a half-attached joint is still
            // cleaned up. The entity references themselves stay set.
            if (StartEntity != null)
            {
                StartEntity.RemoveJoint(this);
            }
            if (EndEntity != null)
            {
                EndEntity.RemoveJoint(this);
            }
        }

        public override void DoLayout()
        {
            if (StartEntity != null)
            {
                // Position follows the start entity, so the inherited ScreenX and ScreenY match
                // the line's start.
                Position = StartEntity.Position;
            }
            FirePropertyChanged("X1");
            FirePropertyChanged("Y1");
            FirePropertyChanged("X2");
            FirePropertyChanged("Y2");
        }
    }
}
