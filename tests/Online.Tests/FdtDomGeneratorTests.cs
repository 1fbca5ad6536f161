/*
 * Parses a small XSD string into an XsdDom through the generator's XML serializer, converts it to
 * a code model and checks the properties of the class made for the Device element. One test covers
 * an xs:choice, which becomes a single property holding several names. The other covers a nested
 * xs:sequence, whose elements are flattened into the outer class.
 */
namespace Online.Tests
{
    using System.IO;
    using System.Linq;
    using BelneVel.RuntimeTools.FdtDomGenerator.Doms;
    using BelneVel.RuntimeTools.FdtDomGenerator.Extensions;
    using Xunit;

    /// <summary>
    /// The runtime tools' FDT DOM generator (031): the code model of an XML schema (XSD).
    /// </summary>
    public class FdtDomGeneratorTests
    {
        [Fact]
        public void ChoiceOfTypedElementsBecomesOnePropertyOfItsClass()
        {
            const string xsd =
                "<xs:schema xmlns:xs=\"http://www.w3.org/2001/XMLSchema\" targetNamespace=\"urn:test\">" +
                "<xs:element name=\"Device\"><xs:complexType><xs:sequence>" +
                "<xs:element name=\"Name\" type=\"xs:string\"/>" +
                "<xs:choice><xs:element name=\"Robot\" type=\"xs:string\"/><xs:element name=\"Axis\" type=\"xs:int\"/></xs:choice>" +
                "</xs:sequence></xs:complexType></xs:element></xs:schema>";
            // The cast is needed because Deserialize returns object.
            var schema = (XsdDom)XsdDom.Serializer.Deserialize(new StringReader(xsd));

            // Single throws if no class, or more than one, is named Device.
            var device = schema.Convert("Test.xsd").Classes.Single(c => c.Name == "Device");

            // Name gives one property and the choice gives one more, so the count is 2, not 3.
            Assert.Equal(2, device.Properties.Length);
            // The choice sits at index 1, after Name, and lists its alternatives in schema order.
            Assert.Equal(new[] { "Robot", "Axis" }, device.Properties[1].Names.Select(n => n.Name));
        }

        [Fact]
        public void ElementsOfANestedSequenceBecomePropertiesOfTheClass()
        {
            const string xsd =
                "<xs:schema xmlns:xs=\"http://www.w3.org/2001/XMLSchema\" targetNamespace=\"urn:test\">" +
                "<xs:element name=\"Device\"><xs:complexType><xs:sequence>" +
                "<xs:element name=\"Name\" type=\"xs:string\"/>" +
                "<xs:sequence><xs:element name=\"Robot\" type=\"xs:string\"/><xs:element name=\"Axis\" type=\"xs:int\"/></xs:sequence>" +
                "</xs:sequence></xs:complexType></xs:element></xs:schema>";
            var schema = (XsdDom)XsdDom.Serializer.Deserialize(new StringReader(xsd));

            var device = schema.Convert("Test.xsd").Classes.Single(c => c.Name == "Device");

            // No property is made for the inner sequence itself; its elements follow Name in
            // document order.
            Assert.Equal(new[] { "Name", "Robot", "Axis" }, device.Properties.Select(p => p.Names[0].Name));
            // Axis, at index 2, keeps its xs:int type as the .NET type "int".
            Assert.Equal("int", device.Properties[2].DotNetType);
        }
    }
}
