using System;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Logging;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Contracts
{
   /// <summary>
   ///    Extension class for a lot of basic members.
   /// </summary>
   public static class Extensions
   {
      /// <summary>
      ///    The default logger to use for every node which has no apparant one specified.
      /// </summary>
      private static readonly ILogger DefaultLogger = new NullLogger();


      /// <summary>
      ///    Gets the KRL model manager of a specific node.
      /// </summary>
      /// <param name="node">The node.</param>
      /// <returns></returns>
      /// <exception cref="ArgumentNullException">The node is null.</exception>
      [CanBeNull]
      public static IKrlModelManager GetKrlModelManager([NotNull] this IKrlNode node)
      {
         if (node == null)
         {
            throw new ArgumentNullException(nameof(node));
         }

         // A missing module or model anywhere on the chain yields null instead of throwing.
         return node.Module?.Model?.KrlModelManager;
      }

      /// <summary>
      ///    Gets the logger for a specific node.
      /// </summary>
      /// <param name="node">The node.</param>
      /// <returns>An instance of <see cref="ILogger" /> which is never null.</returns>
      /// <exception cref="ArgumentNullException">The node is null.</exception>
      /// <remarks>
      ///    In fact the <see cref="KrlModelManager" /> property of <paramref name="node" /> is probed if and only if it
      ///    does not exist the <see cref="DefaultLogger" /> is returned.
      /// </remarks>
      [NotNull]
      public static ILogger GetLogger([NotNull] this IKrlNode node)
      {
         if (node == null)
         {
            throw new ArgumentNullException(nameof(node));
         }

         // Without a manager, or with one that isn't an ILoggerOwner, the shared NullLogger
         // instance is returned.
         return GetKrlModelManager(node) is ILoggerOwner loggerOwner ? loggerOwner.Logger : DefaultLogger;
      }
   }
}
