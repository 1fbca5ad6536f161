namespace BelneVel.Krl2.Annotations {
    using System;

    /// <summary>
    ///   XAML attribute.<br />
    ///   Indicates that the marked type is custom item container.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class), System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public sealed class XamlItemsControlAttribute : Attribute {
    }
}
