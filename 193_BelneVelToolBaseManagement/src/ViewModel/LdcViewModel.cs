using System;
using System.Collections.Generic;
using BelneVel.Atoms.Kinematic;
using BelneVel.ToolBaseManagement.View;
using BelneVel.CoreUtil.Windows;



namespace BelneVel.ToolBaseManagement.ViewModel
{
    /// <summary>
    /// View model for the LDC options. Provides easy to use
    /// properties for different tools to get reaction on the load limits.
    /// </summary>
    public class LdcViewModel : CoreUtil.Windows.NotifyPropertyChanged
    {
        /// <summary>
        /// This contains all reactions that the LDC can be configured with in the UI.
        /// </summary>
        private Dictionary<LdcMode, System.String> modes;

        /// <summary>
        /// LdcReaction is read and written directly. If it is a struct, the setters below change
        /// only the copy held here.
        /// </summary>
        LdcReaction ldc;

        /// <summary>
        /// This should get set by calling code, for example to return
        /// distinct values to the caller when window is accepted.
        /// </summary>
        public LdcReaction Ldc
        {
            get { return ldc; }
            set { ldc = value; }
        }

        /// <summary>
        /// LdcModes is built on first read, not here.
        /// </summary>
        public LdcViewModel()
        {
            modes = null;
        }

        /// <summary>
        /// This dictionary is built on first access.
        /// </summary>
        public Dictionary<LdcMode, System.String> LdcModes
        {
            get
            {
                if (modes != null)
                {
                    // Already built, return previous value, for speed.
                    // [Caveat: Application language change requires application restart.]
                    return modes;
                }

                // Get localized strings, from the application,
                // so that the UI can display translated strings to the user.
                LdcModeToLocalizedStringConverter converter = new LdcModeToLocalizedStringConverter();

                modes = new Dictionary<LdcMode, System.String>();
                // One entry for every value of LdcMode, in enum order; no value is filtered out.
                foreach (LdcMode mode in System.Enum.GetValues(typeof(LdcMode)))
                {
                    modes[mode] = converter.Localize(mode);
                }

                return modes;
            }
        }

        /// <summary>
        /// Binds the view to display/select reaction for overload.
        /// </summary>
        public LdcMode SelectedOverload
        {
            // Ldc must be set before the view binds, or these accessors fail if LdcReaction is a
            // reference type.
            get { return ldc.Overload; }
            set { ldc.Overload = value; }
        }

        /// <summary>
        /// Binds the view to display/select reaction for underload.
        /// </summary>
        public LdcMode SelectedUnderload
        {
            get { return ldc.Underload; }
            set { ldc.Underload = value; }
        }
    }
}
