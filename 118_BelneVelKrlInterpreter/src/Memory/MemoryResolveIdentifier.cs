namespace BelneVel.KrlInterpreter.Memory
{
  /// <summary>
  ///   Defines the symbol to resolve.
  /// </summary>
  public record MemoryResolveIdentifier
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="MemoryResolveIdentifier"/> record.
    /// </summary>
    /// <param name="name">Name of the symbol to resolve.</param>
    public MemoryResolveIdentifier(string name)
      : this(name, MemoryResolveType.Undefined)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="MemoryResolveIdentifier"/> record.
    /// </summary>
    /// <param name="name">Name of the identifier.</param>
    /// <param name="resolveType">Context type of the reference to resolve.</param>
    public MemoryResolveIdentifier(string name, MemoryResolveType resolveType)
    {
      // Names are stored in upper case, so identifiers that differ only in case compare as equal;
      // a null name stays null.
      this.Name = name?.ToUpperInvariant();
      this.ResolveType = resolveType;
    }

    /// <summary>
    ///   Gets the variable name.
    /// </summary>
    public string Name { get; }

    /// <summary>
    /// Gets the memory value context type to resolve.
    /// </summary>
    public MemoryResolveType ResolveType { get; }
  }
}
