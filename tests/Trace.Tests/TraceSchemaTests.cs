/*
 * Builds a schema set from a zip entry, as the trace configuration logic does, and checks that the
 * schema keeps the target namespace declared in its own text.
 */
using System.Linq;
using System.Xml.Schema;
using BelneVel.CoreUtil.IO.Compression.Zip;
using BelneVel.WorkVisual.Trace.Config.Logic;
using Xunit;

namespace Trace.Tests
{
    /// <summary>
    /// Schemas of the trace configuration (124) read from a controller version's template archive.
    /// </summary>
    public class TraceSchemaTests
    {
        [Fact]
        public void SchemaFromTheTemplateArchiveKeepsItsOwnTargetNamespace()
        {
            using (var zip = new ZipFile())
            {
                var entry = zip.AddEntry("8.6.0.0/Tracedef.xsd",
                    "<xs:schema xmlns:xs=\"http://www.w3.org/2001/XMLSchema\" targetNamespace=\"urn:trace\"><xs:element name=\"Trace\" type=\"xs:string\"/></xs:schema>");

                // The entry itself is passed rather than a file path, so the schema is read from
                // the archive while the using block keeps the archive open.
                XmlSchemaSet schemas = TraceProviderHelper.CreateXmlSchemaSet(entry);

                Assert.Equal("urn:trace", schemas.Schemas().Cast<XmlSchema>().Single().TargetNamespace);
            }
        }
    }
}
