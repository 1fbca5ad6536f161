// Stand-in for the 3D host viewport (part of the host program, not available here): only the members this code calls.
using System;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Data;

namespace TelveVo.UX.Viewport
{
    /// <summary>The target side of a binding made by BindingHelper.BindProperty.</summary>
    public class PropertyBinder
    {
        private readonly DependencyObject target;
        private readonly DependencyProperty property;

        public PropertyBinder(DependencyObject target, DependencyProperty property)
        {
            this.target = target;
            this.property = property;
        }

        /// <summary>Binds the target's property one way to the source's property the expression names.</summary>
        public BindingExpressionBase ToSource<TSource, TValue>(TSource source, Expression<Func<TSource, TValue>> sourceProperty)
        {
            System.Linq.Expressions.Expression body = sourceProperty.Body is UnaryExpression unary ? unary.Operand : sourceProperty.Body;
            string path = ((MemberExpression)body).Member.Name;
            var binding = new Binding(path) { Source = source, Mode = BindingMode.OneWay };
            return BindingOperations.SetBinding(target, property, binding);
        }
    }
}
