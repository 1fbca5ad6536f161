using System.Collections.Generic;
using BelneVel.Dtms.Profibus.TalmevioAnalyseTool.Extension;
using Xunit;

namespace Dtms.Tests
{
    /// <summary>
    /// The PROFIBUS gateway DTMs of 161 derive from 206's EtherCAT device DTM, which cannot be created under Mono
    /// (see <see cref="EtherCatDtmTests"/>): their own rules are run through their own classes.
    /// </summary>
    public class EtherCatGatewayTests
    {
        /// <summary>
        /// 161: a GSD module's configuration (a special identifier with manufacturer data) is read from its GSD
        /// line; an UNSIGNED16 in two output bytes gives one word entry.
        /// </summary>
        [Fact]
        public void ProfibusModuleConfigurationGivesWordForUnsigned16()
        {
            var cfg = HandleExtension.GetModuleCfgString("Module = \"Word Out\" 0x80,0x01,0x06");

            HandleExtension.CheckModule(true, cfg, out IList<byte> entries);

            Assert.Equal("800106", cfg);
            Assert.Equal(new byte[] { 103 }, entries);
        }

        /// <summary>
        /// 161: a special identifier without length bytes (0x01, one manufacturer byte) before a further module does
        /// not end the decoding; the word module after it still gives its entry.
        /// </summary>
        [Fact]
        public void ProfibusModuleAfterSpecialIdentifierWithoutLengthBytesIsDecoded()
        {
            HandleExtension.CheckModule(true, "010000800106", out IList<byte> entries);

            Assert.Equal(new byte[] { 103 }, entries);
        }
    }
}
