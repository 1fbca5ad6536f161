using System;
using BelneVel.Dtms.Profinet.Xml.Gsdml;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Enumerations;
using Xunit;

namespace Dtms.Tests
{
    public class ProfinetDefaultValueTests
    {
        /// <summary>
        /// A blank DefaultValue of a GSDML Ref gives the type's minimum as the value type the parameter serializer
        /// unboxes for that data type (double, or ushort/uint for the integer time constants), as non-blank text does.
        /// </summary>
        [Theory]
        [InlineData(ProfinetDataType.N2, typeof(double))]
        [InlineData(ProfinetDataType.N4, typeof(double))]
        [InlineData(ProfinetDataType.X2, typeof(double))]
        [InlineData(ProfinetDataType.X4, typeof(double))]
        [InlineData(ProfinetDataType.C4, typeof(double))]
        [InlineData(ProfinetDataType.Unipolar2_16, typeof(double))]
        [InlineData(ProfinetDataType.D2, typeof(double))]
        [InlineData(ProfinetDataType.R2, typeof(ushort))]
        [InlineData(ProfinetDataType.T2, typeof(ushort))]
        [InlineData(ProfinetDataType.T4, typeof(uint))]
        public void ABlankDefaultValueParsesToTheValueTypeOfItsDataType(ProfinetDataType dataType, Type expected)
        {
            Assert.IsType(expected, dataType.Parse(""));
            Assert.IsType(expected, dataType.Parse("1"));
        }
    }
}
