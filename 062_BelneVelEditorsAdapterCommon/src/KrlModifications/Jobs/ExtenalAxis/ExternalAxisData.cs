/*
 * Six optional axis values passed into and returned from the generated executor, where null marks
 * an undefined axis; it is marshalled by reference across application domains.
 */
using System;

namespace BelneVel.EditorsAdapter.Common.KrlModifications.Jobs.ExtenalAxis
{
   //  WEil der MOme3nteat-Execeutor im Anwendungsframework einen anderen CompieAssemblyFromSource führt,
   //  muss die Assembly in ein nage Framework geschoben werdne
   public class ExternalAxisData : MarshalByRefObject
   {
      public double? E1 { get; set; }
      public double? E2 { get; set; }
      public double? E3 { get; set; }
      public double? E4 { get; set; }
      public double? E5 { get; set; }
      public double? E6 { get; set; }

      public double?[] GetAxis()
      {
         // Returns a new array on each call, ordered E1 to E6, with nulls kept in place.
         return new[]{E1, E2, E3, E4, E5, E6};
      }
   }
}
