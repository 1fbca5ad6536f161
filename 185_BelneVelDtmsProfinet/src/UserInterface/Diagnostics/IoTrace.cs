using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BelneVel.Dtms.Profinet.UserInterface.Diagnostics
{
	/// <summary>
	/// Value trace of the monitored signals of a device: each traced signal is drawn as a line in its
	/// colour over the last <see cref="TimeSpanShown"/>, its values multiplied by its scale factor and
	/// placed between the signal's minimum and maximum.
	/// </summary>
	internal class IoTrace : Control
	{
		private class TracedSignal
		{
			public IoList.LineStyle LineStyle;
			public double ScaleFactor;
			public readonly List<IDeviceSignalValue> Values = new List<IDeviceSignalValue>();
		}

		private readonly Dictionary<IDeviceSignal, TracedSignal> signals = new Dictionary<IDeviceSignal, TracedSignal>();
		private readonly object syncObject = new object();
		private IDeviceSignalProvider owner;

		public IoTrace()
		{
			Dock = DockStyle.Fill;
			BackColor = Color.White;
			DoubleBuffered = true;
		}

		/// <summary>
		/// How far back the trace reaches.
		/// </summary>
		public TimeSpan TimeSpanShown { get; set; } = TimeSpan.FromSeconds(30);

		/// <summary>
		/// The device whose signal values are traced.
		/// </summary>
		public IDeviceSignalProvider Owner
		{
			get { return owner; }
			set
			{
				if (owner != null)
				{
					owner.SignalsChanged -= OnSignalsChanged;
				}

				owner = value;

				if (owner != null)
				{
					owner.SignalsChanged += OnSignalsChanged;
				}
			}
		}

		/// <summary>
		/// Adds a signal to the trace, or changes its line style and scale factor.
		/// </summary>
		public void AddSignal(IDeviceSignal signal, IoList.LineStyle lineStyle, double scaleFactor)
		{
			lock (syncObject)
			{
				if (!signals.TryGetValue(signal, out var traced))
				{
					traced = new TracedSignal();
					signals.Add(signal, traced);
				}

				traced.LineStyle = lineStyle;
				traced.ScaleFactor = scaleFactor;
			}

			Invalidate();
		}

		public void RemoveSignal(IDeviceSignal signal)
		{
			lock (syncObject)
			{
				signals.Remove(signal);
			}

			Invalidate();
		}

		/// <summary>
		/// Forgets all traced signals and their values.
		/// </summary>
		public void Reset()
		{
			lock (syncObject)
			{
				signals.Clear();
			}

			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			var now = DateTime.Now;
			var start = now - TimeSpanShown;
			var area = ClientRectangle;
			if (area.Width < 2 || area.Height < 2)
			{
				return;
			}

			lock (syncObject)
			{
				foreach (var pair in signals)
				{
					var traced = pair.Value;
					traced.Values.RemoveAll(v => v.Time < start);
					var range = pair.Key.MaxValue - pair.Key.MinValue;
					if (traced.Values.Count < 2 || traced.LineStyle == null || range <= 0)
					{
						continue;
					}

					var points = traced.Values.Select(v => new PointF(
						area.Left + (float)((v.Time - start).TotalMilliseconds / TimeSpanShown.TotalMilliseconds * area.Width),
						area.Bottom - (float)((v.Value * traced.ScaleFactor - pair.Key.MinValue) / range * area.Height))).ToArray();
					using (var pen = new Pen(traced.LineStyle.Color))
					{
						e.Graphics.DrawLines(pen, points);
					}
				}
			}
		}

		private void OnSignalsChanged(object sender, DeviceSignalsChangedEventArgs e)
		{
			lock (syncObject)
			{
				foreach (var value in e.Values)
				{
					if (value.Signal != null && signals.TryGetValue(value.Signal, out var traced))
					{
						traced.Values.Add(value);
					}
				}
			}

			if (IsHandleCreated)
			{
				BeginInvoke(new Action(Invalidate));
			}
		}
	}
}
