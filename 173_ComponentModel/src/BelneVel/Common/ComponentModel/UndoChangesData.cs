using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace BelneVel.Common.ComponentModel
{
    /// <summary>
    /// A control observed for undo, with the dependency property that takes its input. The control is
    /// held weakly, so an entry whose control was collected is no longer alive.
    /// </summary>
    public class UndoChangesData : IDisposable
    {
        private WeakReference control;

        public UndoChangesData(Control control, DependencyProperty valueInputProperty)
        {
            this.control = new WeakReference(control);
            this.ValueInputPropertyDescriptor = DependencyPropertyDescriptor.FromProperty(valueInputProperty, control.GetType());
        }

        public Control Control => this.control?.Target as Control;

        public bool IsAlive => this.control != null && this.control.IsAlive;

        public DependencyPropertyDescriptor ValueInputPropertyDescriptor { get; private set; }

        /// <summary>The source object that the value property is bound to, if it can be edited.</summary>
        public IPropertyEditableObject EditableSourceObject => this.GetBindingExpression()?.ResolvedSource as IPropertyEditableObject;

        /// <summary>The name of the source property that the value property is bound to.</summary>
        public string GetCurrentProcessedValuePropertyName()
        {
            return this.GetBindingExpression()?.ResolvedSourcePropertyName;
        }

        private BindingExpression GetBindingExpression()
        {
            Control target = this.Control;
            return target == null ? null : BindingOperations.GetBindingExpression(target, this.ValueInputPropertyDescriptor.DependencyProperty);
        }

        public void Dispose()
        {
            this.control = null;
        }
    }
}
