/*
 * Untyped constant that can be read, set, and written out as KRL text for a given version and
 * indentation.
 */
using System;
using BelneVel.Krl.Serialization;

namespace BelneVel.Krl.Interfaces
{
    public interface IConstant
    {
        void SetValue(object value);
        object GetValue();

        string ToKrl(Version version,IndentationCounter indentationCounter);
    }
}
