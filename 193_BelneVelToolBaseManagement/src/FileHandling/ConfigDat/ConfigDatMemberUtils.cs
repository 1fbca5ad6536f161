/*
 * Finds a member of the config-dat struct declared in a KRL system module, matching the member
 * name case-insensitively across the declaration's nested item groups.
 */
using System;
using System.Linq;
using BelneVel.Krl;

namespace BelneVel.ToolBaseManagement.FileHandling.ConfigDat
{
  internal static class ConfigDatMemberUtils
  {

    [Obsolete("Must be removed because of modularity reasons.")]
    internal static StrucDec GetStructDefinition(SysModule system)
    {
      return system.StructDecs.FirstOrDefault(sd => sd.Name == PredefinedKrlElements.Global.ConfigDat.StructName);
    }

    [Obsolete("Must be removed because of modularity reasons.")]
    internal static StrucItem GetStructMember(SysModule system, string memberName)
    {
      // A module without that struct makes GetStructDefinition return null, which throws once
      // Items is read. An item that matches by name but is not a StrucItem yields null.
      var structMembers = from j in GetStructDefinition(system).Items
                          from i in j.Items
                          where string.Equals(i.Name, memberName, StringComparison.InvariantCultureIgnoreCase)
                          select i as StrucItem;

      // First throws InvalidOperationException when no member matches.
      return structMembers.First();
    }
  }
}
