using System;
using System.IO;
using System.Security.Cryptography;

namespace BelneVel.Vrp.Base
{
    /// <summary>
    /// Provides an encryption service for simple string values.
    /// </summary>
    /// <remarks>
    /// Implementation based on <see href="http://msdn.microsoft.com/en-us/library/system.security.cryptography.cryptostream.aspx"/>.
    /// </remarks>
    public class SimpleStringEncryption : IDisposable
    {
        private SymmetricAlgorithm algorithm;
        private bool disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="SimpleStringEncryption" /> class.
        /// </summary>
        /// <param name="key">The key to use for both encryption and decryption.</param>
        /// <param name="iv">The initialization vector to use for both encryption and decryption.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="key"/> is <see langword="null"/>.
        /// </exception>
        public SimpleStringEncryption(byte[] key, byte[] iv = null)
        {
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }

            if (iv == null)
            {
                iv = new byte[16];
            }

            algorithm = new AesManaged
            {
                Key = key, 
                IV = iv
            };
        }

        /// <summary>
        /// Releases unmanaged resources and performs other cleanup operations before the
        /// current instance is reclaimed by garbage collection.
        /// </summary>
        ~SimpleStringEncryption()
        {
            Dispose(false);
        }
        
        /// <summary>
        /// Encrypts a UTF8 encoded string.
        /// </summary>
        /// <param name="clearText">The string to encrypt.</param>
        /// <returns>The encrypted representation of the input.</returns>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="clearText"/> is <see langword="null"/>.
        /// </exception>
        public byte[] EncryptString(string clearText)
        {
            if (clearText == null)
            {
                throw new ArgumentNullException("clearText");
            }

            byte[] cipher;
            
            // stream for encrypting the string
            using (MemoryStream ms = new MemoryStream())
            using (CryptoStream cs = new CryptoStream(ms, algorithm.CreateEncryptor(), CryptoStreamMode.Write))
            using (StreamWriter sw = new StreamWriter(cs))
            {
                // write the string
                sw.Write(clearText);

                // flush to make sure everything is written and get the written bytes as an array
                sw.Flush();
                cs.FlushFinalBlock();
                cipher = ms.ToArray();
            }
            
            return cipher;
        }

        /// <summary>
        /// Encrypts a UTF8 encoded string and converts the binary result to a base64
        /// string.
        /// </summary>
        /// <param name="clearText">The string to encrypt.</param>
        /// <returns>The encrypted and base64 encoded representation of the input.</returns>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="clearText"/> is <see langword="null"/>.
        /// </exception>
        public string EncryptStringBase64(string clearText)
        {
            return Convert.ToBase64String(EncryptString(clearText));
        }

        /// <summary>
        /// Decrypts a UTF8 encoded string encrypted by <see cref="EncryptString"/>.
        /// </summary>
        /// <param name="cipher">The encrypted string.</param>
        /// <returns>The decrypted representation of the input.</returns>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="cipher"/> is <see langword="null"/>.
        /// </exception>
        public string DecryptString(byte[] cipher)
        {
            if (cipher == null)
            {
                throw new ArgumentNullException("cipher");
            }

            string clearText;
            
            // stream for decryption
            using (MemoryStream ms = new MemoryStream(cipher))
            using (CryptoStream cs = new CryptoStream(ms, algorithm.CreateDecryptor(), CryptoStreamMode.Read))
            using (StreamReader sr = new StreamReader(cs))
            {
                // read the string
                clearText = sr.ReadToEnd();
            }

            return clearText;
        }

        /// <summary>
        /// Decrypts a UTF8 encoded string as base64 string encrypted by <see
        /// cref="EncryptStringBase64"/>.
        /// </summary>
        /// <param name="cipherBase64">The encrypted string as base64 string.</param>
        /// <returns>The decrypted representation of the input.</returns>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="cipherBase64"/> is <see langword="null"/>.
        /// </exception>
        public string DecryptStringBase64(string cipherBase64)
        {
            if (cipherBase64 == null)
            {
                throw new ArgumentNullException("cipherBase64");
            }
            
            byte[] cipher = Convert.FromBase64String(cipherBase64);
            return DecryptString(cipher);
        }

        /// <summary>
        /// Releases all resources used by this instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">
        /// <see langword="true"/> to release both managed and unmanaged resources; <see
        /// langword="false"/> to release only unmanaged resources.
        /// </param>
        private void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }

            if (disposing)
            {
                if (algorithm != null)
                {
                    algorithm.Clear();
                    algorithm = null;
                }
            }

            disposed = true;
        }
    }
}
