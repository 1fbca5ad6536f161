/*
 * Turns a password into a Rijndael key and IV once, then uses them to encrypt strings into Base64
 * text and decrypt that text back. The constructor builds both transforms, Encrypt and Decrypt
 * reuse them on every call, and Dispose releases them.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using JetBrains.Annotations;

namespace BelneVel.Update.ClientUtils.RolloutManagement
{
    internal sealed class EncryptionHandler : IDisposable
    {
        /// <summary>
        /// The same salt is used for every instance, so equal passwords always derive the same key
        /// and IV.
        /// </summary>
        private static readonly byte[] DefaultSalt = {0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00};

        private readonly ICryptoTransform decryptor;
        private readonly ICryptoTransform encryptor;
        private bool disposed;

        public EncryptionHandler(string password)
        {
            // Successive GetBytes calls continue one derived stream, so the key and IV come out in
            // a fixed order and swapping the two calls would change both.
            var p = new Rfc2898DeriveBytes(password, DefaultSalt);
            var rijndael = Rijndael.Create();
            rijndael.Key = p.GetBytes(32);
            rijndael.IV = p.GetBytes(16);
            decryptor = rijndael.CreateDecryptor();
            encryptor = rijndael.CreateEncryptor();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public string Decrypt([NotNull] string text)
        {
            if (text == null) throw new ArgumentNullException("text");
            using (var ms = new MemoryStream())
            {
                using (var stream = new CryptoStream(ms, decryptor, CryptoStreamMode.Write))
                {
                    var enc = Convert.FromBase64String(text);
                    stream.Write(enc, 0, enc.Length);
                    // Closing flushes the final padded block before ms.ToArray runs; a wrong
                    // password or corrupted input usually fails here.
                    stream.Close();
                }
                // Reads the bytes back as UTF-16 to match Encrypt.
                return Encoding.Unicode.GetString(ms.ToArray());
            }
        }

        public string Encrypt([NotNull] string text)
        {
            if (text == null) throw new ArgumentNullException("text");
            using (var ms = new MemoryStream())
            {
                using (var stream = new CryptoStream(ms, encryptor, CryptoStreamMode.Write))
                {
                    var enc = Encoding.Unicode.GetBytes(text);
                    stream.Write(enc, 0, enc.Length);
                    stream.Close();
                }
                // For example, "ab" is 4 UTF-16 bytes, which pad to one 16-byte block and give 24
                // Base64 characters.
                return Convert.ToBase64String(ms.ToArray());
            }
        }

        private void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    decryptor.Dispose();
                    encryptor.Dispose();
                }
            }
            // Setting the flag makes later calls do nothing.
            disposed = true;
        }
    }
}
