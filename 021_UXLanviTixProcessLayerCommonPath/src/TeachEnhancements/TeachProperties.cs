/*
 * Builds and shares one lazily created table of named configuration properties. Each property is
 * paired with metadata saying whether it is visible, whether it is temporary, and which default it
 * returns to. The static strings below give the Name of many of these properties; the rest take
 * their names from SnapperPropertyNames and MovementRegression. On the first read of Properties,
 * Init gets the general entries from the virtual BaseInit and then appends a second group, so a
 * subclass that overrides BaseInit replaces only the first group. Reset writes every stored
 * default back into its property, and Instance hands out the single object that callers share.
 */
using System.Collections.Generic;
using UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.EditorsAndOptimizers;
using UX.LanviTix.ProcessLayer.Shared.Utilities;
using TelveVo.Create3D;
using TelveVo.UX.Shared;
using UX.LanviTix.ProcessLayer.Shared;
using UX.LanviTix.ProcessLayer.Common.Path.Properties;
using Enums = UX.LanviTix.ProcessLayer.Shared.Enums;

namespace UX.LanviTix.ProcessLayer.Common.Path.TeachEnhancements
{
    /// <summary>
    /// Class to hold the Teach add-in config properties.
    /// </summary>
	public class TeachProperties
    {
        #region GLOBALS

        /// <summary>
        /// These strings become the Name of properties built in BaseInit, so changing one changes
        /// the name the property carries. Some contain spaces and some do not, and any code
        /// matching properties by name has to use exactly the same text.
        /// </summary>
        public static readonly string Base = "Base";
        /// <summary>
        /// Of these snapper identifiers, RayCastCurveSnapper is the starting value of both
        /// ActiveSnapper and the CurrentSnapperName property.
        /// </summary>
        public static readonly string PrimitiveManualSnapper = "ManualSnapper";
        public static readonly string PrimitiveEdgeSnapper = "EdgeSnapper";
        public static readonly string RayCastCurveSnapper = "RayCastCurveSnapper";
        /// <summary>
        /// Names the IRobotController entry, which starts as null and is marked temporary and not
        /// visible.
        /// </summary>
        public static readonly string RobotControllerTag = "RobotController";

        /// <summary>
        /// Of these display flags, ShowNewPath, ShowNewPathPositionFrames, ShowOriginalPath and
        /// ShowTool default to true, while ShowOldPath, ShowSurfaceNormals and UseRcsVisualization
        /// default to false. Tool names an IRobotFrame entry rather than a flag.
        /// </summary>
        public static readonly string ShowNewPath = "Show New Path";
        public static readonly string ShowNewPathPositionFrames = "Show New Path Position Frames";
        public static readonly string ShowOldPath = "Show Old Path";
        public static readonly string ShowOriginalPath = "Show Original Path";
        public static readonly string ShowSurfaceNormals = "ShowSurfaceNormals";
        public static readonly string ShowTool = "ShowTool";
        public static readonly string Tool = "Tool";
        public static readonly string UseRcsVisualization = "Use RCS visualization";

        /// <summary>
        /// The stored text of each of these equals its field name, including the trailing "Name".
        /// That text is the property name used in BaseInit.
        /// </summary>
        public static readonly string EdgeAngleThresholdName = "EdgeAngleThresholdName";
        public static readonly string EdgeStepSizeName = "EdgeStepSizeName";

        /// <summary>
        /// All four of these bool entries start false and reset to false.
        /// </summary>
        public static readonly string PrimitiveSnapIsFocusHighlightEnabled = "PrimitiveSnapIsFocusHighlightEnabled";
        public static readonly string PrimitiveSnapOnEdges = "PrimitiveSnapOnEdges";
        public static readonly string PrimitiveSnapOnFaces = "PrimitiveSnapOnFaces";
        public static readonly string PrimitiveSnapOnFrames = "PrimitiveSnapOnFrames";

        /// <summary>
        /// Ray cast step size and search distance both start at 5. The two edge-allow flags start
        /// true, and the two edge tolerances start at 100 with no bounds set.
        /// </summary>
        public static readonly string RayCastAllowInnerEdgeName = "RayCastAllowInnerEdgeName";
        public static readonly string RayCastAllowOuterEdgeName = "RayCastAllowOuterEdgeName";
        public static readonly string RayCastInnerEdgeDetectionToleranceName = "RayCastInnerEdgeDetectionToleranceName";
        public static readonly string RayCastOuterEdgeDetectionToleranceName = "RayCastOuterEdgeDetectionToleranceName";
        public static readonly string RayCastSearchDistanceSizeName = "RayCastSearchDistanceSizeName";
        public static readonly string RayCastStepSizeName = "RayCastStepSizeName";

        /// <summary>
        /// Integer choice limited to the listed values 0, 1 and 2. It defaults to 2, the entry
        /// labelled RayCastAppendModeClosest.
        /// </summary>
        public static readonly string SnapperAppendMode = "SnapperAppendMode";

        #endregion

        #region SINGLETON

        /// <summary>
        /// Stays null until Instance is first read, or until a subclass assigns Instance.
        /// </summary>
        private static TeachProperties _instance;

        /// <summary>
        /// Protected, so outside code cannot construct its own copy and has to go through Instance,
        /// while a subclass can still derive from this class.
        /// </summary>
        protected TeachProperties()
        {
        }

        /// <summary>
        /// A plain auto-property kept apart from the CurrentSnapperName entry in Properties. Both
        /// start at RayCastCurveSnapper, but nothing in this class copies one into the other.
        /// </summary>
        public string ActiveSnapper { get; set; } = RayCastCurveSnapper;

        /// <summary>
        /// Get the current Config instance.
        /// </summary>
        public static TeachProperties Instance
        {
            // The null-coalescing assignment creates the object on the first read, and every later
            // read returns the same object. A subclass that wants its BaseInit override used must
            // assign Instance before anything reads it; otherwise a plain TeachProperties is
            // created and kept.
            get
            {
                _instance = _instance ?? new TeachProperties();
                return _instance;
            }
            // Lets a derived class install its own object. Assigning null makes the next read
            // create a fresh base instance, whose Properties table is then built anew.
            protected set { _instance = value; }
        }

        #endregion

        /// <summary>
        /// Expression-bodied, so every read builds a new dictionary and changes made to a returned
        /// map are lost on the next read. It maps MOTIONSPEED to VELOCITY and maps APPROXIMATION to
        /// itself, so a caller translating names through it leaves APPROXIMATION unchanged.
        /// </summary>
        public IDictionary<string, string> PositionPropertiesMap => new Dictionary<string, string>()
                                                                    {
                                                                        {SnapperPropertyNames.MOTIONSPEED, SnapperPropertyNames.VELOCITY},
                                                                        {SnapperPropertyNames.APPROXIMATION, SnapperPropertyNames.APPROXIMATION}
                                                                    };

        /// <summary>
        /// Null until Properties is first read. The keys are the property objects themselves rather
        /// than their names, so finding an entry by name means scanning the keys.
        /// </summary>
        private Dictionary<IProperty, PropertyInformation> _properties;

        public Dictionary<IProperty, PropertyInformation> Properties
        {
            // Builds the table through Init at most once per instance. Later reads, including the
            // ones made inside Reset, reuse the cached dictionary.
            get
            {
                _properties = _properties ?? Init();
                return _properties;
            }
            // Private, so only this class can replace the cached table.
            private set { _properties = value; }
        }

        /// <summary>
        /// Returns every property to the DefaultValue held in its PropertyInformation. IsTemporary
        /// and IsVisible are not consulted, so temporary and visible entries are reset too, and
        /// Base, Tool and RobotController go back to null. If Reset runs before anything has read
        /// Properties, the table is built first and the defaults are then written over it.
        /// </summary>
        public void Reset()
        {
            foreach (IProperty property in Properties.Keys)
            {
                // Only each property's Value is assigned; no entry is added or removed, so
                // enumerating Keys while writing does not disturb the loop.
                property.Value = Properties[property].DefaultValue;
            }
        }

        /// <summary>
        /// Order matters here: BaseInit supplies the first entries, including any added by a
        /// subclass override, and the Add calls below extend that same dictionary. Each Value is
        /// set equal to its DefaultValue so that a fresh table and a reset table start from the
        /// same numbers.
        /// </summary>
        protected Dictionary<IProperty, PropertyInformation> Init()
        {
            // A virtual call, so a subclass's override runs here even though Init itself is not
            // virtual.
            Dictionary<IProperty, PropertyInformation> properties = BaseInit();
            // The five offset and angle entries from here on start at 0 and reset to 0, and no
            // allowed range is set for them.
            properties.Add(new UxProperty<double>
            {
                Name = SnapperPropertyNames.NORMALOFFSET,
                Value = 0,
                NotifyOnChanges = true
            }, new PropertyInformation { IsVisible = false, IsTemporary = false, DefaultValue = 0 });
            properties.Add(new UxProperty<double>
            {
                Name = SnapperPropertyNames.SIDEOFFSET,
                Value = 0,
                NotifyOnChanges = true
            }, new PropertyInformation { IsVisible = false, IsTemporary = false, DefaultValue = 0 });
            properties.Add(new UxProperty<double>
            {
                Name = SnapperPropertyNames.ANGLEOFFSET,
                Value = 0,
                NotifyOnChanges = true
            }, new PropertyInformation { IsVisible = false, IsTemporary = false, DefaultValue = 0 });
            properties.Add(new UxProperty<double>
            {
                Name = SnapperPropertyNames.PUSHPULLANGLE,
                Value = 0,
                NotifyOnChanges = true
            }, new PropertyInformation { IsVisible = false, IsTemporary = false, DefaultValue = 0 });
            properties.Add(new UxProperty<double>
            {
                Name = SnapperPropertyNames.TOOLROTATIONANGLE,
                Value = 0,
                NotifyOnChanges = true
            }, new PropertyInformation { IsVisible = false, IsTemporary = false, DefaultValue = 0 });
            // Six allowed values, 0 to 5, each labelled from Resources. The default of 1 selects
            // the second one, labelled PathTeachViewAlignToMZ. Value and DefaultValue must agree,
            // or the first Reset would shift the starting choice.
            properties.Add(new UxProperty<int>
            {
                Name = SnapperPropertyNames.ALIGNTOAXIS,
                Value = 1,
                AllowedValues = new List<IAllowedValue>()
                {
                    new PropertyAllowedValue(){ Value = 0, LocalizedName = Resources.PathTeachViewAlignToPZ },
                    new PropertyAllowedValue(){ Value = 1, LocalizedName = Resources.PathTeachViewAlignToMZ },
                    new PropertyAllowedValue(){ Value = 2, LocalizedName = Resources.PathTeachViewAlignToPY },
                    new PropertyAllowedValue(){ Value = 3, LocalizedName = Resources.PathTeachViewAlignToMY },
                    new PropertyAllowedValue(){ Value = 4, LocalizedName = Resources.PathTeachViewAlignToPX },
                    new PropertyAllowedValue(){ Value = 5, LocalizedName = Resources.PathTeachViewAlignToMX },
                },
                NotifyOnChanges = true
            }, new PropertyInformation { IsVisible = false, IsTemporary = false, DefaultValue = 1 });
            // Starts at 4 but, unlike the entry above, carries no AllowedValues list, so nothing
            // in this table limits it to the six axis choices.
            properties.Add(new UxProperty<int>
            {
                Name = SnapperPropertyNames.ALIGNSECONDARY,
                Value = 4,
                NotifyOnChanges = true
            }, new PropertyInformation { IsVisible = false, IsTemporary = false, DefaultValue = 4 });
            // The integer cast truncates the half of the slider maximum; a maximum of 101, for
            // example, would give 50.5 and then 50. The same expression is used for DefaultValue,
            // so the two stay equal. The fixed 0 to 100 bounds do not follow the slider maximum.
            properties.Add(new UxProperty<int>
            {
                Name = SnapperPropertyNames.DETECTION_PRECISION_FACTOR,
                Value = (int)(FourRangesLinearDetectionValues.LINEAR_DETECTION_MAX_SLIDER_VALUE / 2),
                AllowedMinimum = 0,
                AllowedMaximum = 100,
                NotifyOnChanges = true
            }, new PropertyInformation { IsVisible = false, IsTemporary = false, DefaultValue = (int)(FourRangesLinearDetectionValues.LINEAR_DETECTION_MAX_SLIDER_VALUE / 2) });
            // Starts at 60 inside a range of 1 to 359, so neither 0 nor a full 360 falls within
            // the bounds.
            properties.Add(new UxProperty<double>
            {
                Name = SnapperPropertyNames.CIRCGENERATIONMAXANGLE,
                Value = 60.0,
                AllowedMinimum = 1.0,
                AllowedMaximum = 359.0,
                NotifyOnChanges = true
            }, new PropertyInformation { IsVisible = false, IsTemporary = false, DefaultValue = 60.0 });
            // Both the name and the default come from other classes, so this entry follows them.
            // Only the 0 to 9999 bounds are set here.
            properties.Add(new UxProperty<double>
            {
                Name = MovementRegression.REGRESSION_TOLERANCE_VALUE,
                Value = MovementRegressionValue.DEFAULT_REGRESSION_TOLERANCE_VALUE,
                AllowedMinimum = 0.0,
                AllowedMaximum = 9999.0,
                NotifyOnChanges = true
            }, new PropertyInformation { IsVisible = false, IsTemporary = false, DefaultValue = MovementRegressionValue.DEFAULT_REGRESSION_TOLERANCE_VALUE });
            // Start and end trim both start at 0 with symmetric bounds of -10000 to 10000, so
            // negative trims are within range.
            properties.Add(new UxProperty<double>
            {
                Name = SnapperPropertyNames.TRIMSTART,
                Value = 0,
                AllowedMinimum = -10000.0,
                AllowedMaximum = 10000.0,
                NotifyOnChanges = true
            }, new PropertyInformation { IsVisible = false, IsTemporary = false, DefaultValue = 0 });
            properties.Add(new UxProperty<double>
            {
                Name = SnapperPropertyNames.TRIMEND,
                Value = 0,
                AllowedMinimum = -10000.0,
                AllowedMaximum = 10000.0,
                NotifyOnChanges = true
            }, new PropertyInformation { IsVisible = false, IsTemporary = false, DefaultValue = 0 });
            // The only entry in this method marked temporary; it starts at 0.0 and resets to 0.0.
            properties.Add(new UxProperty<double>
            {
                Name = SnapperPropertyNames.UntrimmedPathLength,
                Value = 0.0,
                NotifyOnChanges = true
            }, new PropertyInformation { IsVisible = false, IsTemporary = true, DefaultValue = 0.0 });
            // The values 100, 5 and 20 for MINANGLE, MAXOFFSET and MAXDISTANCE are set without any
            // allowed minimum or maximum.
            properties.Add(new UxProperty<double>
            {
                Name = SnapperPropertyNames.MINANGLE,
                Value = 100,
                NotifyOnChanges = true
            }, new PropertyInformation { IsVisible = false, IsTemporary = false, DefaultValue = 100 });
            properties.Add(new UxProperty<double>
            {
                Name = SnapperPropertyNames.MAXOFFSET,
                Value = 5,
                NotifyOnChanges = true
             }, new PropertyInformation { IsVisible = false, IsTemporary = false, DefaultValue = 5 });
            properties.Add(new UxProperty<double>
            {
                Name = SnapperPropertyNames.MAXDISTANCE,
                Value = 20,
                NotifyOnChanges = true
            }, new PropertyInformation { IsVisible = false, IsTemporary = false, DefaultValue = 20 });
            // Both bool options start false and reset to false.
            properties.Add(new UxProperty<bool>
            {
                Name = SnapperPropertyNames.FINDSHARPCORNER,
                Value = false,
                NotifyOnChanges = true
            }, new PropertyInformation { IsVisible = false, IsTemporary = false, DefaultValue = false });
            properties.Add(new UxProperty<bool>
            {
                Name = SnapperPropertyNames.INVERTDIRECTION,
                Value = false,
                NotifyOnChanges = true
            }, new PropertyInformation { IsVisible = false, IsTemporary = false, DefaultValue = false });
            // Three allowed values whose labels are literal strings rather than Resources entries.
            // The default of 2 is the "Bisector" entry.
            properties.Add(new UxProperty<int>
            {
                Name = SnapperPropertyNames.ORIENTATIONALIGNMENT,
                Value = 2, // Bisector
                AllowedValues = new List<IAllowedValue>()
                {
                    new PropertyAllowedValue(){ Value = 0, LocalizedName = "RightSurfaceNormal" },
                    new PropertyAllowedValue(){ Value = 1, LocalizedName = "LeftSurfaceNormal" },
                    new PropertyAllowedValue(){ Value = 2, LocalizedName = "Bisector" },
                },
                NotifyOnChanges = true
            }, new PropertyInformation { IsVisible = false, IsTemporary = false, DefaultValue = 2 });
            // Two allowed values; the default of 1 is the entry labelled OriPathRelated.
            properties.Add(new UxProperty<int>
            {
                Name = SnapperPropertyNames.ORIENTATIONCONTROL,
                Value = 1, // path relative
                AllowedValues = new List<IAllowedValue>()
                {
                    new PropertyAllowedValue(){ Value = 0, LocalizedName = Resources.OriBaseRelated },
                    new PropertyAllowedValue(){ Value = 1, LocalizedName = Resources.OriPathRelated },
                },
                NotifyOnChanges = true
            }, new PropertyInformation { IsVisible = false, IsTemporary = false, DefaultValue = 1 });
            // Three allowed values; the default of 0 is the entry labelled
            // PathAlignmentStartbased.
            properties.Add(new UxProperty<int>
            {
                Name = SnapperPropertyNames.PathAlignment,
                Value = 0,
                AllowedValues = new List<IAllowedValue>()
                {
                    new PropertyAllowedValue {Value = 0, LocalizedName = Resources.PathAlignmentStartbased},
                    new PropertyAllowedValue {Value = 1, LocalizedName = Resources.PathAlignmentAveragebased},
                    new PropertyAllowedValue {Value = 2, LocalizedName = Resources.PathAlignmentEndbased}
                },
                NotifyOnChanges = true
            }, new PropertyInformation { IsVisible = false, IsTemporary = false, DefaultValue = 0 });
            // The minimum (0.5) and maximum (4.0) distances are each bounded on their own to 0
            // through double.MaxValue; nothing in this table keeps the minimum at or below the
            // maximum.
            properties.Add(new UxProperty<double>
            {
                Name = SnapperPropertyNames.InsertSplMinDistance,
                Value = 0.5,
                AllowedMinimum = 0.0,
                AllowedMaximum = double.MaxValue,
                NotifyOnChanges = true
            }, new PropertyInformation { IsVisible = false, IsTemporary = false, DefaultValue = 0.5 });
            properties.Add(new UxProperty<double>
            {
                Name = SnapperPropertyNames.InsertSplMaxDistance,
                Value = 4.0,
                AllowedMinimum = 0.0,
                AllowedMaximum = double.MaxValue,
                NotifyOnChanges = true
            }, new PropertyInformation { IsVisible = false, IsTemporary = false, DefaultValue = 4.0 });
            // Starts at 1 within bounds of 0 to 179.9, so the value can never reach 180.
            properties.Add(new UxProperty<double>
            {
                Name = SnapperPropertyNames.InsertSplDistance90,
                Value = 1,
                AllowedMinimum = 0.0,
                AllowedMaximum = 179.9,
                NotifyOnChanges = true
            }, new PropertyInformation { IsVisible = false, IsTemporary = false, DefaultValue = 1 });

            // The finished table is cached by the Properties getter, so Init normally runs only
            // once per instance.
            return properties;
        }

        /// <summary>
        /// Returns a new dictionary on every call. Init then calls Add on the result, so an
        /// override must return a dictionary that still accepts additions.
        /// </summary>
        protected virtual Dictionary<IProperty, PropertyInformation> BaseInit()
        {
            // The collection initializer adds each property object together with its
            // PropertyInformation, in the order written.
            return new Dictionary<IProperty, PropertyInformation>
            {
                {
                    new UxProperty<IRobotFrame>
                    {
                        // Starts as a null IRobotFrame and is marked both visible and temporary;
                        // together with Tool it is one of the only two visible entries in the
                        // whole table.
                        Name = Base,
                        Value = null,
                        NotifyOnChanges = true
                    },
                    new PropertyInformation { IsVisible = true, IsTemporary = true, DefaultValue = null }
                },
                {
                    new UxProperty<bool>
                    {
                        // The four Primitive snap flags in this group all default to false.
                        Name = PrimitiveSnapIsFocusHighlightEnabled,
                        Value = false,
                        NotifyOnChanges = true
                    },
                    new PropertyInformation { IsVisible = false, IsTemporary = false, DefaultValue = false }
                },
                {
                    new UxProperty<bool>
                    {
                        Name = PrimitiveSnapOnFaces,
                        Value = false,
                        NotifyOnChanges = true
                    },
                    new PropertyInformation { IsVisible = false, IsTemporary = false, DefaultValue = false }
                },
                {
                    new UxProperty<bool>
                    {
                        Name = PrimitiveSnapOnEdges,
                        Value = false,
                        NotifyOnChanges = true
                    },
                    new PropertyInformation { IsVisible = false, IsTemporary = false, DefaultValue = false }
                },
                {
                    new UxProperty<bool>
                    {
                        Name = PrimitiveSnapOnFrames,
                        Value = false,
                        NotifyOnChanges = true
                    },
                    new PropertyInformation { IsVisible = false, IsTemporary = false, DefaultValue = false }
                },
                {
                    new UxProperty<IRobotFrame>
                    {
                        // Like Base, this is a null IRobotFrame entry marked visible and
                        // temporary, so Reset clears it back to null.
                        Name = Tool,
                        Value = null,
                        NotifyOnChanges = true
                    },
                    new PropertyInformation { IsVisible = true, IsTemporary = true, DefaultValue = null }
                },
                {
                    new UxProperty<double>
                    {
                        // Starts at 0.2 within 0.001 to 2.0, so zero speed lies outside the
                        // bounds. PositionPropertiesMap pairs this name with VELOCITY.
                        Name = SnapperPropertyNames.MOTIONSPEED,
                        Value = 0.2,
                        AllowedMaximum = 2.0,
                        AllowedMinimum = 0.001,
                        NotifyOnChanges = true
                    },
                    new PropertyInformation { IsVisible = false, IsTemporary = false, DefaultValue = 0.2 }
                },
                {
                    new UxProperty<bool>
                    {
                        // The display flags from here on default as listed at their name strings:
                        // original path, new path, tool and new path frames are on, while the
                        // others are off.
                        Name = ShowSurfaceNormals,
                        Value = false,
                        NotifyOnChanges = true
                    },
                    new PropertyInformation { IsVisible = false, IsTemporary = false, DefaultValue = false }
                },
                {
                    new UxProperty<bool>
                    {
                        Name = ShowOriginalPath,
                        Value = true,
                        NotifyOnChanges = true
                    },
                    new PropertyInformation { IsVisible = false, IsTemporary = false, DefaultValue = true }
                },
                {
                    new UxProperty<bool>
                    {
                        Name = ShowOldPath,
                        Value = false,
                        NotifyOnChanges = true
                    },
                    new PropertyInformation { IsVisible = false, IsTemporary = false, DefaultValue = false }
                },
                {
                    new UxProperty<bool>
                    {
                        Name = ShowNewPath,
                        Value = true,
                        NotifyOnChanges = true
                    },
                    new PropertyInformation { IsVisible = false, IsTemporary = false, DefaultValue = true }
                },
                {
                    new UxProperty<bool>
                    {
                        Name = ShowTool,
                        Value = true,
                        NotifyOnChanges = true
                    },
                    new PropertyInformation { IsVisible = false, IsTemporary = false, DefaultValue = true }
                },
                {
                    new UxProperty<bool>
                    {
                        Name = ShowNewPathPositionFrames,
                        Value = true,
                        NotifyOnChanges = true
                    },
                    new PropertyInformation { IsVisible = false, IsTemporary = false, DefaultValue = true }
                },
                {
                    new UxProperty<bool>
                    {
                        Name = UseRcsVisualization,
                        Value = false,
                        NotifyOnChanges = true
                    },
                    new PropertyInformation { IsVisible = false, IsTemporary = false, DefaultValue = false }
                },
                {
                    new UxProperty<IRobotController>
                    {
                        // A null controller slot marked temporary and not visible; Reset returns
                        // it to null.
                        Name = RobotControllerTag,
                        Value = null,
                        NotifyOnChanges = true
                    },
                    new PropertyInformation { IsVisible = false, IsTemporary = true, DefaultValue = null }
                },
                {
                    new UxProperty<double>
                    {
                        // The lower bound is MathUtils.MinDistBetweenPoints rather than 0, and the
                        // upper bound is double.MaxValue. The search distance entry below uses the
                        // same bounds.
                        Name = RayCastStepSizeName,
                        Value = 5,
                        NotifyOnChanges = true,
                        AllowedMinimum = MathUtils.MinDistBetweenPoints,
                        AllowedMaximum = double.MaxValue
                    },
                    new PropertyInformation { IsVisible = false, IsTemporary = false, DefaultValue = 5 }
                },
                {
                    new UxProperty<double>
                    {
                        Name = RayCastSearchDistanceSizeName,
                        Value = 5,
                        NotifyOnChanges = true,
                        AllowedMinimum = MathUtils.MinDistBetweenPoints,
                        AllowedMaximum = double.MaxValue
                    },
                    new PropertyInformation { IsVisible = false, IsTemporary = false, DefaultValue = 5 }
                },
                {
                    new UxProperty<bool>
                    {
                        Name = RayCastAllowInnerEdgeName,
                        Value = true,
                        NotifyOnChanges = true
                    },
                    new PropertyInformation { IsVisible = false, IsTemporary = false, DefaultValue = true }
                },
                {
                    new UxProperty<bool>
                    {
                        Name = RayCastAllowOuterEdgeName,
                        Value = true,
                        NotifyOnChanges = true
                    },
                    new PropertyInformation { IsVisible = false, IsTemporary = false, DefaultValue = true }
                },
                {
                    new UxProperty<double>
                    {
                        // Both edge detection tolerances start at 100, and no allowed range is set
                        // for them.
                        Name = RayCastOuterEdgeDetectionToleranceName,
                        Value = 100,
                        NotifyOnChanges = true
                    },
                    new PropertyInformation { IsVisible = false, IsTemporary = false, DefaultValue = 100 }
                },
                {
                    new UxProperty<double>
                    {
                        Name = RayCastInnerEdgeDetectionToleranceName,
                        Value = 100,
                        NotifyOnChanges = true
                    },
                    new PropertyInformation { IsVisible = false, IsTemporary = false, DefaultValue = 100 }
                },
                {
                    new UxProperty<bool>
                    {
                        // Defaults to true.
                        Name = SnapperPropertyNames.SnappingEnabled,
                        Value = true,
                        NotifyOnChanges = true
                    },
                    new PropertyInformation { IsVisible = false, IsTemporary = false, DefaultValue = true }
                },
                {
                    new UxProperty<int>
                    {
                        // Three allowed values; the default of 2 is the entry labelled
                        // RayCastAppendModeClosest.
                        Name = SnapperAppendMode,
                        Value = 2,
                        AllowedValues = new List<IAllowedValue>()
                        {
                            new PropertyAllowedValue(){ Value = 0, LocalizedName = Resources.RayCastAppendModeStart },
                            new PropertyAllowedValue(){ Value = 1, LocalizedName = Resources.RayCastAppendModeEnd },
                            new PropertyAllowedValue(){ Value = 2, LocalizedName = Resources.RayCastAppendModeClosest },
                        },
                        NotifyOnChanges = true
                    },
                    new PropertyInformation { IsVisible = false, IsTemporary = false, DefaultValue = 2 }
                },
                {
                    new UxProperty<int>
                    {
                        // The combined value 7 is stored as its own integer, next to three
                        // separate bool flags that all default to true. Nothing in this class
                        // keeps that integer and the flags consistent when one of them changes.
                        Name = SnapperPropertyNames.DETECTION_MODE,
                        Value = 7, // Circ, Lin, Spline
                        NotifyOnChanges = true
                    },
                    new PropertyInformation { IsVisible = false, IsTemporary = false, DefaultValue = 7 }
                },
                {
                    new UxProperty<bool>
                    {
                        Name = SnapperPropertyNames.DETECTION_MODE_LIN,
                        Value = true,
                        NotifyOnChanges = true
                    },
                    new PropertyInformation { IsVisible = false, IsTemporary = false, DefaultValue = true }
                },
                {
                    new UxProperty<bool>
                    {
                        Name = SnapperPropertyNames.DETECTION_MODE_CIRC,
                        Value = true,
                        NotifyOnChanges = true
                    },
                    new PropertyInformation { IsVisible = false, IsTemporary = false, DefaultValue = true }
                },
                {
                    new UxProperty<bool>
                    {
                        Name = SnapperPropertyNames.DETECTION_MODE_SPLINE,
                        Value = true,
                        NotifyOnChanges = true
                    },
                    new PropertyInformation { IsVisible = false, IsTemporary = false, DefaultValue = true }
                },
                {
                    new UxProperty<int>
                    {
                        // Two allowed values, 0 labelled MotionKindClassic and 1 labelled
                        // MotionKindSpline, with 1 as the default.
                        Name = SnapperPropertyNames.MotionKind,
                        Value = 1, // Spline
                        AllowedValues = new List<IAllowedValue>()
                        {
                            new PropertyAllowedValue(){ Value = 0, LocalizedName = Resources.MotionKindClassic }, //Classic
                            new PropertyAllowedValue(){ Value = 1, LocalizedName = Resources.MotionKindSpline } //Spline
                        },
                        NotifyOnChanges = true
                    },
                    new PropertyInformation { IsVisible = false, IsTemporary = false, DefaultValue = 1 }
                },
                {
                    new UxProperty<double>
                    {
                        // Starts at 5 within bounds of 0 to 500. PositionPropertiesMap maps this
                        // name to itself.
                        Name = SnapperPropertyNames.APPROXIMATION,
                        Value = 5.0,
                        AllowedMaximum = 500.0,
                        AllowedMinimum = 0.0,
                        NotifyOnChanges = true
                    },
                    new PropertyInformation { IsVisible = false, IsTemporary = false, DefaultValue = 5 }
                },
                {
                    new UxProperty<int>
                    {
                        // The six labels are literal axis strings for values 0 to 5. The default
                        // comes from Enums.ToolDirection.XPlus, so which label is initially
                        // selected depends on that constant matching one of these values.
                        Name = SnapperPropertyNames.APROACHAXIS,
                        Value = Enums.ToolDirection.XPlus, // +X
                        AllowedValues = new List<IAllowedValue>()
                        {
                            new PropertyAllowedValue(){ Value = 0, LocalizedName = "+Z" },
                            new PropertyAllowedValue(){ Value = 1, LocalizedName = "-Z" },
                            new PropertyAllowedValue(){ Value = 2, LocalizedName = "+Y" },
                            new PropertyAllowedValue(){ Value = 3, LocalizedName = "-Y" },
                            new PropertyAllowedValue(){ Value = 4, LocalizedName = "+X" },
                            new PropertyAllowedValue(){ Value = 5, LocalizedName = "-X" }
                        },
                        NotifyOnChanges = true
                    },
                    new PropertyInformation { IsVisible = false, IsTemporary = false, DefaultValue = Enums.ToolDirection.XPlus }
                },
                {
                    new UxProperty<int>
                    {
                        // Takes its default from Enums.ToolDirection.YPlus and, unlike the
                        // approach axis above, has no AllowedValues list.
                        Name = SnapperPropertyNames.SECONDARYAXIS,
                        Value = Enums.ToolDirection.YPlus, // +Y
                        NotifyOnChanges = true
                    },
                    new PropertyInformation { IsVisible = false, IsTemporary = false, DefaultValue = Enums.ToolDirection.YPlus }
                },
                {
                    new UxProperty<double>
                    {
                        // Starts at 10, with MathUtils.MinDistBetweenPoints as its lower bound and
                        // no effective upper bound.
                        Name = EdgeStepSizeName,
                        Value = 10.0,
                        NotifyOnChanges = true,
                        AllowedMinimum = MathUtils.MinDistBetweenPoints,
                        AllowedMaximum = double.MaxValue
                    },
                    new PropertyInformation { IsVisible = false, IsTemporary = false, DefaultValue = 10.0 }
                },
                {
                    new UxProperty<double>
                    {
                        // Starts at 5 within bounds of 0 to 180.
                        Name = EdgeAngleThresholdName,
                        Value = 5.0,
                        AllowedMaximum = 180.0,
                        AllowedMinimum = 0.0,
                        NotifyOnChanges = true
                    },
                    new PropertyInformation { IsVisible = false, IsTemporary = false, DefaultValue = 5.0 }
                },
                {
                    new UxProperty<bool>
                    {
                        // Defaults to false.
                        Name = SnapperPropertyNames.EXTERNALTCP,
                        Value = false,
                        NotifyOnChanges = true
                    },
                    new PropertyInformation { IsVisible = false, IsTemporary = false, DefaultValue = false }
                },
                {
                    new UxProperty<string>
                    {
                        // Holds the current snapper name as a string entry starting at
                        // RayCastCurveSnapper. It is independent of the ActiveSnapper
                        // auto-property, which starts at the same value.
                        Name = SnapperPropertyNames.CurrentSnapperName,
                        Value = RayCastCurveSnapper,
                        NotifyOnChanges = true
                    },
                    new PropertyInformation { IsVisible = false, IsTemporary = false, DefaultValue = RayCastCurveSnapper }
                }
            };
        }
    }
}
