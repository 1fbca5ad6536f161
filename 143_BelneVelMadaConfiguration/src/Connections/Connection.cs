/*
 * Wraps a domain connection object between two connectors, together with the manager and object
 * store needed to find it again. Equality and hash code depend only on Source and Sink, so
 * wrappers of different connection objects over the same connectors compare equal. IsUserDefined
 * reads through to an IInterfaceConnection and, on write, re-resolves a connection object that is
 * no longer valid in the store through the manager before setting the flag.
 */
using System;
using Syritia.ObjectStore;
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;

namespace BelneVel.MadaConfiguration.Connections
{
  public class Connection : IEquatable<Connection>
  {
    private readonly IMadaConnectionManager manager;

    public Connection(IDomainObjectConnection connectionObject,
      [NotNull]Connector source, [NotNull]Connector sink,
      IMadaConnectionManager manager, IObjectStore objectStore)
    {
      // The manager is not null-checked; it is only used by the IsUserDefined setter.
      this.manager = manager;
      if (source == null)
      {
        throw new ArgumentNullException("source");
      }
      if (sink == null)
      {
        throw new ArgumentNullException("sink");
      }
      ConnectionObject = connectionObject;
      Source = source;
      Sink = sink;
      ObjectStore = objectStore;
    }

    public IDomainObjectConnection ConnectionObject { get; private set; }

    public Connector Source { get; private set; }

    public Connector Sink { get; private set; }

    public IObjectStore ObjectStore { get; private set; }

    public bool IsUserDefined
    {
      get
      {
        var real = ConnectionObject as IInterfaceConnection;
        if (real == null)
        {
          // Any connection object that is not an IInterfaceConnection, including null, reads as
          // user defined.
          return true;
        }

        return real.IsUserDefined;
      }
      set
      {
        var real = ConnectionObject as IInterfaceConnection;

        if (real == null)
        {
          return;
        }

        // When the wrapped object is no longer valid in the store, the current connection between
        // the same connectors is looked up and ConnectionObject is rebound to it; if none is found
        // or it is not an interface connection, the value is silently dropped.
        if (!ObjectStore.DomainObjectManager.IsValidObject(real))
        {
          var conn = manager.FindConnection(Source, Sink);
          if (conn == null)
          {
            return;
          }

          real = conn.ConnectionObject as IInterfaceConnection;
          if (real == null)
          {
            return;
          }

          ConnectionObject = conn.ConnectionObject;
        }

        real.IsUserDefined = value;
      }
    }

    public bool Equals(Connection other)
    {
      if (ReferenceEquals(other, null))
      {
        return false;
      }
      if (ReferenceEquals(this, other))
      {
        return true;
      }

      // Value equality on the two connectors only; ConnectionObject is ignored.
      return Equals(other.Source, Source) && Equals(other.Sink, Sink);
    }

    public override bool Equals(object obj)
    {
      if (obj == null)
      {
        return false;
      }
      if (ReferenceEquals(this, obj))
      {
        return true;
      }
      // An exact type check, so an instance of a derived type never equals a Connection through
      // this override.
      if (obj.GetType() != typeof(Connection))
      {
        return false;
      }
      return Equals((Connection)obj);
    }

    public override int GetHashCode()
    {
      // Multiplying by 397 makes the hash order-sensitive, so A to B and B to A usually hash
      // differently; both connectors are non-null from the constructor.
      return (Source.GetHashCode() * 397) ^ Sink.GetHashCode();
    }

    public override string ToString()
    {
      return string.Format("{0}{1} --({2})--> {3}",
        IsUserDefined ? "#UserDefined# " : string.Empty, Source, ConnectionObject.ConnectionId, Sink);
    }

    /// <summary>
    /// Goes through object.Equals(object, object), which handles null on either side before calling
    /// the override.
    /// </summary>
    public static bool operator ==(Connection left, Connection right)
    {
      return Equals(left, right);
    }

    public static bool operator !=(Connection left, Connection right)
    {
      return !Equals(left, right);
    }
  }
}
