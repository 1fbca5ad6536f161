/*
 * Checks that the tool base management service sorts TCP and frame references into tool, base or
 * neither by their Type value alone. A RealProxy builds a fake of each reference interface. Its
 * Type getter returns the given enum value and every other member returns null, so only the Type
 * differs between cases. One service, built with null for both constructor arguments, is shared by
 * all cases.
 */
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.ToolBaseManagement.ToolBaseManagementService;
using Xunit;

namespace ToolBaseManagement.Tests
{
    public class ReferenceClassificationTests
    {
        // Interface fake answering only the Type property.
        private sealed class TypedReference<T> : RealProxy
        {
            private readonly object type;

            private TypedReference(object type) : base(typeof(T)) { this.type = type; }

            /// <summary>
            /// GetTransparentProxy returns an object typed as T whose every call arrives at Invoke
            /// as a message; the cast holds because the base constructor was given typeof(T).
            /// </summary>
            public static T Create(object type) => (T)new TypedReference<T>(type).GetTransparentProxy();

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                // Property getters reach the proxy as method calls named get_ plus the property
                // name, so get_Type is matched by that name; any other call, other getters
                // included, returns null with no out arguments.
                return new ReturnMessage(call.MethodName == "get_Type" ? type : null, null, 0, call.LogicalCallContext, call);
            }
        }

        /// <summary>
        /// Shared across all theory cases, so IsTool and IsBase run without whatever the two null
        /// arguments would supply.
        /// </summary>
        private static readonly ToolBaseManagementService Service = new ToolBaseManagementService(null, null);

        /// <summary>
        /// Four TCP types count as tools, an external tool counts as a base, and undefined is
        /// neither; no type is both.
        /// </summary>
        [Theory]
        [InlineData(TcpReferenceType.ToolInteracting, true, false)]
        [InlineData(TcpReferenceType.ProbeInteracting, true, false)]
        [InlineData(TcpReferenceType.Measurement, true, false)]
        [InlineData(TcpReferenceType.Standard, true, false)]
        [InlineData(TcpReferenceType.ExternalTool, false, true)]
        [InlineData(TcpReferenceType.UndefinedTool, false, false)]
        public void TcpReferences_AreClassifiedByType(TcpReferenceType type, bool isTool, bool isBase)
        {
            var reference = TypedReference<ITcpReference>.Create(type);

            Assert.Equal(isTool, Service.IsTool(reference));
            Assert.Equal(isBase, Service.IsBase(reference));
        }

        /// <summary>
        /// Frames split differently: workpiece is the tool, standard and measurement are bases, and
        /// undefined is neither.
        /// </summary>
        [Theory]
        [InlineData(FrameReferenceType.Workpiece, true, false)]
        [InlineData(FrameReferenceType.Standard, false, true)]
        [InlineData(FrameReferenceType.Measurement, false, true)]
        [InlineData(FrameReferenceType.Undefined, false, false)]
        public void FrameReferences_AreClassifiedByType(FrameReferenceType type, bool isTool, bool isBase)
        {
            var reference = TypedReference<IFrameReference>.Create(type);

            Assert.Equal(isTool, Service.IsTool(reference));
            Assert.Equal(isBase, Service.IsBase(reference));
        }
    }
}
