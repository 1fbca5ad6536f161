/*
 * Wraps an online breakpoint as a text range that BreakpointManager can store, colour and look up,
 * with equality tied to the wrapped breakpoint rather than to the range.
 */
using System;
using Syritia.Online.Services;

namespace Syritia.Text
{
    internal class EditorBreakpoint : TextRange, IEquatable< EditorBreakpoint >
    {
        private Breakpoint onlineBreakpoint;
        
        /// <summary>
        /// The position is copied once, so later column shifts on this range leave the wrapped
        /// breakpoint unchanged.
        /// </summary>
        public EditorBreakpoint( Breakpoint breakpoint ) : base( breakpoint.StartLine, breakpoint.StartColumn, breakpoint.EndLine, breakpoint.EndColumn )
        {
            this.onlineBreakpoint = breakpoint;
        }

		#region Properties

        public Breakpoint OnlineBreakpoint
        {
            get { return this.onlineBreakpoint; }
        }

        public Boolean Enabled
        {
            // Enabled reads and writes straight through to the wrapped online breakpoint.
            get { return this.onlineBreakpoint.Enabled; }
            set { this.onlineBreakpoint.Enabled = value; }
        }

		#endregion

		#region Equality Support

		public override bool Equals( object obj )
		{
			return this.Equals( obj as EditorBreakpoint );
		}

		/// <summary>
		/// Two wrappers are equal when they hold the same breakpoint, so a fresh wrapper built in
		/// the list-changed handler is found by Contains.
		/// </summary>
		public bool Equals( EditorBreakpoint other )
		{
			if ( this == other )
			{
				return true;
			}

			if ( other == null )
			{
				return false;
			}

			return this.onlineBreakpoint == other.onlineBreakpoint; 
		}

		public override int GetHashCode()
		{
			return this.onlineBreakpoint.GetHashCode();
		}

		#endregion
    }
}
