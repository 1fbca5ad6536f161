/*
 * Option package collection, indexed by position or name. It can look up an installed Version and
 * check installation by name, optionally with a Version or a version string.
 */
using System;
using System.Collections.Generic;

namespace Landalia.WorkVisual.Scripting
{
  public interface IOptionPackageScripting : IEnumerable<IScriptingOptionPackage>
  {
    int Count { get; }

    IScriptingOptionPackage this[int index] { get; }

    IScriptingOptionPackage this[string name] { get; }

    Version GetInstalledVersion(string name);

    bool IsInstalled(string name, Version version);

    bool IsInstalled(string name, string version);

    bool IsInstalled(string name);
  }
}
