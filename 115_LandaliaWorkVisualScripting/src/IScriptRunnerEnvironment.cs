/*
 * Environment for script runs: application, user, download, template, snippet and temp
 * directories, the script entry path, the active option profile, and typed argument lookup by
 * name. The three GetArgument overloads differ in their fallback: none, a fixed default value, or
 * a factory from string to T that must not be null.
 */
using System;

using JetBrains.Annotations;

namespace Landalia.WorkVisual.Scripting
{
  public interface IScriptRunnerEnvironment
  {
    string ApplicationDataDirectory { get; }

    string ApplicationName { get; }

    string ApplicationDirectory { get; }

    string DeviceDescriptionsDirectory { get; }

    string DownloadedOptionsDirectory { get; }

    string DownloadedProjectsDirectory { get; }

    string ScriptEntryPath { get; }

    string UserDataDirectory { get; }

    string UserProjectsDirectory { get; }

    string UserRepositoriesDirectory { get; }

    string UserSnippetsDirectory { get; }

    string UserTemplatesDirectory { get; }

    string TempDirectory { get; }

    string ActiveOptionProfile { get; }

    T GetArgument<T>(string argumentName);

    T GetArgument<T>(string argumentName, T defaultValue);

    T GetArgument<T>(string argumentName, [NotNull] Func<string, T> defaultValue);
  }
}
