using BelneVel.Atoms.Kinematic;
using BelneVel.CoreUtil.Windows;
using System;
using System.Collections.Generic;
using BelneVel.ToolBaseManagement.View.Controls;

namespace BelneVel.ToolBaseManagement.ViewModel
{
    /// <summary>
    /// View model for the payload determination mode.
    /// </summary>
    public class LoadDataDeterminationViewModel : NotifyPropertyChanged, IPropertyHighlighter
    {
        /// <summary>
        /// Determines whether the payload mode switching is supported.
        /// </summary>
        private bool isSupported;

        /// <summary>
        /// Current payload mode.
        /// </summary>
        private LoadDataMode mode;

        /// <inheritdoc />
        public bool HasProperty(string name)
        {
            // Null until CompareProperties has run, so nothing is highlighted before the first
            // compare.
            if (DifferentProperties == null)
            {
                return false;
            }

            return DifferentProperties.Contains(name);
        }

        /// <summary>
        /// Determines whether the payload mode switching is supported.
        /// </summary>
        public bool IsSupported
        {
            get { return isSupported; }
            set
            {
                // Returns early on an equal value, so no change event is raised.
                if (value == isSupported) {
                    return; // Value is unchanged
                }
                isSupported = value;
                FirePropertyChanged(() => IsSupported);
            }
        }

        /// <summary>
        /// Current payload mode.
        /// </summary>
        public LoadDataMode Mode
        {
            get { return mode; }
            set
            {
                if (value == mode) {
                    return; // Value is unchanged
                }
                mode = value;
                FirePropertyChanged(() => Mode);
            }
        }

        /// <summary>
        /// The highlighter could display the correct marking, but this
        /// list will contain PropertyNames that differ in selection.
        /// This way the marking can only be shown when the user makes a
        /// change (or can also work for layout changes, unpredictable usage).
        /// The issue important to users is to see when a compare operation is
        /// complete what properties are different and how much they differ.
        /// </summary>
        internal IList<string> DifferentProperties { get; private set; }

        /// <summary>
        /// Compares self to other view model and stores list of user facing
        /// property names that are different.
        /// </summary>
        /// <param name="other">Other view model for same property.</param>
        public void CompareProperties(LoadDataDeterminationViewModel other)
        {
            // A new list replaces the old result each time, so earlier differences do not remain.
            // Only Mode is compared; other is not checked for null.
            DifferentProperties = new List<String>();

            if (Mode != other.Mode)
            {
                DifferentProperties.Add(nameof(Mode));
            }
        }
    }
}
