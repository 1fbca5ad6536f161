/*
 * An element holding a value of type T that raises ElementChanged with typed event args. It can be
 * disabled with a help text key, and it can be enabled, shown or hidden.
 */
using System;
using BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer.EventArgs;

namespace BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer.Interfaces
{
	public interface IValueHolder<T> : IInlineFormElement
	{
		event EventHandler<ElementChangedEventArgs<T>> ElementChanged;

		string DisabledHelpTextKey { get; set; }

		T Value { get; set; }

		void Disable(string disabledHelpTextKey);
		void Disable(string disabledHelpTextKey, T value);
		void Enable();
		void Show();
		void Hide();
	}
}
