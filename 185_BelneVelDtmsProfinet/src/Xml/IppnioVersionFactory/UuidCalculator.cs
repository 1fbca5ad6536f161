/*
 * Derives repeatable identifiers by serializing an object to UTF-8 XML in memory and hashing the
 * bytes with MD5. SetAruuIDs does this for each AR and stores the hash as its ArUuid. SetUuid does
 * the same for the whole root and stores the hash in the version UUID.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using BelneVel.Dtms.Common.DataTypes;
using BelneVel.Dtms.Profinet.Xml.Interfaces;
using BelneVel.Dtms.Profinet.Xml.Ippnio1;

namespace BelneVel.Dtms.Profinet.Xml.IppnioVersionFactory
{
    internal static class UuidCalculator
    {
        internal static void SetAruuIDs(IEnumerable<IApplicationRelation> applicationRelations)
        {
            using (MD5CryptoServiceProvider md5Provider = new MD5CryptoServiceProvider())
            {
                foreach (var applicationRelation in applicationRelations)
                {
                    using (MemoryStream memoryStream = new MemoryStream())
                    using (XmlTextWriter textWriter = new XmlTextWriter(memoryStream, Encoding.UTF8))
                    {
                        applicationRelation.WriteXml(textWriter);
                        // Flush pushes buffered output into the stream, and rewinding lets
                        // ComputeHash read from the start; without either step the hash would
                        // cover partial data or none at all.
                        textWriter.Flush();
                        memoryStream.Position = 0;
                        var hashResult = md5Provider.ComputeHash(memoryStream);
                        // MD5 yields exactly the 16 bytes that Guid(byte[]) needs. The first eight
                        // bytes are read as little-endian fields, so the Guid's text form shows
                        // them reordered.
                        applicationRelation.ArUuid = new Guid(hashResult);
                    }
                }
            }
        }

        internal static void SetUuid(IIppnioRoot root)
        {
            using (var md5Provider = new MD5CryptoServiceProvider())
            {
                using (MemoryStream memoryStream = new MemoryStream())
                using (XmlTextWriter textWriter = new XmlTextWriter(memoryStream, Encoding.UTF8))
                {
                    root.WriteXml(textWriter);
                    textWriter.Flush();
                    memoryStream.Position = 0;
                    // The hash becomes a UInt128 in the version UUID. The cast that follows throws
                    // InvalidCastException if Version is any other type.
                    var hashResult = md5Provider.ComputeHash(memoryStream);
                    ((IppnioVersion) root.Version).Uuid.Value = new UInt128(hashResult);
                }
            }
        }
    }
}
