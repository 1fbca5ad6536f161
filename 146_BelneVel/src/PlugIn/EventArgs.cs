using System;

namespace BelneVel.PlugIn
{
    /// <summary>
    /// EventArg class for ShowRequest event. Contains the Options specified in the ShowRequest()
    /// function to hide all PlugIns or to show all hidden PlugIns again.
    /// </summary>
    public class ShowRequestEventArgs : EventArgs
    {
        #region private fields

        private ShowRequestOptions options;

        #endregion

        #region constructor

        public ShowRequestEventArgs(ShowRequestOptions options)
        {
            this.options = options;
        }
        #endregion

        #region public properties

        /// <summary>
        /// <see cref="ShowRequestOptions">ShowRequestOptions</see> to check. Both constants defined in this 
        /// enum "Alpha" and "Reset" are allowed.
        /// </summary>
        public ShowRequestOptions Options
        {
            get 
            {
                return options;
            }
        }
        #endregion

        #region public methods
        /// <summary>
        /// True only when every bit of checkOptions is set, so a combined mask needs all of its
        /// flags present.
        /// </summary>
        public bool HasOption(ShowRequestOptions checkOptions)
        {
            return (options & checkOptions) == checkOptions;
        }
        #endregion
    }

    /// <summary>
    /// EventArg class for ChangeDisplayModeEvent. Contains the displayMode specified in the 
    /// ChangeDisplayMode()function.
    /// </summary>
    public class ChangeDisplayModeEventArgs : EventArgs
    {
        #region public fields

        /// <summary>
        /// Indication about how to handle the display style of all other PlugIns. If Full then a
        /// currently expand PlugIn is collapsed. If Normal then a PlugIn restores its normal size.
        /// </summary>
        public readonly DispMode DisplayMode;
        #endregion

        #region constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public ChangeDisplayModeEventArgs(DispMode displayMode)
        {
            this.DisplayMode = displayMode;
        }
        #endregion
    }

    /// <summary>
    /// EventArg class for ChangeCommandBarModeEvent. Contains the commandBarMode specified in the 
    /// ChangeCommandBarMode()function.
    /// </summary>
    public class ChangeCommandBarModeEventArgs : EventArgs
    {
        #region public fields

        /// <summary>
        /// Indication about how to handle the command bar of all other PlugIns. If Hide then a
        /// button bar is hidden. Later this may also be applied for menus. If Normal then all built 
        /// in command bars restore their normal status.
        /// </summary>
        public readonly CmdBarMode CommandBarMode;
        #endregion

        #region constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public ChangeCommandBarModeEventArgs(CmdBarMode newMode)
        {
            this.CommandBarMode = newMode;
        }
        #endregion
    }

    /// <summary>
    /// EventArg class for ChangeDisplayStyleEvent carrying the display style flags to apply to all
    /// other PlugIns.
    /// </summary>
    public class ChangeDisplayStyleEventArgs : EventArgs
    {
        #region public fields

        /// <summary>
        /// Indication about how to handle the display style of all other PlugIns. If Full then a
        /// currently expand PlugIn is collapsed. If Normal then a PlugIn restores its normal size.
        /// </summary>
        public readonly DisplayStyleFlags DisplayStyle;
        #endregion

        #region constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public ChangeDisplayStyleEventArgs(DisplayStyleFlags displayStyle)
        {
            this.DisplayStyle = displayStyle;
        }
        #endregion
    }

    /// <summary>
    /// EventArg class to send a new width to all PlugIns
    /// </summary>
    public class NewWidthEventArgs : EventArgs
    {
        #region public fields

        /// <summary>
        /// Width in logical characters
        /// </summary>
        public readonly short NewWidth;
        #endregion

        #region constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public NewWidthEventArgs(short newWidth)
        {
            this.NewWidth = newWidth;
        }
        #endregion
    }

    /// <summary>
    /// EventArg class to request from the PlugIns for a help key.
    /// </summary>
    public class HelpEventArgs : EventArgs
    {
        #region public fields

        /// <summary>
        /// User specific readonly help key. If different from null the PlugIn should try to determine 
        /// if it can create a context help key based on its current focused status.
        /// </summary>
        public readonly string Key;

        /// <summary>
        /// The module property specifies the name of the plugIn to provide help for.
        /// </summary>
        public readonly string Module;
        #endregion

        #region constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public HelpEventArgs(string module, string key)
        {
            Module = module;
            Key = key;
        }
        #endregion
    }
    #region plugin attributes

    /// <summary>
    /// PlugInInside attribute to set for assemblies that contain LANDALIA internal PlugIns. This information 
    /// will be used by the PlugIn loader to determine how to handle the PlugIn with respect to threading, 
    /// culture infos etc.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class PlugInInsideAttribute : Attribute
    {
        /// <summary>
        /// Marker attribute without data; only its presence on the assembly is checked.
        /// </summary>
        public PlugInInsideAttribute()
        {
        }
    }

    /// <summary>
    /// PlugInQualityAttribute to set on classes that implement IPlugIn to determine some 
    /// quality issues concerning load and unload characteristics.
    /// </summary>
    [AttributeUsage (AttributeTargets.Class)]
    public sealed class PlugInQualityAttribute : Attribute
    {
        /// <summary>
        /// Role is required; CanUnLoad defaults to true and LoadingType to OnDemand unless set by
        /// name in the attribute usage.
        /// </summary>
        public PlugInQualityAttribute (PlugInRole role)
        {
        	Role = role;
        }

    	public PlugInRole Role;

        /// <summary>
        /// Indicates if the PlugIn supports the CanUnload method (only supported for specific applications)
        /// </summary>
        public bool CanUnLoad = true;

        /// <summary>
        /// Indicates the preferred loading time
        /// OnStart: Load the PlugIn after Init() method of the loader has been called (should be done for
        /// PlugIn spanning service or IO service capabilities)
        /// OnDemand: Load the PlugIn only when needed.
        /// </summary>
        public PlugInLoadingType LoadingType = PlugInLoadingType.OnDemand;
    }

    /// <summary>
    /// PlugInPlacementAttribute to set on classes that implement IPlugIn to determine placement properties
    /// </summary>
    [AttributeUsage (AttributeTargets.Class)]
    public sealed class PlugInPlacementAttribute : Attribute
    {
        #region private fields

        readonly DispPlacement	displayPlacement; 
        #endregion

        #region constructors

        /// <summary>
        /// Only the placement is fixed here; mode, command bar and style start at Normal and can be
        /// overridden by named arguments.
        /// </summary>
        public PlugInPlacementAttribute(DispPlacement placement)
        {
            displayPlacement	= placement; 
            displayMode			= DispMode.Normal;
            commandBarMode		= CmdBarMode.Normal;
            displayStyle		= DisplayStyleFlags.Normal;
        }
        #endregion

        #region public properties
        CmdBarMode	commandBarMode; 
        /// <summary>
        /// Can be used as a hint to inactivate other command bars in this invocation
        /// </summary>
        public CmdBarMode CommandBarMode
        {
            get {return commandBarMode;}
            set {commandBarMode = value;}
        }

        DispMode	displayMode;
        /// <summary>
        /// Can be used as a hint to inactivate all other plugIns in this invocation
        /// </summary>
        public DispMode DisplayMode
        {
            get {return displayMode;}
            set {displayMode = value;}
        }

        /// <summary>
        /// Placement hint on how to handle the PlugIn
        /// </summary>
        public DispPlacement DisplayPlacement
        {
            get {return displayPlacement;}
        }

        DisplayStyleFlags	displayStyle; 
        /// <summary>
        /// Can be used as a hint to inactivate all other plugIns in this invocation
        /// </summary>
        public DisplayStyleFlags DisplayStyle
        {
            get {return displayStyle;}
            set {displayStyle = value;}
        }

        #endregion
    }

    /// <summary>
    /// PlugInEditorAttribute to set on classes that implement IPlugIn to determine if and 
    /// how this PlugIn acts as an editor and how it acts with X-Commands.
    /// </summary>
    [AttributeUsage (AttributeTargets.Class)]
    public sealed class PlugInEditorAttribute : Attribute
    {
        /// <summary>
        /// Both flags default to false when not named in the attribute usage.
        /// </summary>
        public bool CanDebug;

        public bool CanProgramCorrection;

        public string[] Extensions;

        /// <summary>
        /// With no arguments Extensions is an empty array, not null.
        /// </summary>
        public PlugInEditorAttribute(params string[] extensions)
        {
            Extensions = extensions;
        }
    }
    #endregion
}
