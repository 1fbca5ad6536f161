using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices;
using BelneVel.CoreUtil.Windows.Input;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Input;
using ICommand = System.Windows.Input.ICommand;

namespace BelneVel.MadaConfig.ViewModel
{
    /// <summary>
    /// VM for mada-parameter
    /// </summary>
    public class VMControlParameter : VMBase
    {
        /// <summary>
        /// Sub-parameters of the wrapped parameter, found once at construction and watched for
        /// changes.
        /// </summary>
        private IMadaParameter id;
        private IMadaParameter configFile;
        private RelayCommand removeParameterCommand;

        /// <summary>
        /// Initializes a new instance of the <see cref="VMControlParameter" /> class.
        /// </summary>
        /// <param name="cfControllerMadaParameter">The mada parameter.</param>
        /// <param name="objectStore">The object store.</param>
        public VMControlParameter(IMadaParameter cfControllerMadaParameter, IObjectStore objectStore)
          : base(cfControllerMadaParameter, objectStore)
        {
            InitMadaParameters();
        }

        /// <summary>
        /// Called when [dispose].
        /// </summary>
        /// <param name="disposing">if set to <c>true</c> [disposing].</param>
        protected override void Dispose(bool disposing)
        {
            // Removes the handlers added in InitMadaParameters, so the store objects no longer
            // hold a reference to this view model.
            this.id.ObjectChanged -= this.madaParam_ObjectChanged;
            this.configFile.ObjectChanged -= this.madaParam_ObjectChanged;

            base.Dispose(disposing);
        }

        /// <summary>
        /// Inits the mada parameters.
        /// </summary>
        private void InitMadaParameters()
        {
            // Both sub-parameters must exist: GetMadaParameter returns null for a missing name,
            // and subscribing to null throws.
            this.id = GetMadaParameter(this.MadaParameter.SubParameters, "ID");
            this.id.ObjectChanged += this.madaParam_ObjectChanged;
            this.configFile = GetMadaParameter(this.MadaParameter.SubParameters, "ConfigFile");
            this.configFile.ObjectChanged += this.madaParam_ObjectChanged;
        }

        /// <summary>
        /// update properties, if parameter <paramref name="sender"/> has been changed
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ObjectChangedEventArgs"/> instance containing the event data.</param>
        private void madaParam_ObjectChanged(object sender, ObjectChangedEventArgs e)
        {
            if (sender is IMadaParameter)
            {
                // The parameter name is raised as the property name, so changes to "ID" and
                // "ConfigFile" refresh the properties of the same name.
                FirePropertyChanged((sender as IMadaParameter).ParameterName);
            }
        }

        /// <summary>
        /// Gets the mada parameter.
        /// </summary>
        /// <value>
        /// The mada parameter.
        /// </value>
        private IMadaParameter MadaParameter
        {
            get { return domainObject as IMadaParameter; }
        }

        /// <summary>
        /// Gets or sets the ID.
        /// </summary>
        /// <value>
        /// The ID.
        /// </value>
        public double ID
        {
            get
            {
                // The value is converted with the invariant culture, so text must use a dot for
                // decimals, for example "1.5" gives 1.5; null gives 0.
                return Convert.ToDouble(this.id.ParameterValue, CultureInfo.InvariantCulture);
            }

            set
            {
                // Writes only when the value differs; the new value is stored boxed as a double,
                // not as text.
                if (Convert.ToDouble(id.ParameterValue, CultureInfo.InvariantCulture) != value)
                {
                    id.ParameterValue = value;
                }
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
                // A null value reads as an empty string.
                return Convert.ToString(this.configFile.ParameterValue, CultureInfo.InvariantCulture);
            }

            set
            {
                if (Convert.ToString(this.configFile.ParameterValue, CultureInfo.InvariantCulture) != value)
                {
                    this.configFile.ParameterValue = value;
                }
            }
        }

        /// <summary>
        /// Gets the remove parameter command.
        /// </summary>
        /// <value>
        /// The remove parameter command.
        /// </value>
        public ICommand RemoveParameterCommand
        {
            get
            {
                if (this.removeParameterCommand == null)
                {
                    // The command is created on first access and the same instance is returned
                    // afterwards.
                    this.removeParameterCommand = new RelayCommand((p) =>
                    {
                        RemoveParameterCommandExecute(p);
                    });
                }

                return this.removeParameterCommand;
            }
        }

        /// <summary>
        /// Removes the parameter command execute.
        /// </summary>
        /// <param name="p">The p.</param>
        /// <returns></returns>
        private object RemoveParameterCommandExecute(object p)
        {
            // The parent must expose a SubParameters property holding an IMadaParameter list;
            // reflection is used because the parent is only known as IDomainObject.
            var parentLm = this.domainObject.Parent;
            // The removal runs inside a store transaction on the parent, ended with EndUpdate
            // before the using block disposes it.
            using (var osTrans = new OsTrans(parentLm))
            {
                (parentLm.GetType().GetProperty("SubParameters").GetValue(parentLm, null) as IDomainObjectList<IMadaParameter>).Remove(this.domainObject as IMadaParameter);
                osTrans.EndUpdate();
            }

            return null;
        }
    }
}
