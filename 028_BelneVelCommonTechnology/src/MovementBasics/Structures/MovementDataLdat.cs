using BelneVel.Common.Technology.InlineFormGeneration.Attributes;
using System.Collections.Generic;
using System.Globalization;

namespace BelneVel.Common.Technology.MovementBasics.Structures
{
    /// <summary>
    /// Defines a data structure for Movement Data of type LDAT for path specific commandos.
    /// </summary>
    /// <seealso cref="BelneVel.Common.Technology.MovementBasics.Structures.MovementData" />
    [KrlType("LDAT")]
    public class MovementDataLdat : MovementData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MovementDataLdat"/> class.
        /// </summary>
        /// <param name="provider">The provider.</param>
        public MovementDataLdat(MovementBase provider) : base(provider)
        {
            // Created eagerly because the CircModeToKrl getter and setter reach into CmData and
            // its nested structures without null checks.
            CmData = new CircModeData(provider);
        }

        /// <summary>
        /// Gets or sets the circ mode.
        /// </summary>
        /// <value>
        /// The circ mode.
        /// </value>
        [IsKrlEntry("CB", "CircModeToKrl")]
        public string CircMode { get; set; }

        /// <summary>
        /// Gets or sets the cm data.
        /// </summary>
        /// <value>
        /// The cm data.
        /// </value>
        public CircModeData CmData { get; set; }

        /// <summary>
        /// Gets or sets the circ mode to krl.
        /// </summary>
        /// <value>
        /// The circ mode to krl.
        /// </value>
        public string CircModeToKrl
        {
            get
            {
                // Before serializing, the flat aux and end orientation properties are copied into
                // CmData. The form edits the flat properties, and CmData is only the KRL shape, so
                // skipping this copy would emit stale values.
                this.CmData.AuxPtData.Ori = this.OriBehaviorAuxPoint;
                this.CmData.AuxPtData.E1 = this.OriBehaviorAuxE1;
                this.CmData.AuxPtData.E2 = this.OriBehaviorAuxE2;
                this.CmData.AuxPtData.E3 = this.OriBehaviorAuxE3;
                this.CmData.AuxPtData.E4 = this.OriBehaviorAuxE4;
                this.CmData.AuxPtData.E5 = this.OriBehaviorAuxE5;
                this.CmData.AuxPtData.E6 = this.OriBehaviorAuxE6;
                this.CmData.TargetPtData.Ori = this.OriBehaviorEndPoint;
                this.CmData.TargetPtData.E1 = this.OriBehaviorEndE1;
                this.CmData.TargetPtData.E2 = this.OriBehaviorEndE2;
                this.CmData.TargetPtData.E3 = this.OriBehaviorEndE3;
                this.CmData.TargetPtData.E4 = this.OriBehaviorEndE4;
                this.CmData.TargetPtData.E5 = this.OriBehaviorEndE5;
                this.CmData.TargetPtData.E6 = this.OriBehaviorEndE6;
                return this.CmData.ToKrl();
            }
            set
            {
                // This reverses the getter. It parses the KRL text into CmData first, then copies
                // the nested values back into the flat properties the form binds to, so the two
                // stay in step both ways.
                this.CmData.InitFromString(value);
                this.OriBehaviorAuxPoint = this.CmData.AuxPtData.Ori;
                this.OriBehaviorAuxE1 = this.CmData.AuxPtData.E1;
                this.OriBehaviorAuxE2 = this.CmData.AuxPtData.E2;
                this.OriBehaviorAuxE3 = this.CmData.AuxPtData.E3;
                this.OriBehaviorAuxE4 = this.CmData.AuxPtData.E4;
                this.OriBehaviorAuxE5 = this.CmData.AuxPtData.E5;
                this.OriBehaviorAuxE6 = this.CmData.AuxPtData.E6;
                this.OriBehaviorEndPoint = this.CmData.TargetPtData.Ori;
                this.OriBehaviorEndE1 = this.CmData.TargetPtData.E1;
                this.OriBehaviorEndE2 = this.CmData.TargetPtData.E2;
                this.OriBehaviorEndE3 = this.CmData.TargetPtData.E3;
                this.OriBehaviorEndE4 = this.CmData.TargetPtData.E4;
                this.OriBehaviorEndE5 = this.CmData.TargetPtData.E5;
                this.OriBehaviorEndE6 = this.CmData.TargetPtData.E6;
            }
        }

        /// <summary>
        /// Gets or sets the aproximation factor.
        /// </summary>
        /// <value>
        /// The aproximation factor.
        /// </value>
        [IsKrlEntry("APO_FAC")]
        [Min(0)]
        [Step(1)]
        [Max(100)]
        [DefaultValue(50)]
        public double AproximationFactor { get; set; }

        /// <summary>
        /// The approximation distance.
        /// </summary>
        private double approxDist;

        /// <summary>
        /// Gets or sets the approximation distance.
        /// </summary>
        /// <value>
        /// The approximation distance.
        /// </value>
        [IsKrlEntry("APO_DIST", "approximationDistance")]
        [Unit("mm")]
        [Min(0)]
        [Step(1)]
        [Max(500)]
        [DefaultValue(500)]
        [IsVisibleInParaList(-1)]
        [Label("TechHandler#ApproximationDistance")]
        public double ApproximationDistance
        {
            get { return approxDist; }
            set
            {
                // Each assignment is also reported to the provider as the last distance used.
                // Assignments that arrive through the KRL string setter report as well.
                approxDist = value;
                this.provider?.SetLastApproximationDistance(value);
            }
        }

        /// <summary>
        /// Gets or sets the aproximation distance.
        /// </summary>
        /// <value>
        /// The aproximation distance.
        /// </value>
        public string approximationDistance
        {
            get
            {
                return this.ApproximationDistance.ToString(CultureInfo.InvariantCulture);
            }
            set
            {
                // For non-spline movements a parsed value is clipped to GetMax. With the attribute
                // Max of 500, 800 becomes 500 and 120 stays 120. Spline providers take the value
                // unclipped.
                if(!(provider is SplineBase beginSpline))
                {
                    // InvariantCulture keeps "12.5" from being read as 125 under cultures whose
                    // decimal separator is a comma. Text that is not a number throws a
                    // FormatException.
                    double forProperty = double.Parse(value, CultureInfo.InvariantCulture);
                    double max = GetMax(nameof(ApproximationDistance));
                    ApproximationDistance = (forProperty < max) ? forProperty : max;
                }
                else
                {
                    ApproximationDistance = double.Parse(value, CultureInfo.InvariantCulture);
                }
                // Update runs after either branch, so the dependent state refreshes whether or not
                // the value was clipped.
                this.Update();
            }
        }

        /// <summary>
        /// Gets or sets the axis acceleration.
        /// </summary>
        /// <value>
        /// The axis acceleration.
        /// </value>
        [IsKrlEntry("AXIS_ACC")]
        [Unit("%")]
        [Min(0)]
        [Step(1)]
        [Max(100)]
        [DefaultValue(100)]
        [IsVisibleInParaList(-1)]
        [Label("TechHandler#AxisAcceleration")]
        public double AxisAcceleration { get; set; }

        /// <summary>
        /// Gets or sets the axis velocity.
        /// </summary>
        /// <value>
        /// The axis velocity.
        /// </value>
        [IsKrlEntry("AXIS_VEL")]
        [Unit("%")]
        [Min(0)]
        [Step(1)]
        [Max(100)]
        [DefaultValue(100)]
        [IsVisibleInParaList(-1)]
        [Label("TechHandler#AxisVelocity")]
        public double AxisVelocity { get; set; }

        /// <summary>
        /// Gets or sets the type of the circ.
        /// </summary>
        /// <value>
        /// The type of the circ.
        /// </value>
        [IsKrlEntry("CIRC_TYP")]
        [DefaultValue("#BASE")]
        [IsList("CircTypes")]
        [IsVisibleInParaList(-1)]
        [Label("TechHandler#CircType")]
        public string CircType { get; set; }

        /// <summary>
        /// Gets the circ types.
        /// </summary>
        /// <value>
        /// The circ types.
        /// </value>
        public Dictionary<string, string> CircTypes => new Dictionary<string, string>
        {
            { "#BASE", provider.Resources.GetString("TechHandler#BaseOriented") },
            { "#PATH", provider.Resources.GetString("TechHandler#PathOriented") }
        };

        /// <summary>
        /// Gets or sets the jerk factor.
        /// </summary>
        /// <value>
        /// The jerk factor.
        /// </value>
        [IsKrlEntry("JERK_FAC")]
        [DefaultValue(50)]
        public double JerkFactor { get; set; }

        /// <summary>
        /// Gets or sets the orientation type.
        /// </summary>
        /// <value>
        /// The orientation type.
        /// </value>
        [IsList("OrientationTypes")]
        [Label("TechHandler#OrientationTypes")]
        [IsVisibleInParaList(-1)]
        [IsKrlEntry("ORI_TYP", "CheckOrientationTypeKrl")]
        [DefaultValue("#VAR")]
        public string OrientationType { get; set; }

        /// <summary>
        /// Gets or sets the ori behavior aux e1.
        /// </summary>
        /// <value>
        /// The ori behavior aux e1.
        /// </value>
        [DefaultValue("#CONSIDER")]
        [IsList("OriBehaviorsForAuxPoint")]
        [IsVisibleInParaList(-1, 1)]
        [Label("TechHandler#OriBehaviorAuxE1")]
        public string OriBehaviorAuxE1 { get; set; }

        /// <summary>
        /// Gets or sets the ori behavior aux e2.
        /// </summary>
        /// <value>
        /// The ori behavior aux e2.
        /// </value>
        [DefaultValue("#CONSIDER")]
        [IsList("OriBehaviorsForAuxPoint")]
        [IsVisibleInParaList(-1, 1)]
        [Label("TechHandler#OriBehaviorAuxE2")]
        public string OriBehaviorAuxE2 { get; set; }

        /// <summary>
        /// Gets or sets the ori behavior aux e3.
        /// </summary>
        /// <value>
        /// The ori behavior aux e3.
        /// </value>
        [DefaultValue("#CONSIDER")]
        [IsList("OriBehaviorsForAuxPoint")]
        [IsVisibleInParaList(-1, 1)]
        [Label("TechHandler#OriBehaviorAuxE3")]
        public string OriBehaviorAuxE3 { get; set; }

        /// <summary>
        /// Gets or sets the ori behavior aux e4.
        /// </summary>
        /// <value>
        /// The ori behavior aux e4.
        /// </value>
        [DefaultValue("#CONSIDER")]
        [IsList("OriBehaviorsForAuxPoint")]
        [IsVisibleInParaList(-1, 1)]
        [Label("TechHandler#OriBehaviorAuxE4")]
        public string OriBehaviorAuxE4 { get; set; }

        /// <summary>
        /// Gets or sets the ori behavior aux e5.
        /// </summary>
        /// <value>
        /// The ori behavior aux e5.
        /// </value>
        [DefaultValue("#CONSIDER")]
        [IsList("OriBehaviorsForAuxPoint")]
        [IsVisibleInParaList(-1, 1)]
        [Label("TechHandler#OriBehaviorAuxE5")]
        public string OriBehaviorAuxE5 { get; set; }

        /// <summary>
        /// Gets or sets the ori behavior aux e6.
        /// </summary>
        /// <value>
        /// The ori behavior aux e6.
        /// </value>
        [DefaultValue("#CONSIDER")]
        [IsList("OriBehaviorsForAuxPoint")]
        [IsVisibleInParaList(-1, 1)]
        [Label("TechHandler#OriBehaviorAuxE6")]
        public string OriBehaviorAuxE6 { get; set; }

        /// <summary>
        /// Gets or sets the ori behavior aux point.
        /// </summary>
        /// <value>
        /// The ori behavior aux point.
        /// </value>
        [DefaultValue("#CONSIDER")]
        [IsList("OriBehaviorsForAuxPoint")]
        [IsVisibleInParaList(-1, 1)]
        [Label("TechHandler#OriBehaviorAuxPoint")]
        public string OriBehaviorAuxPoint { get; set; }

        /// <summary>
        /// Gets or sets the ori behavior end e1.
        /// </summary>
        /// <value>
        /// The ori behavior end e1.
        /// </value>
        [DefaultValue("#INTERPOLATE")]
        [IsList("OriBehaviorsForEndPoint")]
        [IsVisibleInParaList(-1, 1)]
        [Label("TechHandler#OriBehaviorEndE1")]
        public string OriBehaviorEndE1 { get; set; }

        /// <summary>
        /// Gets or sets the ori behavior end e2.
        /// </summary>
        /// <value>
        /// The ori behavior end e2.
        /// </value>
        [DefaultValue("#INTERPOLATE")]
        [IsList("OriBehaviorsForEndPoint")]
        [IsVisibleInParaList(-1, 1)]
        [Label("TechHandler#OriBehaviorEndE2")]
        public string OriBehaviorEndE2 { get; set; }

        /// <summary>
        /// Gets or sets the ori behavior end e3.
        /// </summary>
        /// <value>
        /// The ori behavior end e3.
        /// </value>
        [DefaultValue("#INTERPOLATE")]
        [IsList("OriBehaviorsForEndPoint")]
        [IsVisibleInParaList(-1, 1)]
        [Label("TechHandler#OriBehaviorEndE3")]
        public string OriBehaviorEndE3 { get; set; }

        /// <summary>
        /// Gets or sets the ori behavior end e4.
        /// </summary>
        /// <value>
        /// The ori behavior end e4.
        /// </value>
        [DefaultValue("#INTERPOLATE")]
        [IsList("OriBehaviorsForEndPoint")]
        [IsVisibleInParaList(-1, 1)]
        [Label("TechHandler#OriBehaviorEndE4")]
        public string OriBehaviorEndE4 { get; set; }

        /// <summary>
        /// Gets or sets the ori behavior end e5.
        /// </summary>
        /// <value>
        /// The ori behavior end e5.
        /// </value>
        [DefaultValue("#INTERPOLATE")]
        [IsList("OriBehaviorsForEndPoint")]
        [IsVisibleInParaList(-1, 1)]
        [Label("TechHandler#OriBehaviorEndE5")]
        public string OriBehaviorEndE5 { get; set; }

        /// <summary>
        /// Gets or sets the ori behavior end e6.
        /// </summary>
        /// <value>
        /// The ori behavior end e6.
        /// </value>
        [DefaultValue("#INTERPOLATE")]
        [IsList("OriBehaviorsForEndPoint")]
        [IsVisibleInParaList(-1, 1)]
        [Label("TechHandler#OriBehaviorEndE6")]
        public string OriBehaviorEndE6 { get; set; }

        /// <summary>
        /// Gets or sets the ori behavior end point.
        /// </summary>
        /// <value>
        /// The ori behavior end point.
        /// </value>
        [DefaultValue("#INTERPOLATE")]
        [IsList("OriBehaviorsForEndPoint")]
        [IsVisibleInParaList(-1, 1)]
        [Label("TechHandler#OriBehaviorEndPoint")]
        public string OriBehaviorEndPoint { get; set; }

        /// <summary>
        /// Gets the ori behaviors for aux point.
        /// </summary>
        /// <value>
        /// The ori behaviors for aux point.
        /// </value>
        public Dictionary<string, string> OriBehaviorsForAuxPoint => new Dictionary<string, string>
        {
            { "#CONSIDER", provider.Resources.GetString("TechHandler#Consider") },
            { "#INTERPOLATE", provider.Resources.GetString("TechHandler#Interpolate") },
            { "#IGNORE", provider.Resources.GetString("TechHandler#Ignore") }
        };

        /// <summary>
        /// Gets the ori behaviors for end point.
        /// </summary>
        /// <value>
        /// The ori behaviors for end point.
        /// </value>
        public Dictionary<string, string> OriBehaviorsForEndPoint => new Dictionary<string, string>
        {
            { "#EXTRAPOLATE", provider.Resources.GetString("TechHandler#Extrapolate") },
            { "#INTERPOLATE", provider.Resources.GetString("TechHandler#Interpolate") }
        };

        /// <summary>
        /// Gets the orientation types.
        /// </summary>
        /// <value>
        /// The orientation types.
        /// </value>
        public Dictionary<string, string> OrientationTypes
        {
            // The dictionary is rebuilt on every read, so the offered options follow the
            // provider's current fold state and the current resource language.
            get
            {
                var list = new Dictionary<string, string>();
                list.Add("#VAR", provider.Resources.GetString("TechHandler#Default"));
                list.Add("#JOINT", provider.Resources.GetString("TechHandler#WristPTP"));
                // "#IGNORE" is offered only when the provider is a spline on a spline fold, and it
                // is placed before "#CONSTANT" in the list order.
                if(provider is SplineBase spl && spl.IsOnSplineFold)
                {
                    list.Add("#IGNORE", provider.Resources.GetString("TechHandler#IgnoreOrientation"));
                }
                list.Add("#CONSTANT", provider.Resources.GetString("TechHandler#ConstantOrientation"));
                return list;
            }
        }

        /// <summary>
        /// Gets or sets the check orientation type krl.
        /// </summary>
        /// <value>
        /// The check orientation type krl.
        /// </value>
        public string CheckOrientationTypeKrl
        {
            get
            {
                // On a spline fold the stored type is written as it is, "#IGNORE" included.
                if(provider is SplineBase spl && spl.IsOnSplineFold)
                {
                    return OrientationType;
                }
                // Off a fold, "#IGNORE" is not offered, so a stored "#IGNORE" is written as "#VAR"
                // instead. Reading does not change the stored value.
                if(OrientationType == "#IGNORE")
                {
                    return "#VAR";
                }
                return OrientationType;
            }
            set
            {
                // Incoming KRL is stored without this mapping, so "#IGNORE" read from a file
                // survives until the next write.
                OrientationType = value;
            }
        }

        /// <summary>
        /// Gets the default.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns>The default value for the property.</returns>

        protected internal override double GetDefault(string propertyName)
        {

            // For spline providers the distance default is 500 mm, no matter what the base lookup
            // would give.
            if(propertyName == nameof(ApproximationDistance) && provider is SplineBase)
            {
                return 500;
            }

            return base.GetDefault(propertyName);
        }

        /// <summary>
        /// Gets the maximum.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns>The maximum value for the property.</returns>

        protected internal override double GetMax(string propertyName)
        {
            // For spline providers the cap is 500. The clipping in approximationDistance skips
            // splines anyway, so this cap applies only where other code calls GetMax.
            if(propertyName == nameof(ApproximationDistance) && provider is SplineBase)
            {
                return 500;
            }

            return base.GetMax(propertyName);
        }
    }
}
