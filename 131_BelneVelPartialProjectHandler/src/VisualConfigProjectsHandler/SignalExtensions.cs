/*
 * Compares two signal declarations by value.
 */
using Syritia.Fdt.Container;
using BelneVel.Atoms.Device;
namespace BelneVel.PartialProjectHandler.VisualConfigProjectsHandler
{
   public static class SignalExtensions
   {
      public static bool IsEqual(this ISignalDeclaration signal, ISignalDeclaration signalDeclaration)
      {
         // Equal only when address, display name, predefined flag, I/O type and IEC type all
         // match; no other member is compared.
         return signal.Address == signalDeclaration.Address
                && signal.DisplayName == signalDeclaration.DisplayName
                && signal.Predefined == signalDeclaration.Predefined
                && signal.IOType == signalDeclaration.IOType
                && signal.IecType == signalDeclaration.IecType;
      }
   }
}
