/*
 * Reads, writes and deletes named values under HKEY_CLASSES_ROOT, walking a backslash-separated
 * subkey path one segment at a time. Delete and Read stop quietly at the first missing segment.
 * Write creates any missing segment and converts the value by its type: strings are stored as
 * given, a uint or enum follows the kind of any existing value, and a Guid is stored as text in
 * braces. Values of any other type are not written.
 */
using System;
using Microsoft.Win32;

namespace BelneVel.AFApplicationCore.FileAssociation
{
  internal class RegistryWrapper
  {
    public void Delete(string path, string valueName)
    {
      RegistryKey registryKey = Registry.ClassesRoot;

      string[] tree = path.Split('\\');
      if (tree.Length == 0)
      {
        return;
      }
      for (int i = 0; i < tree.Length; i++)
      {
        registryKey = registryKey.OpenSubKey(tree[i], true);
        if (registryKey == null)
        {
          return;
        }

        if (i == tree.Length - 1)
        {
          // Passing false means a value that is already missing is ignored and no exception is
          // thrown.
          registryKey.DeleteValue(valueName, false);
        }
      }
    }

    public object Read(string path, string valueName)
    {
      RegistryKey registryKey = Registry.ClassesRoot;

      string[] tree = path.Split('\\');
      if (tree.Length == 0)
      {
        return null;
      }
      for (int i = 0; i < tree.Length; i++)
      {
        registryKey = registryKey.OpenSubKey(tree[i]);
        if (registryKey == null)
        {
          return null;
        }

        if (i == tree.Length - 1)
        {
          // Expandable strings come back with their environment variable references left
          // unexpanded.
          return registryKey.GetValue(valueName, null, RegistryValueOptions.DoNotExpandEnvironmentNames);
        }
      }

      return null;
    }

    public void Write(string path, string valueName, object value)
    {
      RegistryKey registryKey = Registry.ClassesRoot;
      RegistryKey previousRegistryKey = registryKey;

      string[] tree = path.Split('\\');
      if (tree.Length == 0)
      {
        return;
      }
      for (int i = 0; i < tree.Length; i++)
      {
        registryKey = registryKey.OpenSubKey(tree[i], true);
        if (registryKey == null)
        {
          // When the key cannot be opened, previousRegistryKey is still its parent, so the missing
          // key is created there and the walk goes on.
          registryKey = previousRegistryKey.CreateSubKey(tree[i]);
        }

        if (i == tree.Length - 1)
        {
          if (value is string)
          {
            registryKey.SetValue(valueName, value.ToString());
          }
          else if (value is uint || value.GetType().IsEnum)
          {
            if (registryKey.GetValue(valueName, null) == null)
            {
              // A value that does not exist yet is always created as a DWORD.
              registryKey.SetValue(valueName, value, RegistryValueKind.DWord);
            }
            else
            {
              // An existing value keeps its kind. A kind other than DWORD, Binary or String is
              // left unchanged.
              RegistryValueKind kind = registryKey.GetValueKind(valueName);
              if (kind == RegistryValueKind.DWord)
              {
                registryKey.SetValue(valueName, value, RegistryValueKind.DWord);
              }
              else if (kind == RegistryValueKind.Binary)
              {
                // The value is converted to long and then cast unchecked, which keeps the low 32
                // bits, so an enum value of -1 becomes 0xFFFFFFFF. The bytes are laid out lowest
                // first, so 0x12345678 is stored as 78 56 34 12.
                uint dwordValue = unchecked((uint)Convert.ToInt64(value));
                byte[] littleEndianBytes = new byte[4];
                littleEndianBytes[0] = (byte)(dwordValue & 0x000000ff);
                littleEndianBytes[1] = (byte)((dwordValue & 0x0000ff00) >> 8);
                littleEndianBytes[2] = (byte)((dwordValue & 0x00ff0000) >> 16);
                littleEndianBytes[3] = (byte)((dwordValue & 0xff000000) >> 24);

                registryKey.SetValue(valueName, littleEndianBytes, RegistryValueKind.Binary);
              }
              else if (kind == RegistryValueKind.String)
              {
                // The value is stored as text: "x" followed by eight uppercase hex digits, so 255
                // becomes "x000000FF".
                registryKey.SetValue(valueName, "x" + unchecked((uint)Convert.ToInt64(value)).ToString("X8"));
              }
            }
          }
          else if (value is Guid)
          {
            // The "B" format wraps the 32 hex digits and hyphens in braces.
            registryKey.SetValue(valueName, ((Guid)value).ToString("B"));
          }
        }

        previousRegistryKey = registryKey;
      }

      // Only the last key in the path is closed here.
      if (registryKey != null)
        registryKey.Close();
    }
  }
}
