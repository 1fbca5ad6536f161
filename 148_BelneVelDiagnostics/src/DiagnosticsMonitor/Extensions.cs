/*
 * Decides whether one data source description is the parent of another by matching the child's
 * Group against the parent's Name.
 */
using System;

namespace BelneVel.Diagnostics.DiagnosticsMonitor
{
   public static class Extensions
   {
      /// <summary>
      /// Throws when either argument is null. Besides an exact Group match and three fixed name
      /// pairings, any parent whose Name is a prefix of the child's Group counts. For example, Name
      /// Pump matches Group Pump1.
      /// </summary>
      public static bool IsParentOf(this IDataSourceDescription parent, IDataSourceDescription child)
      {
         if (child == null || parent == null)
         {
            throw new ArgumentException("parent or child is null");
         }

         if ((child.Group == parent.Name) ||                                         //W_NG_NAT_NG_01_STOP_01
             (child.Group == @"CF" && parent.Name == @"CFDiag") ||                   //KssDev01_Chanal01_Task01
             (child.Group.Contains(@"ApplGateAgent") && parent.Name == @"KagaAgent") || //MIL_Agent01_HostAppl
             (child.Group.Contains(@"NGSharedO") && parent.Name == @"NGSharedODiag")
            )
         {
            return true;
         }

         return (child.Group.StartsWith(parent.Name) && parent.Name.Length <= child.Group.Length);   //W_NGCtrl1_NAT_NG_01   W_NGCtrl1_NAT_NG
      }
   }
}
