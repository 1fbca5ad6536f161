/*
 * Wraps the component framework, symbol table and transformation data into the query surface used
 * during code generation. Services come from the framework, and model objects come from the
 * working project of the object store's solution. The object store is resolved lazily on first use
 * and then kept.
 */
namespace BelneVel.CodeGeneration
{
  using System;
  using System.Collections.Generic;
  using System.Linq;

  using BelneVel.Atoms.Device;

  public class BaseQueries : IBaseQueries
  {
    private Syritia.ObjectStore.IObjectStore objectStore;
    
    /// <summary>
    /// transformationData must not be null; null extension lists become empty arrays, so callers
    /// can enumerate them without null checks.
    /// </summary>
    internal BaseQueries(Syritia.Components.ISyritiaComponentFramework framework, ISymbolTable symbols, [JetBrains.Annotations.NotNull] TransformationService.ITransformationData transformationData)
    {
      if (transformationData == null)
      {
        throw new ArgumentNullException(nameof(transformationData));
      }

      this.Symbols = symbols;
      this.Framework = framework;
      this.SelectedExtensions = transformationData.SelectedExtensions ?? Array.Empty<string>();
      this.SuppressedExtensions = transformationData.SuppressedExtensions ?? Array.Empty<string>();
      this.SuppressedControllerActivation = transformationData.ControllerActivationSuppressed;
    }

    public Syritia.Components.ISyritiaComponentFramework Framework { get; }

    public ISymbolTable Symbols { get; }

    public bool SuppressedControllerActivation { get; }

    public IDynamicProperty<T> GetDynamicProperty<T>(Syritia.ObjectStore.DomainObjects.IDomainObject source, string propertyName, T defaultValue)
    {
      // Creates a new dynamic property wrapper on every call; nothing is cached here.
      return new DynamicProperty<T>(this.Framework, source, propertyName, defaultValue);
    }

    public object GetService(Type serviceType)
    {
      return this.Framework.GetService(serviceType);
    }

    public string GetStrategy()
    {
      // Reads the project's "Strategy" property and falls back to "LANDALIA" when it is not set.
      return this.GetDynamicProperty(this.ObjectStore.Solution.WorkingProject as Syritia.ObjectStore.DomainObjects.IDomainObject, "Strategy", "LANDALIA").DomainValue;
    }

    public IEnumerable<T> Select<T>() where T : class
    {
      return this.ObjectStore.Solution.WorkingProject.Select<T>();
    }

    public IReadOnlyList<string> SuppressedExtensions { get; }

    public IReadOnlyList<string> SelectedExtensions { get; }

    /// <summary>
    /// If the framework returns no object store, the field stays null and the lookup runs again on
    /// the next access.
    /// </summary>
    public Syritia.ObjectStore.IObjectStore ObjectStore => this.objectStore ?? (this.objectStore = this.Framework.GetService(typeof(Syritia.ObjectStore.IObjectStore)) as Syritia.ObjectStore.IObjectStore);
  }
}
