using System;
using BelneVel.Krl2.Logging;


namespace BelneVel.Krl2.Contracts
{
   /// <summary>
   ///    Simple delegate based logger implementation.
   /// </summary>
   /// <seealso cref="ILogger" />
   public class DelegateLogger : ILogger
   {
      /// <param name="logException">The function to invoke if a message and an exception should be logged.</param>
      public DelegateLogger(Func<LogLevel, bool> isEnable, Action<LogLevel, string, object[]> log,
         Action<LogLevel, string, Exception> logException)
      {
         // Any delegate may be null. When isEnable is null every level is disabled, so the other
         // two are never called. When isEnable can return true, log and logException must not be
         // null, because they are invoked without a check.
         this.IsEnabledDelegate = isEnable;
         this.LogDelegate = log;
         this.LogExceptionDelegate = logException;
      }

      /// <summary>
      /// For subclasses that assign the delegates through the setters. Until IsEnabledDelegate is
      /// set, every level is disabled.
      /// </summary>
      protected DelegateLogger()
      {
      }

      protected Func<LogLevel, bool> IsEnabledDelegate { get; set; }

      protected Action<LogLevel, string, object[]> LogDelegate { get; set; }
      protected Action<LogLevel, string, Exception> LogExceptionDelegate { get; set; }

      /// <summary>
      ///    Gets a value indicating whether logging of trace messages is enabled or not.
      /// </summary>
      /// <value>
      ///    <c>true</c> if [is trace enabled]; otherwise, <c>false</c>.
      /// </value>
      public bool IsTraceEnabled => this.IsEnabled(LogLevel.Trace);

      /// <summary>
      ///    Gets a value indicating whether logging of debug messages is enabled or not.
      /// </summary>
      /// <value>
      ///    <c>true</c> if [is debug enabled]; otherwise, <c>false</c>.
      /// </value>
      public bool IsDebugEnabled => this.IsEnabled(LogLevel.Debug);

      /// <summary>
      ///    Gets a value indicating whether logging of information messages is enabled or not.
      /// </summary>
      /// <value>
      ///    <c>true</c> if [is information enabled]; otherwise, <c>false</c>.
      /// </value>
      public bool IsInfoEnabled => this.IsEnabled(LogLevel.Info);

      /// <summary>
      ///    Gets a value indicating whether logging of warning messages is enabled or not.
      /// </summary>
      /// <value>
      ///    <c>true</c> if [is warn enabled]; otherwise, <c>false</c>.
      /// </value>
      public bool IsWarnEnabled => this.IsEnabled(LogLevel.Warn);

      /// <summary>
      ///    Gets a value indicating whether logging of error messages is enabled or not.
      /// </summary>
      /// <value>
      ///    <c>true</c> if [is error enabled]; otherwise, <c>false</c>.
      /// </value>
      public bool IsErrorEnabled => this.IsEnabled(LogLevel.Error);

      /// <summary>
      ///    Gets a value indicating whether logging of fatal messages is enabled or not.
      /// </summary>
      /// <value>
      ///    <c>true</c> if [is fatal enabled]; otherwise, <c>false</c>.
      /// </value>
      public bool IsFatalEnabled => this.IsEnabled(LogLevel.Fatal);

      /// <summary>
      ///    Determines whether the specified log level is enabled.
      /// </summary>
      /// <param name="level">The level to check.</param>
      /// <returns>
      ///    <c>true</c> if the specified level is enabled; otherwise, <c>false</c>.
      /// </returns>
      public bool IsEnabled(LogLevel level)
      {
         // Comparing with true turns a missing delegate into "disabled" instead of throwing.
         return this.IsEnabledDelegate?.Invoke(level) == true;
      }

      /// <summary>
      ///    Logs the built message provided by 'messageFunc' if tracing is enabled.
      /// </summary>
      /// <param name="messageFunc">The message function.</param>
      public void Trace(Func<string> messageFunc)
      {
         // The level methods only pick a level. Filtering and forwarding happen in the Log
         // overloads.
         this.Log(LogLevel.Trace, messageFunc);
      }

      /// <summary>
      ///    Logs the specified <paramref name="message" /> and <paramref name="exception" />
      ///    if tracing is enabled.
      /// </summary>
      /// <param name="message">The message.</param>
      /// <param name="exception">The exception.</param>
      public void Trace(string message, Exception exception)
      {
         // Messages with an exception go to LogExceptionDelegate, never to LogDelegate.
         this.Log(LogLevel.Trace, message, exception);
      }

      /// <summary>
      ///    Logs the specified message if tracing is enabled.
      /// </summary>
      /// <param name="message">The message.</param>
      public void Trace(string message)
      {
         // Goes through Log(level, message), so LogDelegate receives an empty argument array
         // rather than null.
         this.Log(LogLevel.Trace, message);
      }

      /// <summary>
      ///    Logs the specified message with formatting if tracing is enabled.
      /// </summary>
      /// <param name="message">The message.</param>
      /// <param name="args">The arguments to insert into the message.</param>
      public void Trace(string message, params object[] args)
      {
         // A call like Trace("x", ex) binds to the Exception overload, because Exception is a
         // better match than params object[]; only an exception placed inside an array reaches
         // LogDelegate.
         this.Log(LogLevel.Trace, message, args);
      }

      /// <summary>
      ///    Logs the built message provided by 'messageFunc' if debugging is enabled.
      /// </summary>
      /// <param name="messageFunc">The message function.</param>
      public void Debug(Func<string> messageFunc)
      {
         this.Log(LogLevel.Debug, messageFunc);
      }

      /// <summary>
      ///    Logs the specified <paramref name="message" /> and <paramref name="exception" />
      ///    if debugging is enabled.
      /// </summary>
      /// <param name="message">The message.</param>
      /// <param name="exception">The exception.</param>
      public void Debug(string message, Exception exception)
      {
         this.Log(LogLevel.Debug, message, exception);
      }

      /// <summary>
      ///    Logs the specified message if debugging is enabled.
      /// </summary>
      /// <param name="message">The message.</param>
      public void Debug(string message)
      {
         this.Log(LogLevel.Debug, message);
      }

      /// <summary>
      ///    Logs the specified message with formatting if debugging is enabled.
      /// </summary>
      /// <param name="message">The message.</param>
      /// <param name="args">The arguments to insert into the message.</param>
      public void Debug(string message, params object[] args)
      {
         this.Log(LogLevel.Debug, message, args);
      }

      /// <summary>
      ///    Logs the built message provided by 'messageFunc' if informational logging is enabled.
      /// </summary>
      /// <param name="messageFunc">The message function.</param>
      public void Info(Func<string> messageFunc)
      {
         this.Log(LogLevel.Info, messageFunc);
      }

      /// <summary>
      ///    Logs the specified <paramref name="message" /> and <paramref name="exception" />
      ///    if informational logging is enabled.
      /// </summary>
      /// <param name="message">The message.</param>
      /// <param name="exception">The exception.</param>
      public void Info(string message, Exception exception)
      {
         this.Log(LogLevel.Info, message, exception);
      }

      /// <summary>
      ///    Logs the specified message if informational logging is enabled.
      /// </summary>
      /// <param name="message">The message.</param>
      public void Info(string message)
      {
         this.Log(LogLevel.Info, message);
      }

      /// <summary>
      ///    Logs the specified message with formatting if informational logging is enabled.
      /// </summary>
      /// <param name="message">The message.</param>
      /// <param name="args">The arguments to insert into the message.</param>
      public void Info(string message, params object[] args)
      {
         this.Log(LogLevel.Info, message, args);
      }

      /// <summary>
      ///    Logs the built message provided by 'messageFunc' if warnings are enabled.
      /// </summary>
      /// <param name="messageFunc">The message function.</param>
      public void Warn(Func<string> messageFunc)
      {
         this.Log(LogLevel.Warn, messageFunc);
      }

      /// <summary>
      ///    Logs the specified <paramref name="message" /> and <paramref name="exception" />
      ///    if warnings are enabled.
      /// </summary>
      /// <param name="message">The message.</param>
      /// <param name="exception">The exception.</param>
      public void Warn(string message, Exception exception)
      {
         this.Log(LogLevel.Warn, message, exception);
      }

      /// <summary>
      ///    Logs the specified message if warnings are enabled.
      /// </summary>
      /// <param name="message">The message.</param>
      public void Warn(string message)
      {
         this.Log(LogLevel.Warn, message);
      }

      /// <summary>
      ///    Logs the specified message with formatting if warnings are enabled.
      /// </summary>
      /// <param name="message">The message.</param>
      /// <param name="args">The arguments to insert into the message.</param>
      public void Warn(string message, params object[] args)
      {
         this.Log(LogLevel.Warn, message, args);
      }

      /// <summary>
      ///    Logs the built message provided by 'messageFunc' if errors are enabled.
      /// </summary>
      /// <param name="messageFunc">The message function.</param>
      public void Error(Func<string> messageFunc)
      {
         this.Log(LogLevel.Error, messageFunc);
      }

      /// <summary>
      ///    Logs the specified <paramref name="message" /> and <paramref name="exception" />
      ///    if errors are enabled.
      /// </summary>
      /// <param name="message">The message.</param>
      /// <param name="exception">The exception.</param>
      public void Error(string message, Exception exception)
      {
         this.Log(LogLevel.Error, message, exception);
      }

      /// <summary>
      ///    Logs the specified message if errors are enabled.
      /// </summary>
      /// <param name="message">The message.</param>
      public void Error(string message)
      {
         this.Log(LogLevel.Error, message);
      }

      /// <summary>
      ///    Logs the specified message with formatting if errors are enabled.
      /// </summary>
      /// <param name="message">The message.</param>
      /// <param name="args">The arguments to insert into the message.</param>
      public void Error(string message, params object[] args)
      {
         this.Log(LogLevel.Error, message, args);
      }

      /// <summary>
      ///    Logs the built message provided by 'messageFunc' if fatality logging is enabled.
      /// </summary>
      /// <param name="messageFunc">The message function.</param>
      public void Fatal(Func<string> messageFunc)
      {
         this.Log(LogLevel.Fatal, messageFunc);
      }

      /// <summary>
      ///    Logs the specified <paramref name="message" /> and <paramref name="exception" />
      ///    if fatality logging is enabled.
      /// </summary>
      /// <param name="message">The message.</param>
      /// <param name="exception">The exception.</param>
      public void Fatal(string message, Exception exception)
      {
         this.Log(LogLevel.Fatal, message, exception);
      }

      /// <summary>
      ///    Logs the specified message if fatality logging is enabled.
      /// </summary>
      /// <param name="message">The message.</param>
      public void Fatal(string message)
      {
         this.Log(LogLevel.Fatal, message);
      }

      /// <summary>
      ///    Logs the specified message with formatting if fatality logging is enabled.
      /// </summary>
      /// <param name="message">The message.</param>
      /// <param name="args">The arguments to insert into the message.</param>
      public void Fatal(string message, params object[] args)
      {
         this.Log(LogLevel.Fatal, message, args);
      }

      /// <summary>
      ///    Logs the built message provided by the (costly) message function if logging is enabled for the specific log level.
      /// </summary>
      /// <param name="level">The log level to check for.</param>
      /// <param name="messageFunc">The message function to produce the message.</param>
      public void Log(LogLevel level, Func<string> messageFunc)
      {
         // The message function runs only when the level is enabled, so costly formatting is
         // skipped otherwise. It must not be null when the level is enabled.
         if (!this.IsEnabled(level))
            return;

         // This binds to Log(level, string), so the enabled check runs a second time before the
         // delegate is called.
         this.Log(level, messageFunc());
      }

      /// <summary>
      ///    Logs the specified message and exception for the specified log level if logging is enabled.
      /// </summary>
      /// <param name="level">The log level to check for.</param>
      /// <param name="message">The message.</param>
      /// <param name="exception">The exception.</param>
      public void Log(LogLevel level, string message, Exception exception)
      {
         if (!this.IsEnabled(level))
            return;

         this.LogExceptionDelegate(level, message, exception);
      }

      /// <summary>
      ///    Logs the specified message if logging is enabled for the specified log level.
      /// </summary>
      /// <param name="level">The log level to check for.</param>
      /// <param name="message">The message.</param>
      public void Log(LogLevel level, string message)
      {
         // Passing the empty array explicitly selects the params overload; without it, this call
         // would bind to this same method and recurse.
         this.Log(level, message, new object[0]);
      }

      /// <summary>
      ///    Logs the specified message with formatting if logging is enabled for the specified log level.
      /// </summary>
      /// <param name="level">The log level to check for.</param>
      /// <param name="message">The message.</param>
      /// <param name="args">The arguments to insert into the message.</param>
      public void Log(LogLevel level, string message, params object[] args)
      {
         // The delegate is asked on every call, so level changes take effect immediately.
         if (!this.IsEnabled(level))
            return;

         this.LogDelegate(level, message, args);
      }
   }
}
