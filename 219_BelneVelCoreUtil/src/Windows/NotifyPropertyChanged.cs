/*
 * Raises PropertyChanged for names given as strings or read from lambda expressions. The string
 * overloads first check in debug builds that the object has such a property; the lambda overloads
 * skip that check and take the member name from the expression.
 */
namespace BelneVel.CoreUtil.Windows
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Linq.Expressions;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Base of view models: raises <see cref="PropertyChanged"/> for properties named by string or
    /// by lambda (<c>() => this.Name</c>).
    /// </summary>
    [Serializable]
    public abstract class NotifyPropertyChanged : INotifyPropertyChanged
    {
        /// <summary>
        /// The attribute applies to the event's backing field, so subscribers are not serialized
        /// with the object and the event has no handlers after deserialization.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected void FirePropertyChanged([CallerMemberName] string propertyName = null)
        {
            this.VerifyProperty(propertyName);
            this.FirePropertyChangedWithoutVerify(propertyName);
        }

        protected void FirePropertyChanged(params string[] propertyNames)
        {
            foreach (var propertyName in propertyNames)
            {
                this.FirePropertyChanged(propertyName);
            }
        }

        protected void FirePropertyChanged<T>(Expression<Func<T>> property)
        {
            this.FirePropertyChangedWithoutVerify(GetPropertyName(property));
        }

        protected void FirePropertyChanged(params Expression<Func<object>>[] properties)
        {
            foreach (var property in properties)
            {
                this.FirePropertyChangedWithoutVerify(GetPropertyName(property));
            }
        }

        protected void FirePropertyChangedWithoutVerify(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private static string GetPropertyName(LambdaExpression property)
        {
            // A lambda that returns a value-type property as object wraps the member access in a
            // conversion node; for example, () => this.Count for an int does this, and the node is
            // unwrapped here. A body that is then not a member access throws ArgumentException.
            var body = property.Body is UnaryExpression unary ? unary.Operand : property.Body;
            return (body as MemberExpression)?.Member.Name ?? throw new ArgumentException("The expression must name a property.", nameof(property));
        }

        /// <summary>
        /// Calls to this method are removed from builds without DEBUG. A missing property only
        /// writes a debug line. A null or empty name, which stands for all properties, is not
        /// checked.
        /// </summary>
        [Conditional("DEBUG")]
        private void VerifyProperty(string propertyName)
        {
            if (!string.IsNullOrEmpty(propertyName) && TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                Debug.WriteLine("NotifyPropertyChanged: " + this.GetType().Name + " has no property " + propertyName);
            }
        }
    }
}
