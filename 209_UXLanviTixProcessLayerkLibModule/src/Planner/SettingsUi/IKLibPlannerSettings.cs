/*
 * Holds the planner's settings as a list of named, loosely typed properties and exposes them two
 * ways: as typed values for the planner and as editor descriptors for a settings view. The list is
 * built lazily on first access of UxProperties and kept in a static field, so every instance of
 * the class sees the same values. Each typed getter finds its entry by name and casts its Value.
 * Reading SeedValue advances a two-slot seed scheme, and GetProperties yields the descriptors in
 * display order, wires the change handlers and finally applies the read-only state that depends on
 * the planner mode.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using Caliburn.Micro;
using LanviTix.Properties;
using UX.LanviTix.ProcessLayer.kLibModules.Properties;
using UX.LanviTix.ProcessLayer.kLibModules.Utilities;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace UX.LanviTix.ProcessLayer.kLibModules.Planner.SettingsUi
{
    using Planner = LANDALIA.klib.kplan.GeometricOMPLAdapter.Planner;

    /// <summary>
    /// Gives access to settings for the planner.
    /// </summary>
    public interface IKLibPlannerSettings
    {
        #region Members and Properties

        /// <summary>
        /// Sets the planner to perform single steps when planning.
        /// </summary>
        bool SingleStep { get; }

        /// <summary>
        /// Gets the time limit in seconds of the planer.
        /// </summary>
        double TimeLimit { get; }

        /// <summary>
        /// Gets the mode of the planner.
        /// </summary>
        Planner PlannerMode { get; }

        /// <summary>
        /// Gets the boolean value that determines whether to show display during detection.
        /// </summary>
        bool ShowDisplay { get; }

        /// <summary>
        /// Gets the boolean value that determines whether to show display and message box during collision check.
        /// </summary>
        bool ShowDisplayAndMessageBoxOnCollision { get; }

        /// <summary>
        /// Gets the value of the random number generator seed.
        /// </summary>
        uint SeedValue { get; }

        /// <summary>
        /// Gets the collection of properties used for the Base library.
        /// </summary>
        IList<IProperty> UxProperties { get; set; }
        
        /// <summary>
        /// If true, the last path will be returned in the EndInCartesianSpace/EndInJointSpace Task.
        /// </summary>
        bool ReturnLastPath { get; }
        
        /// <summary>
        /// Gets the boolean value that determines whether the path smoothing is enabled.
        /// </summary>
        bool PathSmoothing { get; }

        #endregion
    }

    /// <summary>
    /// Class that provides the properties to configure the planner.
    /// </summary>
    [Export(typeof(IKLibPlannerSettings))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class KLibPlannerSettingsPropertyProvider : IPropertyProvider, IKLibPlannerSettings
    {
        #region Reflections
            
        #region Instance Fields

        /// <summary>
        /// Collection of Properties.
        /// </summary>
        private static IList<IProperty> _properties;

        /// <summary>
        /// Holds the property descriptor for the NextSeed property.
        /// </summary>
        private SimPropertyDescriptor _nextSeedValuePropertyDescriptor;

        #endregion

        /// <summary>
        /// Each getter here looks up its entry by name with First, which throws
        /// InvalidOperationException if UxProperties was replaced by a list lacking that name.
        /// </summary>
        public bool SingleStep        => (bool)UxProperties.First(x => x.Name == "SingleStep").Value;
        public double TimeLimit       => (double)UxProperties.First(x => x.Name == "TimeLimit").Value;
        /// <summary>
        /// The mode is stored as the enum's name string rather than the enum value, matching the
        /// names offered as allowed values in GetProperties.
        /// </summary>
        public Planner PlannerMode    
        { 
            get
            {
                // The result of TryParse is ignored, so a string that is not a Planner name yields
                // default(Planner), the enum's zero value.
                Enum.TryParse((string) UxProperties.First(x => x.Name == "PlannerMode").Value, out Planner plannerMode);
                return plannerMode;
            } 
        }
        public bool ShowDisplay       => (bool)UxProperties.First(x => x.Name == "ShowDisplay").Value;
        public bool ShowDisplayAndMessageBoxOnCollision => (bool) UxProperties.First(x => x.Name == "ShowDisplayAndMessageBoxOnCollision").Value;
        /// <summary>
        /// Reading this property changes state, so every read consumes a seed and the returned
        /// value is what LastSeed then shows in the editor.
        /// </summary>
        public uint SeedValue         
        {
            get 
            {
                // Example with FixSeed off, LastSeed = A and NextSeed = B: after this line
                // LastSeed = B, the next line draws a fresh C into NextSeed, and B is returned.
                UxProperties.First(x => x.Name == "LastSeed").Value = UxProperties.First(x => x.Name == "NextSeed").Value; // Transmit the Value from Nextseed to LastSeed before update Nextseed Value
                // With FixSeed on, NextSeed is left alone; the FixSeed handler copied LastSeed
                // into it, so every read returns the same seed.
                if (!(bool)UxProperties.First(x => x.Name == "FixSeed").Value)
                    UxProperties.First(x => x.Name == "NextSeed").Value = KLibUtilities.GenerateSecureRandomNumberUint(); 
                // Reads back from LastSeed rather than a local, so the value returned is exactly
                // what the editor displays.
                return (uint) UxProperties.First(x => x.Name == "LastSeed").Value;
            }
        }

        /// <summary>
        /// The backing field is static, so the setter replaces the list for all instances and for
        /// the getters of this class alike.
        /// </summary>
        public IList<IProperty> UxProperties
        {
            get
            {
                // Built only once; later reads return the same list, so values edited through the
                // descriptors persist for the life of the process.
                if (_properties == null)
                {
                    // Both seeds start as independent random values, so the first SeedValue read
                    // returns the initial NextSeed, not the initial LastSeed.
                    _properties = new List<IProperty>
                    {
                        new UxProperty<string>
                        {
                            Name = "PlannerMode",
                            Value = Planner.RRTstarTP.ToString(),
                            NotifyOnChanges = true
                        },
                        new UxProperty<double>
                        {
                            Name = "TimeLimit",
                            Value = 8.0,
                            NotifyOnChanges = true
                        },
                        new UxProperty<bool>
                        {
                            Name = "SingleStep",
                            Value = false,
                            NotifyOnChanges = true
                        },
                        new UxProperty<bool>
                        {
                            Name = "ReturnLastPath",
                            Value = false,
                            NotifyOnChanges = true
                        },
                        new UxProperty<bool>
                        {
                            Name = "PathSmoothing",
                            Value = true,
                            NotifyOnChanges = true
                        },
                        new UxProperty<bool>
                        {
                            Name = "ShowDisplay",
                            Value = false,
                            NotifyOnChanges = true
                        },
                        new UxProperty<bool>
                        {
                            Name = "ShowDisplayAndMessageBoxOnCollision",
                            Value = false,
                            NotifyOnChanges = true
                        },
                        new UxProperty<bool>
                        {
                            Name = "FixSeed",
                            Value = false,
                            NotifyOnChanges = true
                        },
                        new UxProperty<uint>
                        {
                            Name = "LastSeed",
                            Value = KLibUtilities.GenerateSecureRandomNumberUint(),
                            NotifyOnChanges = true
                        },
                        new UxProperty<uint>
                        {
                            Name = "NextSeed",
                            Value = KLibUtilities.GenerateSecureRandomNumberUint(),
                            NotifyOnChanges = true
                        },
                    };
                }

                return _properties;
            }
            // A list assigned here must contain every name the getters and GetProperties look up,
            // or First will throw.
            set => _properties = value;
        }

        public bool PathSmoothing       => (bool)UxProperties.First(x => x.Name == "PathSmoothing").Value;
        public bool ReturnLastPath      => (bool)UxProperties.First(x => x.Name == "ReturnLastPath").Value;
        #endregion


        #region Implementations of IPropertyProvider

        /// <summary>
        /// Gets the settings properties.
        /// </summary>
        public IEnumerable<IPropertyDescriptor> GetProperties()
        {

            // The first descriptor has no backing property; it is a button that opens the
            // collision settings via the IoC container.
            yield return PropertySetup
                .For(Resources.KLibPlannerSettingsEditDetectors, false)
                .UseButton(() => IoC.Get<ICollisionSettingsCommand>().IsOpen = true)
                .WithDescription(Resources.KLibPlannerSettingsEditDetectorsDescription)
                .WithCategory(Resources.KLibPlannerSettingsCollisionDetectorSettings);

            // The allowed values are every name of Planner, each used as both the stored value and
            // its label, so a mode picked here always parses in PlannerMode.
            var selectPlannerDescriptor = PropertySetup
                .For(UxProperties.First(x => x.Name == "PlannerMode"))
                .WithDisplayName(Resources.KLibPlannerSettingsSelectPlanner)
                .WithCategory(Resources.KLibPlannerSettingsPlannerSettings)
                .SetAllowedValues(Enum.GetNames(typeof(Planner)).Select(x => new AllowedValue(x, x)));

            yield return selectPlannerDescriptor;

            // Kept in a local so ChangeReadOnlyState can toggle its read-only flag later.
            var timeLimit = PropertySetup
                .For(UxProperties.First(x => x.Name == "TimeLimit"))
                .WithDisplayName(Resources.KLibPlannerSettingsTimeLimit).SetUnit("s")
                .WithCategory(Resources.KLibPlannerSettingsPlannerSettings);

            yield return timeLimit;
            
            // Kept in a local for the same reason as the time limit descriptor.
            var singleStepPropertyDescriptor = PropertySetup
                .For(UxProperties.First(x => x.Name == "SingleStep"))
                .WithDisplayName("Single Step")
                .WithCategory(Resources.KLibPlannerSettingsPlannerSettings);

            yield return singleStepPropertyDescriptor;

            // The third descriptor whose read-only state follows the planner mode.
            var returnLastPathPropertyDescriptor = PropertySetup
                .For(UxProperties.First(x => x.Name == "ReturnLastPath"))
                .WithDisplayName("Return last Path")
                .WithCategory(Resources.KLibPlannerSettingsPlannerSettings);

            yield return returnLastPathPropertyDescriptor;
            
            // Local function capturing the three descriptors above, so it can run both from the
            // mode-change callback and at the end of the enumeration.
            void ChangeReadOnlyState()
            {
                // The test is a case-sensitive substring match on the mode name; with the default
                // RRTstarTP it is true, so the three settings below start read-only.
                var toggle = ((string)UxProperties.First(x => x.Name == "PlannerMode").Value).Contains("RRT");
                timeLimit.IsReadOnly = toggle;
                singleStepPropertyDescriptor.IsReadOnly = toggle;
                returnLastPathPropertyDescriptor.IsReadOnly = toggle;
            }
            
            // Re-evaluates the read-only flags whenever another planner mode is selected.
            selectPlannerDescriptor.OnPropertyValueChanged(value => ChangeReadOnlyState());

            yield return PropertySetup.For(UxProperties.First(x => x.Name == "PathSmoothing")).WithDisplayName("Path Smoothing").WithCategory(Resources.KLibPlannerSettingsPlannerSettings);
            
            var fixSeedValuePropertyDescriptor = PropertySetup
                .For(UxProperties.First(x => x.Name == "FixSeed"))
                .WithDisplayName(Resources.KLibPlannerSettingsFixSeed)
                .WithDescription(Resources.KLibPlannerSettingsFixSeedDescription)
                .WithCategory(Resources.KLibPlannerSettingsExpertSettings);
            // Subscribed before the descriptor is yielded, so changes made through the editor
            // reach the handler that keeps NextSeed in step.
            fixSeedValuePropertyDescriptor.PropertyChanged += FixSeedValuePropertyDescriptor_OnPropertyChanged;
            yield return fixSeedValuePropertyDescriptor;
            // LastSeed is read-only in the editor because it only changes through the SeedValue
            // getter.
            yield return PropertySetup
                .For(UxProperties.First(x => x.Name == "LastSeed")).SetIsReadOnly(true)
                .WithDisplayName(Resources.KLibPlannerSettingsLastSeed)
                .WithCategory(Resources.KLibPlannerSettingsExpertSettings);

            // Stored in a field because the FixSeed handler sets this descriptor's read-only state
            // and rewrites its value outside this method.
            _nextSeedValuePropertyDescriptor = PropertySetup
                .For(UxProperties.First(x => x.Name == "NextSeed"))
                .WithDisplayName(Resources.KLibPlannerSettingsNextSeed)
                .WithCategory(Resources.KLibPlannerSettingsExpertSettings);
            yield return _nextSeedValuePropertyDescriptor;

            yield return PropertySetup
                .For(UxProperties.First(x => x.Name == "ShowDisplay"))
                .WithDisplayName(Resources.KLibPlannerSettingsShowDisplay)
                .WithDescription(Resources.KLibPlannerSettingsShowDisplayDescription)
                .WithCategory(Resources.KLibPlannerSettingsVisualisation);

            yield return PropertySetup
                .For(UxProperties.First(x => x.Name == "ShowDisplayAndMessageBoxOnCollision"))
                .WithDisplayName("Show display and message box on collision")
                .WithCategory(Resources.KLibPlannerSettingsVisualisation);

            // As this is an iterator, this call runs only when the caller enumerates past the last
            // yield, so the initial read-only state applies only after a full enumeration.
            ChangeReadOnlyState();
        }
        #endregion

        #region Methods

        /// <summary>
        /// Method that checks the FixSeed status and accordingly sets the next seed value
        /// and the read-only state of its descriptor.
        /// </summary>
        /// <param name="sender"> the object that sends the Event </param>
        /// <param name="e"> Variable of classtype PropertyChangedEventArgs </param>
        private void FixSeedValuePropertyDescriptor_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Reads the current FixSeed value rather than the event arguments, so any
            // PropertyChanged raised by the descriptor re-applies the same state.
            var isCheckboxActive = (bool)UxProperties.First(x => x.Name == "FixSeed").Value;
            // Turning FixSeed on copies LastSeed into NextSeed, so the seed last used is reused
            // from then on; turning it off draws a fresh random NextSeed.
            if (isCheckboxActive)
                UxProperties.First(x => x.Name == "NextSeed").Value = UxProperties.First(x => x.Name == "LastSeed").Value;
            else
                UxProperties.First(x => x.Name == "NextSeed").Value = KLibUtilities.GenerateSecureRandomNumberUint();
            // While the seed is fixed, NextSeed cannot be edited, which keeps it equal to LastSeed
            // across every SeedValue read.
            _nextSeedValuePropertyDescriptor.SetIsReadOnly(isCheckboxActive);
        }

        #endregion
    }
}
