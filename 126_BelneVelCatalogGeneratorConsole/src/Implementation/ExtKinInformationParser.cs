/*
 * Reads and writes lists of KinematicInformation as XML whose root is ExternalKinematicList, with
 * one ExternalKinematic element per item. The file-path overloads open a FileStream and hand it to
 * the stream overloads, which do the real work. Each item's child elements are built and parsed by
 * KinematicInformation.SaveKinematicInformation and CreateKinematicInformation, so the per-item
 * layout is defined there.
 */
namespace BelneVel.CatalogGeneratorConsole.Implementation
{
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using System.Xml;
	using System.Xml.Linq;

	internal static class ExtKinInformationParser
    {
        public static void WriteKinematicInformations(IEnumerable<KinematicInformation> kinematics, string outputFile)
        {
            // FileMode.Create replaces an existing file. FileShare.Read lets other readers open
            // the file while it is being written.
            using (var inputStream = new FileStream(outputFile, FileMode.Create, FileAccess.Write, FileShare.Read))
            {
                WriteKinematicInformations(kinematics, inputStream);
            }
        }

        public static void WriteKinematicInformations(IEnumerable<KinematicInformation> kinematics, Stream outputStream)
        {
            var document = new XDocument();
            var robotList = new XElement("ExternalKinematicList");
            document.Add(robotList);

            foreach (KinematicInformation kinematic in kinematics)
            {
                var robotElement = new XElement("ExternalKinematic");
                KinematicInformation.SaveKinematicInformation(kinematic, robotElement);
                robotList.Add(robotElement);
            }

            // XmlWriterSettings leaves CloseOutput at false, so disposing the writer flushes the
            // XML but does not close the caller's stream.
            var settings = new XmlWriterSettings { Indent = true, Encoding = System.Text.Encoding.UTF8 };
            using (XmlWriter writer = XmlWriter.Create(outputStream, settings))
            {
                document.Save(writer);
            }
        }

        public static IList<KinematicInformation> ReadKinematicInformations(string inputFile)
        {
            using (var inputStream = new FileStream(inputFile, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                return ReadKinematicInformations(inputStream);
            }
        }

        public static IList<KinematicInformation> ReadKinematicInformations(Stream inputStream)
        {
            var information = new List<KinematicInformation>();

            using (XmlReader xmlReader = XmlReader.Create(inputStream))
            {
                XDocument doc = XDocument.Load(xmlReader);

                XElement robotListElement = doc.Element("ExternalKinematicList");
                // A document whose root has another name yields an empty list rather than an
                // exception.
                if (robotListElement != null)
                {
                    // CreateKinematicInformation returns null for an element without TrafoName,
                    // and that null is added to the result as it is.
                    information.AddRange(robotListElement.Elements("ExternalKinematic").Select(KinematicInformation.CreateKinematicInformation));
                }
            }

            return information;
        }
    }
}
