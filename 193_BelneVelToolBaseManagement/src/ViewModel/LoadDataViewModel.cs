using System.Linq.Expressions;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.CoreUtil.Windows;

namespace BelneVel.ToolBaseManagement.ViewModel
{
    public class LoadDataViewModel : NotifyPropertyChanged
    {
        #region Fields

        /// <summary>
        /// Validated input values must lie between 1 and 24. IsValid also depends on the mass
        /// center frame being valid.
        /// </summary>
        private readonly ValidationManager validationManager = new ValidationManager
        {
            Max = 24,
            Min = 1,
        };

        private string checksum;

        private bool isReadOnly;

        private double jx;

        private double jy;

        private double jz;

        /// <summary>
        /// Mass starts at -1 so that the first assignment of any real mass, including 0, differs
        /// from the current value and raises a change notification.
        /// </summary>
        private double mass = -1;

        private FrameViewModel massCenterPoint;

        #endregion

        #region Public Properties

        /// <summary>
        ///     Indicates if the fields to enter the load data values are read only or not.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return isReadOnly;
            }
            set
            {
                if (isReadOnly == value)
                {
                    return;
                }
                isReadOnly = value;
                FirePropertyChanged(()=>IsReadOnly);
            }
        }

        /// <summary>
        ///     Indicates whether the data in the dialog is valid.
        /// </summary>
        public bool IsValid => validationManager.IsValid
                               && MassCenterPoint.IsValid;

        /// <summary>
        ///     The inertia of the load on the x axis.
        /// </summary>
        public double JX
        {
            get
            {
                return jx;
            }
            set
            {
                if (jx == value)
                {
                    return;
                }
                jx = value;
                FirePropertyChanged(()=>JX);
            }
        }

        /// <summary>
        ///     The inertia of the load on the y axis.
        /// </summary>
        public double JY
        {
            get
            {
                return jy;
            }
            set
            {
                if (jy == value)
                {
                    return;
                }
                jy = value;
                FirePropertyChanged(()=>JY);
            }
        }

        /// <summary>
        ///     The inertia of the load on the z axis.
        /// </summary>
        public double JZ
        {
            get
            {
                return jz;
            }
            set
            {
                if (jz == value)
                {
                    return;
                }
                jz = value;
                FirePropertyChanged(()=>JZ);
            }
        }

        /// <summary>
        ///     The load described by its mass, its center of mass and its inertia.
        /// </summary>
        public LoadData LoadData
        {
            get
            {
                // Builds a new LoadData on each read. The inertia is packed into the X, Y and Z
                // parts of a Frame, with the rotation parts set to zero.
                return new LoadData
                       {
                           Inertia = new Frame(jx, jy, jz, 0, 0, 0),
                           Mass = mass,
                           MassCenterPoint = MassCenterPoint.Frame
                       };
            }
            set
            {
                // The setters raise notifications one at a time, so listeners may see a partly
                // updated load between these calls.
                JX = value.Inertia.X;
                JZ = value.Inertia.Z;
                JY = value.Inertia.Y;
                Mass = value.Mass;
                // Replaces the frame on the existing MassCenterPoint view model instead of
                // swapping the instance, so bindings to it stay valid.
                MassCenterPoint.Frame = value.MassCenterPoint;
            }
        }

        /// <summary>
        ///     The mass of the load.
        /// </summary>
        public double Mass
        {
            get
            {
                return mass;
            }
            set
            {
                if (mass == value)
                {
                    return;
                }
                mass = value;
                FirePropertyChanged(()=>Mass);
            }
        }

        /// <summary>
        ///     The location of the center of gravity in relation to the mounting flange.
        /// </summary>
        public FrameViewModel MassCenterPoint
        {
            get
            {
                // Created lazily, so LoadData and IsValid never see a null mass center.
                return massCenterPoint ?? (massCenterPoint = new FrameViewModel());
            }
            set
            {
                if (massCenterPoint == value)
                {
                    return;
                }
                massCenterPoint = value;
                FirePropertyChanged(()=>MassCenterPoint);
            }
        }

        #endregion

        #region Public Methods

        public void ComputeChecksum()
        {
            // Records a baseline for HasChanged. Until it is called, checksum is null and
            // HasChanged always returns true.
            checksum = GetChecksum();
        }

        public string DoubleValidate(string text, string propertyName)
        {
            return validationManager.DoubleValidate(text, propertyName);
        }

        public bool HasChanged()
        {
            return GetChecksum() != checksum;
        }

        #endregion

        #region Private Methods

        private string GetChecksum()
        {
            // The fields are joined with ';' using current-culture number formatting. The result
            // is only compared with itself within the session, so formatting differences do not
            // matter here.
            return $@"{JX};{JY};{JZ};{Mass};{MassCenterPoint.X};{MassCenterPoint.Y};{MassCenterPoint.Z};{
                    MassCenterPoint.A};{MassCenterPoint.B};{MassCenterPoint.C}";
        }

        #endregion
    }
}
