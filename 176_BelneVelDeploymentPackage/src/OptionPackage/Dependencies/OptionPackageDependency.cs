/*
 * Represents a node in a tree of option-package dependencies. It holds a name, a version, a root
 * flag, an optional LandaliaOptionPackage and a list of child nodes that callers fill in.
 */
using System;
using System.Collections.Generic;

namespace BelneVel.DeploymentPackage.OptionPackage.Dependencies
{
  public class OptionPackageDependency
  {
    private readonly string name;
    private readonly Version version;
    private readonly LandaliaOptionPackage landaliaOptionPackage;
    private readonly bool isRoot;
    /// <summary>
    /// The list object is fixed, but callers add children through DependentChildren.
    /// </summary>
    private readonly List<OptionPackageDependency> dependentChildren = new List<OptionPackageDependency>();

    public OptionPackageDependency(string name, Version version, bool isRoot=false)
    {
      this.name = name;
      this.version = version;
      this.isRoot = isRoot;
    }

    public OptionPackageDependency(LandaliaOptionPackage landaliaOptionPackage, bool isRoot = false)
    {
      // When the package is null, every field keeps its default: Name and Version are null, and
      // IsRoot is false even if true was passed.
      if (landaliaOptionPackage == null)
      {
        return;
      }

      this.name = landaliaOptionPackage.Name;
      this.version = landaliaOptionPackage.Version;
      this.isRoot = isRoot;
      this.landaliaOptionPackage = landaliaOptionPackage;
    }

    public string Name
    {
      get
      {
        return this.name;
      }
    }
    public Version Version
    {
      get
      {
        return this.version;
      }
    }
    public bool IsRoot
    {
      get
      {
        return this.isRoot;
      }
    }
    public LandaliaOptionPackage LandaliaOptionPackage
    {
      get
      {
        return this.landaliaOptionPackage;
      }
    }
    public List<OptionPackageDependency> DependentChildren
    {
      get
      {
        return this.dependentChildren;
      }
    }
  }
}
