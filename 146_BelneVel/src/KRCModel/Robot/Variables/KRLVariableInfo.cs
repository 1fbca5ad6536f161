/*
 * Wraps one variable of one module and keeps its last known text in rawValue. Reads call the
 * proxy's ShowVar only when asked to refresh or when nothing is cached yet. Writes turn the value
 * into KRL text, send it with SetVar and cache that same text. The proxy's SetInfo watch starts
 * with the first Changed subscriber and is cancelled when the last one leaves or on Dispose. Its
 * answers update the cache before the event is raised.
 */
namespace BelneVel.KRCModel.Robot.Variables
{
	using System;
	using System.Globalization;

	using BelneVel.KRLDom;
	using BelneVel.KRLDom.Parser;

	/// <summary>
	/// A controller variable: its value is read (and cached) through <see cref="KRCVariableProxy"/>, written
	/// back as KRL text; <see cref="Changed"/> is raised from the controller's change watch.
	/// </summary>
	internal class KRLVariableInfo : VariableInfo
	{
		private readonly string moduleName;
		private readonly string name;
		private string rawValue;
		private EventHandler changed;

		public KRLVariableInfo(string moduleName, string name)
		{
			this.moduleName = moduleName;
			this.name = name;
		}

		public override event EventHandler Changed
		{
			add
			{
				// Only the step from no subscribers to one starts the watch, so a second handler
				// does not register the callback a second time.
				bool first = this.changed == null;
				this.changed += value;
				if (first)
				{
					KRCVariableProxy.Instance.StartSetInfo(this.name, this.OnSetInfoAnswer, this);
				}
			}
			remove
			{
				this.changed -= value;
				if (this.changed == null)
				{
					KRCVariableProxy.Instance.CancelSetInfo(this.name, this.OnSetInfoAnswer);
				}
			}
		}

		public override ADSValue ADSValue
		{
			get { return ADSParser.Parse(this.Read(false)); }
			set { this.RawValue = value.ToString(); }
		}

		public override string Name
		{
			get { return this.name; }
		}

		public override object RawValue
		{
			get { return this.Read(false); }
			set
			{
				string krlText = KRLVariablesImpl.ToKrl(value);
				KRCVariableProxy.Instance.SetVar(this.moduleName, this.name, krlText);
				this.rawValue = krlText;
			}
		}

		public override object ConvertTo(Type type, bool refresh)
		{
			return KRLVariablesImpl.Convert(this.Read(refresh), type);
		}

		public override VariableInfo Refresh()
		{
			this.Read(true);
			return this;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.changed != null)
			{
				this.changed = null;
				KRCVariableProxy.Instance.CancelSetInfo(this.name, this.OnSetInfoAnswer);
			}
		}

		/// <summary>
		/// After one ShowVar, Read(false) returns the stored text without asking the proxy;
		/// Read(true) always asks again and replaces the cache.
		/// </summary>
		private string Read(bool refresh)
		{
			if (refresh || this.rawValue == null)
			{
				this.rawValue = KRCVariableProxy.Instance.ShowVar(this.moduleName, this.name);
			}
			return this.rawValue;
		}

		private void OnSetInfoAnswer(object sender, SetInfoAnswerArgs args)
		{
			// A null answer value keeps the cached text, but subscribers are still notified.
			if (args.Value != null)
			{
				this.rawValue = args.Value;
			}
			EventHandler handler = this.changed;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}
	}
}
