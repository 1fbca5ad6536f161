/*
 * A TextBox that adds a Unit text with a derived HasUnitSet flag, plus watermark and
 * select-all-on-focus options. Each option's change callback detaches the existing behaviors of
 * its kind from this control and adds a new one only when the option is active. The behaviors
 * attach to the TextBox itself, so they take effect without waiting for a template.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using LanviTix.Properties.Behaviors;

namespace LanviTix.Properties.Grid
{
	public class PropertyGridTextBox : TextBox
	{
		public static readonly DependencyProperty UnitProperty =
			DependencyProperty.Register("Unit", typeof(string), typeof(PropertyGridTextBox), new PropertyMetadata(null, OnUnitChanged));

		public static readonly DependencyProperty WatermarkProperty = DependencyProperty.Register(
			"Watermark", typeof(string), typeof(PropertyGridTextBox), new PropertyMetadata(null, (d, e) => ((PropertyGridTextBox) d).UpdateWatermark()));

		public static readonly DependencyProperty WatermarkShowOnFocusProperty = DependencyProperty.Register(
			"WatermarkShowOnFocus", typeof(bool), typeof(PropertyGridTextBox), new PropertyMetadata(false, (d, e) => ((PropertyGridTextBox) d).UpdateWatermark()));

		public static readonly DependencyProperty SelectAllOnFocusProperty = DependencyProperty.Register(
			"SelectAllOnFocus", typeof(bool), typeof(PropertyGridTextBox), new PropertyMetadata(false, (d, e) => ((PropertyGridTextBox) d).UpdateSelectAllOnFocus()));

		/// <summary>
		/// Read-only from outside; only the Unit change callback sets it.
		/// </summary>
		private static readonly DependencyPropertyKey HasUnitSetPropertyKey = DependencyProperty.RegisterReadOnly(
			"HasUnitSet", typeof(bool), typeof(PropertyGridTextBox), new PropertyMetadata(false));

		public static DependencyProperty HasUnitSetProperty = HasUnitSetPropertyKey.DependencyProperty;

		static PropertyGridTextBox()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(PropertyGridTextBox), new FrameworkPropertyMetadata(typeof(PropertyGridTextBox)));
		}

		public bool SelectAllOnFocus
		{
			get => (bool) GetValue(SelectAllOnFocusProperty);
			set => SetValue(SelectAllOnFocusProperty, value);
		}

		public bool WatermarkShowOnFocus
		{
			get => (bool) GetValue(WatermarkShowOnFocusProperty);
			set => SetValue(WatermarkShowOnFocusProperty, value);
		}

		public string Watermark
		{
			get => (string) GetValue(WatermarkProperty);
			set => SetValue(WatermarkProperty, value);
		}

		public bool HasUnitSet
		{
			get => (bool) GetValue(HasUnitSetProperty);
			private set => SetValue(HasUnitSetPropertyKey, value);
		}

		public string Unit
		{
			get => (string) GetValue(UnitProperty);
			set => SetValue(UnitProperty, value);
		}

		private static void OnUnitChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((PropertyGridTextBox) d).HasUnitSet = !string.IsNullOrEmpty((string) e.NewValue);
		}

		private void UpdateSelectAllOnFocus()
		{
			// Any existing select-all behaviors are detached first, so turning the option off
			// removes the effect.
			BehaviorCollection behaviors = Interaction.GetBehaviors(this);
			foreach (SelectAllBehavior selectAllBehavior in behaviors.OfType<SelectAllBehavior>().ToArray())
				selectAllBehavior.Detach();

			if (SelectAllOnFocus)
				behaviors.Add(new SelectAllBehavior());
		}

		private void UpdateWatermark()
		{
			BehaviorCollection behaviors = Interaction.GetBehaviors(this);

			foreach (WatermarkBehavior watermarkBehavior in behaviors.OfType<WatermarkBehavior>().ToArray())
				watermarkBehavior.Detach();

			// A null or whitespace watermark adds nothing. ShowOnFocus is copied at creation,
			// which is why a WatermarkShowOnFocus change also calls this method.
			if (!string.IsNullOrWhiteSpace(Watermark))
				behaviors.Add(new WatermarkBehavior {Watermark = Watermark, ShowOnFocus = WatermarkShowOnFocus});
		}
	}
}
