/*
 * Fetches a service of type T from the component framework and returns null when it is missing or
 * of another type. GetAfService resolves the framework from IoC.
 */
namespace LanviTix.WoVIntegration
{
  using System;

  using Syritia.Components;

  using Caliburn.Micro;

  internal static class Utils
  {
    internal static T GetAfService<T>() where T : class
    {
      return IoC.Get<ISyritiaComponentFramework>().GetService(typeof(T)) as T;
    }

    internal static T GetService<T>(this ISyritiaComponentFramework componentFramework) where T : class
    {
      return ((IServiceProvider)componentFramework).GetService(typeof(T)) as T;
    }
  }
}
