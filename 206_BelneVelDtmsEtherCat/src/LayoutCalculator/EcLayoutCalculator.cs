/*
 * Lays out a tree of boxes joined through directional pins and reports a top-left position for
 * each box. EtherCatLayoutCalculator walks the connections from a root item into a tree of
 * GraphNode objects and places each child beside its parent from the pin directions and box sizes.
 * It then repeatedly pushes apart nodes that landed on exactly the same position, shifting whole
 * subtrees sideways while the branch that must stay is locked. Finally the tree is shifted right
 * if any X is negative, and every position is written back through the supplied callback.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using BelneVel.Dtms.Common.Interfaces;
using BelneVel.Dtms.EtherCat.Configuration;

namespace BelneVel.Dtms.EtherCat.LayoutCalculator
{
    internal class Connection<T> : IConnection<T>
    {
        public Connection(IPin fromPin, IPin toPin, T node)
        {
            FromPin = fromPin;
            ToPin = toPin;
            ToNode = node;
        }

        public IPin FromPin { get; }

        public IPin ToPin { get; }

        public T ToNode { get; }

        /// <summary>
        /// Orders connections by source pin direction only, so two connections leaving through the
        /// same side compare equal.
        /// </summary>
        public int CompareTo(IConnection<T> other)
        {
            return this.FromPin.CompareTo(other.FromPin);
        }
    }

    internal class EtherCatLayoutCalculator<T>
    {
        private readonly Func<T, Size> getBoxSize;

        private readonly Func<T, IEnumerable<IConnection<T>>> getConnections;

        private readonly Action<T, Point> setPosition;

        private readonly Point startPosition;

        private readonly int stepBottom;

        private readonly int stepRight;

        public EtherCatLayoutCalculator(
            Point startPosition,
            int stepRight,
            int stepBottom,
            Func<T, Size> getBoxSize,
            Func<T, IEnumerable<IConnection<T>>> getConnections,
            Action<T, Point> setPosition)
        {
            this.startPosition = startPosition;
            this.getConnections = getConnections;
            this.stepRight = stepRight;
            this.stepBottom = stepBottom;
            this.getBoxSize = getBoxSize;
            this.setPosition = setPosition;
        }

        /// <summary>
        /// The order matters: positions must exist before collisions are resolved, and the shift
        /// must come last because Left placements and collision moves can both produce negative X.
        /// Only X is corrected. Example: a smallest X of -40 moves every node by +40, so the
        /// leftmost box starts at 0.
        /// </summary>
        public void CalculatePositions(T rootNode)
        {
            var graph = BuildGraph(rootNode);

            CalculatePositions(graph, this.startPosition);
            OptimizePosition(graph, graph, x => graph.GetCollisionWithNode(x));

            int shift = graph.Visit(GetXCoord, int.MaxValue, x => x.Children);

            if (shift < 0)
                graph.Visit(ShiftCoord, new Point(Math.Abs(shift), 0), x => x.Children);

            graph.Visit(WritePosition, Point.Empty, x => x.Children);
        }

        private static int GetXCoord(IGraphNode<T> node, int x)
        {
            return Math.Min(node.Position.X, x);
        }

        private void AddChildren(T rootNode, IGraphNode<T> graphNode)
        {
            // The comparison is negated, so children are kept in descending pin-direction order,
            // and that order decides which of two colliding nodes is met first. Recursion follows
            // every connection with no visited check, so the connections reachable from the root
            // must form a tree.
            var connections = this.getConnections(rootNode).ToList();
            connections.Sort((x, y) => -x.CompareTo(y));

            foreach (var connection in connections)
            {
                var node = new GraphNode<T>(graphNode, connection.ToNode, connection.FromPin, connection.ToPin);
                graphNode.AddChild(node);

                this.AddChildren(connection.ToNode, node);
            }
        }

        private IGraphNode<T> BuildGraph(T rootNode)
        {
            var graphNode = new GraphNode<T>(null, rootNode, null, null);

            this.AddChildren(rootNode, graphNode);

            return graphNode;
        }

        /// <summary>
        /// Places rootNode at p0Pos and each child relative to it using the parent's box size. A
        /// child whose source pin has none of the four handled directions is skipped together with
        /// its subtree, so they keep the default position (0,0).
        /// </summary>
        private void CalculatePositions(IGraphNode<T> rootNode, Point p0Pos)
        {
            rootNode.Position = p0Pos;

            foreach (var subNode in rootNode.Children)
            {
                switch (subNode.FromPin.Direction)
                {
                    case PinDirection.Top:
                    case PinDirection.Bottom:
                    case PinDirection.Right:
                    case PinDirection.Left:
                        var p1Pos = this.GetBasePos(subNode, p0Pos, this.getBoxSize(rootNode.Tag));
                        this.CalculatePositions(subNode, p1Pos);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Turns the anchor from GetBasePos into the child's top-left corner using the child's box
        /// size and the side it is entered from. A Left entry centers the box vertically on the
        /// anchor, and a Right entry does the same and also moves it one box width left. A Top
        /// entry centers it horizontally under a Bottom exit or vertically beside a side exit. A
        /// Top entry from a Top exit keeps the anchor, and a Bottom entry throws.
        /// </summary>
        private Point GetBaseFromPinA(Point pos, IPin fromPin, IPin toPin, Size boxSize)
        {
            switch (toPin.Direction)
            {
                case PinDirection.Top:
                    switch (fromPin.Direction)
                    {
                        case PinDirection.Right:
                        case PinDirection.Left:
                            return new Point(pos.X, pos.Y - boxSize.Height / 2);
                        case PinDirection.Bottom:
                            return new Point(pos.X - boxSize.Width / 2, pos.Y);
                    }

                    break;
                case PinDirection.Left:
                    return new Point(pos.X, pos.Y - boxSize.Height / 2);
                case PinDirection.Right:
                    return new Point(pos.X - boxSize.Width, pos.Y - boxSize.Height / 2);
                default:
                    throw new ArgumentOutOfRangeException();
            }

            return pos;
        }

        /// <summary>
        /// Computes the anchor from the parent's top-left corner and size. A Bottom exit gives the
        /// horizontal middle, stepBottom below the box; a Right exit gives stepRight past the right
        /// edge at mid-height. A Left exit gives stepRight plus the parent width left of the left
        /// edge, at mid-height. A Top exit goes sideways at the same Y: to the left if the parent
        /// was reached through a Left pin, otherwise to the right. Example: a 100x40 parent at
        /// (0,0), stepBottom 20 and a 60x30 child entered at Top give anchor (50,60) and top-left
        /// (20,60), centered under the parent.
        /// </summary>
        private Point GetBasePos(IGraphNode<T> node, Point basePosition, Size boxSize)
        {
            var result = Point.Empty;

            switch (node.FromPin.Direction)
            {
                case PinDirection.Bottom:
                    result = new Point(
                        basePosition.X + boxSize.Width / 2,
                        basePosition.Y + boxSize.Height + this.stepBottom);
                    break;
                case PinDirection.Right:
                    result = new Point(
                        basePosition.X + boxSize.Width + this.stepRight,
                        basePosition.Y + boxSize.Height / 2);
                    break;
                case PinDirection.Left:
                    result = new Point(
                        basePosition.X - this.stepRight - boxSize.Width,
                        basePosition.Y + boxSize.Height / 2);
                    break;
                case PinDirection.Top:
                    if (node.Parent != null)
                    {
                        if (node.Parent.FromPin != null && node.Parent.FromPin.Direction == PinDirection.Left)
                        {
                            result = new Point(
                                basePosition.X - this.stepRight - boxSize.Width, basePosition.Y);
                        }
                        else
                        {
                            result = new Point(
                                basePosition.X + boxSize.Width + this.stepRight, basePosition.Y);
                        }
                    }

                    break;
            }

            return this.GetBaseFromPinA(result, node.FromPin, node.ToPin, this.getBoxSize(node.Tag));
        }

        /// <summary>
        /// Repeats passes over node's children, at most 101 times. Each child is checked against
        /// the whole tree. The first collision found is resolved and the pass restarts, since the
        /// move may create new coincidences; a child without a collision has its own subtree
        /// optimized recursively.
        /// </summary>
        private void OptimizePosition(IGraphNode<T> rootNode, IGraphNode<T> node, Func<IGraphNode<T>, IGraphNode<T>> getCollision)
        {
            IGraphNode<T> collision = null;

            for (var i = 0; i <= 100; i++)
            {
                foreach (var subNode in node.Children)
                {
                    collision = getCollision(subNode);

                    if (collision != null)
                    {
                        this.ResolveCollision(rootNode, subNode, collision);
                        break;
                    }

                    this.OptimizePosition(rootNode, subNode, getCollision);
                }

                // collision holds the result for the last child checked, so it is non-null only
                // when the pass ended by resolving one.
                if (collision == null)
                    break;
            }
        }

        /// <summary>
        /// By default the colliding node moves and the child stays; the roles swap when the
        /// colliding node lies on the fixed side of the child.
        /// </summary>
        private void ResolveCollision(IGraphNode<T> rootNode, IGraphNode<T> child, IGraphNode<T> collision)
        {
            var fixedNode = child;
            var movableNode = collision;

            if (collision.IsOnFixedSideOf(child))
            {
                fixedNode = collision;
                movableNode = child;
            }

            var offset = this.CalculateOffset(fixedNode, movableNode);
            rootNode.MoveWithOffset(fixedNode, movableNode, new Point(offset, 0));
        }

        /// <summary>
        /// The move is the moving box's width plus stepRight, directed away from the fixed node. It
        /// is negative when the fixed node is on the right. Example: stepRight 30 and a 60-wide box
        /// give -90 or +90.
        /// </summary>
        private int CalculateOffset(IGraphNode<T> fixedNode, IGraphNode<T> moveableNode)
        {
            var result = 0;

            if (fixedNode.IsOnRightSideOf(moveableNode))
            {
                result = -(this.stepRight + this.getBoxSize(moveableNode.Tag).Width);
            }
            else
            {
                result = this.stepRight + this.getBoxSize(moveableNode.Tag).Width;
            }

            return result;
        }

        /// <summary>
        /// Returns the offset unchanged so the fold hands the same value to every node.
        /// </summary>
        private Point ShiftCoord(IGraphNode<T> node, Point offset)
        {
            var p = node.Position;
            p.Offset(offset);
            node.Position = p;

            return offset;
        }

        private Point WritePosition(IGraphNode<T> node, Point pos)
        {
            this.setPosition(node.Tag, node.Position);
            return node.Position;
        }
    }

    /// <summary>
    /// Tree node wrapping one item, with the pins of the link from its parent; the root has a null
    /// parent and null pins. State is scratch data that MoveWithOffset sets and then clears.
    /// </summary>
    internal class GraphNode<T> : IGraphNode<T>
    {
        private readonly IList<IGraphNode<T>> children;

        public GraphNode(IGraphNode<T> parent, T tag, IPin fromPin, IPin toPin)
        {
            this.Parent = parent;
            this.Tag = tag;
            this.FromPin = fromPin;
            this.ToPin = toPin;

            this.children = new List<IGraphNode<T>>();
            this.State = NodeState.None;
        }

        public IGraphNode<T> Parent { get; }

        public IPin ToPin { get; }

        public NodeState State { get; set; }

        public IPin FromPin { get; }

        public T Tag { get; }

        public IEnumerable<IGraphNode<T>> Children
        {
            get
            {
                return this.children;
            }
        }

        public Point Position { get; set; }

        public void AddChild(IGraphNode<T> node)
        {
            this.children.Add(node);
        }

        /// <summary>
        /// Depth-first search below this node for a different node at exactly the same top-left
        /// position. Overlapping boxes at different positions are not detected, and the node this
        /// is called on is never compared.
        /// </summary>
        public IGraphNode<T> GetCollisionWithNode(IGraphNode<T> node)
        {
            foreach (var child in this.Children)
            {
                if (child.IsConflictWith(node))
                {
                    return child;
                }

                var result = child.GetCollisionWithNode(node);
                if (result != null)
                {
                    return result;
                }
            }

            return null;
        }

        public bool IsConflictWith(IGraphNode<T> node)
        {
            if (ReferenceEquals(this, node))
                return false;

            return this.Position == node.Position;
        }

        /// <summary>
        /// Called on the root. It clears all states, locks fixNode, marks nodeToMove's subtree
        /// Moveable and widens that marking through FindTopParent. It then shifts every Moveable
        /// node by offset and clears the states again.
        /// </summary>
        public void MoveWithOffset(IGraphNode<T> fixNode, IGraphNode<T> nodeToMove, Point offset)
        {
            this.Visit((n, r) =>
                {
                    n.State = NodeState.None;
                    return 0;
                }, 0, x => x.Children);

            fixNode.State = NodeState.Lock;
            nodeToMove.Visit((n, r) =>
                {
                    n.State = NodeState.Moveable;
                    return 0;
                }, 0, x => x.Children);

            this.FindTopParent(fixNode, nodeToMove);

            this.Visit(this.ShiftCoordinate, offset, n => n.Children);

            // Cleanup states after moving 
            this.Visit((n, r) =>
                {
                    n.State = NodeState.None;
                    return 0;
                }, 0, x => x.Children);
        }

        /// <summary>
        /// Pre-order fold: applies action to this node with the incoming value, then threads the
        /// result through each node that step returns. Null entries are skipped, which ends the
        /// parent-only walk of GetPathToRoot at the root.
        /// </summary>
        public TR Visit<TR>(Func<IGraphNode<T>, TR, TR> action, TR startValue,
            Func<IGraphNode<T>, IEnumerable<IGraphNode<T>>> step)
        {
            var result = action(this, startValue);

            foreach (var node in step(this))
            {
                if (node != null)
                    result = node.Visit(action, result, step);
            }

            return result;
        }

        /// <summary>
        /// The list starts with this node and ends with the root: for C under B under root A it is
        /// [C, B, A].
        /// </summary>
        public List<IGraphNode<T>> GetPathToRoot()
        {
            var result = new List<IGraphNode<T>>();

            this.Visit(this.AddNode, result, n => new List<IGraphNode<T>> {n.Parent});

            return result;
        }

        /// <summary>
        /// Takes the first entry of this node's path that is also on the other path as the nearest
        /// common ancestor, then decides by the links just below it. Nodes without a common
        /// ancestor count as not on the right side.
        /// </summary>
        public bool IsOnRightSideOf(IGraphNode<T> node)
        {
            var parentList = this.GetPathToRoot();
            var nodeParentList = node.GetPathToRoot();

            for (var i = 0; i < parentList.Count; i++)
            {
                var idx = nodeParentList.IndexOf(parentList[i]);
                if (idx != -1)
                {
                    return this.IsAOnRightSideOfB(parentList, i, nodeParentList, idx);
                }
            }

            return false;
        }

        public bool IsOnFixedSideOf(IGraphNode<T> node)
        {
            var parentList = this.GetPathToRoot();
            var nodeParentList = node.GetPathToRoot();

            for (var i = 0; i < parentList.Count; i++)
            {
                var idx = nodeParentList.IndexOf(parentList[i]);
                if (idx != -1)
                {
                    return this.IsAOnFixedSideOfB(parentList, i, nodeParentList, idx);
                }
            }

            return false;
        }

        public override string ToString()
        {
            return this.Tag.ToString();
        }

        private List<IGraphNode<T>> AddNode(IGraphNode<T> graphNode, List<IGraphNode<T>> graphNodes)
        {
            graphNodes.Add(graphNode);
            return graphNodes;
        }

        /// <summary>
        /// Finds the nearest common ancestor by walking up the moveable path, then sets the lock
        /// and move states around it.
        /// </summary>
        private IGraphNode<T> FindTopParent(IGraphNode<T> fix, IGraphNode<T> moveable)
        {
            var listFixed = fix.GetPathToRoot();
            var listMoveable = moveable.GetPathToRoot();

            for (int i = 0; i < listMoveable.Count; i++)
            {
                var idx = listFixed.IndexOf(listMoveable[i]);
                if (idx != -1)
                {
                    this.SetNodesStatus(idx, listFixed, listMoveable);
                    return listMoveable[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Locks the fixed path up to and including the common ancestor at idx. It then walks up
        /// the moveable path, marking each ancestor's subtree, until it meets a locked node, at the
        /// latest the common ancestor.
        /// </summary>
        private void SetNodesStatus(
            int idx,
            IList<IGraphNode<T>> parentListFixed,
            IList<IGraphNode<T>> parentListMoveable)
        {
            for (int i = 0; i <= idx; i++)
            {
                this.SetLockedState(parentListFixed[i]);
            }

            for (int i = 0; i < parentListMoveable.Count; i++)
            {
                if (!this.SetMoveableSelectiveState(parentListMoveable[i]))
                    break;
            }
        }

        /// <summary>
        /// a[idxa-1] and b[idxb-1] are the children of the common ancestor on each path. A
        /// descendant is on the fixed side when its branch from that ancestor leaves through
        /// Bottom. An ancestor is on the fixed side unless the other node's branch starts with
        /// Bottom.
        /// </summary>
        private bool IsAOnFixedSideOfB(IList<IGraphNode<T>> a, int idxa, IList<IGraphNode<T>> b, int idxb)
        {
            if (idxa == 0 && idxb == 0)
                return false;

            if (idxa == 0)
            {
                return b[idxb - 1].FromPin.Direction != PinDirection.Bottom;
            }

            if (idxb == 0)
                return a[idxa - 1].FromPin.Direction == PinDirection.Bottom;

            if (a[idxa - 1].FromPin.Direction == PinDirection.Bottom)
                return true;

            return false;
        }

        /// <summary>
        /// When one node is an ancestor of the other, the descendant is right of it through a Right
        /// branch and left of it through a Left branch. Between siblings, a Right branch is right
        /// and a Left branch is not. A Bottom branch is right only of a branch that starts with
        /// Left.
        /// </summary>
        private bool IsAOnRightSideOfB(IList<IGraphNode<T>> a, int idxa, IList<IGraphNode<T>> b, int idxb)
        {
            if (idxa == 0 && idxb == 0)
                return false;

            if (idxa == 0)
            {
                return b[idxb - 1].FromPin.Direction == PinDirection.Left;
            }

            if (idxb == 0)
                return a[idxa - 1].FromPin.Direction == PinDirection.Right;

            switch (a[idxa - 1].FromPin.Direction)
            {
                case PinDirection.Right:
                    return true;
                case PinDirection.Bottom:
                    return b[idxb - 1].FromPin.Direction == PinDirection.Left;
                case PinDirection.Left:
                    return false;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Chains of Bottom-to-Top links lock together, so a box stacked under its parent also
        /// locks that parent.
        /// </summary>
        private void SetLockedState(IGraphNode<T> graphNode)
        {
            graphNode.State = NodeState.Lock;

            if (graphNode.Parent != null
                && graphNode.FromPin.Direction == PinDirection.Bottom
                && graphNode.ToPin.Direction == PinDirection.Top)
            {
                this.SetLockedState(graphNode.Parent);
            }
        }

        /// <summary>
        /// Only nodes still None become Moveable, so locked nodes inside the subtree stay put. The
        /// return value tells SetNodesStatus whether to keep climbing and is false at the first
        /// locked node.
        /// </summary>
        private bool SetMoveableSelectiveState(IGraphNode<T> graphNode)
        {
            if (graphNode != null && graphNode.State != NodeState.Lock)
            {
                graphNode.Visit(
                    (n, r) =>
                        {
                            if (n.State == NodeState.None)
                                n.State = NodeState.Moveable;
                            return 0;
                        }, 0, x => x.Children);
            }

            return graphNode == null ? true : graphNode.State != NodeState.Lock;
        }

        /// <summary>
        /// Unlike the calculator's ShiftCoord, this moves only nodes marked Moveable.
        /// </summary>
        private Point ShiftCoordinate(IGraphNode<T> node, Point offset)
        {
            if (node.State == NodeState.Moveable)
            {
                var p = node.Position;
                p.Offset(offset);
                node.Position = p;
            }

            return offset;
        }
    }

    internal class Pin : IPin
    {
        public Pin(PinDirection direction)
        {
            this.Direction = direction;
        }

        public PinDirection Direction { get; }

        /// <summary>
        /// Subtracts the enum values, so the sign follows the pin direction order.
        /// </summary>
        public int CompareTo(IPin other)
        {
            return (int) this.Direction - (int) other.Direction;
        }
    }
}
