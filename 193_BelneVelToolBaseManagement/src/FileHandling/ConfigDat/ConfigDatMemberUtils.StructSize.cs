using System;
using System.Linq;
using BelneVel.Krl.CodeGeneration;
using BelneVel.Krl.CodeGeneration.KrlDataTypes;

namespace BelneVel.ToolBaseManagement.FileHandling.ConfigDat
{
  internal static class ConfigDatMemberUtils
  {
    /// <summary>
    /// Gives the char array member of a struct type declared in the model the given length; true if it changed.
    /// </summary>
    internal static bool SetStructMemberSize(IKrlDatModel model, string structName, string memberName, int size)
    {
      var structType = model.GetKrlType<KrlStructClass>(structName);
      var key = structType?.StructInternals.Keys.FirstOrDefault(k => string.Equals(k, memberName, StringComparison.InvariantCultureIgnoreCase));
      if (key == null || !(structType.StructInternals[key] is KrlCharArrayClass member) || member.Length == size)
      {
        return false;
      }

      structType.StructInternals[key] = new KrlCharArrayClass(member.Name, size);
      return true;
    }
  }
}
