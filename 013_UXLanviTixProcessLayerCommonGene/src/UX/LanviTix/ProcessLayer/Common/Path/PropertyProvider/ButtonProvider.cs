/*
 * Exposes one string property that the property grid shows as a button. GetProperties yields a
 * single descriptor built from the stored property name, display name and action, so a click on
 * the button runs the supplied callback.
 */
using System.Collections.Generic;

namespace UX.LanviTix.ProcessLayer.Common.Path.PropertyProvider
{
	using global::LanviTix.Properties;

	public class ButtonProvider : IPropertyProvider
	{
		public ButtonProvider(System.Action buttonAction, string buttonProperty, string buttonDisplay)
		{
			_buttonProperty = buttonProperty;
			_buttonDisplay = buttonDisplay;
			_buttonAction = buttonAction;
		}

		public IEnumerable<IPropertyDescriptor> GetProperties()
		{
			yield return PropertySetup
						.For<string>(_buttonProperty)
						.UseButton(_buttonAction)
						.WithDisplayName(_buttonDisplay);
		}

		private readonly string _buttonProperty;
		private readonly string _buttonDisplay;
		private readonly System.Action _buttonAction;
	}
}
