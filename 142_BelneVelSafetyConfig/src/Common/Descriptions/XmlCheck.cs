using BelneVel.CoreUtil.Misc;
using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Xml;

namespace BelneVel.SafetyConfig.Common.Descriptions
{
    /// <summary>
    /// Provides static methods for CRC and Signature check of a given description xml-document.
    /// </summary>
    public static class XmlCheck
    {
        /// <summary>
        /// Resource path for public key binary file for DevDescription signature check.
        /// </summary>
        private const string publicKeyResource =
            "BelneVel.SafetyConfig.Common.Descriptions.Schemas.LandaliaPubKey.snk";

        /// <summary>
        /// The rsa key in xml-format.
        /// Will be used to create the rsa key.
        /// </summary>
        private const string xmlRsaKey =
            "<RSAKeyValue><Modulus>9lYnXWcPVMkAkMraAzSPW8FCscotrZvwvMnvRyofMvNLsqZjKsD/58gIdiH1kvbRR9trcXeDRNkNuDmEU62eDS71NDjTAeoOsCSWiuACUiiEwzelkGRzetlZG0IT9y0EJ4TPtwI11FB7S/aGz/2STQxepi1/tuqpUuHt3Bqju4E=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";

        /// <summary>
        /// The rsa key for the signature check.
        /// </summary>
        private static RSACryptoServiceProvider privateKey;

        /// <summary>
        /// Checks crc of a given xml Document. 
        /// </summary>
        /// <param name="xmlDoc">The xml document to check the crc for.</param>
        /// <param name="crcArray">The array containing the crc of the description and resource document.</param>
        /// <returns>True if the document is valid, false if not.</returns>
        /// <exception cref="ArgumentNullException">Given <paramref name="xmlDoc"/> is null or given <paramref name="crcArray"/> is null</exception>
        public static bool CheckXmlCrc(XmlDocument xmlDoc, uint[] crcArray)
        {
            if (xmlDoc == null)
            {
                throw new ArgumentNullException("xmlDoc");
            }

            if (crcArray == null)
            {
                throw new ArgumentNullException("crcArray");
            }

            // The CRC is taken over the document's InnerXml text, not over the file bytes, so the
            // stored values must have been computed from the same serialization.
            Crc32Array crc32Array = new Crc32Array();
            crc32Array.CalcCrc32(xmlDoc.InnerXml);
            uint[] crcFromDoc = crc32Array.GetCrc32();

            // Arrays of different length never match. Two empty arrays count as a match.
            if (crcFromDoc.Length != crcArray.Length)
            {
                return false;
            }

            for (int i = 0; i < crcArray.Length; i++)
            {
                if (crcFromDoc[i] != crcArray[i])
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Checks signature of a given xml Document. The <paramref name="xmlDoc"/> must contain a signature.
        /// </summary>
        /// <param name="xmlDoc">The xml document to check the signature for.</param>
        /// <returns>True if the document is valid, false if not.</returns>
        /// <exception cref="ArgumentNullException">Given <paramref name="xmlDoc"/> is null</exception>
        public static bool CheckXmlSignature(XmlDocument xmlDoc)
        {
            if (xmlDoc == null)
            {
                throw new ArgumentNullException("xmlDoc");
            }

            // Without a key the check reports failure instead of throwing.
            RSACryptoServiceProvider rsaKey = GetRsaKey();
            if (rsaKey == null)
            {
                return false;
            }

            SignedXml signedXml = new SignedXml(xmlDoc);
            // Only the first element named Signature anywhere in the document is used.
            XmlNodeList signatureNodes = xmlDoc.GetElementsByTagName("Signature");
            // A missing signature is treated as a load failure and throws, while a signature that
            // does not verify only returns false.
            if (signatureNodes.Count == 0)
            {
                SCHelpers.Trace.WriteLine("No signature found in device description container file.");
                throw new SafetyConfigException(SafetyConfigExceptionType.LoadingDevDescriptionFailed);
            }

            signedXml.LoadXml((XmlElement)signatureNodes[0]);

            return signedXml.CheckSignature(rsaKey);
        }

        /// <summary>
        /// The key is built on the first call only. After that the cached provider in the static
        /// field is returned.
        /// </summary>
        private static RSACryptoServiceProvider GetRsaKey()
        {
            if (privateKey == null)
            {
                privateKey = new RSACryptoServiceProvider();
                privateKey.FromXmlString(xmlRsaKey);

                // ImportParameters replaces the modulus and exponent loaded from the XML string
                // with those read from the embedded key resource.
                Stream manifestResourceStream =
                    Assembly.GetExecutingAssembly().GetManifestResourceStream(publicKeyResource);
                if (manifestResourceStream == null)
                {
                    return null;
                }

                using (BinaryReader binaryReader = new BinaryReader(manifestResourceStream))
                {
                    RSAParameters readPublicKeySnkFile = ReadPublicKeySnkFile(binaryReader);
                    privateKey.ImportParameters(readPublicKeySnkFile);
                }

                manifestResourceStream.Close();
            }

            return privateKey;
        }

        /// <summary>
        /// Reads an RSA public key from a strong-name key file. It skips the leading header fields
        /// and then reads the bit length, the public exponent and the modulus, in that order.
        /// </summary>
        private static RSAParameters ReadPublicKeySnkFile(BinaryReader br)
        {
            // Always starts at the beginning of the stream, whatever has been read before.
            br.BaseStream.Position = 0;
            br.ReadUInt32(); // SigAlgID
            br.ReadUInt32(); // HashAlgID
            br.ReadUInt32(); // CAPISIZE

            br.ReadByte(); // bType
            br.ReadByte(); // bVersion
            br.ReadUInt16(); // Reserved
            br.ReadUInt32(); // RSA1

            br.ReadChars(4);
            uint bitlen = br.ReadUInt32();
            uint exponent = br.ReadUInt32();

            // The modulus is bitlen / 8 bytes, so 1024 bits gives 128 bytes. It is stored
            // little-endian and is reversed because RSAParameters expects big-endian.
            byte[] bytes = br.ReadBytes((int)bitlen / 8);
            Array.Reverse(bytes);

            var rsaParameters = new RSAParameters();
            // Only the low three bytes of the exponent are kept.
            rsaParameters.Exponent = new byte[3];
            rsaParameters.Exponent[0] = BitConverter.GetBytes(exponent)[0];
            rsaParameters.Exponent[1] = BitConverter.GetBytes(exponent)[1];
            rsaParameters.Exponent[2] = BitConverter.GetBytes(exponent)[2];
            rsaParameters.Modulus = bytes;

            return rsaParameters;
        }
    }
}
