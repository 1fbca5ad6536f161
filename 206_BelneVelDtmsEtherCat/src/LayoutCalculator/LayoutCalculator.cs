/*
 * Declares the node, pin and connection contracts a diagram layout works with. Nodes form a tree
 * through Parent and Children, carry a Point position and a lock state, and offer collision and
 * side tests plus moves. Connections link a pin to a pin on a target node, and both pins and
 * connections are comparable for ordering.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace BelneVel.Dtms.EtherCat.LayoutCalculator
{
    internal enum NodeState
    {
        None,
        Lock,
        Moveable
    }

    public enum PinDirection { Top, Right, Bottom, Left }

    internal interface IPin : IComparable<IPin>
    {
        #region Properties

        PinDirection Direction { get; }

        #endregion
    }

    internal interface IConnection<T> : IComparable<IConnection<T>>
    {
        #region Properties

        IPin FromPin { get; }

        T ToNode { get; }

        IPin ToPin { get; }

        #endregion
    }

    internal interface IGraphNode<T>
    {
        #region Properties

        IEnumerable<IGraphNode<T>> Children { get; }

        IPin FromPin { get; }

        IGraphNode<T> Parent { get; }

        Point Position { get; set; }

        NodeState State { get; set; }

        T Tag { get; }

        IPin ToPin { get; }

        #endregion

        #region Methods

        void AddChild(IGraphNode<T> node);

        IGraphNode<T> GetCollisionWithNode(IGraphNode<T> node);

        List<IGraphNode<T>> GetPathToRoot();

        bool IsOnFixedSideOf(IGraphNode<T> node);

        bool IsOnRightSideOf(IGraphNode<T> node);

        bool IsConflictWith(IGraphNode<T> node);

        void MoveWithOffset(IGraphNode<T> fixNode, IGraphNode<T> nodeToMove, Point offset);

        /// <summary>
        /// Takes an accumulator function, a start value, and a step function that chooses the next
        /// nodes to visit from each node.
        /// </summary>
        TR Visit<TR>(Func<IGraphNode<T>, TR, TR> action, TR startValue, Func<IGraphNode<T>, IEnumerable<IGraphNode<T>>> step);

        #endregion
    }
}
