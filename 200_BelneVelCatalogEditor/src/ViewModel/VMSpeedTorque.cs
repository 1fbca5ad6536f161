/*
 * Exposes a speed-torque MADA parameter as two bindable doubles backed by its "Speed" and "Torque"
 * sub-parameters. Construction looks both up and subscribes to their ObjectChanged events. Those
 * events become PropertyChanged notifications named after the changed sub-parameter.
 * RemoveParameterCommand deletes this parameter from whichever parent holds it in a SubParameters
 * list.
 */
using System;
using System.Globalization;
using System.Windows.Input;
using Syritia.ObjectStore;
using ICommand = System.Windows.Input.ICommand;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.CoreUtil.Windows.Input;

namespace BelneVel.CatalogEditor.ViewModel
{
    /// <summary>
    /// VM for a mada parameter of type speed torque.
    /// </summary>
    public class VMSpeedTorque : VMMadaBase
    {
        #region Fields

        /// <summary>
        /// The "Speed" sub-parameter found at construction; the Speed property reads and writes its
        /// value.
        /// </summary>
        private IMadaParameter speed;

        private IMadaParameter torque;
      
        /// <summary>
        /// Built on first use by the RemoveParameterCommand getter and reused afterwards.
        /// </summary>
        private RelayCommand removeSpeedTorqueCommand;
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="VMSpeedTorque" /> class.
        /// </summary>
        /// <param name="speedTorqueParameter">The speed torque parameter.</param>
        /// <param name="objectStore">The object store.</param>
        /// <param name="atomsServices">The atoms services.</param>
        public VMSpeedTorque(IMadaParameter speedTorqueParameter, IObjectStore objectStore, IAtomsServices atomsServices)
            :base(speedTorqueParameter, objectStore, atomsServices)
        {
            this.InitMadaParameters();
        }
        #endregion

        #region Methods

        /// <summary>
        /// Runs from the constructor so that the speed and torque fields are set before Speed or
        /// Torque can be read, since both properties dereference them.
        /// </summary>
        private void InitMadaParameters()
        {   
            this.speed = GetMadaParameter(this.MadaParameter.SubParameters, "Speed");
            this.speed.ObjectChanged += this.madaParam_ObjectChanged;

            this.torque = GetMadaParameter(this.MadaParameter.SubParameters, "Torque");
            this.torque.ObjectChanged += this.madaParam_ObjectChanged;
        }

        /// <summary>
        /// A change to the sub-parameter named "Torque" raises PropertyChanged("Torque"), matching
        /// the Torque property so its binding refreshes; senders that are not an IMadaParameter are
        /// ignored.
        /// </summary>
        private void madaParam_ObjectChanged(object sender, ObjectChangedEventArgs e)
        {
            if (!(sender is IMadaParameter)) return;
            this.FirePropertyChanged((sender as IMadaParameter).ParameterName);
        }
        #endregion

        #region Properties

        private IMadaParameter MadaParameter
        {
            get
            {
                return (this.NamedDomainObject as IMadaParameter);
            }
        }

        /// <summary>
        /// Gets or sets the speed.
        /// </summary>
        /// <value>
        /// The speed.
        /// </value>
        public double Speed
        {
            get
            {
                // Invariant-culture conversion, so a stored "1500.5" reads as 1500.5 even where
                // the UI culture uses a comma separator; null reads as 0.
                return Convert.ToDouble(this.speed.ParameterValue, CultureInfo.InvariantCulture);
            }
            set
            {
                var cur = Convert.ToDouble(this.speed.ParameterValue, CultureInfo.InvariantCulture);
                // Skips the write when the number is unchanged, so re-setting the same value
                // leaves the parameter alone; a differing value is stored as a double.
                if (cur != value)
                    this.speed.ParameterValue = value;
            }
        }

        /// <summary>
        /// Gets or sets the torque.
        /// </summary>
        /// <value>
        /// The torque.
        /// </value>
        public double Torque
        {
            get
            {
                return Convert.ToDouble(this.torque.ParameterValue, CultureInfo.InvariantCulture);
            }
            set
            {
                var cur = Convert.ToDouble(this.torque.ParameterValue, CultureInfo.InvariantCulture);
                // Same guard as Speed: a stored "12" converts to 12 and equals a new value of
                // 12.0, so nothing is written.
                if (cur != value)
                    this.torque.ParameterValue = value;
            }
        }

        /// <summary>
        /// Gets or sets the remove command.
        /// </summary>
        /// <value>
        /// The remove command.
        /// </value>
        public ICommand RemoveParameterCommand
        {
            get
            {
                if (this.removeSpeedTorqueCommand == null)
                {
                    this.removeSpeedTorqueCommand = new RelayCommand(
                        p =>
                            this.RemoveSpeedTorqueCommandExecute(p));
                }

                return this.removeSpeedTorqueCommand;
            }
        }

        private object RemoveSpeedTorqueCommandExecute(object p)
        {
            var owner = this.NamedDomainObject.Parent;
            using (var trans = new OsTrans(owner))
            {
                // SubParameters is looked up on the parent's runtime type, so any parent exposing
                // such a list works; the item removed is this view model's own domain object.
                var list = owner.GetType().GetProperty("SubParameters").GetValue(owner, new object[] { }) as IDomainObjectList<IMadaParameter>;
                list.Remove((IMadaParameter)this.NamedDomainObject);

                // Called after the removal and before the using block disposes the OsTrans;
                // skipped if Remove throws.
                trans.EndUpdate();
            }

            return null;
        }
        #endregion


    }
}
