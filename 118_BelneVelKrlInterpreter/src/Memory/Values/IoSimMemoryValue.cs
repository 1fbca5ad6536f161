/*
 * Exposes $IN or $OUT of the given scope, under the name $IOSIM_IN or $IOSIM_OUT, as a read-only
 * IoSimArray view. On the first read, the Array property fetches the underlying array as the
 * system requester and wraps it with the system index list for the I/O direction. Later reads
 * return the same wrapper, which reads through to the live array. State comes straight from the
 * scope's entry for the underlying variable, and writes always throw.
 */
namespace BelneVel.KrlInterpreter.Memory.Values
{
    using System;
    using Krl2.Contracts;

    internal sealed class IoSimMemoryValue : IMemoryValue
    {
        private readonly IoType ioType;
        private IArray array;
        
        internal IoSimMemoryValue(IoType ioType, IMemoryScope scope, IKrlDeclaration declaration)
        {
            this.ioType = ioType;
            this.Scope = scope;
            this.Declaration = declaration;
        }

        public event EventHandler Changed;

        public void Dispose()
        {
        }

        public IAccessRule AccessRule => Rules.AccessRules.ReadOnly;

        public string Name
        {
            get
            {
                switch (ioType)
                {
                    case IoType.Input:
                        return "$IOSIM_IN";
                    case IoType.Output:
                        return "$IOSIM_OUT";
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        public IKrlDeclaration Declaration { get; }
        public IMemoryScope Scope { get; }

        public MemoryValueState GetState(IRequester requester)
        {
            return Scope.GetState(GetIoName(), requester);
        }

        public object GetValue(IRequester requester)
        {
            return Array;
        }

        public T GetValue<T>(IRequester requester)
        {
            // The cached wrapper is cast directly, without KRL conversion, so T has to be a type
            // IoSimArray is assignable to, such as IArray.
            return (T) (object) Array;
        }

        public void SetValue(object value, IRequester requester)
        {
            throw new NotSupportedException("Setting the value of an IoSimMemoryValue is not supported");
        }

        internal enum IoType
        {
            Input,
            Output
        }

        private IArray Array
        {
            get
            {
                // Declaration must be an IVariableDeclaration, or the cast throws
                // InvalidCastException on this first read.
                if (this.array == null)
                {
                    var originalArray = Scope.GetValue<IArray>(GetIoName(), Requesters.System);
                    this.array = new IoSimArray(originalArray, (IVariableDeclaration)Declaration, ComputeSystemIos());
                }

                return this.array;
            }
        }

        private void RaiseChanged()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }

        private int[] ComputeSystemIos()
        {
            // The lists differ by direction; an ioType outside Input and Output throws
            // ArgumentOutOfRangeException, as Name does.
            switch (ioType)
            {
                case IoType.Input:
                    return new[]
                    {
                        140, 1025, 1026
                    };
                case IoType.Output:
                    return new[]
                    {
                        137, 138, 139, 140, 147,
                        993, 994, 995, 996, 997, 
                        1000, 1001, 1002, 1010, 1011,
                        1012, 1013, 1015, 1021, 1022, 1023
                    };
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private string GetIoName()
        {
            // Any value other than Input maps to $OUT here, unlike Name and ComputeSystemIos,
            // which throw.
            return "$" + (ioType == IoType.Input ? "IN" : "OUT");
        }
    }
}
