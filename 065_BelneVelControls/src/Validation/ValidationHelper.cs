/*
 * Resolves the value a validation rule receives. A BindingExpression, as passed when a rule runs
 * after the source update, is replaced by the value read from its data item along the binding
 * path; any other value passes through unchanged.
 */
namespace BelneVel.Controls.Validation
{
    using System.Reflection;
    using System.Windows.Data;

    public static class ValidationHelper
    {
        public static object GetBoundValue(object value)
        {
            if (value is BindingExpression)
            {
                var bindingExpression = (BindingExpression)value;

                var sourceObject = bindingExpression.DataItem;
                var propertyName = bindingExpression.ParentBinding.Path.Path;

                value = GetPropertyValue(sourceObject, propertyName);
            }

            return value;
        }

        /// <summary>
        /// Walks a dotted path one public property at a time; for "Address.City" it reads Address,
        /// then City on the result. A null along the way, or a segment such as an indexer that
        /// names no property, gives null.
        /// </summary>
        private static object GetPropertyValue(object obj, string propertyName)
        {
            foreach (var part in propertyName.Split('.'))
            {
                if (obj == null)
                {
                    return null;
                }

                var type = obj.GetType();
                var info = type.GetProperty(part);

                if (info == null)
                {
                    return null;
                }

                obj = info.GetValue(obj, null);
            }

            return obj;
        }
    }
}
