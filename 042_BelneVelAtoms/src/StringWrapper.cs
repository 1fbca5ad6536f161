/*
 * Wraps a string as a read-only DisplayName, optionally paired with a settable parent domain
 * object. The two-argument constructor chains to the one-argument one.
 */
using System;
using Syritia.ObjectStore.DomainObjects;

namespace BelneVel.Atoms
{
 public class StringWrapper
 {
  public StringWrapper( string value ) { DisplayName = value; }
  public StringWrapper( string value, IDomainObject parentObject ) : this( value ) { ParentObject = parentObject; }

  public String DisplayName {get; private set;}
  public IDomainObject ParentObject { get; set; }
 }
}
