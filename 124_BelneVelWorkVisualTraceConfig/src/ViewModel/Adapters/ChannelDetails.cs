using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

using BelneVel.Common.ResourceAccess;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.Contracts.Trace.Model.Features;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters
{
    /// <summary>Adapter class to provide new properties for channel details.</summary>
    public class ChannelDetails : CanExecuteEnabledPropertyChangedNotifier
    {
        #region Fields

        const string KxrModuleName = "TraceConfig";
        /// <summary>
        /// Display names are looked up in the "TraceConfig" resource module.
        /// </summary>
        readonly IResourceAccessor resourceAccessor = new FrameworkResourceAccessor(KxrModuleName, true);

        private List<int> instances = new List<int>();
        /// <summary>
        /// -1 marks an unset ID; a single channel has EndID equal to StartID.
        /// </summary>
        private int endID = -1;
        private int startID = -1;
        
        #endregion

        #region Constructors

        /// <summary>Initializes a new instance of the <see cref="ChannelDetails" /> class.</summary>
        public ChannelDetails()
        {
        }

        /// <summary>Initializes a new instance of the <see cref="ChannelDetails" /> class.</summary>
        /// <param name="channel">The channel.</param>
        /// <param name="instances">The instances.</param>
        /// <param name="moduleName">The module name.</param>
        public ChannelDetails(Channel channel, List<int> instances, string moduleName)
        {
            this.ModuleName = moduleName;
            this.Name = channel.Name;
            this.ID = channel.ID;
            this.Instances = instances;
            this.Type = channel.Type;
        }

        /// <summary>Initializes a new instance of the <see cref="ChannelDetails" /> class.</summary>
        /// <param name="array">The array.</param>
        /// <param name="instances">The instances.</param>
        /// <param name="moduleName">The module name.</param>
        public ChannelDetails(ChannelArray array, List<int> instances, string moduleName)
        {
            this.ModuleName = moduleName;
            this.Name = array.Name;
            // For an array, ID takes the array's StartID, while StartID takes its StartCount.
            this.ID = array.StartID;
            this.Instances = instances;
            this.Type = array.Type;
            this.StartID = array.StartCount;
            // NumChannels is set after StartID, because its setter derives EndID from StartID.
            this.NumChannels = array.NumChannels;
        }

        #endregion

        #region Properties

        /// <summary>Gets or sets the instances.</summary>
        /// <value>The instances.</value>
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
                // InstancesString is derived from Instances, so both are announced together.
                this.FirePropertyChanged(() => this.InstancesString);
            }
        }

        /// <summary>Gets the instances string.</summary>
        /// <value>The instances string.</value>
        [XmlIgnore]
        public string InstancesString
        {
            get
            {
                if (this.Instances == null)
                {
                    return string.Empty;
                }

                // Joined with commas and no spaces, for example 1, 2 and 5 give "1,2,5"; an empty
                // list gives an empty string.
                string instancesString = string.Empty;

                foreach (int instance in this.Instances)
                {
                    if (instancesString.Length > 0)
                    {
                        instancesString += ",";
                    }

                    instancesString += instance.ToString();
                }

                return instancesString;
            }
        }

        /// <summary>Gets or sets the end ID.</summary>
        /// <value>The end ID.</value>
        public int EndID
        {
            get
            {
                return this.endID;
            }

            set
            {
                this.endID = value;
            }
        }

        /// <summary>Gets or sets the ID.</summary>
        /// <value>The ID.</value>
        public int ID { get; set; }

        /// <summary>Gets the ID string.</summary>
        /// <value>The ID string.</value>
        public string IDString
        {
            get
            {
                // An unset StartID gives an empty string. A range such as 3 to 6 gives "3 - 6".
                if (this.startID == -1)
                {
                    return string.Empty;
                }
                else if (this.startID == this.endID)
                {
                    return this.startID.ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    return this.startID.ToString() + " - " + this.endID.ToString();
                }
            }
        }

        /// <summary>Gets or sets the name of the module.</summary>
        /// <value>The name of the module.</value>
        public string ModuleName { get; set; }

        /// <summary>Gets the display name.</summary>
        /// <value>The display name.</value>
        public string DisplayName
        {
            get
            {
                var regex = new Regex(@"[\$\s\)]");
                // For example, Name "$X (A)" and module "M" give the key "M_X_A"; when the
                // resource lookup returns the key itself, the raw Name is shown.
                var key = this.ModuleName + "_" + regex.Replace(this.Name, "").Replace("(", "_");
                var address = this.resourceAccessor.GetString(this, key);

                return address == key ? this.Name : address;
            }
        }

        /// <summary>Gets or sets the name.</summary>
        /// <value>The name.</value>
        public string Name { get; set; }

        /// <summary>Gets or sets the number of channels.</summary>
        /// <value>The number of channels.</value>
        [XmlIgnore]
        public int NumChannels
        {
            get
            {
                // When StartID is set but EndID is still -1, the count is 1.
                if (this.StartID == -1)
                {
                    return 0;
                }
                else if (this.EndID == -1)
                {
                    return 1;
                }
                else
                {
                    // For example, StartID 4 and EndID 7 give 4 channels.
                    return this.EndID - this.StartID + 1;
                }
            }

            set
            {
                // Zero sets EndID to -1, but the else branch below then overwrites it with StartID
                // - 1, because the two checks are separate if statements.
                if (value == 0)
                {
                    this.EndID = -1;
                }

                if (value == 1)
                {
                    this.EndID = this.StartID;
                }
                else
                {
                    // For example, StartID 4 and value 3 give EndID 6.
                    this.EndID = value + this.StartID - 1;
                }
            }
        }

        /// <summary>Gets or sets the rate.</summary>
        /// <value>The rate.</value>
        public double Rate { get; set; }

        /// <summary>Gets or sets the start ID.</summary>
        /// <value>The start ID.</value>
        public int StartID
        {
            get
            {
                return this.startID;
            }

            set
            {
                this.startID = value;
            }
        }

        /// <summary>Gets or sets the type.</summary>
        /// <value>The type.</value>
        public string Type { get; set; }

        /// <summary>Gets or sets the supported rates.</summary>
        /// <value>The supported rates.</value>
        [XmlIgnore]
        public ReadOnlyCollection<double> SupportedRates { get; set; }

        #endregion

        #region Methods

        /// <summary>Returns a <see cref="System.String"/> that represents this instance.</summary>
        /// <returns>A <see cref="System.String"/> that represents this instance.</returns>
        public override string ToString()
        {
            string instance = string.Empty;

            if (this.Instances != null)
            {
                if (this.Instances.Count > 0)
                {
                    // A single instance gives "[2]"; more than one gives "[first-last]", using the
                    // ends of the list in list order.
                    if (this.Instances.Count == 1)
                    {
                        instance = "[" + this.Instances[0].ToString() + "]";
                    }
                    else
                    {
                        instance = "[" + this.Instances[0].ToString() + "-" + this.Instances[this.Instances.Count - 1].ToString() + "]";
                    }
                }
            }

            if (this.StartID == -1)
            {
                return this.ModuleName + instance + ": " + this.Name;
            }
            else if (this.NumChannels == 1)
            {
                return this.ModuleName + instance + ": " + this.Name + "[" + this.StartID.ToString() + "]";
            }
            else
            {
                // The upper bound is StartID + NumChannels - 1, which equals EndID whenever EndID
                // is set.
                return this.ModuleName + instance + ": " + this.Name + "[" + this.StartID.ToString() + " - " + (this.StartID + this.NumChannels - 1).ToString() + "]";
            }
        }

        #endregion
    }
}
