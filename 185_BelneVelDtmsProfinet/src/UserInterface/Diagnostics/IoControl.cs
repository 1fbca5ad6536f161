/*
 * Shows device signals as a value trace beside a scrollable signal list in a split layout, and
 * keeps the owning DTM's set of monitored signals in step with the list. Whenever the list reports
 * a content change, or a new owner is assigned, each listed signal is either removed from the
 * trace (no colour chosen) or added with its line style and scale factor. The selected signals are
 * then handed to the owner as IDeviceSignalProvider.SignalsToMonitor. The control has no editable
 * input, so it never reports modifications or an invalid state.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;

using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.Interfaces;
using BelneVel.Dtms.Base.UserInterface;
using BelneVel.Dtms.Common.UserInterface;

namespace BelneVel.Dtms.Profinet.UserInterface.Diagnostics
{
	/// <summary>
	/// Control that holds an IO version of the Value Trace
	/// </summary>
	internal class IoControl: UserControl, IDtmControl, IOwnedByDtm
	{
		#region Private members
		private SplitContainer Splitter;
		private IoTrace Trace;
		private IoList List;
		private ExtendedScrollableControl Scroller;
		private IDtmBase owner;
		/// <summary>
		/// Serializes rebuilds of the monitored set so that overlapping change notifications cannot
		/// interleave trace updates with the SignalsToMonitor assignment.
		/// </summary>
		private readonly object listLockObject = new object();
		#endregion

		#region IOwnedByDtm implementation

		public void SetReference(object instance, PropertyInfo property)
		{
			// Reference binding through reflection is not supported; any call throws.
			throw new NotSupportedException();
		}

		#endregion
		
		#region Class constructor
		/// <summary>
		/// Class constructor
		/// </summary>
		public IoControl()
		{
			// The splitter distance is taken from the control's width at construction, before
			// docking sizes it, so a width of 300 would give a trace pane of 200.
			Splitter = new SplitContainer
			{
				Dock = DockStyle.Fill,
				Orientation = Orientation.Vertical,
				SplitterDistance = Width * 2 / 3
			};
			Trace = new IoTrace();
			Scroller = new ExtendedScrollableControl
			{
				Width = Splitter.Panel2.ClientSize.Width,
				Height = Splitter.Panel2.ClientSize.Height,
				Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right
			};
			// The list is only stretched horizontally; its height is left free so the Scroller can
			// scroll it as it grows.
			List = new IoList
			{
				Width = Scroller.ClientSize.Width,
				Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right
			};

			Scroller.Controls.Add(List);
			Splitter.Panel1.Controls.Add(Trace);
			Splitter.Panel2.Controls.Add(Scroller);
			Controls.Add(Splitter);

			List.ContentChanged += List_ContentChanged;
		}

		#endregion

		#region IDtmControl members

		bool IDtmControl.Visible
		{
			get
			{
				return Visible;
			}
			set
			{
				Visible = value;
			}
		}

		public bool Modified
		{
			get
			{
				return false;
			}
		}

		public bool IsValid
		{
			get
			{
				return true;
			}
		}

		public void Apply()
		{
			// No input to apply
		}

		public event EventHandler OnChanged;

		public event EventHandler OnIsValidChanged;

		public event EventHandler OnModifiedChanged;

		public void UpdateLocalizedStrings()
		{
		}

		public string DtmName
		{
			private get; set;
		}

		public string DtmToolTip
		{
			get; set;
		}

		public string DtmUnit
		{
			get; set;
		}

		public IDtmBase Owner
		{
			get { return owner; }
			set
			{
				if (owner != value)
				{
					// A new owner starts with an empty trace. The old provider's monitored set is
					// cleared only when the owner is removed, not when it is swapped for another.
					Trace.Reset();

					IDeviceSignalProvider oldProvider = owner as IDeviceSignalProvider;
					if (value == null && oldProvider != null)
					{
						oldProvider.SignalsToMonitor = null;
					}

					owner = value;

					IDeviceSignalProvider provider = value as IDeviceSignalProvider;
					List.Owner = provider;
					Trace .Owner = provider;

					// Pushes the list's current selection to the new owner at once instead of
					// waiting for the next content change.
					if (value != null) List_ContentChanged(this, EventArgs.Empty);
				}
			}
		}
		#endregion

		#region Event handling

		private void List_ContentChanged(object sender, EventArgs e)
		{
			lock (listLockObject)
			{
				Collection<IDeviceSignal> monitoredSignals = new Collection<IDeviceSignal>();
				if (List.Groups != null)
				{
					// Update the list for the DTM
					foreach (IoList.GroupDescription group in List.Groups)
					{
						foreach (IoList.SignalDescription sd in group.Signals)
						{
							if (sd.LineStyleControl.SelectedItem == IoList.NoColor)
							{
								// Remove signal from controls
								Trace.RemoveSignal(sd.Signal);
							}
							else
							{
								Double scaleFactor;
								// Scale factor text is parsed in the current UI culture. Empty or
								// unparsable text such as "abc" falls back to 1, and under a
								// culture with a comma decimal separator "2,5" gives 2.5.
								if (sd.ScaleFactorControl.Text == null ||
								    !Double.TryParse(sd.ScaleFactorControl.Text, NumberStyles.Float, CultureInfo.CurrentUICulture, out scaleFactor))
								{
								    scaleFactor = 1;
								}

								// Add or update signal in controls
								Trace.AddSignal(sd.Signal, sd.LineStyleControl.SelectedItem as IoList.LineStyle, scaleFactor);
								monitoredSignals.Add(sd.Signal);
							}
						}
					}
				}
        
				// Pass new list of signals to Owner (DTM)
				((IDeviceSignalProvider)Owner).SignalsToMonitor = monitoredSignals;
			}
		}

		#endregion
	}
}
