/*
 * Adds extension methods that find GoXam nodes by the domain object in their NodeViewModel data
 * and that move nodes to a point.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using BelneVel.MadaConfiguration.WorkVisual.ViewModel;
using Northwoods.GoXam;
using Syritia.ObjectStore.DomainObjects;

namespace BelneVel.MadaConfiguration.WorkVisual.View.CabinetConfiguration
{
    internal static class NodesExtensions
    {
        /// <summary>
        /// Uses Equals on the domain object and returns the first matching node, or null.
        /// </summary>
        internal static Node Find<T>(this IEnumerable<Node> nodes, T matchingObject)where T : class, IDomainObject
        {
            return Find<T>(nodes, o => o.Equals(matchingObject)).FirstOrDefault();
        }

        /// <summary>
        /// Nodes whose data is not a NodeViewModel, or whose domain object is not a T, are skipped;
        /// a null filter yields every node that is left.
        /// </summary>
        internal static IEnumerable<Node> Find<T>(this IEnumerable<Node> nodes, System.Predicate<T> filter = null)where T : class, IDomainObject
        {
            // The list is a snapshot, so changes to the source during lazy iteration do not affect
            // this loop.
            foreach (var node in nodes.ToList())
            {
                var nodeViewModel = node.Data as NodeViewModel;
                if (nodeViewModel != null)
                {
                    var domainObject = nodeViewModel.DomainObject as T;
                    if (domainObject != null)
                    {
                        if (filter == null)
                        {
                            yield return node;
                        }
                        else if (filter(domainObject))
                        {
                            yield return node;
                        }
                    }
                }
            }
        }

        internal static void Move(this Node node, Point point)
        {
            // Both overloads end in GoXam's Move with true as the second argument.
            node.Move(point, true);
        }

        internal static void Move(this Node node, double x, double y)
        {
            node.Move(new Point(x, y));
        }
    }
}
