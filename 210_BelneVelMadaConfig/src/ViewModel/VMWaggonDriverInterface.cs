/*
 * View model for a waggon driver interface mada parameter with four sub-parameters. Index and
 * Channel are shown as unsigned integers, and Active and Calculated as booleans. Each
 * sub-parameter's ObjectChanged event is forwarded as PropertyChanged under its ParameterName.
 * Dispose releases all four handlers. Setters write only values that differ from the stored one.
 * DisplayName edits rename the wrapped object and, when it is a mada parameter, also set
 * ParameterName to the same text in one OsTrans transaction.
 */
using System;
using Syritia.ObjectStore;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices;
using Syritia.ObjectStore.Model;
using Syritia.ObjectStore.DomainObjects;
using System.Globalization;
using BelneVel.Atoms;

namespace BelneVel.MadaConfig.ViewModel
{
    public class VMWaggonDriverInterface : VMBase
    {
        private IMadaParameter index;
        private IMadaParameter channel;
        private IMadaParameter active;
        private IMadaParameter calculated;
        
        public VMWaggonDriverInterface(IMadaParameter waggonDriverInterfaceMadaParameter, IObjectStore objectStore) :
            base(waggonDriverInterfaceMadaParameter, objectStore)
        {

            // All four sub-parameters are looked up here, and Dispose dereferences every field, so
            // each of them must exist.
            InitMadaParameters(waggonDriverInterfaceMadaParameter);
        }

        protected override void Dispose(bool disposing)
        {
            index.ObjectChanged -= madaParam_ObjectChanged;
            channel.ObjectChanged -= madaParam_ObjectChanged;
            active.ObjectChanged -= madaParam_ObjectChanged;
            // Handlers are removed in the same set as they were added, so no sub-parameter keeps
            // this view model referenced.
            calculated.ObjectChanged -= madaParam_ObjectChanged;
            base.Dispose(disposing);
        }

        private void InitMadaParameters(IMadaParameter parentMadaParameter)
        {
            index = GetMadaParameter(parentMadaParameter.SubParameters, "Index");
            index.ObjectChanged += madaParam_ObjectChanged;
            channel = GetMadaParameter(parentMadaParameter.SubParameters, "Channel");
            channel.ObjectChanged += madaParam_ObjectChanged;
            active = GetMadaParameter(parentMadaParameter.SubParameters, "Active");
            active.ObjectChanged += madaParam_ObjectChanged;
            calculated = GetMadaParameter(parentMadaParameter.SubParameters, "Calculated");
            calculated.ObjectChanged += madaParam_ObjectChanged; ;
        }

        private void madaParam_ObjectChanged(object sender, ObjectChangedEventArgs e)
        {
            if (sender is IMadaParameter)
            {
                FirePropertyChanged(((IMadaParameter)sender).ParameterName);
            }
        }

        public uint Index
        {
            // A stored "3" reads as 3. A negative value or one above uint.MaxValue makes
            // Convert.ToUInt32 throw OverflowException.
            get { return Convert.ToUInt32(index.ParameterValue, CultureInfo.InvariantCulture); }
            set
            {
                // An unchanged value is not written back, so no ObjectChanged event loops back
                // through the handler.
                if (Convert.ToUInt32(index.ParameterValue, CultureInfo.InvariantCulture)!= value )
                {
                    index.ParameterValue = value;
                }
            }
        }

        public uint Channel
        {
            get { return Convert.ToUInt32(channel.ParameterValue, CultureInfo.InvariantCulture); }
            set
            {
                if (Convert.ToUInt32(channel.ParameterValue, CultureInfo.InvariantCulture) != value)
                {
                    channel.ParameterValue = value;
                }
            }
        }

        public bool Active
        {
            // Convert.ToBoolean accepts "True" or "false" in any case and treats numeric 0 as
            // false. A string such as "1" throws FormatException.
            get { return Convert.ToBoolean(active.ParameterValue, CultureInfo.InvariantCulture); }
            set
            {
                if (Convert.ToBoolean(active.ParameterValue, CultureInfo.InvariantCulture) != value)
                {
                    active.ParameterValue = value;
                }
            }
        }

        public bool Calculated
        {
            get { return Convert.ToBoolean(calculated.ParameterValue, CultureInfo.InvariantCulture); }
            set
            {
                if (Convert.ToBoolean(calculated.ParameterValue, CultureInfo.InvariantCulture) != value)
                {
                    calculated.ParameterValue = value;
                }
            }
        }

        /// <summary>
        /// Null when the wrapped object is not an INamedDomainObject, and the DisplayName accessors
        /// then fail.
        /// </summary>
        private INamedDomainObject NamedDomainObject => domainObject as INamedDomainObject;

        public string DisplayName
        {
            get => NamedDomainObject.DisplayName;
            set
            {
                // Setting the same name again does nothing, so no transaction is opened.
                if (NamedDomainObject.DisplayName != value)
                {
                    using (OsTrans trans = new OsTrans(NamedDomainObject))
                    {
                        NamedDomainObject.DisplayName = value;
                        // The parameter's name is kept equal to its display name, so both carry
                        // the edited text.
                        if (NamedDomainObject is IMadaParameter m)
                            m.ParameterName = value;
                        // Both renames fall within the same transaction, which is ended here after
                        // the last change.
                        trans.EndUpdate();
                    }
                }
            }
        }
    }
}
