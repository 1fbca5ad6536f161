/*
 * Describes one connection validation problem about a named domain object, tied either to the
 * connections or to the connectors involved. Each constructor sets only one of those two lists and
 * leaves the other null, so readers must check which one is present. ToString uses the connection
 * form when at least one connection exists, otherwise the connector form, with the count
 * defaulting to zero when there are no connectors.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.CoreUtil.ExceptionHandling;

namespace BelneVel.MadaConfiguration.Connections
{
  public class ConnectionError
  {
    /// <summary>
    /// Use this form when the problem concerns existing connections; Connectors stays null.
    /// </summary>
    public ConnectionError(ConnectionErrorType errorType,
      ConnectionErrorSeverity severity, [NotNull]INamedDomainObject baseObject,
      [NotNull] IList<Connection> connections, [NotNull]MessageInfo message)
    {
      if (baseObject == null)
      {
        throw new ArgumentNullException("baseObject");
      }
      if (connections == null)
      {
        throw new ArgumentNullException("connections");
      }
      if (message == null)
      {
        throw new ArgumentNullException("message");
      }
      ErrorType = errorType;
      Severity = severity;
      BaseObject = baseObject;
      Connections = connections;
      Message = message;
    }

    /// <summary>
    /// Use this form when the problem concerns connectors; Connections stays null.
    /// </summary>
    public ConnectionError(ConnectionErrorType errorType,
      ConnectionErrorSeverity severity,
      [NotNull]INamedDomainObject baseObject,
      [NotNull] IList<Connector> connectors, [NotNull]MessageInfo message)
    {
      if (baseObject == null)
      {
        throw new ArgumentNullException("baseObject");
      }
      if (connectors == null)
      {
        throw new ArgumentNullException("connectors");
      }
      if (message == null)
      {
        throw new ArgumentNullException("message");
      }
      ErrorType = errorType;
      Severity = severity;
      BaseObject = baseObject;
      Connectors = connectors;
      Message = message;
    }

    public ConnectionErrorSeverity Severity { get; private set; }

    public INamedDomainObject BaseObject { get; private set; }

    public ConnectionErrorType ErrorType { get; private set; }

    public IList<Connection> Connections { get; private set; }

    public IList<Connector> Connectors { get; private set; }

    public MessageInfo Message { get; private set; }

    public override string ToString()
    {
      // An empty connection list falls through to the connector form. Note that the connection
      // form prints BaseObject through its ToString, while the connector form uses DisplayName.
      if (Connections != null && Connections.Count > 0)
      {
        return string.Format(
          "ErrorType: {0}, BaseObject: {1}, Connections: {2}, Message: {3}", ErrorType, BaseObject, Connections.Count, Message);
      }

      return string.Format(
          "ErrorType: {0}, BaseObject: {1}, Connectors: {2}, Message: {3}", ErrorType, BaseObject.DisplayName, Connectors != null ? Connectors.Count : 0, Message);
    }
  }
}
