/*
 * Reads and writes lists of KinematicInformation as XML whose root is RobotList, with one Robot
 * element per item. The layout matches ExtKinInformationParser except for these two element names.
 * The path overloads open a FileStream and pass it to the stream overloads. The per-item child
 * elements come from KinematicInformation.SaveKinematicInformation and CreateKinematicInformation.
 */
namespace BelneVel.CatalogGeneratorConsole.Implementation
{
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using System.Xml;
	using System.Xml.Linq;

	internal static class RobotInformationParser
    {
        public static void WriteKinematicInformations(IEnumerable<KinematicInformation> kinematics, string outputFile)
        {
            // FileMode.Create replaces an existing file. Readers may share it while it is being
            // written.
            using (var inputStream = new FileStream(outputFile, FileMode.Create, FileAccess.Write, FileShare.Read))
            {
                WriteKinematicInformations(kinematics, inputStream);
            }
        }

        public static void WriteKinematicInformations(IEnumerable<KinematicInformation> kinematics, Stream outputStream)
        {
            var document = new XDocument();
            var robotList = new XElement("RobotList");
            document.Add(robotList);

            foreach (KinematicInformation kinematic in kinematics)
            {
                var robotElement = new XElement("Robot");
                KinematicInformation.SaveKinematicInformation(kinematic, robotElement);
                robotList.Add(robotElement);
            }

            // CloseOutput stays at its default of false, so only the writer is disposed and the
            // caller's stream stays open.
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

                XElement robotListElement = doc.Element("RobotList");
                // A different root name yields an empty list instead of an error.
                if (robotListElement != null)
                {
                    // Robot elements without TrafoName come back from CreateKinematicInformation
                    // as null and are kept in the list.
                    information.AddRange(robotListElement.Elements("Robot").Select(KinematicInformation.CreateKinematicInformation));
                }
            }

            return information;
        }
    }
}
