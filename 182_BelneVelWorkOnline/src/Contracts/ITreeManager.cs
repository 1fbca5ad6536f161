/*
 * Uses a list of node factories and shared options to create tree nodes for an object and to load
 * a parent's children.
 */
using System.Collections.Generic;
using BelneVel.WorkOnline.ViewModel;

namespace BelneVel.WorkOnline.Contracts
{
    public interface ITreeManager
    {
        IFactoryOptions Options { get; }
        IList<INodeFactory> Factories { get; }
        IEnumerable<NodeViewModel> CreateNodes(ParentNodeViewModel parent, object nodeObject);
        IEnumerable<NodeViewModel> LoadChildren(ParentNodeViewModel parentNode);
    }
}
