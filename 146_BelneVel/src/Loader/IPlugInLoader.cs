/*
 * Declares the contract for loading plug-ins by name or by PlugInData, asking for the current,
 * primary or editor plug-in and for all plug-ins of a PlugInRole, and closing and showing them.
 * Its two events report a change in a plug-in's visibility and the loading of the startup
 * plug-ins. PlugInVisibilityChangedHandler carries the affected PlugInData and its new visibility
 * as a bool.
 */
using System;
using BelneVel.KRCModel.Commands;
using BelneVel.PlugIn;

namespace BelneVel.Loader
{
	/// <summary>
	/// Loads, selects and shows plug-ins.
	/// </summary>
	public interface IPlugInLoader
	{
		event PlugInVisibilityChangedHandler PlugInVisibilityChanged;
		event EventHandler StartupPlugInsLoaded;

		PlugInData this[ string name ] { get; }

		bool ClosePlugIn( string name );
		PlugInData GetCurrentPlugIn( PlugInRole role );
		PlugInData GetCurrentPlugIn( PlugInRole role, bool loadPrimary );
		PlugInData GetEditorPlugIn( string extension );
		PlugInData[] GetPlugIns( PlugInRole role );
		PlugInData GetPrimaryPlugIn( PlugInRole role );
		bool IsPlugInShown( string name );
		PlugInData Load( string name );
		PlugInData Load( PlugInData pid );
		void SetCurrentPlugIn( IPlugIn plugin );
		void SetCurrentPlugIn( PlugInData pid );
		/// <summary>
		/// Every ShowPlugIn overload comes in a pair: one takes a name and the other a PlugInData.
		/// The overloads differ only in whether an object array, a CommandIdentifyer, a select flag
		/// or a mix of these is passed along.
		/// </summary>
		void ShowPlugIn( string name );
		void ShowPlugIn( PlugInData pid );
		void ShowPlugIn( string name, object[] parameter );
		void ShowPlugIn( PlugInData pid, object[] parameter );
		void ShowPlugIn( string name, CommandIdentifyer command );
		void ShowPlugIn( PlugInData pid, CommandIdentifyer command );
		void ShowPlugIn( string name, bool select );
		void ShowPlugIn( PlugInData pid, bool select );
		void ShowPlugIn( string name, object[] parameter, bool select );
		void ShowPlugIn( PlugInData pid, object[] parameter, bool select );
		void ShowPlugIn( string name, CommandIdentifyer command, bool select );
		void ShowPlugIn( PlugInData pid, CommandIdentifyer command, bool select );
	}

	public delegate void PlugInVisibilityChangedHandler( PlugInData piData, bool isVisible );
}
