/*
 * Typed view of a KRL joint-position structure exposing A1 to A6 as nullable doubles stored in
 * named components of the base Structure. Instances made with the parameterless constructor share
 * one type description, built once from the built-in Axis declaration in the shared built-in
 * scope.
 */
using BelneVel.KrlInterpreter.Memory;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.KrlInterpreter.MotionExecution.Types
{
    public class Axis : Structure, IAxis
    {
        /// <summary>
        /// Static readonly, so the declaration and its type info are built once per process and
        /// reused by every default Axis.
        /// </summary>
        private static readonly Krl2.Contracts.IKrlStrucDeclaration DefaultDeclaration =
            Krl2.ObjectModel.StrucDeclaration.FromType(BaseDataType.Axis, null);

        private static readonly IStructureTypeInfo DefaultTypeInfo =
            new StructureTypeInfo(BuildInTypeMemoryScope.SharedScope, DefaultDeclaration);
        
        public Axis() :
            this(Axis.DefaultTypeInfo)
        {
        }

        public Axis(IStructureTypeInfo typeInfo) :
            base(typeInfo)
        {
        }

        public double? A1 {
            // Reads through the base component store; the supplied fallback gives null instead of
            // a number.
            get => GetComponentValue<double?>("A1", () => null);
            set => SetComponentValue("A1", value);
        }

        public double? A2 {
            get => GetComponentValue<double?>("A2", () => null);
            set => SetComponentValue("A2", value);
        }

        public double? A3 {
            get => GetComponentValue<double?>("A3", () => null);
            set => SetComponentValue("A3", value);
        }

        public double? A4 {
            get => GetComponentValue<double?>("A4", () => null);
            set => SetComponentValue("A4", value);
        }

        public double? A5 {
            get => GetComponentValue<double?>("A5", () => null);
            set => SetComponentValue("A5", value);
        }

        public double? A6 {
            get => GetComponentValue<double?>("A6", () => null);
            set => SetComponentValue("A6", value);
        }

        /// <summary>
        /// Passes on this instance's TypeInfo, so a new structure produced through CreateNew is an
        /// Axis of the same type.
        /// </summary>
        protected override Structure CreateNew() => new Axis(TypeInfo);
    }
}
