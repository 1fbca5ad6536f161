using System;
using System.Windows;
using ICSharpCode.AvalonEdit.Document;

namespace BelneVel.Editors.Common.Contracts
{
    /// <summary>
    ///     Defines a service that provides a possibility to render an <see cref="UIElement"/> inside the AvalonEdit editor instance.
    /// </summary>
    public interface IInlineElementManager
    {
        /// <summary>
        ///     Create a new inline element.
        /// </summary>
        /// <param name="segment">The segment defining the position of the element.</param>
        /// <param name="element">The element to display.</param>
        IInlineElement Create(ISegment segment, UIElement element);

        /// <summary>
        /// The control is built later from the factory, and the context it receives gives access to
        /// the element being created.
        /// </summary>
        IInlineElement Create(ISegment segment, Func<IElementCreationContext, UIElement> onControlRequired);
    }
}
