namespace BelneVel.Common.ApplicationServices.SystemEvents
{
	using System;
	using System.Windows.Input;

	/// <summary>
	/// Event arguments for low level key events.
	/// </summary>
	public class LowLevelKeyEventArgs : EventArgs
	{
		private Key key;

		private int virtualKey;

		private KeyStates state;

		private ModifierKeys modifiers;

		/// <summary>
		/// Initializes a new instance of the <see cref="LowLevelKeyEventArgs"/> class.
		/// </summary>
		/// <param name="key">WPF key</param>
		/// <param name="virtualKey">virtualKey as integer</param>
		/// <param name="state">if key is down or up</param>
		/// <param name="modifiers">modifiers if any (ctrl or shift or alt)</param>
		public LowLevelKeyEventArgs(Key key, int virtualKey, KeyStates state, ModifierKeys modifiers)
		{
			this.key = key;
			// Kept beside the WPF key. The two are stored as given and are never checked against
			// each other.
			this.virtualKey = virtualKey;
			this.state = state;
			// ModifierKeys is a flags enum, so test it with a mask or HasFlag. Ctrl+Shift arrives
			// with both bits set, not as either single value.
			this.modifiers = modifiers;
		}

		/// <summary>
		/// Gets the WPF key
		/// </summary>
		public Key Key
		{
			get
			{
				return this.key;
			}
		}

		/// <summary>
		/// Gets the virtualKey as integer  
		/// </summary>
		public int VirtualKey
		{
			get
			{
				return this.virtualKey;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the key was pressed(down) or released(up)
		/// </summary>
		public KeyStates State
		{
			get 
			{ 
				return this.state; 
			}
		}

		/// <summary>
		/// Gets the active modifiers (CTRL or Shift or ALT)
		/// </summary>
		public ModifierKeys Modifiers
		{
			get
			{
				return this.modifiers;
			}
		}
	}
}
