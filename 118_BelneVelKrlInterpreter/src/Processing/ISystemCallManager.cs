/*
 * Registry and dispatcher for system functions. Functions come from assemblies, types, instances,
 * single methods or handlers, and are then looked up by name for their signatures and invoked. It
 * also keeps channel-write resolvers, motion-driver resolvers keyed by device name, and
 * motion-sync handlers.
 */
namespace BelneVel.KrlInterpreter.Processing
{
    using BelneVel.Krl2.Contracts;
    using BelneVel.KrlInterpreter.Processing.Evaluators;
    using BelneVel.KrlInterpreter.Processing.SystemCalls;
    using System;
    using System.Collections.Generic;
    using System.Reflection;

    public interface ISystemCallManager
    {
        bool Contains(string functionName);

        ISignatureInfoProvider GetSignatureInfo(string functionName);

        object Invoke(string functionName, IInvocationContext context, IList<object> arguments);

        void InvokeChannelWrite(IChannelWriteCall channelWriteCall);

        void RegisterAssembly(Assembly assembly);

        void RegisterChannelWriteResolver(IChannelWriteResolver channelWriteResolver);

        void RegisterMotionDriverCallResolver(IMotionDriverCallResolver motionDriverCallResolver);

        void RegisterMotionSyncHandler(IMotionSyncHandler motionSyncHandler);

        /// <summary>
        /// Returns an IDisposable, so a function registered this way can later be removed by
        /// disposing it.
        /// </summary>
        IDisposable RegisterFunction(string functionName, MethodInfo methodInfo);

        IDisposable RegisterFunction(string functionName, MethodInfo methodInfo, object instance);

        void RegisterHandler(IInvocationHandler invocationHandler);

        IDisposable RegisterInstance(object instance);

        void RegisterType(Type type);

        /// <summary>
        /// Builds the evaluation of a call's arguments, using the main evaluator given by the
        /// caller.
        /// </summary>
        IEvaluateProcessor CreateCallParameterEvaluation(IKrlCall call, IEvaluator mainEvaluator);

        /// <summary>
        /// Looks up by device name, matching the DeviceName carried by external base descriptions
        /// and supplements.
        /// </summary>
        IMotionDriverCallResolver GetMotionDriverCallResolver(string deviceName);
        IEnumerable<IMotionSyncHandler> GetMotionSyncHandlers();
    }
}
