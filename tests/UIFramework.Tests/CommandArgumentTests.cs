/*
 * Round-trips a command argument through XmlSerializer entirely in memory, using a StringWriter
 * and a StringReader, and checks that the name and the required flag survive.
 */
using System.IO;
using System.Xml.Serialization;
using BelneVel.Common.ApplicationServices.Commands.Implementation;
using Xunit;

namespace UIFramework.Tests
{
    public class CommandArgumentTests
    {
        /// <summary>
        /// A required command argument written to the configuration and read back stays required.
        /// </summary>
        [Fact]
        public void RequiredArgumentStaysRequiredWhenWrittenAndReadBack()
        {
            var serializer = new XmlSerializer(typeof(CommandArgumentImpl));
            var writer = new StringWriter();
            serializer.Serialize(writer, new CommandArgumentImpl { Name = "Count", ValueTypeName = "System.Int32", IsRequired = true });

            // Deserialize returns object, so the cast must name the type the serializer was built
            // for.
            var read = (CommandArgumentImpl)serializer.Deserialize(new StringReader(writer.ToString()));

            Assert.Equal("Count", read.Name);
            Assert.True(read.IsRequired);
        }
    }
}
