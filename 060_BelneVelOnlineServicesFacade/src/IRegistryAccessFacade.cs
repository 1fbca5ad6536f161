using BelneVel.Contracts.RegistryAccess;
using BelneVel.CoreUtil.ExceptionHandling;

namespace BelneVel.OnlineServicesFacade
{
   /// <summary>
   /// Interface to access the registry.
   /// </summary>
   public interface IRegistryAccessFacade
   {
      /// <summary>
      /// Gets the sub keys.
      /// </summary>
      /// <param name="registryKey">The registry hive the path is based upon.</param>
      /// <returns>A collection of key names in alphabetical order.</returns>
      /// <exception cref="OnlineServiceFaultException"> in case the specified registry key is not found, or the key to access is not allowed</exception>
      string[] GetSubKeys(string registryKey);

      /// <summary>
      /// Gets all values.
      /// </summary>
      /// <param name="registryKey">the registry key that belongs to the requested value.</param>
      /// <returns>
      /// List of registry values which were found.
      /// </returns>
      /// <exception cref="OnlineServiceFaultException"> if the specified registry key is not allowed to contain any values</exception>
      RegistryValue[] GetAllValues(string registryKey);
      

      /// <summary>
      /// Gets the value.
      /// </summary>
      /// <param name="valueKey">the registry key that belongs to a value</param>
      /// <returns>
      /// The registry value, if the provided key is valid.
      /// </returns>
      /// <exception cref="OnlineServiceFaultException"> in case the provided key is invalid, or the key to access is not allowed 
      /// </exception>
      RegistryValue GetValue(string valueKey);


      /// <summary>
      /// Gets the value.
      /// </summary>
      /// <param name="valueKeys">Array of registry keys that belong to valid values</param>
      /// <returns>
      /// The registry values, if the provided keys are valid.
      /// </returns>
      /// <exception cref="OnlineServiceFaultException"> in case one of the provided keys is invalid. All valid provided keys are ignored, even if an invalid key is followed.
      /// If the key to access is not allowed, no registry key is accessed by the method</exception>
      System.Collections.Generic.IList<RegistryValue> GetValues(System.Collections.Generic.IList<string> valueKeys);
   }
}
