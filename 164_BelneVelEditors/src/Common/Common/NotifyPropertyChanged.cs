/*
 * Base class for objects that raise INotifyPropertyChanged notifications for one property or
 * several, named by string or by lambda expression. Every overload ends in the virtual
 * FirePropertyChanged(string), which copies the handler before invoking it. This means a
 * subscriber that unsubscribes on another thread in between cannot cause a call on null. The
 * expression overloads read the property name from the lambda body.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using System.Reflection;
using System.Xml.Serialization;
using JetBrains.Annotations;

namespace BelneVel.Editors.Common.Common
{
    /// <summary>
    /// Sets the name this type has in XML serialization.
    /// </summary>
    [XmlType(@"EditorsNotifyPropertyChanged")]
    public abstract class NotifyPropertyChanged
        : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void FirePropertyChanged(string propertyName)
        {
            var handler = this.PropertyChanged;

            if (handler != null)
            {
                handler.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Has the same body as FirePropertyChanged(string) but is a separate virtual member, so an
        /// override of one does not change the other.
        /// </summary>
        public virtual void FirePropertyChangedWithoutVerify(string propertyName)
        {
            var handler = this.PropertyChanged;

            if (handler != null)
            {
                handler.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// For example, () =&gt; this.Title raises PropertyChanged with the name "Title".
        /// </summary>
        public void FirePropertyChanged<TProperty>([NotNull] Expression<Func<TProperty>> property)
        {
            this.FirePropertyChanged(GetMemberInfo(property).Name);
        }

        public void FirePropertyChanged(params string[] propertyNames)
        {
            foreach (var property in propertyNames)
            {
                this.FirePropertyChanged(property);
            }
        }

        /// <summary>
        /// All expressions share one TProperty, so mixing property types makes it a common type
        /// such as object. Value-type members are then wrapped in a conversion, which GetMemberInfo
        /// unwraps.
        /// </summary>
        public void FirePropertyChanged<TProperty>(params Expression<Func<TProperty>>[] propertyExpressions)
        {
            foreach (var property in propertyExpressions)
            {
                this.FirePropertyChanged(property);
            }
        }

        private static MemberInfo GetMemberInfo([NotNull] LambdaExpression expression)
        {
            MemberExpression memberExpression;

            // A boxing or cast conversion wraps the member access in a UnaryExpression, so the
            // member is taken from its operand. A body that is not a member access throws
            // InvalidCastException.
            if (expression.Body is UnaryExpression)
            {
                memberExpression = (MemberExpression)((UnaryExpression)expression.Body).Operand;
            }
            else
            {
                memberExpression = (MemberExpression)expression.Body;
            }

            return memberExpression.Member;
        }

        /// <summary>
        /// Conditional("DEBUG") removes every call to this method from builds without the DEBUG
        /// symbol.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "RCS1163", Justification = "Parameter necessary")]
        [System.Diagnostics.Conditional("DEBUG")]
        private void VerifyPropertyName(string propertyName)
        {
            // TypeDescriptor looks up a property with exactly this name on this instance and
            // returns null when there is none.
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                throw new InvalidOperationException("Invalid property name: " + propertyName);
            }
        }
    }
}
