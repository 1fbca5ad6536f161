using System;
using System.Collections.Generic;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace AddOns3D.Tests
{
    /// <summary>
    /// A plain host object of the 3D world (e.g. a program's position frame): its properties keep what is set,
    /// members named in the table answer, any other member does nothing and answers its type's default.
    /// </summary>
    internal sealed class AutoFake<T> : RealProxy where T : class
    {
        private readonly IDictionary<string, Func<object[], object>> members;

        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        private AutoFake(IDictionary<string, Func<object[], object>> members)
            : base(typeof(T))
        {
            this.members = members;
        }

        public static T Create(IDictionary<string, Func<object[], object>> members)
        {
            return (T)new AutoFake<T>(members).GetTransparentProxy();
        }

        public override IMessage Invoke(IMessage msg)
        {
            var call = (IMethodCallMessage)msg;
            object[] args = call.Args;
            object result = null;
            if (this.members.TryGetValue(call.MethodName, out Func<object[], object> member))
            {
                result = member(args);
            }
            else if (call.MethodName.StartsWith("set_", StringComparison.Ordinal))
            {
                this.values[call.MethodName.Substring(4)] = args[args.Length - 1];
            }
            else if (call.MethodName.StartsWith("get_", StringComparison.Ordinal) && this.values.TryGetValue(call.MethodName.Substring(4), out object value))
            {
                result = value;
            }
            else if (call.MethodName == "GetHashCode")
            {
                result = System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
            }
            else if (call.MethodName == "Equals")
            {
                result = args[0] != null && System.Runtime.Remoting.RemotingServices.IsTransparentProxy(args[0]) && ReferenceEquals(System.Runtime.Remoting.RemotingServices.GetRealProxy(args[0]), this);
            }
            else
            {
                Type type = (call.MethodBase as System.Reflection.MethodInfo)?.ReturnType;
                result = type != null && type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null;
            }

            return new ReturnMessage(result, args, args.Length, call.LogicalCallContext, call);
        }
    }
}
