/*
 * Wraps a PasswordBox taken from the template part PART_ContentHost and exposes its password as a
 * bindable Password property, plus watermark and select-all-on-focus options that are attached to
 * the inner box as behaviors. The password flows both ways: a property change writes into the box,
 * and the box's PasswordChanged writes back. One isUpdating flag serves both directions and breaks
 * the loop. Until a template with the part is applied, the options are only stored, and
 * OnApplyTemplate pushes all of them in.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using LanviTix.Properties.Behaviors;

namespace LanviTix.Properties.Grid
{
	public class PropertyGridPasswordBox : Control
	{
		public static readonly DependencyProperty WatermarkProperty = DependencyProperty.Register(
			"Watermark", typeof(string), typeof(PropertyGridPasswordBox), new PropertyMetadata(null, (d, e) => ((PropertyGridPasswordBox) d).UpdateWatermark()));

		public static readonly DependencyProperty WatermarkShowOnFocusProperty = DependencyProperty.Register(
			"WatermarkShowOnFocus", typeof(bool), typeof(PropertyGridPasswordBox), new PropertyMetadata(false, (d, e) => ((PropertyGridPasswordBox) d).UpdateWatermark()));

		public static readonly DependencyProperty SelectAllOnFocusProperty = DependencyProperty.Register(
			"SelectAllOnFocus", typeof(bool), typeof(PropertyGridPasswordBox), new PropertyMetadata(false, (d, e) => ((PropertyGridPasswordBox) d).UpdateSelectAllOnFocus()));

		/// <summary>
		/// PasswordBox.Password cannot be bound directly, so this property is the binding target;
		/// its metadata makes bindings two-way and pushes each change at once by default.
		/// </summary>
		public static readonly DependencyProperty PasswordProperty = DependencyProperty.Register(
			"Password", typeof(string), typeof(PropertyGridPasswordBox), new FrameworkPropertyMetadata(
				null, (d, e) => ((PropertyGridPasswordBox) d).UpdatePasswordInPasswordBox())
			{
				DefaultUpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
				BindsTwoWayByDefault = true
			});

		/// <summary>
		/// Shared guard for both sync directions: writing passworBox.Password raises
		/// PasswordChanged, which would otherwise copy the same value straight back into the
		/// property.
		/// </summary>
		private bool isUpdating;
		private PasswordBox passworBox;

		static PropertyGridPasswordBox()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(PropertyGridPasswordBox), new FrameworkPropertyMetadata(typeof(PropertyGridPasswordBox)));
		}
		
		public string Password
		{
			get => (string)GetValue(PasswordProperty);
			set => SetValue(PasswordProperty, value);
		}

		public bool SelectAllOnFocus
		{
			get => (bool)GetValue(SelectAllOnFocusProperty);
			set => SetValue(SelectAllOnFocusProperty, value);
		}

		public bool WatermarkShowOnFocus
		{
			get => (bool)GetValue(WatermarkShowOnFocusProperty);
			set => SetValue(WatermarkShowOnFocusProperty, value);
		}

		public string Watermark
		{
			get => (string)GetValue(WatermarkProperty);
			set => SetValue(WatermarkProperty, value);
		}

		public override void OnApplyTemplate()
		{
			// Unhooks the box from a previous template so an old box no longer feeds the property
			// after re-templating.
			if (passworBox != null)
				passworBox.PasswordChanged -= OnPasswordChanged;

			// Null when the template has no such part, or when the part is not a PasswordBox;
			// every update method then does nothing.
			passworBox = GetTemplateChild("PART_ContentHost") as PasswordBox;

			if (passworBox != null)
				passworBox.PasswordChanged += OnPasswordChanged;

			// Applies values that were set before the template existed.
			UpdatePasswordInPasswordBox();
			UpdateSelectAllOnFocus();
			UpdateWatermark();
		}

		private void UpdatePasswordInPasswordBox()
		{
			if (isUpdating)
				return;

			try
			{
				isUpdating = true;
				if (passworBox != null)
					passworBox.Password = Password;
			}
			finally
			{
				isUpdating = false;
			}
		}

		private void UpdatePasswordInProperty()
		{
			if (isUpdating)
				return;

			try
			{
				isUpdating = true;
				if (passworBox != null)
					Password = passworBox.Password;
			}
			finally
			{
				isUpdating = false;
			}
		}
		
		private void OnPasswordChanged(object sender, RoutedEventArgs e)
		{
			UpdatePasswordInProperty();
		}

		private void UpdateSelectAllOnFocus()
		{
			if (passworBox == null)
				return;

			// Existing select-all behaviors are detached before one is optionally added, so that
			// turning the option off takes effect; ToArray snapshots them before detaching.
			var behaviors = Interaction.GetBehaviors(passworBox);
			foreach (var selectAllBehavior in behaviors.OfType<PasswordSelectAllBehavior>().ToArray())
				selectAllBehavior.Detach();

			if (SelectAllOnFocus)
				behaviors.Add(new PasswordSelectAllBehavior());
		}

		private void UpdateWatermark()
		{
			if (passworBox == null)
				return;

			var behaviors = Interaction.GetBehaviors(passworBox);
			foreach (var watermarkBehavior in behaviors.OfType<PasswordWatermarkBehavior>().ToArray())
				watermarkBehavior.Detach();

			// A null or whitespace watermark means no behavior. The settings are copied into a new
			// behavior, so a change to Watermark or WatermarkShowOnFocus rebuilds it.
			if (!string.IsNullOrWhiteSpace(Watermark))
				behaviors.Add(new PasswordWatermarkBehavior {Watermark = Watermark, ShowOnFocus = WatermarkShowOnFocus});
		}
	}
}
