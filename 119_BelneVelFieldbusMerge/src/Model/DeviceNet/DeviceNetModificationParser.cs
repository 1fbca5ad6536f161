/*
 * Deserializes a DeviceNet modification XML document into a DeviceNetDeviceModifications tree,
 * either from a file path or from an in-memory string. The file variant catches deserialization
 * errors, prints the message to the console and returns null. The string variant lets every
 * exception reach the caller.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace BelneVel.FieldbusMerge.Model.DeviceNet
{
    internal static class DeviceNetModificationParser
    {
        internal static DeviceNetDeviceModifications ParseFromXmlFile(string filePath)
        {
            var serializer = new XmlSerializer(typeof(DeviceNetDeviceModifications));

            // XmlReader.Create runs outside the try block, so a missing or unreadable file throws
            // to the caller instead of returning null.
            using (var reader = XmlReader.Create(filePath))
            {
                try
                {
                    return serializer.Deserialize(reader) as DeviceNetDeviceModifications;
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                    return null;
                }
            }
        }

        internal static DeviceNetDeviceModifications ParseFromXmlString(string text)
        {
            var serializer = new XmlSerializer(typeof(DeviceNetDeviceModifications));

            // The text is encoded as UTF-8 bytes so the reader can consume it as a stream.
            using (var memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(text)))
            using (var reader = XmlReader.Create(memoryStream))
            {
                return (DeviceNetDeviceModifications) serializer.Deserialize(reader);

            }
        }
    }
}
