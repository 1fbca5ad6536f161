using System.Collections.Generic;
using System.Windows;
using BelneVel.WorkOnline.ViewModel;

namespace BelneVel.WorkOnline.Contracts
{
    /// <summary>
    /// A pluggable producer of tree view nodes. It reports whether it can build a node for an
    /// object or load a parent's children, creates those nodes, and picks display and edit
    /// templates. LoadChildren receives a set of objects already handled.
    /// </summary>
    public interface INodeFactory
    {
        IDragDropHandler DragDropHandler { get; }
        IKeyboardHandler KeyboardHandler { get; }
        bool CanCreateNode(object nodeObject, bool handled);
        bool CanLoadChildren(ParentNodeViewModel parentNode);
        NodeViewModel CreateNode(ParentNodeViewModel parent, object nodeObject);
        IEnumerable<NodeViewModel> LoadChildren(ParentNodeViewModel parentNode, HashSet<object> handledObjects);
        DataTemplate SelectEditTemplate(NodeViewModel node, DependencyObject container);
        DataTemplate SelectTemplate(NodeViewModel node, DependencyObject container);
    }
}
