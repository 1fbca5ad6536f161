/*
 * Base class that raises PropertyChanged by name, by a property-access lambda, or for several
 * names or lambdas in sequence. Lambda overloads extract the member name through GetMemberInfo and
 * then take the string path.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq.Expressions;
using System.Reflection;

namespace LanviTix.Utils.Notifications
{
    public abstract class NotifyPropertyChanged : INotifyPropertyChanged
    {
        protected bool suppressPropertyVerification;

        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void FirePropertyChanged(string propertyName)
        {
            // Copying the delegate first means a handler removed between the null check and the
            // call cannot cause a NullReferenceException.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public void FirePropertyChanged<TProperty>(Expression<Func<TProperty>> property)
        {
            this.FirePropertyChanged(GetMemberInfo(property).Name);
        }

        public void FirePropertyChanged(params string[] propertyNames)
        {
            foreach (string item in propertyNames)
            {
                this.FirePropertyChanged(item);
            }
        }

        public void FirePropertyChanged<TProperty>(params Expression<Func<TProperty>>[] propertyExpressions)
        {
            foreach (Expression<Func<TProperty>> item in propertyExpressions)
            {
                this.FirePropertyChanged(item);
            }
        }

        public virtual void FirePropertyChangedWithoutVerify(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;

            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private static MemberInfo GetMemberInfo(LambdaExpression expression)
        {
            MemberExpression memberExpression;

            // A lambda whose property value must be converted to TProperty arrives wrapped in a
            // Convert node. Example: Expression<Func<object>> for () => Count, with Count an int,
            // has a UnaryExpression body whose Operand is the member access. A body that is not a
            // member access, like () => 5, throws InvalidCastException.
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
        /// Calls to this method are omitted unless DEBUG is defined; where they are kept, it throws
        /// for names that TypeDescriptor does not find on this instance.
        /// </summary>
        [Conditional("DEBUG")]
        private void VerifyPropertyName(string propertyName)
        {
            PropertyDescriptorCollection properties =
                TypeDescriptor.GetProperties(this);
            if (properties[propertyName] == null)
            {
                throw new InvalidOperationException("Invalid property name: " + propertyName);
            }
        }
    }
}
