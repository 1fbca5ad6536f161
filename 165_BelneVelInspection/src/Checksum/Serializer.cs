/*
 * Writes a configuration as XML with DataContractSerializer into memory, reads it back as text,
 * and returns that text as UTF-8 bytes.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Configuration;

namespace BelneVel.Inspection.Checksum
{
  public class Serializer : ISerializer
  {
    private readonly DataContractSerializer serializer;

    public Serializer()
    {
      // Built once per instance for the configuration type and reused by every call.
      this.serializer = new DataContractSerializer(typeof(InspectionPlanConfiguration));
    }

    public byte[] SerializeInspectionPlanConfiguration(InspectionPlanConfiguration inspectionPlanConfiguration)
    {
      string path;

      using (MemoryStream memoryStream = new MemoryStream())
      {
        this.serializer.WriteObject(memoryStream, inspectionPlanConfiguration);

        // WriteObject leaves the position at the end; without rewinding, ReadToEnd returns an
        // empty string.
        memoryStream.Seek(0, SeekOrigin.Begin);
        // Disposing the reader also disposes the memory stream; the outer using disposing it again
        // does no harm.
        using (StreamReader reader = new StreamReader(memoryStream))
        {
          path = reader.ReadToEnd();
        }
      }

      return Encoding.UTF8.GetBytes(path);
    }
  }
}
