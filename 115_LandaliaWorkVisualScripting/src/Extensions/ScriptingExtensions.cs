/*
 * Extension methods that reach behind an IScriptingObject to its dependency container or to the
 * original object it wraps. Both reject null with ArgumentNullException and throw ScriptException
 * for objects that do not implement IExtendableScriptingObject.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using JetBrains.Annotations;

using Landalia.Logging;

using BelneVel.CoreUtil;

namespace Landalia.WorkVisual.Scripting.Extensions
{
  using BelneVel.CoreUtil.DependencyInjection;

  public static class ScriptingExtensions
  {
    public static IContainer GetContainer([NotNull] this IScriptingObject scriptingObject)
    {
      if (scriptingObject == null)
      {
        throw new ArgumentNullException(nameof(scriptingObject));
      }

      if (!(scriptingObject is IExtendableScriptingObject extendableScriptingObject))
      {
        throw new ScriptException($"The scripting object {scriptingObject} does not implement the {nameof(IExtendableScriptingObject)} interface, and can't provide a container.");
      }

      return extendableScriptingObject.Container;
    }

    public static object GetOriginalObject([NotNull] this IScriptingObject scriptingObject)
    {
      if (scriptingObject == null)
      {
        throw new ArgumentNullException(nameof(scriptingObject));
      }

      if (!(scriptingObject is IExtendableScriptingObject extendableScriptingObject))
      {
        throw new ScriptException($"The scripting object {scriptingObject} does not implement the {nameof(IExtendableScriptingObject)} interface, and can't provide an original object.");
      }

      return extendableScriptingObject.OriginalObject;
    }

    /// <summary>
    /// Makes the same checks as the non-generic call, but a wrong target type gives null through
    /// "as" instead of an exception. E.g. asking for string when the original object is a list
    /// returns null.
    /// </summary>
    public static T GetOriginalObject<T>(this IScriptingObject scriptingObject) where T : class
    {
      return GetOriginalObject(scriptingObject) as T;
    }
  }
}
