/*
 * View model for one speed/torque pair stored as a mada parameter with "Speed" and "Torque"
 * sub-parameters. Both are shown as doubles. InitMadaParameters looks up both sub-parameters and
 * subscribes to their ObjectChanged events. Each event is re-raised as PropertyChanged under the
 * sub-parameter's ParameterName, and Dispose removes both handlers. RemoveParameterCommand deletes
 * the wrapped parameter from its parent's SubParameters inside an OsTrans transaction.
 */
using System;
using System.Globalization;
using System.Windows.Input;
using ICommand = System.Windows.Input.ICommand;
using Syritia.ObjectStore;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.AtomsServices;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;

namespace BelneVel.MadaConfig.ViewModel
{
    public class VMSpeedTorque:VMBase
    {
        private IMadaParameter speed;
        private IMadaParameter torque;
        private RelayCommand removeSpeedTorqueCommand;

        public VMSpeedTorque(IMadaParameter speedTorqueParameter, IObjectStore objectStore) :
            base(speedTorqueParameter, objectStore)
        {
            // Both sub-parameters are read here, and Dispose later uses both fields, so the
            // wrapped parameter needs "Speed" and "Torque" entries.
            InitMadaParameters();
        }

        protected override void Dispose(bool disposing)
        {
            speed.ObjectChanged -= madaParam_ObjectChanged;
            torque.ObjectChanged -= madaParam_ObjectChanged;
            base.Dispose(disposing);
        }

        private void InitMadaParameters()
        {
            speed = GetMadaParameter(MadaParameter.SubParameters, "Speed"); 
            speed.ObjectChanged += madaParam_ObjectChanged;
            torque = GetMadaParameter(MadaParameter.SubParameters, "Torque");  
            torque.ObjectChanged += madaParam_ObjectChanged;
        }

        private void madaParam_ObjectChanged(object sender, ObjectChangedEventArgs e)
        {
            if (sender is IMadaParameter)
            {
                // The raised name is the sub-parameter's ParameterName. It reaches the Speed or
                // Torque binding only when that name equals the property name.
                FirePropertyChanged(((IMadaParameter) sender).ParameterName);
            }
        }

        private IMadaParameter MadaParameter
        {
            get { return domainObject as IMadaParameter; }
        }

        public double Speed
        {
            // InvariantCulture makes a stored string such as "1.5" read as 1.5 whatever the UI
            // culture is.
            get { return Convert.ToDouble(speed.ParameterValue, CultureInfo.InvariantCulture); }
            set
            {
                // A value equal to the stored one is not written, so no change event is raised for
                // it. The comparison is exact on doubles.
                if (Convert.ToDouble(speed.ParameterValue,CultureInfo.InvariantCulture)!=value)
                {
                    speed.ParameterValue = value;
                }
            }
        }

        public double Torque
        {
            get { return Convert.ToDouble(torque.ParameterValue, CultureInfo.InvariantCulture); }
            set
            {
                if (Convert.ToDouble(torque.ParameterValue, CultureInfo.InvariantCulture) != value)
                {
                    torque.ParameterValue = value;
                }
            }
        }

        public ICommand RemoveParameterCommand
        {
            get
            {
                if (removeSpeedTorqueCommand == null)
                {
                    // Created on first access and reused, so every binding sees the same command
                    // instance.
                    removeSpeedTorqueCommand = new RelayCommand(p => RemoveSpeedTorqueCommandExecute(p));
                }
                return removeSpeedTorqueCommand;
            }
        }

        private object RemoveSpeedTorqueCommandExecute(object p)
        {
            IDomainObject parent = domainObject.Parent;
            using (OsTrans m = new OsTrans(parent))
            {
                // The parent's SubParameters property is found by reflection on its runtime type.
                // The parent therefore needs a public SubParameters property holding an
                // IDomainObjectList<IMadaParameter>.
                IDomainObjectList<IMadaParameter> subParameters =
                    (parent.GetType().GetProperty("SubParameters").GetValue(parent, null))
                        as IDomainObjectList<IMadaParameter>;
                subParameters.Remove((IMadaParameter) this.domainObject);
                // EndUpdate is called inside the using block after the removal, before the
                // transaction object is disposed.
                m.EndUpdate();
            }
            // The command delegate returns an object, and nothing uses the result.
            return null;
        }
    }
}
