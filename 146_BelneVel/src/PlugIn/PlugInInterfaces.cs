/*
 * Declares the plug-in contracts: IPlugIn for connecting to the model, commands, help and logging,
 * and IPlugInDisplay for a visible plug-in's caption, bars, size, style and accept, apply and
 * cancel actions. IPlugInDisplay raises its change requests through events whose handler delegates
 * are declared here. The flag enums describe which command bars show, how the display is sized and
 * styled, and how a show request behaves. PlugInLoadingType and PlugInRole classify a plug-in.
 */
using System;
using System.Drawing;
using BelneVel.KRCModel;
using BelneVel.KRCModel.Commands;

namespace BelneVel.PlugIn
{
	public delegate void ChangeCommandBarModeEventHandler( object sender, ChangeCommandBarModeEventArgs ea );
	public delegate void ChangeDisplayModeEventHandler( object sender, ChangeDisplayModeEventArgs ea );
	public delegate void ChangeDisplayStyleEventHandler( object sender, ChangeDisplayStyleEventArgs ea );
	public delegate void HelpEventHandler( object sender, HelpEventArgs ea );
	public delegate void NewWidthEventHandler( object sender, NewWidthEventArgs ea );
	public delegate void ShowRequestEventHandler( object sender, ShowRequestEventArgs ea );
	public delegate void SoftKeyBarEventHandler( object sender, SoftKeyBarEventArgs ea );

	/// <summary>
	/// Command bars shown with a plug-in.
	/// </summary>
	[Flags]
	public enum CmdBarMode : int
	{
		/// <summary>
		/// Indifferent is zero and sets no bar. The No flags use bits 0 to 4, and the Assert flags
		/// use bits 8 to 12.
		/// </summary>
		Indifferent		= 0,
		/// <summary>
		/// Normal has the value 512, the same bit as AssertSoftKey, so a Normal mode tests true for
		/// AssertSoftKey.
		/// </summary>
		Normal			= 512,
		NoMenu			= 1,
		NoSoftKey		= 2,
		NoLeftBar		= 4,
		NoRightBar		= 8,
		NoStatusBar		= 16,
		/// <summary>
		/// Nothing is 31 = 1 + 2 + 4 + 8 + 16, every No flag at once.
		/// </summary>
		Nothing			= 31,
		AssertMenu		= 256,
		AssertSoftKey	= 512,
		AssertLeftBar	= 1024,
		AssertRightBar	= 2048,
		AssertStatusBar	= 4096,
		/// <summary>
		/// AssertAll is 7936 = 256 + 512 + 1024 + 2048 + 4096, every Assert flag at once.
		/// </summary>
		AssertAll		= 7936
	}

	/// <summary>
	/// Size mode of a plug-in display.
	/// </summary>
	[Flags]
	public enum DispMode : int
	{
		Normal		= 0,
		FullWidth	= 1,
		FullHeight	= 2,
		/// <summary>
		/// FullSize is 3, which is FullWidth | FullHeight. Hidden is a separate bit that can be
		/// combined with any size.
		/// </summary>
		FullSize	= 3,
		Hidden		= 16
	}

	/// <summary>
	/// Placement of a plug-in display.
	/// </summary>
	public enum DispPlacement : int
	{
		Left	= 0,
		Right	= 1,
		Bottom	= 2,
		Free	= 3
	}

	/// <summary>
	/// Window style of a plug-in display.
	/// </summary>
	[Flags]
	public enum DisplayStyleFlags : int
	{
		Normal	= 0,
		TopMost	= 1,
		/// <summary>
		/// The styles nest: Fixed (3) includes the TopMost bit, and Modal (7) includes both. A flag
		/// test for TopMost is therefore true for TopMost, Fixed and Modal.
		/// </summary>
		Fixed	= 3,
		Modal	= 7
	}

	/// <summary>
	/// Basic plug-in contract.
	/// </summary>
	public interface IPlugIn
	{
		event HelpEventHandler Help;

		CommandMap Commands { get; }
		BelneVel.KRCModel.LogBook.LogData.LogLevels LogLevel { get; set; }
		string ModuleName { get; }
		string Name { get; set; }

		bool Connect( IKRCModel Model );
		void Disconnect();
		void Initialized();
		void InvokeCommand( CommandIdentifyer command );
		void ShowConfiguration();
		void ShowHelp();
	}

	/// <summary>
	/// Contract of a plug-in that can be displayed.
	/// </summary>
	public interface IPlugInDisplay
	{
		event EventHandler CaptionChanged;
		event ChangeCommandBarModeEventHandler ChangeCommandBarMode;
		event ChangeDisplayModeEventHandler ChangeDisplayMode;
		event ChangeDisplayStyleEventHandler ChangeDisplayStyle;
		event EventHandler ChangePreferedSize;
		event EventHandler CloseRequest;
		event ShowRequestEventHandler ShowRequest;
		event EventHandler SubmitFocus;

		bool CanBeDisplayed { get; }
		string Caption { get; }
		CmdBarMode CommandBarMode { get; }
		DispMode DisplayMode { get; set; }
		DisplayStyleFlags DisplayStyle { get; set; }
		bool IsPlugInVisible { get; }
		MenuBarIdentifyer MenuBar { get; }
		ParamKeyBar ParamKeyBar { get; }
		Size PreferedSize { get; }
		SoftKeyBar SoftKeyBar { get; }

		void Accept();
		void Apply();
		void Cancel();
		void Show( object[] parameter );
		void Show( CommandIdentifyer command );
	}

	/// <summary>
	/// When a plug-in is loaded.
	/// </summary>
	public enum PlugInLoadingType : int
	{
		OnStart		= 0,
		OnDemand	= 1,
		Disabled	= 2
	}

	/// <summary>
	/// Role of a plug-in.
	/// </summary>
	public enum PlugInRole : int
	{
		Display			= 0,
		Editor			= 1,
		Navigator		= 2,
		MessageSink		= 3,
		OnlineHelp		= 4,
		HTMLBrowser		= 5,
		ParameterList	= 6,
		ErrorView		= 7,
		Service			= 8,
		XEditor			= 9
	}

	/// <summary>
	/// Options of a show request.
	/// </summary>
	[Flags]
	public enum ShowRequestOptions : int
	{
		None	= 0,
		Select	= 1,
		Chary	= 2
	}
}
