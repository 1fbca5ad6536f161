/*
 * A text editor model that also stores the encoding used to read and write its text, a display
 * name and a current URI. Name and CurrentUri raise PropertyChanged on every set, taking the
 * property name from a lambda via GetMemberInfo. Equality and the hash code use CurrentUri, Name
 * and Text but not Encoding.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using Syritia.Text;

namespace BelneVel.AtomsServices.DocumentProviders
{
    public class LandaliaTextEditorModel : TextEditorModel, INotifyPropertyChanged
    {
        private Uri currentUri;
        private string name;

        /// <summary>
        /// Without an explicit encoding, Encoding.Default is used.
        /// </summary>
        public LandaliaTextEditorModel(string text) : this(text, Encoding.Default)
        {
        }

        public LandaliaTextEditorModel(string text, Encoding encoding) : base(text)
        {
            Encoding = encoding;
        }

        public Uri CurrentUri
        {
            get { return currentUri; }
            set
            {
                currentUri = value;
                FirePropertyChanged(() => CurrentUri);
            }
        }

        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                FirePropertyChanged(() => Name);
            }
        }

        public Encoding Encoding { get; private set; }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Object overrides

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requires the exact type, so an instance of a derived class never equals this one.
            if (obj.GetType() != typeof(LandaliaTextEditorModel)) return false;
            return Equals((LandaliaTextEditorModel)obj);
        }

        public bool Equals(LandaliaTextEditorModel other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            return Equals(other.currentUri, currentUri) && Equals(other.name, name) &&
                   Equals(other.Text, Text);
        }

        public void FirePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public virtual void FirePropertyChanged<TProperty>(Expression<Func<TProperty>> property)
        {
            FirePropertyChanged(GetMemberInfo(property).Name);
        }

        /// <summary>
        /// Combines the same three fields that Equals compares, so equal models hash alike. Because
        /// Text can change, the hash changes with edits.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                return ((currentUri != null ? currentUri.GetHashCode() : 0) * 397)
                       ^ (name != null ? name.GetHashCode() : 0)
                       ^ (Text != null ? Text.GetHashCode() : 0);
            }
        }

        #endregion

        /// <summary>
        /// A boxing conversion wraps value-type properties in a UnaryExpression, so its operand is
        /// unwrapped first. Any body that is not a member access throws InvalidCastException.
        /// Example: () =&gt; Name yields "Name".
        /// </summary>
        private static MemberInfo GetMemberInfo(LambdaExpression expression)
        {
            MemberExpression memberExpression;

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
        /// Calls to this method are compiled only in builds that define DEBUG. It throws for a name
        /// the type does not expose as a property.
        /// </summary>
        [Conditional("DEBUG")]
        private void VerifyPropertyName(string propertyName)
        {
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                throw new InvalidOperationException("Invalid property name: " + propertyName);
            }
        }
    }
}
