/*
 * Encrypts and decrypts stored passwords with AES under a key and IV held in static fields,
 * passing ciphertext around as Base64 text. Encrypt and Decrypt return the empty string unchanged
 * and otherwise hand off to private helpers that push the data through a CryptoStream over a
 * MemoryStream. TryDecrypt and IsEncrypted probe a string by attempting decryption and treat a
 * Base64 format error or a cryptographic failure as a sign that the text is not ciphertext.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace BelneVel.BackupManagerService.Configuration {
    public class PasswordSecurity {
        private static readonly byte[] IV = Convert.FromBase64String("AAAAAAAAAAAAAAAAAAAAAA==");
        private static readonly byte[] Key = Convert.FromBase64String("AAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAA=");

        /// <summary>
        /// The empty-string shortcut matters because an empty Base64 string decodes to zero bytes,
        /// which the helper would reject with ArgumentNullException.
        /// </summary>
        public static string Decrypt(string TextToDecrypt) {
            if (TextToDecrypt == string.Empty) {
                return string.Empty;
            }

            byte[] result = Convert.FromBase64String(TextToDecrypt);
            return DecryptStringFromBytes_Aes(result, Key, IV);
        }

        public static bool TryDecrypt(string text, out string decryptedText) {
            // Presetting the output to the input means a failed attempt hands the caller back the
            // original text; exceptions other than the two caught kinds still propagate.
            decryptedText = text;
            try {
                decryptedText = Decrypt(text);
                return true;
            } catch (FormatException) { //cipher string was not Base64 format
                return false;
            } catch (CryptographicException) { //invalid padding
                return false;
            }
        }

        /// <summary>
        /// The empty string counts as encrypted here, since Decrypt returns it without throwing.
        /// </summary>
        public static bool IsEncrypted(string text) {
            try {
                Decrypt(text);
                return true;
            } catch (FormatException) { //cipher string was not Base64 format
                return false;
            } catch (CryptographicException) { //invalid padding
                return false;
            }
        }

        public static string Encrypt(string TextToEncrypt) {
            if (TextToEncrypt == string.Empty) {
                return string.Empty;
            }

            byte[] result = EncryptStringToBytes_Aes(TextToEncrypt, Key, IV);
            return Convert.ToBase64String(result);
        }

        private static string DecryptStringFromBytes_Aes(byte[] cipherText, byte[] Key, byte[] IV) {
            if (cipherText == null || cipherText.Length <= 0) {
                throw new ArgumentNullException("cipherText");
            }
            if (Key == null || Key.Length <= 0) {
                throw new ArgumentNullException("Key");
            }
            if (IV == null || IV.Length <= 0) {
                throw new ArgumentNullException("Key");
            }

            string plaintext;

            // Aes.Create uses CBC with PKCS7 padding by default, so a wrong or damaged ciphertext
            // usually shows up as a CryptographicException from the padding check, which
            // TryDecrypt and IsEncrypted catch.
            using (Aes aesAlgorithm = Aes.Create()) {
                aesAlgorithm.Key = Key;
                aesAlgorithm.IV = IV;

                var decryptor = aesAlgorithm.CreateDecryptor(aesAlgorithm.Key, aesAlgorithm.IV);
                using (var memoryStream = new MemoryStream(cipherText)) {
                    using (var cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read)) {
                        using (var streamReader = new StreamReader(cryptoStream)) {
                            plaintext = streamReader.ReadToEnd();
                        }
                    }
                }
            }

            return plaintext;
        }

        private static byte[] EncryptStringToBytes_Aes(string plainText, byte[] Key, byte[] IV) {
            if (plainText == null || plainText.Length <= 0) {
                throw new ArgumentNullException("plainText");
            }
            if (Key == null || Key.Length <= 0) {
                throw new ArgumentNullException("Key");
            }
            if (IV == null || IV.Length <= 0) {
                throw new ArgumentNullException("Key");
            }

            byte[] encrypted;

            using (Aes aesAlgorithm = Aes.Create()) {
                aesAlgorithm.Key = Key;
                aesAlgorithm.IV = IV;

                var encryptor = aesAlgorithm.CreateEncryptor(aesAlgorithm.Key, aesAlgorithm.IV);
                using (var memoryStream = new MemoryStream()) {
                    using (var cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write)) {
                        using (var streamWriter = new StreamWriter(cryptoStream)) {
                            streamWriter.Write(plainText);
                        }
                        // The array is taken only after the StreamWriter is disposed, because that
                        // disposal closes the CryptoStream and writes the final padded block;
                        // MemoryStream.ToArray still works on the closed stream.
                        encrypted = memoryStream.ToArray();
                    }
                }
            }
            return encrypted;
        }
    }
}
