/*
 * Converts PROFINET parameter values to and from byte buffers. Deserialize reads a typed value at
 * a bit offset and bit length, while Serialize and CopyTo write into a target buffer at the
 * position given by an IRef.
 */
using BelneVel.Dtms.Profinet.Xml.Gsdml.Enumerations;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces;
using System;

namespace BelneVel.Dtms.Profinet.Interfaces
{
    public interface IProfinetParameterSerializer
    {
        object Deserialize(byte[] value, ProfinetDataType profinetType, Type type, int bitOffset, int bitLength);

        void Serialize(byte[] target, object value, IRef reference);

        void CopyTo(byte[] target, IRef reference, byte[] data, int bitLength);
    }
}
