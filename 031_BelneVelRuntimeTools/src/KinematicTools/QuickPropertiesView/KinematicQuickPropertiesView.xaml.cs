/*
 * Shows a machine's key data as a list of name/value rows and follows the UI selection. The
 * constructor binds the list to one observable collection, subscribes to selection changes and
 * fills it for the given machine. Each time a single kinematic machine becomes selected, Update
 * clears and refills the same collection. Header rows carry an empty value, and data rows come
 * from a new KinematicPropertyReader, so unresolved nodes show "- MISSING -".
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using Syritia.UIFramework;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AFApplicationCore;
using BelneVel.RuntimeTools.KinematicTools.Helper;

namespace BelneVel.RuntimeTools.KinematicTools.QuickPropertiesView
{
    public partial class KinematicQuickPropertiesView : UserControl
    {
        private readonly ObservableCollection<KeyValuePair<string, string>> propertyCollection =
            new ObservableCollection<KeyValuePair<string, string>>();
        /// <summary>
        /// Kept so the selection handler can query the current selection.
        /// </summary>
        private IUIFramework2 uiFramework;

        public KinematicQuickPropertiesView(IKinematicMachine kinematicMachine, IUIFramework2 uiFramework)
        {
            InitializeComponent();

            this.uiFramework = uiFramework;
            uiFramework.SelectedObjectChanged += KinematicChanged;

            // Assigned once; later updates change the collection's contents, and the list follows
            // through its change notifications.
            GunProperties.ItemsSource = propertyCollection;

            // The machine must not be null: the reader tolerates null, but Update reads
            // DisplayName directly.
            Update(kinematicMachine);
        }

        public void KinematicChanged(object sender, EventArgs e)
        {
            // When the selection is not a kinematic machine, the view keeps the previous machine's
            // rows.
            var kinematicMachine = uiFramework.GetSingleSelectedObject() as IKinematicMachine;
            if (kinematicMachine != null)
                Update(kinematicMachine);
        }

        private KeyValuePair<string, string> AddDoubleElement(string name, string value)
        {
            return new KeyValuePair<string, string>(name, value);
        }

        /// <summary>
        /// The row key is the property name alone, without any path.
        /// </summary>
        private KeyValuePair<string, string> AddProperty(string name, Func<string, string> propertyFunction)
        {
            var value = propertyFunction.Invoke(name);
            return new KeyValuePair<string, string>(name, value);
        }

        /// <summary>
        /// Example: path "Krc/ControlParameters/PosGain/ParameterSets" with name "PTP" gives the
        /// row ("PTP", value). The VelGain PTP row has the same key, so the header row before each
        /// pair tells them apart.
        /// </summary>
        private KeyValuePair<string, string> AddProperty(string path, string name,
            Func<string, string, string> propertyFunction)
        {
            var value = string.Empty;
            value = propertyFunction.Invoke(path, name);
            return new KeyValuePair<string, string>(name, value);
        }

        private KeyValuePair<string, string> AddSingleElement(string name)
        {
            return new KeyValuePair<string, string>(name, string.Empty);
        }

        private void Update(IKinematicMachine kinematicMachine)
        {
            // A new reader is created per update because nodes are resolved only in its
            // constructor. Exceptions from the reader are not caught here, so a property with a
            // null value ends Update with a NullReferenceException.
            var propertyReader = new KinematicPropertyReader(kinematicMachine);
            // Cleared first so rows from the previous machine do not remain; the order of the adds
            // below is the display order.
            propertyCollection.Clear();

            propertyCollection.Add(AddDoubleElement("Device: ", kinematicMachine.DisplayName));

            propertyCollection.Add(AddSingleElement("Kinematic Information"));
            propertyCollection.Add(AddProperty("Krc", "SupplyVoltage", propertyReader.ReadKinematicProperty));
            propertyCollection.Add(AddProperty("Krc", "TrafoDisabled", propertyReader.ReadKinematicProperty));
            propertyCollection.Add(AddProperty("Krc", "BrkDelEx", propertyReader.ReadKinematicProperty));
            propertyCollection.Add(AddProperty("Krc", "RequiredBallastResistorPack", propertyReader.ReadKinematicProperty));
            propertyCollection.Add(AddProperty("Krc", "RequiredIntermediateCircuitVoltage", propertyReader.ReadKinematicProperty));

            propertyCollection.Add(AddSingleElement("Default Axis Information"));
            // The axis rows mix values under Krc with CouplingGroupId and ForceControlled, which
            // are read directly from the axis node and are the two that KinematicValidator also
            // checks.
            propertyCollection.Add(AddProperty("Krc", "NominalVelocity", propertyReader.ReadAxisProperty));
            propertyCollection.Add(AddProperty("Krc", "AxisDirection", propertyReader.ReadAxisProperty));
            propertyCollection.Add(AddProperty("CouplingGroupId", propertyReader.ReadAxisProperty));
            propertyCollection.Add(AddProperty("ForceControlled", propertyReader.ReadAxisProperty));

            propertyCollection.Add(AddSingleElement("Drive Informations"));
            propertyCollection.Add(AddProperty("CurrentToUse", propertyReader.ReadDriveProperty));
            propertyCollection.Add(AddSingleElement("PosGain"));
            propertyCollection.Add(AddProperty("Krc/ControlParameters/PosGain/ParameterSets", "PTP",
                propertyReader.ReadDriveProperty));
            propertyCollection.Add(AddProperty("Krc/ControlParameters/PosGain/ParameterSets", "CP",
                propertyReader.ReadDriveProperty));
            propertyCollection.Add(AddSingleElement("VelGain"));
            propertyCollection.Add(AddProperty("Krc/ControlParameters/VelGain/ParameterSets", "PTP",
                propertyReader.ReadDriveProperty));
            propertyCollection.Add(AddProperty("Krc/ControlParameters/VelGain/ParameterSets", "CP",
                propertyReader.ReadDriveProperty));
            propertyCollection.Add(AddSingleElement("VelIntTime"));
            propertyCollection.Add(AddProperty("Krc/ControlParameters/VelIntTime/ParameterSets", "PTP",
                propertyReader.ReadDriveProperty));
            propertyCollection.Add(AddProperty("Krc/ControlParameters/VelIntTime/ParameterSets", "CP",
                propertyReader.ReadDriveProperty));
            propertyCollection.Add(AddProperty("MonitoringSpeed", propertyReader.ReadDriveProperty));
            propertyCollection.Add(AddProperty("MaximalEnergy", propertyReader.ReadDriveProperty));
            propertyCollection.Add(AddProperty("RampStopTime", propertyReader.ReadDriveProperty));
            propertyCollection.Add(AddProperty("RampUpTimeUnderLoad", propertyReader.ReadDriveProperty));
        }
    }
}
