/*
 * Supplies inline forms with localized strings through a FrameworkResourceAccessor bound to the
 * Syritia component. The accessor for the default module is created on first use and cached until
 * Dispose. Accessors requested for other modules are created fresh on each call. Reading or
 * setting input and output names is not supported and throws.
 */
namespace LanviTix.TechnologyManager.Ilf
{
  using System;
  using BelneVel.Common.ResourceAccess;
  using Syritia.Components;

  internal class SimResourceProvider : BelneVel.Common.Technology.TechHandler2.ResourceProvider
  {
    private FrameworkResourceAccessor resourceAccessor;

    private readonly SyritiaComponent component;

    public SimResourceProvider(string defaultModuleName, SyritiaComponent component)
    {
      this.component = component;
      this.DefaultModuleName = defaultModuleName;
    }

    public override string DefaultModuleName { get; }

    public override FrameworkResourceAccessor ResourceAccessor
    {
      get
      {
        // The accessor is created on first access and reused afterwards. Reading this property
        // after Dispose creates a new one.
        return this.resourceAccessor ?? (this.resourceAccessor = this.CreateResourceAccessor(this.DefaultModuleName));
      }
    }
	
    public override void Dispose()
    {
      if (this.resourceAccessor != null)
      {
        this.resourceAccessor.Dispose();
        this.resourceAccessor = null;
      }

      GC.SuppressFinalize(this);
    }
    public override string GetNameOfInput(int number)
    {
      throw new NotSupportedException();
    }

    public override string GetNameOfOutput(int number)
    {
      throw new NotSupportedException();
    }

    public override string GetString(string key, params object[] args)
    {
      // Strings always come from the default module's accessor.
      return this.ResourceAccessor.GetString(this, key, args);
    }

    public override void SetNameOfInput(int number, string name)
    {
      throw new NotSupportedException();
    }

    public override void SetNameOfOutput(int number, string name)
    {
      throw new NotSupportedException();
    }

    public override FrameworkResourceAccessor GetResourceAccessor(string module)
    {
      // A null module name falls back to the default module. The returned accessor is not cached,
      // so Dispose here does not release it.
      return this.CreateResourceAccessor(module ?? this.DefaultModuleName);
    }

    private FrameworkResourceAccessor CreateResourceAccessor(string moduleName)
    {
      return new FrameworkResourceAccessor(this.component, moduleName);
    }
  }
}
