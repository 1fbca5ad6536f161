/*
 * Converts energy supply kinds between the scripting enum and the platform enum in both
 * directions. Only Power and Media are mapped. Any other value, including an undefined number cast
 * to either enum, throws ArgumentOutOfRangeException carrying the rejected value.
 */
using System;
using Landalia.WorkVisual.Scripting;
using BelneVel.AtomsServices;

namespace Landalia.WorkVisual.ScriptingComponent.Extensions
{
   public static class ScriptingEnergySupplyTypeExtensions
   {
      public static EnergySupplyType ToEnergySupplyType(this ScriptingEnergySupplyType scriptingEnergySupplyType)
      {
         switch (scriptingEnergySupplyType)
         {
            case ScriptingEnergySupplyType.Power:
               return EnergySupplyType.Power;
            case ScriptingEnergySupplyType.Media:
               return EnergySupplyType.Media;
         }
         // Reached only when neither case matched, so the exception reports the exact unsupported
         // value to the script.
         throw new ArgumentOutOfRangeException("scriptingEnergySupplyType", scriptingEnergySupplyType, null);
      }

      public static ScriptingEnergySupplyType ToScriptingEnergySupplyType(this EnergySupplyType energySupplyType)
      {
         switch (energySupplyType)
         {
            case EnergySupplyType.Power:
               return ScriptingEnergySupplyType.Power;
            case EnergySupplyType.Media:
               return ScriptingEnergySupplyType.Media;
         }
         throw new ArgumentOutOfRangeException("energySupplyType", energySupplyType, null);
      }
   }
}
