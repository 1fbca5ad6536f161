using System;
using System.Runtime.Serialization;

using BelneVel.CoreUtil.ExceptionHandling;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.MadaConfiguration.DataAccess
{
  /// <summary>
  /// Exception for data-access failures. Every public constructor that takes a message sets the
  /// severity to Error. The parameterless and protected constructors keep the base default.
  /// </summary>
  public class DataAccessException : LocalizableException
  {
    /// <summary>
    /// Erstellt eine neue Instanz der <see cref="DataAccessException"/> - Klasse.
    /// </summary>
    public DataAccessException()
    {
    }

    /// <summary>
    /// Erstellt eine neue Instanz der <see cref="DataAccessException"/> - Klasse.
    /// </summary>
    /// <param name="message">
    /// Gibt die Ausnahmetext an, der an den Foder der Ausnahme übergeben wird.
    /// </param>
    public DataAccessException(string message):this(new MessageInfo {Message = message, Source = ExceptionSource.Internal}, null)
    {
      // Severity is set here, after the chained constructors have run.
      this.SeverityLevelOfException = SeverityLevel.Error;
    }

    /// <summary>
    /// Erstellt eine neue Instanz der <see cref="DataAccessException"/> - Klasse.
    /// </summary>
    /// <param name="source">
    /// Gibt die Quelle der Ausnahme an, die an den Foder der Ausnahme übergeben wird.
    /// </param>
    /// <param name="message">
    /// Gibt die Ausnahmetext an, der an den Foder der Ausnahme übergeben wird.
    /// </param>
    public DataAccessException(ExceptionSource source, string message)
      : this(new MessageInfo { Message = message, Source = source }, null)
    {
      this.SeverityLevelOfException = SeverityLevel.Error;
    }

    /// <summary>
    /// Erstellt eine neue Instanz der <see cref="DataAccessException"/> - Klasse.
    /// </summary>
    /// <param name="source">
    /// Gibt die Quelle der Ausnahme an, die an den Foder der Ausnahme übergeben wird.
    /// </param>
    /// <param name="message">
    /// Gibt die Ausnahmetext an, der an den Foder der Ausnahme übergeben wird.
    /// </param>
    /// <param name="innerException">
    /// Gibt die ursprüngliche Ausnahme an, auf die die aktuelle Ausnahme zurückgeht.
    /// </param>
    public DataAccessException(ExceptionSource source, string message, Exception innerException)
      : this(new MessageInfo { Message = message, Source = source }, innerException)
    {
      this.SeverityLevelOfException = SeverityLevel.Error;
    }

    /// <summary>
    /// Erstellt eine neue Instanz der <see cref="DataAccessException"/> - Klasse.
    /// </summary>
    /// <param name="source">
    /// Gibt die Quelle der Ausnahmen an, die an den Foder der Ausnahme übergeben wird.
    /// </param>
    /// <param name="message">
    /// Gibt die Ausnahmetext an, der an den Foder der Ausnahme übergeben wird.
    /// </param>
    /// <param name="messageKey">
    /// Gibt den Ausnahmemeldungsschlüssel für die Suche nach der Fehlermeldung im resx-Dateienthält.
    /// die Ausnahmemeldung sollte somit dann nachgeschlagen werden.
    /// </param>
    /// <param name="messageArgument">
    /// Gibt ein Objektarray an, das null enthalten kann. Die einzelnen Objekte in diesem
    /// Array müssen nicht unbedingt in jedem Fall in den Ausnahmemeldungen mit angegeben werden.
    /// Daher ist es auch gängige Praxis ein Nullobjekt zu übergeben. So etwas sollte aber nicht in 
    /// jedem einzelnen Fall durchgeführt werden. Nur dann nämlich nicht, wenn diese Nutzeineragben
    /// für die Fehlermelung von höherer Relevant sind.
    /// </param>
    public DataAccessException(ExceptionSource source, string message, string messageKey, params object[] messageArgument)
      : this(new MessageInfo { Message = message, MessageKey = messageKey, MessageResource = "BelneVel.MadaConfiguration.Resources", Source = source }, null)
    {
      this.SeverityLevelOfException = SeverityLevel.Error;

      // A null or empty array leaves MessageArguments unset. Null elements become the text "null".
      // For example, (5, null) gives ["5", "null"].
      if (messageArgument != null && messageArgument.Length > 0)
      {
        // Only the key-based overloads set MessageResource, so the message key is looked up in
        // BelneVel.MadaConfiguration.Resources.
        this.Error.MessageArguments =
          messageArgument.Select(o => (o == null) ? "null" : o.ToString()).ToList();
      }
    }

    /// <summary>
    /// Erstellt eine neue Instanz der <see cref="DataAccessException"/> - Klasse.
    /// </summary>
    /// <param name="source">
    /// Gibt die Quelle der Ausnahme an, die an den Foder der Ausnahme übergeben wird.
    /// </param>
    /// <param name="message">
    /// Gibt die Ausnahmetext an, der an den Foder der Ausnahme übergeben wird.
    /// </param>
    /// <param name="messageKey">
    /// Gibt den Ausnahmemeldungsschlüssel für die Suche nach der Fehlermeldung im resx-Datei enthält.
    /// die Ausnahmemeldung sollte somit dann nachgeschlagen werden.
    /// </param>
    /// <param name="messageArguments">
    /// Gibt eine Auflistung mit Fehlergründen an.
    /// </param>
    /// <param name="innerException">
    /// Gibt die ursprüngliche Ausnahme an, auf die die aktuelle Ausnahme zurückgeht.
    /// </param>
    public DataAccessException(ExceptionSource source, string message, string messageKey, IEnumerable<string> messageArguments,
                   Exception innerException)
      : this(new MessageInfo { Message = message, MessageKey = messageKey, MessageResource = "BelneVel.MadaConfiguration.Resources", Source = source }, innerException)
    {
      this.SeverityLevelOfException = SeverityLevel.Error;

      if (messageArguments != null)
      {
        // The sequence is copied, so later changes to the caller's collection do not reach the
        // exception. Unlike the params overload, an empty sequence still sets an empty list, and
        // null elements are kept as null.
        this.Error.MessageArguments = new List<string>(messageArguments);
      }
    }

    /// <summary>
    /// Erstellt eine neue Instanz der <see cref="DataAccessException"/> - Klasse.
    /// </summary>
    /// <param name="messageInfo">
    /// Enthält die Ausnahmemeldungsinformationen der anzulegenden Ausnahme.
    /// </param>
    protected DataAccessException(MessageInfo messageInfo)
      : base(messageInfo)
    {
    }

        /// <summary>
        /// Erstellt eine neue Instanz der <see cref="DataAccessException"/> - Klasse.
        /// </summary>
        /// <param name="messageInfo">
        /// Enthält die Ausnahmemeldungsinformationen der anzulegenden Ausnahme.
        /// </param>
        /// <param name="innerException">
        /// Gibt die ursprüngliche Ausnahme an, auf die die aktuelle Ausnahme zurückgeht.
        /// </param>
        protected DataAccessException(MessageInfo messageInfo, Exception innerException)
            : base(messageInfo, innerException)
        {
        }

        /// <summary>
        /// Erstellt eine neue Instanz der <see cref="DataAccessException"/> - Klasse.
        /// </summary>
        /// <param name="info">
        /// Enthält die Daten, die benötigt werden, um die Ausnahme zu serialisieren oder zu 
        /// deserialisieren.
        /// </param>
        /// <param name="context">
        /// Enthält die Kontextinformationen bezüglich der Quelle bzw. des Ziels.
        /// </param>
        protected DataAccessException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

    /// <summary>
    /// Gibt true wenn der Meldungsschluessel vorhanden ist, anonsten false.
    /// </summary>
    public bool IsLocalized
    {
      // Error is checked for null first. Only an exception with a non-empty message key counts as
      // localized.
      get { return this.Error != null && !string.IsNullOrEmpty(this.Error.MessageKey); }
    }
  }
}
