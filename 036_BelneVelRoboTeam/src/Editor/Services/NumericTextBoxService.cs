namespace BelneVel.RoboTeam.Editor.Services
{
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;

    /// <summary>
    /// Enforces numeric input in text boxes.
    /// </summary>
	public static class NumericTextBoxService
    {
		/// <summary>
		/// When set to <b>true</b> only numeric input is possible.
		/// </summary>
		public static readonly DependencyProperty IsNumericOnlyProperty =
			DependencyProperty.RegisterAttached("IsNumericOnly",
			typeof(bool), typeof(NumericTextBoxService),
			new UIPropertyMetadata(false, OnIsNumericOnlyChanged));

		/// <summary>
		/// Gets allow numeric only property
		/// </summary>
        /// <param name="d">d.</param>
        /// <returns>Value of IsNumericOnlyProperty.</returns>
		public static bool GetIsNumericOnly(DependencyObject d)
		{
			return (bool)d.GetValue(IsNumericOnlyProperty);
		}

		/// <summary>
		/// Sets allow numeric only property.
		/// </summary>
		/// <param name="d">d.</param>
		/// <param name="value">value.</param>
		public static void SetIsNumericOnly(DependencyObject d, bool value)
		{
			d.SetValue(IsNumericOnlyProperty, value);
		}

		/// <summary>
		/// prohibit any input that is not a number.
		/// </summary>
		/// <param name="sender">sender.</param>
		/// <param name="e">event arguments.</param>
		private static void BlockNonDigitCharacters(
			object sender, TextCompositionEventArgs e)
		{
			TextBox textBox = sender as TextBox;

			if (textBox != null)
			{
				// Whenever the current text begins with a dot, every further input is rejected.
				if (textBox.Text.Length > 0)
				{
					// Check if the first character is a dot, if that's
					// the case don't allow it, and wait for
					// the next character.
					if (textBox.Text[0] == '.')
					{
						e.Handled = true;
						return;
					}
				}
				else
				{
					// The user might be typing .5, and if we allow a dot
					// as the first character, we end up with ..5
					if (e.Text[0] == '.')
					{
						e.Handled = true;
						return;
					}
				}

				// Check if the string already contains a
				// dot.
				// If it does the next dot shouldn't be allowed.
				int amountOfDots = 0;

				// The whole text is counted, including any selected part. For example, with all of
				// "1.5" selected, typing "." is still rejected.
				foreach (char character in textBox.Text)
				{
					if (character == '.')
						amountOfDots += 1;
				}

				// Only digits and one dot get through, so '-' and ',' are never accepted.
				// char.IsDigit also accepts decimal digits from other Unicode scripts.
				foreach (char character in e.Text)
				{
					if (char.IsDigit(character) != true)
					{
						if (character == '.')
						{
							if (amountOfDots >= 1)
							{
								e.Handled = true;
								return;
							}
						}
						else
						{
							e.Handled = true;
							return;
						}
					}
				}
			}
		}

		/// <summary>
		/// Handles any changes in the AllowOnlyNumeric dependency property.
		/// </summary>
		/// <param name="d">DependencyObject.</param>
		/// <param name="e">DependencyPropertyChanged event arguments.</param>
		private static void OnIsNumericOnlyChanged(
			DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			bool newValue = (bool)e.NewValue;

			// The attached property may only be set on a TextBox; any other target throws
			// InvalidCastException here.
			var textBox = (TextBox)d;
			if (newValue == true)
			{
				// Add event handlers
				textBox.PreviewTextInput += BlockNonDigitCharacters;
				// A space press does not reach PreviewTextInput in a TextBox, so it is blocked
				// separately on key down.
				textBox.PreviewKeyDown += ReviewKeyDown;
			}
			else
			{
				// Remove event handlers
				textBox.PreviewTextInput -= BlockNonDigitCharacters;
				// The callback runs only when the value actually changes, so turning it on twice
				// never adds the handlers twice.
				textBox.PreviewKeyDown -= ReviewKeyDown;
			}
		}

		/// <summary>
		/// Checks the key is invalid or not, if invalid handled wont be change to
		/// false and key doesnt affect on UI. 
		/// </summary>
		/// <param name="sender">sender.</param>
		/// <param name="e">event.</param>
		private static void ReviewKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Space)
			{
				e.Handled = true;
			}
		}
	}
}
