using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Serialization;
using BelneVel.Contracts.Trace.Model.Features;
using BelneVel.Trace.Config.util;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters
{
    /// <summary>Adapter of a trigger of a trace feature, with the values given for its parameters and the instances it is set for.</summary>
    public class FeatureTriggerAdapter : CanExecuteEnabledPropertyChangedNotifier
    {
        #region Fields

        private List<int> instances = new List<int>();

        #endregion

        #region Constructors

        /// <summary>Initializes a new instance of the <see cref="FeatureTriggerAdapter" /> class.</summary>
        public FeatureTriggerAdapter()
        {
            this.ParameterChannels = new ObservableCollection<string>();
        }

        /// <summary>Initializes a new instance of the <see cref="FeatureTriggerAdapter" /> class.</summary>
        /// <param name="featureTrigger">The trigger of the feature.</param>
        /// <param name="moduleName">The name of the feature (module).</param>
        /// <param name="parameterChannels">The channels offered for a channel parameter, as "ID:Name".</param>
        public FeatureTriggerAdapter(FeatureTrigger featureTrigger, string moduleName, ObservableCollection<string> parameterChannels)
        {
            this.FeatureTrigger = featureTrigger;
            this.ModuleName = moduleName;
            this.ParameterChannels = parameterChannels ?? new ObservableCollection<string>();
        }

        #endregion

        #region Properties

        /// <summary>Gets or sets the trigger of the feature.</summary>
        public FeatureTrigger FeatureTrigger { get; set; }

        /// <summary>Gets or sets the name of the feature (module).</summary>
        public string ModuleName { get; set; }

        /// <summary>Gets the name of the trigger.</summary>
        [XmlIgnore]
        public string Name => this.FeatureTrigger?.Name;

        /// <summary>Gets the name shown for the trigger.</summary>
        [XmlIgnore]
        public string DisplayName => this.Name ?? string.Empty;

        /// <summary>Gets or sets the instances (axes) the trigger is set for.</summary>
        public List<int> Instances
        {
            get
            {
                return this.instances;
            }

            set
            {
                this.instances = value;
                this.FirePropertyChanged(() => this.Instances);
                this.FirePropertyChanged(() => this.InstancesString);
            }
        }

        /// <summary>Gets the instances joined with commas, e.g. "1,2,5".</summary>
        [XmlIgnore]
        public string InstancesString => this.Instances == null ? string.Empty : string.Join(",", this.Instances);

        /// <summary>Gets or sets the channels offered for a channel parameter, as "ID:Name".</summary>
        public ObservableCollection<string> ParameterChannels { get; set; }

        /// <summary>Gets a value indicating whether the first parameter names a channel, chosen from <see cref="ParameterChannels"/>.</summary>
        [XmlIgnore]
        public bool ShowParameterChannels => Constants.ChannelIDString.Any(s => s == this.Param1Name);

        /// <summary>Gets the name of the first parameter; empty when the trigger has none.</summary>
        [XmlIgnore]
        public string Param1Name => GetParamName(this.FeatureTrigger?.Param1);

        /// <summary>Gets the name of the second parameter; empty when the trigger has none.</summary>
        [XmlIgnore]
        public string Param2Name => GetParamName(this.FeatureTrigger?.Param2);

        /// <summary>Gets the name of the third parameter; empty when the trigger has none.</summary>
        [XmlIgnore]
        public string Param3Name => GetParamName(this.FeatureTrigger?.Param3);

        /// <summary>Gets the name of the fourth parameter; empty when the trigger has none.</summary>
        [XmlIgnore]
        public string Param4Name => GetParamName(this.FeatureTrigger?.Param4);

        /// <summary>Gets or sets the value of the first parameter.</summary>
        public string Param1Value { get; set; }

        /// <summary>Gets or sets the value of the second parameter.</summary>
        public string Param2Value { get; set; }

        /// <summary>Gets or sets the value of the third parameter.</summary>
        public string Param3Value { get; set; }

        /// <summary>Gets or sets the value of the fourth parameter.</summary>
        public string Param4Value { get; set; }

        #endregion

        #region Methods

        /// <summary>Returns the trigger as shown in the list of selected triggers, e.g. "Ax[1,2]: Name (5, 0)".</summary>
        public override string ToString()
        {
            string instance = this.Instances != null && this.Instances.Any() ? "[" + this.InstancesString + "]" : string.Empty;
            string[] values = new[] { this.Param1Value, this.Param2Value, this.Param3Value, this.Param4Value }.Where(v => !string.IsNullOrEmpty(v)).ToArray();
            string parameters = values.Length == 0 ? string.Empty : " (" + string.Join(", ", values) + ")";
            return this.ModuleName + instance + ": " + this.Name + parameters;
        }

        private static string GetParamName(Param param)
        {
            return param == null || string.IsNullOrEmpty(param.Name) ? string.Empty : param.Name;
        }

        #endregion
    }
}
