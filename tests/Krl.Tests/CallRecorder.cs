using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace Krl.Tests
{
    /// <summary>
    /// A host-side interface (message box, file dialog) that records its calls and answers with the
    /// given results or the return type's default.
    /// </summary>
    internal sealed class CallRecorder<T> : RealProxy
    {
        private readonly IDictionary<string, object> results;

        public CallRecorder(IDictionary<string, object> results = null) : base(typeof(T))
        {
            this.results = results ?? new Dictionary<string, object>();
            this.Instance = (T)this.GetTransparentProxy();
        }

        public T Instance { get; }

        /// <summary>Each call as method name and arguments, in order.</summary>
        public List<KeyValuePair<string, object[]>> Calls { get; } = new List<KeyValuePair<string, object[]>>();

        public override IMessage Invoke(IMessage msg)
        {
            var call = (IMethodCallMessage)msg;
            lock (this.Calls)
            {
                this.Calls.Add(new KeyValuePair<string, object[]>(call.MethodName, call.Args));
            }

            var returnType = ((MethodInfo)call.MethodBase).ReturnType;
            if (!this.results.TryGetValue(call.MethodName, out object result))
            {
                result = returnType.IsValueType && returnType != typeof(void) ? Activator.CreateInstance(returnType) : null;
            }

            return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
        }
    }
}
