/*
 * Writes and checks two subkeys under the machine-wide strong name verification key in
 * HKEY_LOCAL_MACHINE. The process pointer size chooses between the plain path and the WOW6432Node
 * path. Writing under HKEY_LOCAL_MACHINE normally needs administrator rights.
 */
using System;
using BelneVel.ProjectExtractor.Interfaces;
using Microsoft.Win32;

namespace BelneVel.ProjectExtractor.Implementation
{
  public class StrongNameValidationManager : IStrongNameValidationManager
  {
    private const string StrongKeyOne = "*,3d67ed1f87d44c89";
    private const string StrongKeyTwo = "*,55558f70c9068f5b";
    private const string StrongNameVerificationPath32Bit = @"SOFTWARE\Microsoft\StrongName\Verification";
    private const string StrongNameVerificationPath64Bit = @"SOFTWARE\WOW6432Node\Microsoft\StrongName\Verification";

    public void SetStrongNameRegistryKeys()
    {
      SetStrongNameRegistryKey(StrongKeyOne);
      SetStrongNameRegistryKey(StrongKeyTwo);
    }

    public bool IsStrongNameValidationSet()
    {
      var firstKey = GetStrongNameRegistryKey(StrongKeyOne);
      var secondKey = GetStrongNameRegistryKey(StrongKeyTwo);

      // True only when both subkeys can be opened.
      return firstKey != null && secondKey != null;
    }

    private RegistryKey GetStrongNameRegistryKey(string key)
    {
      // 4-byte pointers mean a 32-bit process and use the plain path; 8-byte pointers use the
      // WOW6432Node path. Any other size returns null, so the check reports false.
      if(IntPtr.Size == 4)
      {
        return Registry.LocalMachine.OpenSubKey(StrongNameVerificationPath32Bit + "\\" + key);
      }
      if(IntPtr.Size == 8)
      {
        return Registry.LocalMachine.OpenSubKey(StrongNameVerificationPath64Bit + "\\" + key);
      }
      return null;
    }

    private void SetStrongNameRegistryKey(string key)
    {
      if(IntPtr.Size == 4)
      {
        // Registry.SetValue creates any missing keys along the path and stores "active" under the
        // value name "@". With any other pointer size nothing is written.
        Registry.SetValue("HKEY_LOCAL_MACHINE\\" + StrongNameVerificationPath32Bit + "\\" + key, "@", "active");
      }
      else if(IntPtr.Size == 8)
      {
        Registry.SetValue("HKEY_LOCAL_MACHINE\\" + StrongNameVerificationPath64Bit + "\\" + key, "@", "active");
      }
    }
  }
}
