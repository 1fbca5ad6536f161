/*
 * KRL char array whose elements are IKrlCharClass values reached through fixed-rank or any-rank
 * indexers. The whole array or an indexed part can be read as text in a chosen KrlCharFormat,
 * optionally trimming trailing spaces, or written from a string.
 */
namespace BelneVel.Krl.CodeGeneration.KrlDataTypes
{
    public interface IKrlCharArray : IKrlVariable
    {
        int[] IndexLengths { get; }
        int Length { get; }
        bool Predefined { get; set; }
        KrlCharClass TypeDefiningElement { get; set; }
        bool VariableChanged { get; set; }

        IKrlCharClass this[int i] { get; set; }
        IKrlCharClass this[int index1, int index2] { get; set; }
        IKrlCharClass this[int index1, int index2, int index3] { get; set; }
        IKrlCharClass this[params int[] indices] { get; set; }

        System.Type GetArrayType();
        /// <summary>
        /// GetString() with no arguments binds to this parameterless overload, not to the params or
        /// defaulted forms below.
        /// </summary>
        string GetString();
        string GetString(bool trimEndingSpaces);
        string GetString(params int[] indices);
        string GetString(KrlCharFormat outputStringFormat, params int[] indices);
        string GetString(KrlCharFormat outputStringFormat, bool trimEndingSpaces, params int[] indices);
        /// <summary>
        /// GetString(format) alone binds here, with trimEndingSpaces false, because the params
        /// overload would apply only in expanded form.
        /// </summary>
        string GetString(KrlCharFormat outputStringFormat, bool trimEndingSpaces = false);
        object GetValueAt(params int[] indices);
        void SetString(string value);
        void SetString(string value, params int[] indices);
    }
}
