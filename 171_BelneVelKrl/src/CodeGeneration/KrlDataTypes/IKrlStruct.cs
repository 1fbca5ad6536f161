/*
 * KRL structure variable whose members are addressed by name: as variables, as untyped values, as
 * typed values of T, or by their runtime type.
 */
using System;

namespace BelneVel.Krl.CodeGeneration.KrlDataTypes
{
    public interface IKrlStruct : IKrlComposedType, IKrlVariable
    {
        KrlVariableBaseClass this[string name] { get; }
        string[] GetMemberNames();
        System.Type GetTypeOfMember(string name);
        void SetValue(string name, object value);
        object GetValue(string name);
        T GetTypedValue<T>(string name);
    }
}
