namespace BelneVel.Atoms
{
	using Syritia.ObjectStore.DomainObjects;


  /// <summary>
  /// KC conncetion between two objects
  /// </summary>
  public interface IDomainObjectConnection : INamedDomainObject
  {
    /// <summary>
    /// Associated connection
    /// </summary>
    [PersistentAttribute]
    string ConnectionId
    {
      // Stored as a plain string; the GetConnections methods take an optional id of the same kind.
      get;
      set;
    }
    
    /// <summary>
    /// Connection sink
    /// </summary>
    [AssociationAttribute]
    INamedDomainObject Sink
    {
      // Source and Sink are typed as INamedDomainObject, so a connection can join objects of
      // different kinds.
      get;
      set;
    }


    /// <summary>
    /// Connection source
    /// </summary>
    [AssociationAttribute]
    INamedDomainObject Source
    {
      get;
      set;
    }
  }
}
