namespace BelneVel.Krl2.Annotations {
    using System;

    /// <summary>
    ///   XAML attribute.<br />
    ///   Indicates that collection or indexer parameter represents an item inside an associated ItemsControl.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property), System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public sealed class XamlItemBindingOfItemsControlAttribute : Attribute {
    }
}
