/*
 * KRL enumeration variable whose current value and named members are char arrays. String-based
 * GetValue and SetValue sit alongside the char-array Value.
 */
using System.Collections.Generic;

namespace BelneVel.Krl.CodeGeneration.KrlDataTypes
{
    public interface IKrlEnumerationClass : IKrlComposedType, IKrlVariable
    {
        KrlCharArrayClass Value { get; set; }

        KrlCharArrayClass this[string memberName] { get; }
        IEnumerable<string> GetMemberNames();
        string GetValue();
        void SetValue(string enumValue);
    }
}
