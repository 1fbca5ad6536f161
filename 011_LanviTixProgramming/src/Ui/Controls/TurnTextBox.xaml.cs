/*
 * Binds a list of joints to a turn value string in both directions. Setting Joints subscribes to
 * each joint's ValueChanged and recomputes TurnValue, plus a tooltip giving the sign of each
 * rotational joint. Setting TurnValue from outside parses it, writes the adjusted joint values
 * inside one undo scope and requests a render. The internalUpdate flag stops either direction from
 * triggering the other. Refreshes after a joint change are posted through the Dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Caliburn.Micro;
using LanviTix.ProgrammingCore.Conversion;
using LanviTix.Programming.Properties;
using TelveVo.Create3D;

namespace LanviTix.Programming.Ui.Controls
{
	public partial class TurnTextBox : UserControl
	{
		public static readonly DependencyProperty JointsProperty = DependencyProperty.Register(nameof(Joints), typeof(IList<IJoint>), typeof(TurnTextBox),
			new PropertyMetadata(null, OnJointsChanged));

		public static readonly DependencyProperty TurnValueProperty = DependencyProperty.Register(nameof(TurnValue), typeof(string), typeof(TurnTextBox),
			new PropertyMetadata(string.Empty, OnTurnValueChanged));

		public static readonly DependencyProperty TurnTooltipProperty = DependencyProperty.Register(nameof(TurnTooltip), typeof(string), typeof(TurnTextBox),
			new PropertyMetadata(string.Empty));

		private IList<IJoint> currentJoints;
		/// <summary>
		/// True while the control itself writes TurnValue or joint values. Both change paths return
		/// early while it is set.
		/// </summary>
		private bool internalUpdate;

		public TurnTextBox()
		{
			InitializeComponent();
		}

		public string TurnTooltip
		{
			get => (string)GetValue(TurnTooltipProperty);
			set => SetValue(TurnTooltipProperty, value);
		}

		public string TurnValue
		{
			get => (string)GetValue(TurnValueProperty);
			set => SetValue(TurnValueProperty, value);
		}

		public IList<IJoint> Joints
		{
			get => (IList<IJoint>)GetValue(JointsProperty);
			set => SetValue(JointsProperty, value);
		}

		private static void OnTurnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var turnTextBox = (TurnTextBox)d;
			turnTextBox.ApplyNewTurnValue((string)e.NewValue);
		}

		private static void OnJointsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var turnTextBox = (TurnTextBox)d;
			turnTextBox.UpdateJoints((IList<IJoint>)e.NewValue);
		}

		private void ApplyNewTurnValue(string newValue)
		{
			if (internalUpdate)
				return;

			// Empty values and values set before any joints exist are ignored.
			if (string.IsNullOrEmpty(newValue))
				return;

			if (currentJoints == null)
				return;

			try
			{
				internalUpdate = true;
				// If parsing throws, the finally block still clears the flag and schedules a
				// refresh, and the exception propagates. The adjusted values must contain at least
				// one entry per joint.
				var turnByte = ProgrammingCore.Conversion.TurnByte.Parse(newValue);
				IList<double> newJointValues = turnByte.GetAdjustedJointValues(currentJoints);
				using (UndoScope scope = UndoScope.CreateNew())
				{
					for (var index = 0; index < currentJoints.Count; index++)
					{
						IJoint joint = currentJoints[index];
						// Records the new and old value of each joint in the same scope before
						// assigning it.
						scope.AddChange(new PropertyChange(currentJoints[index], nameof(joint.Value), newJointValues[index], joint.Value));
						joint.Value = newJointValues[index];
					}
				}

				IoC.Get<IRenderService>()
					.RequestRender();
			}
			finally
			{
				internalUpdate = false;
				// Needed because the joint writes above raise ValueChanged while internalUpdate is
				// set, and those events are ignored. The deferred refresh recomputes TurnValue
				// from the joints' resulting values.
				Dispatcher?.BeginInvoke(new Action(UpdateTurn));
			}
		}

		private void UpdateJoints(IList<IJoint> newJoints)
		{
			// Unsubscribing the old joints stops a replaced list from still refreshing this
			// control.
			if (currentJoints != null)
			{
				foreach (IJoint joint in currentJoints)
					joint.ValueChanged -= OnJointValueChanged;
			}

			currentJoints = newJoints;
			if (currentJoints != null)
			{
				foreach (IJoint joint in currentJoints)
					joint.ValueChanged += OnJointValueChanged;
			}

			UpdateTurn();
		}

		private void UpdateTurn()
		{
			try
			{
				// Setting the flag keeps the TurnValue assignment from running ApplyNewTurnValue
				// back onto the joints.
				internalUpdate = true;
				if (currentJoints == null)
				{
					// The tooltip keeps its previous text when joints are cleared.
					TurnValue = string.Empty;
					return;
				}

				var turnByte = ProgrammingCore.Conversion.TurnByte.FromJoints(currentJoints);
				TurnValue = turnByte.Value.ToString();
				TurnTooltip = CreateTooltip(currentJoints);
			}
			finally
			{
				internalUpdate = false;
			}
		}

		private string CreateTooltip(IList<IJoint> joints)
		{
			var tooltipBuilder = new StringBuilder();

			foreach (IJoint joint in joints)
			{
				// Only rotational joints are listed. A value of zero counts as positive.
				if (joint.Type != JointType.Rotational)
					continue;

				tooltipBuilder.Append(joint.Name + ": ");
				tooltipBuilder.Append(joint.Value < 0 ? Properties.Resources.TurnNegative : Properties.Resources.TurnPositive);
				tooltipBuilder.AppendLine();
			}

			return tooltipBuilder.ToString();
		}

		private void OnJointValueChanged(object sender, EventArgs e)
		{
			if (internalUpdate)
				return;

			// Skipped for changes made by ApplyNewTurnValue. Other changes queue a refresh instead
			// of recomputing inline.
			Dispatcher?.BeginInvoke(new Action(UpdateTurn));
		}
	}
}
