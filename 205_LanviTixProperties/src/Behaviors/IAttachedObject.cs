/*
 * Contract for an object that attaches to a WPF DependencyObject, exposes it as AssociatedObject,
 * and detaches from it again.
 */
using System.Windows;

namespace LanviTix.Properties.Behaviors
{
    internal interface IAttachedObject
    {
        DependencyObject AssociatedObject { get; }

        void Attach(DependencyObject dependencyObject);

        void Detach();
    }
}
