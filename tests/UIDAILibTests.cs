/*
 * Checks the XML shape of the UIDAI types: a Pid serializes with its attributes, Demo and Bios
 * under the names given in the expected text, a Bios holds its Bio elements with no wrapper, and
 * AuthRes, KycRes and Resp read back from XML text. Read also parses the decrypted Pid in the
 * service tests.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UIDAILib;
using Xunit;

namespace Security.Tests
{
    public class UIDAILibTests
    {
        /// <summary>
        /// XmlSerializer throws InvalidOperationException when the text does not match T's root
        /// element.
        /// </summary>
        internal static T Read<T>(string xml)
        {
            return (T)new XmlSerializer(typeof(T)).Deserialize(new StringReader(xml));
        }

        [Fact]
        public void PidXmlCarriesAttributesDemoAndBiosAsUidaiSpellsThem()
        {
            Pid pid = new Pid
            {
                ts = "2026-12-11T10:00:00",
                demo = new Demo { Identity = new PersonalIdentity { name = "Anil Kumar", ms = MatchingStrategy.P, gender = Gender.F, dobt = DobType.A } },
                bios = new List<Bio> { new Bio { type = BiometricType.FIR, posh = BiometricPosition.RIGHT_THUMB, value = "AAEC" } }
            };

            // The test never sets ver, so Pid itself must supply 1.0; the expected text also fixes
            // the attribute order XmlSerializer emits and shows enum fields written as their
            // names.
            Assert.Equal("<Pid ver=\"1.0\" ts=\"2026-12-11T10:00:00\"><Demo><Pi ms=\"P\" name=\"Anil Kumar\" gender=\"F\" dobt=\"A\" /></Demo>"
                + "<Bios><Bio type=\"FIR\" posh=\"RIGHT_THUMB\">AAEC</Bio></Bios></Pid>", new XMLUtils().Serialize(typeof(Pid), pid));
        }

        [Fact]
        public void BiosHoldsItsBioElementsDirectly()
        {
            Bios bios = new Bios { bio = new List<Bio> { new Bio { type = BiometricType.FMR, posh = BiometricPosition.LEFT_INDEX, value = "AAEC" } } };

            // Checks both directions: Bio sits straight under Bios when written and when read.
            Assert.Equal("<Bios><Bio type=\"FMR\" posh=\"LEFT_INDEX\">AAEC</Bio></Bios>", new XMLUtils().Serialize(typeof(Bios), bios));
            Assert.Equal("AAEC", Read<Bios>("<Bios><Bio type=\"FMR\" posh=\"LEFT_INDEX\">AAEC</Bio></Bios>").bio[0].value);
        }

        [Fact]
        public void AuthResIsReadFromXml()
        {
            AuthRes authRes = Read<AuthRes>("<AuthRes ret=\"y\" code=\"c1\" txn=\"t1\" err=\"\" ts=\"2026-12-11T10:00:00\" info=\"04{}\" />");

            // ret "y" maps to YesNoType.y, while the empty err attribute is not checked.
            Assert.Equal(YesNoType.y, authRes.ret);
            Assert.Equal("c1", authRes.code);
            Assert.Equal("t1", authRes.txn);
        }

        [Fact]
        public void KycResIsReadWithItsUidData()
        {
            // The non-Latin name and the Pht text must come back unchanged from the nested UidData
            // elements.
            KycRes kycRes = Read<KycRes>("<KycRes ret=\"Y\" code=\"c2\" txn=\"t2\"><UidData uid=\"999999990019\">"
                + "<Poi name=\"Anil Kumar\" dob=\"01-01-1990\" gender=\"T\" /><Poa co=\"S/O Ram\" dist=\"Bangalore\" pc=\"560103\" />"
                + "<LData lang=\"06\" name=\"ಅನಿಲ್\" /><Pht>/9j/4AAQ</Pht></UidData></KycRes>");

            Assert.Equal("c2", kycRes.code);
            Assert.Equal("999999990019", kycRes.uidData.uid);
            Assert.Equal(Gender.T, kycRes.uidData.IdentityProofData.gender);
            Assert.Equal("560103", kycRes.uidData.AddressProofData.pc);
            Assert.Equal("ಅನಿಲ್", kycRes.uidData.lData.name);
            Assert.Equal("/9j/4AAQ", kycRes.uidData.pht);
        }

        [Fact]
        public void RespIsReadWithItsRet()
        {
            Resp resp = Read<Resp>("<Resp status=\"0\" ko=\"KUA\" ret=\"Y\" code=\"c3\" txn=\"t3\"><kycRes>AAEC</kycRes></Resp>");

            // Here ret stays a string, unlike AuthRes, and the kycRes element's Base64 text is
            // read as bytes.
            Assert.Equal("Y", resp.ret);
            Assert.Equal(new byte[] { 0, 1, 2 }, resp.kycRes);
        }
    }
}
