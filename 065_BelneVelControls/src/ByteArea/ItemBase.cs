/*
 * Shared change-notification base. Setters call SetValueProperty or SetReferenceProperty, which
 * store a value only when it differs and raise PropertyChanged with the name taken from a property
 * lambda. Both return whether anything changed, so callers can announce derived properties.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace BelneVel.Controls.ByteArea
{
	public abstract class ItemBase : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		public virtual void FirePropertyChanged(params string[] propertyNames)
		{
			foreach (var propertyName in propertyNames)
			{
				OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		/// Turns each lambda into its member name via GetMemberInfo and passes it to the string
		/// overload, which raises one event per name.
		/// </summary>
		public void FirePropertyChanged<TProperty>(params Expression<Func<TProperty>>[] propertyExpressions)
		{
			foreach (var expression in propertyExpressions)
				FirePropertyChanged(expression.GetMemberInfo().Name);
		}

		protected bool SetValueProperty<T>(ref T current, T newValue, Expression<Func<T>> propertyExpression) where T : struct
		{
			if (current.Equals(newValue))
				return false;

			current = newValue;
			FirePropertyChanged(propertyExpression);
			return true;
		}

		protected bool SetReferenceProperty<T>(ref T current, T newValue, Expression<Func<T>> propertyExpression) where T : class
		{
			// Null to null counts as unchanged, while null to a value or a value to null counts as
			// a change and notifies.
			if ((null == current) && (null == newValue))
				return false;

			if ((null != current) && (current.Equals(newValue)))
				return false;

			current = newValue;
			FirePropertyChanged(propertyExpression);
			return true;
		}

		protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null) handler(this, e);
		}
	}
}
