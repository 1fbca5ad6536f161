/*
 * Encrypts and decrypts the stored network share password with AES, using a key and initialization
 * vector held in this class, and carries the cipher text as Base64. Encrypt and Decrypt map null
 * or empty input to an empty string without touching the cipher. For other input they delegate to
 * the byte-level helpers, which build an Aes instance and stream the text through a CryptoStream.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace BelneVel.ProjectExtractor.Implementation.NetworkShareManagement
{
    public static class PasswordSecurity
    {
        /// <summary>
        /// Decrypt succeeds only with the same Key and InitVector values that Encrypt used, so
        /// changing either makes passwords stored earlier unreadable.
        /// </summary>
        private static readonly byte[] InitVector = Convert.FromBase64String("AAAAAAAAAAAAAAAAAAAAAA==");

        private static readonly byte[] Key = Convert.FromBase64String("AAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAA=");

        public static string Decrypt(string textToDecrypt)
        {
            if (string.IsNullOrEmpty(textToDecrypt))
            {
                return string.Empty;
            }

            // Text that is not valid Base64 makes this call throw a FormatException before any
            // decryption happens.
            byte[] cipher = Convert.FromBase64String(textToDecrypt);
            return DecryptStringFromBytesAes(cipher, Key, InitVector);
        }

        public static string Encrypt(string textToEncrypt)
        {
            if (string.IsNullOrEmpty(textToEncrypt))
            {
                return string.Empty;
            }

            // StreamWriter and StreamReader both default to UTF-8, so the text encoding matches
            // between the two helpers.
            byte[] cipher = EncryptStringToBytesAes(textToEncrypt, Key, InitVector);
            return Convert.ToBase64String(cipher);
        }

        /// <summary>
        /// Neither helper sets Mode or Padding, so both rely on the Aes.Create defaults, CBC with
        /// PKCS7 padding, to stay compatible.
        /// </summary>
        private static string DecryptStringFromBytesAes(byte[] cipherText, byte[] key, byte[] initVector)
        {
            // Check arguments.
            if (cipherText == null || cipherText.Length <= 0)
            {
                throw new ArgumentNullException("cipherText");
            }

            if (key == null || key.Length <= 0)
            {
                throw new ArgumentNullException("key");
            }

            if (initVector == null || initVector.Length <= 0)
            {
                throw new ArgumentNullException("initVector");
            }

            // Declare the string used to hold
            // the decrypted text.
            string plaintext;

            // Create an Aes object
            // with the specified key and IV.
            using (Aes aesAlgorithm = Aes.Create())
            {
                aesAlgorithm.Key = key;
                aesAlgorithm.IV = initVector;

                // Create a decrytor to perform the stream transform.
                ICryptoTransform decryptor = aesAlgorithm.CreateDecryptor(aesAlgorithm.Key, aesAlgorithm.IV);

                // Create the streams used for decryption.
                using (var msDecrypt = new MemoryStream(cipherText))
                {
                    using (var csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                    {
                        using (var srDecrypt = new StreamReader(csDecrypt))
                        {
                            // Read the decrypted bytes from the decrypting stream
                            // and place them in a string.
                            plaintext = srDecrypt.ReadToEnd();
                        }
                    }
                }
            }
            return plaintext;
        }

        /// <summary>
        /// Example: a 10-character ASCII password gives 10 UTF-8 bytes, which are padded to one
        /// 16-byte block that Encrypt turns into 24 Base64 characters.
        /// </summary>
        private static byte[] EncryptStringToBytesAes(string plainText, byte[] key, byte[] initVector)
        {
            // Check arguments.
            if (plainText == null || plainText.Length <= 0)
            {
                throw new ArgumentNullException("plainText");
            }

            if (key == null || key.Length <= 0)
            {
                throw new ArgumentNullException("key");
            }

            if (initVector == null || initVector.Length <= 0)
            {
                throw new ArgumentNullException("initVector");
            }

            byte[] encrypted;

            // Create an Aes object
            // with the specified key and IV.
            using (Aes aesAlgorithm = Aes.Create())
            {
                aesAlgorithm.Key = key;
                aesAlgorithm.IV = initVector;

                // Create an encryptor to perform the stream transform.
                ICryptoTransform encryptor = aesAlgorithm.CreateEncryptor(aesAlgorithm.Key, aesAlgorithm.IV);

                // Create the streams used for encryption.
                using (var msEncrypt = new MemoryStream())
                {
                    using (var csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                    {
                        // Disposing the writer also closes the CryptoStream, which writes the
                        // final padded block. ToArray is called only after that, which
                        // MemoryStream allows even once closed.
                        using (var swEncrypt = new StreamWriter(csEncrypt))
                        {
                            //Write all data to the stream.
                            swEncrypt.Write(plainText);
                        }

                        encrypted = msEncrypt.ToArray();
                    }
                }
            }

            // Return the encrypted bytes from the memory stream.
            return encrypted;
        }
    }
}
