/*
 * Turns a fault from the online services into the exception that simulation initialization
 * reports. A fault with message info code 403 becomes a SelectModuleFailedException naming the
 * program, but only while the component's executor has an active program. Every other case becomes
 * a SimulationInitializationException. Its text is the controller's original message when the
 * fault carries one, and otherwise the fault's own message.
 */
using System;
using System.ServiceModel;
using LanviTix.ProgrammingCore.Execution;
using LanviTix.ProgrammingCore.Simulation;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.OnlineServicesFacade;

namespace LanviTix.Programming.Online
{
    internal static class OnlineServiceFaultExceptionExtension
    {
        public static SimulationInitializationException ToSimulationInitializeException(this OnlineServiceFaultException target, ISimulationController simulationController)
        {
            if (target == null) throw new ArgumentNullException(nameof(target));
            if (simulationController == null) throw new ArgumentNullException(nameof(simulationController));

            var info = target.GetMessageInfo();
            if (info != null && info.Code == 403)
            {
                var manager = simulationController.Component.GetKrlExecutor()?.ActiveProgramManager;
                if (manager?.ActiveProgram != null)
                    return new SelectModuleFailedException(manager.ActiveProgram.Name, simulationController);
            }
            
            // The fault's inner exception, not the fault itself, is passed on as the inner
            // exception.
            return new SimulationInitializationException(target.GetOriginalKrcMessage() ?? target.Message, simulationController, target.InnerException);
        }

        private static MessageInfo GetMessageInfo(this OnlineServiceFaultException target)
        {
            if (target == null) throw new ArgumentNullException(nameof(target));

            // Returns null when the inner exception is not a FaultException carrying MessageInfo
            // detail.
            if (!(target.InnerException is FaultException<MessageInfo> innerException))
                return null;
            return innerException.Detail;
        }

        private static string GetOriginalKrcMessage(this OnlineServiceFaultException exception)
        {
            if (exception == null) throw new ArgumentNullException(nameof(exception));

            // Looks up the OriginalKrcMessage item in the fault detail. Returns null when there is
            // no such entry or the inner exception has another type.
            if (exception.InnerException is FaultException<MessageInfo> innerException &&
                innerException.Detail.ItemList.TryGetValue("OriginalKrcMessage", out var originalKrcMessage))
                return originalKrcMessage;

            return null;
        }
    }
}
