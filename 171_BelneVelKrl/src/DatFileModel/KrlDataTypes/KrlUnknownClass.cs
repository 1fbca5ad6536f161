/*
 * Stands for a KRL variable whose type is not known: it reports the type name UNKNOWN, matches
 * only other unknown variables in IsTypeOf and has nothing to reset.
 */
using BelneVel.Krl.CodeGeneration.KrlDataTypes;

namespace BelneVel.Krl.DatFileModel.KrlDataTypes
{
    public class KrlUnknownClass : KrlVariableBaseClass
    {
        public KrlUnknownClass()
        {
            this.TypeName = "UNKNOWN";
        }

        public KrlUnknownClass( string name )
            : base( name )
        {
            this.TypeName = "UNKNOWN";
        }

        public override bool IsTypeOf( KrlVariableBaseClass otherVariable )
        {
            return otherVariable is KrlUnknownClass;
        }

        public override void Reset()
        {
        }
    }
}
