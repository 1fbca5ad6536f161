using System.Reflection;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ObjectModel
{
   internal static class InternalConversionExtensions
   {
      /// <summary>
      ///  Tries to convert an <see cref="IKrlNode"/> node to T.
      ///  If the <paramref name="node"/> is a not a <see cref="KrlNode"/> or cannot be converted to T itself null is returned.
      /// </summary>
      internal static T As<T>(this IKrlNode node) where T : KrlNode
      {
         return node as T;
      }
      
      /// <summary>
      /// Throws NotSupportedException for any IKrlModule that is not the internal Module; use
      /// AsModuleAllowNull when null is acceptable.
      /// </summary>
      internal static Module AsModule(this IKrlModule candidate)
      {
         if (candidate is Module module)
         {
            return module;
         }
         throw new System.NotSupportedException();
      }
      internal static Module AsModuleAllowNull(this IKrlModule candidate)
      {
         return candidate as Module;

      }
   }

}
