using System;
using System.Collections.Generic;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Visitors;

namespace BelneVel.Krl2
{
    public static class VisitorExtensions
    {
        /// <summary>
        /// Visits the given files with the given handler action
        /// </summary>
        /// <typeparam name="T">The type of the nodes to be handled</typeparam>
        /// <param name="file">The file which should be visited</param>
        /// <param name="handler">The handler which processes the nodes</param>
        public static void Visit<T>([NotNull] this IKrlFile file, [NotNull] Action<T> handler)
        {
            if (file == null)
            {
                throw new ArgumentNullException(nameof(file));
            }
            if (handler == null)
            {
                throw new ArgumentNullException(nameof(handler));
            }

            file.Visit(new[] { handler });
        }

        /// <summary>
        /// Visits the given file using the given actions as handlers for the specified node types. 
        /// </summary>
        /// <typeparam name="T">The type of the nodes to be handled</typeparam>
        /// <param name="file">The file which should be visited</param>
        /// <param name="handlers">The handlers which process the nodes</param>
        public static void Visit<T>([NotNull] this IKrlFile file, [NotNull] IEnumerable<Action<T>> handlers)
        {
            if (file == null)
            {
                throw new ArgumentNullException(nameof(file));
            }
            if (handlers == null)
            {
                throw new ArgumentNullException(nameof(handlers));
            }

            var visitor = new GenericVisitor();
            foreach (Action<T> handler in handlers)
            {
                visitor.AddHandler(handler);
            }

            // The tree is walked once, with every registered handler active during that single
            // pass.
            file.AcceptVisitor(visitor);
        }

        /// <summary>
        /// Visits the given function with the given handler action
        /// </summary>
        /// <typeparam name="T">The type of the nodes to be handled</typeparam>
        /// <param name="function">The function which should be visited</param>
        /// <param name="handler">The handler which processes the nodes</param>
        public static void Visit<T>([NotNull] this IKrlFunction function, [NotNull] Action<T> handler)
        {
            if (function == null)
            {
                throw new ArgumentNullException(nameof(function));
            }
            if (handler == null)
            {
                throw new ArgumentNullException(nameof(handler));
            }

            function.Visit(new[] { handler });
        }

        /// <summary>
        /// Visits the given function using the given actions as handlers for the specified node types. 
        /// </summary>
        /// <typeparam name="T">The type of the nodes to be handled</typeparam>
        /// <param name="function">The function which should be visited</param>
        /// <param name="handlers">The handlers which process the nodes</param>
        public static void Visit<T>([NotNull] this IKrlFunction function, [NotNull] IEnumerable<Action<T>> handlers)
        {
            if (function == null)
            {
                throw new ArgumentNullException(nameof(function));
            }
            if (handlers == null)
            {
                throw new ArgumentNullException(nameof(handlers));
            }

            var visitor = new GenericVisitor();
            foreach (Action<T> handler in handlers)
            {
                visitor.AddHandler(handler);
            }

            function.AcceptVisitor(visitor);
        }

        /// <summary>
        /// Visits the given declaration list using the given actions as handlers for the specified node types. 
        /// </summary>
        /// <typeparam name="T">The type of the nodes to be handled</typeparam>
        /// <param name="declarationList">The declaration list which should be visited</param>
        /// <param name="handlers">The handlers which process the nodes</param>
        public static void Visit<T>([NotNull] this IDeclarationList declarationList, [NotNull] IEnumerable<Action<T>> handlers)
        {
            if (declarationList == null)
            {
                throw new ArgumentNullException(nameof(declarationList));
            }
            if (handlers == null)
            {
                throw new ArgumentNullException(nameof(handlers));
            }

            var visitor = new GenericVisitor();
            foreach (Action<T> handler in handlers)
            {
                visitor.AddHandler(handler);
            }

            declarationList.AcceptVisitor(visitor);
        }

        /// <summary>
        /// Visits the given declaration list with the given handler action
        /// </summary>
        /// <typeparam name="T">The type of the nodes to be handled</typeparam>
        /// <param name="declarationList">The declaration list which should be visited</param>
        /// <param name="handler">The handler which processes the nodes</param>
        public static void Visit<T>([NotNull] this IDeclarationList declarationList, [NotNull] Action<T> handler)
        {
            if (declarationList == null)
            {
                throw new ArgumentNullException(nameof(declarationList));
            }
            if (handler == null)
            {
                throw new ArgumentNullException(nameof(handler));
            }

            declarationList.Visit(new[] { handler });
        }
    }
}
