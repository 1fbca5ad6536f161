/*
 * Builds interface fakes on the .NET Framework remoting proxy. Create wraps a table of member
 * names and delegates in a RealProxy for T and returns its transparent proxy cast to T. Every call
 * on the proxy reaches Invoke as a message. A name found in the table runs its delegate with the
 * call's arguments, a few object and event members get fixed answers, and properties are matched
 * by accessor name, such as get_Name.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace AddOns3D.Tests
{
    /// <summary>
    /// A fake of a host interface: members named in the table answer, any other member throws.
    /// The 3D host's interfaces are large; the tests give only what the code under test reads.
    /// </summary>
    internal sealed class HostFake<T> : RealProxy where T : class
    {
        /// <summary>
        /// Keyed by method name only, so all overloads of a name share one delegate, which must
        /// tell their arguments apart itself.
        /// </summary>
        private readonly IDictionary<string, Func<object[], object>> members;

        private HostFake(IDictionary<string, Func<object[], object>> members)
            : base(typeof(T))
        {
            this.members = members;
        }

        public static T Create(IDictionary<string, Func<object[], object>> members)
        {
            return (T)new HostFake<T>(members).GetTransparentProxy();
        }

        public override IMessage Invoke(IMessage msg)
        {
            var call = (IMethodCallMessage)msg;
            if (this.members.TryGetValue(call.MethodName, out Func<object[], object> member))
            {
                object[] args = call.Args;
                object result = member(args);
                // Returns the delegate's result along with the call's own argument array as the
                // out arguments.
                return new ReturnMessage(result, args, args.Length, call.LogicalCallContext, call);
            }

            if (call.MethodName == "GetHashCode")
            {
                // Hashes by the identity of the proxy object, so each fake can serve as a
                // dictionary key.
                return new ReturnMessage(System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this), null, 0, call.LogicalCallContext, call);
            }

            if (call.MethodName == "Equals")
            {
                // Equal only to a transparent proxy backed by this same RealProxy, which gives
                // reference equality between fakes.
                bool same = call.Args[0] != null && RemotingServices.IsTransparentProxy(call.Args[0]) && ReferenceEquals(RemotingServices.GetRealProxy(call.Args[0]), this);
                return new ReturnMessage(same, null, 0, call.LogicalCallContext, call);
            }

            if (call.MethodName.StartsWith("add_", StringComparison.Ordinal) || call.MethodName.StartsWith("remove_", StringComparison.Ordinal))
            {
                // Event subscriptions and removals are accepted and ignored, so code that hooks
                // host events does not fail.
                return new ReturnMessage(null, null, 0, call.LogicalCallContext, call);
            }

            // Any other member fails with NotSupportedException naming the type and member, for
            // example ISimNode.get_Name when get_Name is not in the table.
            return new ReturnMessage(new NotSupportedException(typeof(T).Name + "." + call.MethodName), call);
        }
    }
}
