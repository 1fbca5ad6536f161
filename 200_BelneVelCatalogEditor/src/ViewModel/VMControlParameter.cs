/*
 * Presents a controller-section MADA parameter to the UI as two bindable values, ID and
 * ConfigFile, backed by the sub-parameters of those names. Construction looks both sub-parameters
 * up once and subscribes to their ObjectChanged events, which are re-raised as PropertyChanged
 * under the sub-parameter's name. Dispose removes those subscriptions again. A lazily built
 * command deletes this parameter from its parent's SubParameters list.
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
    /// VM for a control parameter. These are parameters we find in the madadef file in the controller section.
    /// </summary>
    public class VMControlParameter : VMMadaBase
    {
        #region Fields

        /// <summary>
        /// The "ID" sub-parameter cached by InitMadaParameters; ID and Dispose dereference it, so
        /// it must be set before either is used.
        /// </summary>
        private IMadaParameter id;
        private IMadaParameter configFile;
        private RelayCommand removeParameterCommand;
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="VMControlParameter" /> class.
        /// </summary>
        /// <param name="cfControllerMadaParameter">The cf controller mada parameter.</param>
        /// <param name="objectStore">The object store.</param>
        /// <param name="atomsServices">The atoms services.</param>
        public VMControlParameter(IMadaParameter cfControllerMadaParameter, IObjectStore objectStore, IAtomsServices atomsServices)
            : base(cfControllerMadaParameter, objectStore, atomsServices)
        {
            this.InitMadaParameters();
        }
        #endregion

        #region Methods

        /// <summary>
        /// Detaches the handlers attached in InitMadaParameters before the base class disposes, so
        /// the sub-parameters' events no longer reference this view model.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            this.id.ObjectChanged -= this.madaParam_ObjectChanged;
            this.configFile.ObjectChanged -= this.madaParam_ObjectChanged;
            
            base.Dispose(disposing);
        }

        private void InitMadaParameters()
        {
            this.id = GetMadaParameter(this.MadaParameter.SubParameters, "ID");
            this.id.ObjectChanged += this.madaParam_ObjectChanged;

            this.configFile = GetMadaParameter(this.MadaParameter.SubParameters, "ConfigFile");
            this.configFile.ObjectChanged += this.madaParam_ObjectChanged;
        }

        /// <summary>
        /// Sub-parameter names double as property names: a change to "ID" raises
        /// PropertyChanged("ID") and refreshes bindings to ID, and a change to "ConfigFile"
        /// refreshes ConfigFile.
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
        /// Gets or sets the id.
        /// </summary>
        /// <value>
        /// The id value.
        /// </value>
        public double ID
        {
            get 
            {
                // Invariant-culture conversion, so a stored "2.5" reads as 2.5 under any UI
                // culture; a null stored value reads as 0.
                return Convert.ToDouble(this.id.ParameterValue, CultureInfo.InvariantCulture);;
            }
            set
            {
                var cur = Convert.ToDouble(this.id.ParameterValue, CultureInfo.InvariantCulture);
                // Writes only when the number differs, so a binding pushing back the same value
                // leaves the parameter untouched; a new value is stored as a double.
                if (cur != value)
                    this.id.ParameterValue = value;
            }
        }

        /// <summary>
        /// Gets or sets the config file.
        /// </summary>
        /// <value>
        /// The config file.
        /// </value>
        public string ConfigFile
        {
            get
            {
                // Convert.ToString turns a null stored value into an empty string, so an unset
                // ConfigFile and an empty one read the same and setting "" on an unset one writes
                // nothing.
                return Convert.ToString(this.configFile.ParameterValue, CultureInfo.InvariantCulture);
            }
            set
            {
                var cur = Convert.ToString(this.configFile.ParameterValue, CultureInfo.InvariantCulture);
                if (cur != value)
                    this.configFile.ParameterValue = value;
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
                // The RelayCommand is created on first access and the same instance is returned
                // afterwards.
                if (this.removeParameterCommand == null)
                {
                    this.removeParameterCommand = new RelayCommand(
                        p =>
                            this.RemoveParameterCommandExecute(p));
                }

                return this.removeParameterCommand;
            }
        }

        private object RemoveParameterCommandExecute(object p)
        {
            var owner = this.NamedDomainObject.Parent;
            using (var trans = new OsTrans(owner))
            {
                // The parent's list is fetched by reflection on a property named SubParameters, so
                // the parent only needs a property of that name and list type, not a known
                // interface.
                var list = owner.GetType().GetProperty("SubParameters").GetValue(owner, new object[] { }) as IDomainObjectList<IMadaParameter>;
                list.Remove((IMadaParameter)this.NamedDomainObject);

                // Reached only if Remove returned without throwing; the using block disposes the
                // OsTrans either way.
                trans.EndUpdate();
            }
            return null;
        }
        #endregion


    }
}
