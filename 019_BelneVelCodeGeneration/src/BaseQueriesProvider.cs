namespace BelneVel.CodeGeneration
{
  using System;

  /// <remarks>
  /// When transferring key, value pairs from model entities to their platform equivalents
  /// all stuff of the base queries entity has to be retrieved by model item.
  /// As this stuff is setup upon a CommandMessage the BaseQueries is variable available at runtime.
  /// We cannot store base queries as readonly values.
  /// This class is responisble for publishing the variable values of base queries to platform model entities.
  /// </remarks>
  public class BaseQueriesProvider : IBaseQueriesProvider
  {
    private readonly string key;

    public BaseQueriesProvider()
    {
      // The full type name of BaseQueries is the single storage key that Publish and GetFrom
      // share.
      this.key = typeof(BaseQueries).ToString();
    }
    
    [CLSCompliant(false)]
    public IBaseQueries GetFrom(IPropertyStorage storage)
    {
      // Returns null when the stored value is missing or is not an IBaseQueries.
      return storage[this.key] as IBaseQueries;
    }

    [CLSCompliant(false)]
    public void Publish(IBaseQueries publishee, IPropertyStorage storage)
    {
      storage[this.key] = publishee;
    }

    public ISymbolTable GetSymbolsFrom(IPropertyStorage storage)
    {
      // Throws NullReferenceException if nothing was published to this storage.
      return this.GetFrom(storage).Symbols;
    }
  }
}
