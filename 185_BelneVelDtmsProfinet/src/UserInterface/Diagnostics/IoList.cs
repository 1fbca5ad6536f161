using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace BelneVel.Dtms.Profinet.UserInterface.Diagnostics
{
	/// <summary>
	/// List of the signals a device offers, grouped as the device groups them: per signal the line
	/// style it is drawn with in the trace (or no colour: not traced) and a scale factor.
	/// </summary>
	internal class IoList : UserControl
	{
		#region Nested types

		/// <summary>
		/// Colour of a traced signal's line.
		/// </summary>
		public class LineStyle
		{
			public LineStyle(string name, Color color)
			{
				Name = name;
				Color = color;
			}

			public string Name { get; }

			public Color Color { get; }

			public override string ToString()
			{
				return Name;
			}
		}

		/// <summary>
		/// One signal of the list with the controls that set how it is traced.
		/// </summary>
		public class SignalDescription
		{
			public SignalDescription(IDeviceSignal signal, ComboBox lineStyleControl, TextBox scaleFactorControl)
			{
				Signal = signal;
				LineStyleControl = lineStyleControl;
				ScaleFactorControl = scaleFactorControl;
			}

			public IDeviceSignal Signal { get; }

			public ComboBox LineStyleControl { get; }

			public TextBox ScaleFactorControl { get; }
		}

		/// <summary>
		/// A group of signals as the device provides it.
		/// </summary>
		public class GroupDescription
		{
			public GroupDescription(string displayName, IList<SignalDescription> signals)
			{
				DisplayName = displayName;
				Signals = signals;
			}

			public string DisplayName { get; }

			public IList<SignalDescription> Signals { get; }
		}

		#endregion

		/// <summary>
		/// The choice that leaves a signal out of the trace.
		/// </summary>
		public static readonly LineStyle NoColor = new LineStyle("-", Color.Empty);

		private static readonly LineStyle[] LineStyles =
		{
			NoColor,
			new LineStyle("Red", Color.Red),
			new LineStyle("Green", Color.Green),
			new LineStyle("Blue", Color.Blue),
			new LineStyle("Orange", Color.Orange),
			new LineStyle("Magenta", Color.Magenta),
			new LineStyle("Cyan", Color.DarkCyan),
			new LineStyle("Black", Color.Black),
		};

		private const int RowHeight = 24;

		private IDeviceSignalProvider owner;

		public event EventHandler ContentChanged;

		public IList<GroupDescription> Groups { get; private set; }

		/// <summary>
		/// The device whose signals are listed; the list is built anew for each device.
		/// </summary>
		public IDeviceSignalProvider Owner
		{
			get { return owner; }
			set
			{
				owner = value;
				Rebuild();
			}
		}

		private void Rebuild()
		{
			SuspendLayout();
			Controls.Clear();
			Groups = null;
			var top = 0;

			if (owner?.SignalGroups != null)
			{
				var groups = new List<GroupDescription>();
				foreach (var group in owner.SignalGroups)
				{
					Controls.Add(new Label { Text = group.DisplayName, Font = new Font(Font, FontStyle.Bold), Left = 0, Top = top, Width = Width, Height = RowHeight, Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right });
					top += RowHeight;

					var signals = new List<SignalDescription>();
					foreach (var signal in group.Signals ?? Enumerable.Empty<IDeviceSignal>())
					{
						var lineStyle = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Left = Width / 2, Top = top, Width = Width / 4 };
						lineStyle.Items.AddRange(LineStyles.Cast<object>().ToArray());
						lineStyle.SelectedItem = NoColor;
						lineStyle.SelectedIndexChanged += OnRowChanged;

						var scaleFactor = new TextBox { Text = 1.ToString(CultureInfo.CurrentUICulture), Left = Width * 3 / 4, Top = top, Width = Width / 4 - 4 };
						scaleFactor.TextChanged += OnRowChanged;

						Controls.Add(new Label { Text = signal.DisplayName, Left = 8, Top = top, Width = Width / 2 - 8, Height = RowHeight });
						Controls.Add(lineStyle);
						Controls.Add(scaleFactor);
						signals.Add(new SignalDescription(signal, lineStyle, scaleFactor));
						top += RowHeight;
					}

					groups.Add(new GroupDescription(group.DisplayName, signals));
				}

				Groups = groups;
			}

			Height = top;
			ResumeLayout();
		}

		private void OnRowChanged(object sender, EventArgs e)
		{
			ContentChanged?.Invoke(this, EventArgs.Empty);
		}
	}
}
