using System;
using System.Diagnostics;

namespace WorkVisual.ScriptRunner
{
	/// <summary>
	/// Listener of the "StartupProgress" trace source: shows each startup step of the application
	/// core on one console line while the script runner starts. Initialize starts the display,
	/// Dispose clears the line before the command writes its own output.
	/// </summary>
	public class StartupTraceListener : TraceListener
	{
		private bool active;

		private int lastLength;

		public void Initialize()
		{
			this.active = !Console.IsOutputRedirected;
		}

		public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string message)
		{
			this.Write(message);
		}

		public override void Write(string message)
		{
			if (!this.active || string.IsNullOrEmpty(message))
			{
				return;
			}

			string text = message.Length >= Console.WindowWidth ? message.Substring(0, Console.WindowWidth - 1) : message;
			Console.Write("\r" + text.PadRight(this.lastLength));
			this.lastLength = text.Length;
		}

		public override void WriteLine(string message)
		{
			this.Write(message);
		}

		protected override void Dispose(bool disposing)
		{
			if (this.active)
			{
				Console.Write("\r" + string.Empty.PadRight(this.lastLength) + "\r");
				this.active = false;
			}

			base.Dispose(disposing);
		}
	}
}
