namespace BelneVel.Atoms
{
	using Syritia.ObjectStore;
	using Syritia.ObjectStore.DomainObjects;
	using Syritia.ObjectStoreImpl;
	using Syritia.ObjectStoreImpl.DomainObjects;

  using BelneVel.Atoms.PhysicalObject;
  using BelneVel.Atoms.Path;
  using BelneVel.Atoms.Kinematic;
  using BelneVel.Atoms.Device;
  using BelneVel.Atoms.Product;
  using BelneVel.Atoms.Actions;


  /// <summary>
  /// Access rights to domain object.
  /// </summary>
  public interface IAccessRight : IDomainObject
  {
    
    /// <summary>
    /// User ident.
    /// </summary>
    [PersistentAttribute]
    string Identifier {
      get;
      set;
    }

    /// <summary>
    /// User access right mode.
    /// </summary>
    [PersistentAttribute]
    AccessRightMode Mode {
      // Flags over ulong. Grant bits sit in the low bits, Deny bits from 0x10000, and user kinds
      // from bit 32. Domains masks bits 32-43, which covers UserCertificate through ToolGuid and
      // Environment, so (Mode & Domains) != 0 for any of them.
      get;
      set;
    }
  }
}
