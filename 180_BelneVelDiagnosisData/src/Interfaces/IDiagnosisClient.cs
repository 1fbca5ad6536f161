using System;

namespace BelneVel.DiagnosisData.Interfaces {
   /// <summary>Interface provides Diagnosis Client for 'instance updater'.</summary>
   public interface IDiagnosisClient {

      /// <summary>
      ///    Event is requested, if receiving new message from the diagnosis server. Means that
      ///    diagnosis information on etherCAT are available.
      /// </summary>
      event Action<IEcDeviceInfo, IProcessData> EDiagnosisInformation; 
       
      /// <summary>Event is requested, if an error had occurred while trying to receive new messages.</summary>
      event Action<string> EServiceError;

      /// <summary>Event is raised to request a resource text.</summary>
      event Func<string, string, string> EGetResourceText;
      /// <summary>
      /// Carries log entries as messages with their levels and text.
      /// </summary>
      event Action<IMessage> ELog;

      /// <summary>Starts connection to diagnosis server with given master instance identifier.</summary>
      /// <param name="instanceId">The master instance identifier.(e.g. Controller Bus = 1, extension bus = 2)</param>
      /// <param name="instanceName">The master instance name.</param>
      /// <param name="userName">Name of the user.</param>
      /// <param name="messagesLanguageCode">The messages language code.</param>
      /// <param name="processData">The process data.</param>
      void Start(MasterInstanceId instanceId, string instanceName, string userName, string messagesLanguageCode, IProcessData processData);

      /// <summary>Starts the listener. Is intended to start from component test.</summary>
      /// <param name="instanceId">The instance identifier.</param>
      /// <param name="messagesLanguageCode">The messages language code.</param>
      /// <param name="processData">The process data.</param>
      bool StartListener( MasterInstanceId instanceId, string messagesLanguageCode, IProcessData processData);
      /// <summary>Stops the connection to diagnosis server.</summary>
      void Stop();
   }
}
