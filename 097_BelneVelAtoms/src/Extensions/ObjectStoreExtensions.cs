using System;
using System.Text;

using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;

namespace BelneVel.Atoms.Extensions
{
  /// <summary>
  /// Helpers that create domain objects in an object store and derive a path string and hash for an
  /// object in the project tree.
  /// </summary>
  public static class ObjectStoreExtensions
  {
    /// <summary>
    /// Creates a domain object of type T, passing the name only when it is non-empty. An
    /// ArgumentException from the manager is counted and passed on to the caller.
    /// </summary>
    public static T CreateDomainObject<T>(this IObjectStore objectStore, string name) where T : class
    {
      var count = 0;

      while (true)
      {
        try
        {
          // The "as T" cast yields null if the manager returns an object that is not a T.
          var result = string.IsNullOrEmpty(name) ? objectStore.DomainObjectManager.CreateDomainObject(typeof(T)) as T : objectStore.DomainObjectManager.CreateDomainObject(typeof(T), name) as T;

          return result;
        }
        catch (ArgumentException)
        {
          count++;
          throw;
        }
      }
    }

    /// <summary>
    /// Returns the full name of the object, including names of all parent AutomationObjects. Stops at the project level (names of the project itself and parent objects are not included)
    /// </summary>
    public static String GetProjectPath(this IDomainObject domainObject)
    {
      var sb = new StringBuilder();
      // Anything that is not an AutomationObject yields an empty string.
      var ao = domainObject as Syritia.Internal.ObjectStore.Model.AutomationObject;
      while (ao != null)
      {
        // The walk stops at the first IProject ancestor, so its name and those above it are left
        // out.
        if( ao as Syritia.ObjectStore.Model.IProject != null )
        {
          return sb.ToString();
        }
        // Inserting at the front builds root-first order; for a device "D" under folder "F" in the
        // project the result is "\F\D".
        sb.Insert(0, ao.Name);
        sb.Insert(0, '\\');
        ao = ao.Parent;
      }
      return sb.ToString();
    }

    /// <summary>
    /// Hash of the project path that is meant to give the same number in 32-bit and 64-bit
    /// processes, because string.GetHashCode differs between them on .NET Framework.
    /// </summary>
    internal static int GetProjectPathHashCode(this IDomainObject domainObject)
    {
      if (Environment.Is64BitProcess)
      {
        // A 64-bit process recomputes the 32-bit string hash by hand so the result matches that of
        // a 32-bit process.
        return Get32BitVersionHashCode(GetProjectPath(domainObject));
      }
      else
      {
        return GetProjectPath(domainObject).GetHashCode();
      }
    }

    // From: https://github.com/dotnet/coreclr/blob/master/src/mscorlib/src/System/String.CoreCLR.cs
    private static Int32 Get32BitVersionHashCode(string value)
    {
      var Integers = GetHashCodeIntegers(value);
      unchecked
      {
        Int32 hash1 = (5381 << 16) + 5381;
        Int32 hash2 = hash1;

        Int32 c = 0;

        Int32 currentIndex = value.Length;

        // 32bits version: 64 bit alignment, 8 wchars (4 integers) per loop iteration
        while (currentIndex > 2)
        {
          hash1 = ((hash1 << 5) + hash1 + (hash1 >> 27)) ^ Integers[c];
          hash2 = ((hash2 << 5) + hash2 + (hash2 >> 27)) ^ Integers[c + 1];

          c += 2;
          currentIndex -= 4;
        }

        if (currentIndex > 0)
        {
          hash1 = ((hash1 << 5) + hash1 + (hash1 >> 27)) ^ Integers[c];
        }
        // The seed and multiplier must not change, or the stored hashes will no longer match.
        return hash1 + (hash2 * 1566083941);
      }
    }

    /// <summary>
    /// Packs pairs of UTF-16 code units into little-endian Int32 values, with the first character
    /// in the low 16 bits. An odd last character is padded with a zero high half, and an empty
    /// string gives an empty list.
    /// </summary>
    private static System.Collections.Generic.List<Int32> GetHashCodeIntegers(string str)
    {
      var integers = new System.Collections.Generic.List<Int32>((str.Length / 2) + 1);
      Int32 i = 0;

      for (var j = 0; j < str.Length - 1; j += 2)
      {
        var byte0 = BitConverter.GetBytes(str[j]);
        var byte1 = BitConverter.GetBytes(str[j + 1]);
        var bytes = new byte[] { byte0[0], byte0[1], byte1[0], byte1[1] };
        integers.Add(BitConverter.ToInt32(bytes, 0));
        // i follows j so that the tail check below finds the unpaired last character.
        i += 2;
      }

      if (i < str.Length)
      {
        var byte0 = BitConverter.GetBytes(str[i]);
        var bytes = new byte[] { byte0[0], byte0[1], 0, 0 };
        integers.Add(BitConverter.ToInt32(bytes, 0));
      }

      return integers;
    }
  }
}
