/*
 * Checks how FieldbusHelper maps the data type attributes of a channel element to an IEC type.
 */
using System.Xml.Linq;
using BelneVel.SignalConnection.Common.HelperClasses;
using Syritia.SignalConnection;
using Xunit;

namespace SignalConnection.Tests
{
    public class FieldbusHelperTests
    {
        /// <summary>
        /// The element declares the fdt prefix, so attributes written with it parse as namespaced
        /// ones.
        /// </summary>
        private static XElement Channel(string attributes)
        {
            return XElement.Parse("<FDTChannel xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\" " + attributes + " />");
        }

        [Fact]
        public void ProcessChannelDataTypeFollowsIecTypeThenFdtTypeAndBitLength()
        {
            // An iecDataType attribute wins over the fdt type. Without it, bit with 16 bits gives
            // Word, while octetString with 12 bits gives Unknown.
            Assert.Equal(IecType.DInt, FieldbusHelper.GetDataType(Channel("iecDataType=\"DINT\" fdt:dataType=\"bit\" fdt:bitLength=\"1\"")));
            Assert.Equal(IecType.Word, FieldbusHelper.GetDataType(Channel("fdt:dataType=\"bit\" fdt:bitLength=\"16\"")));
            Assert.Equal(IecType.Unknown, FieldbusHelper.GetDataType(Channel("fdt:dataType=\"octetString\" fdt:bitLength=\"12\"")));
            Assert.Equal(IecType.Real, FieldbusHelper.GetDataType(Channel("fdt:dataType=\"floatingPoint\"")));
        }

        [Fact]
        public void VisibleStringChannelIsString()
        {
            Assert.Equal(IecType.String, FieldbusHelper.GetDataType(Channel("fdt:dataType=\"visibleString\"")));
        }
    }
}
