/*
 * Abstract base for predefined KRL structures whose fields are listed as reflected properties, in
 * the order each derived GetProperties defines.
 */
using System.Reflection;
using BelneVel.Krl.CodeGeneration.KrlDataTypes;

namespace BelneVel.Krl.CodeGeneration.PredefinedDataTypes
{
    public abstract class KrlPredefinedTypesClass : KrlComposedTypeClass
    {
        protected KrlPredefinedTypesClass(string variableName) : base(variableName) { }

        public abstract PropertyInfo[] GetProperties();
    }
}
