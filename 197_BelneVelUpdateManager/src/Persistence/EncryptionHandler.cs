/*
 * Encrypts and decrypts strings with a Rijndael key and IV derived from a password, and passes
 * ciphertext around as Base64. The constructor builds one encryptor and one decryptor that every
 * Encrypt and Decrypt call reuses, and Dispose releases both. Text is handled as UTF-16 on both
 * sides, so Decrypt expects Encrypt output made with the same password.
 */
namespace BelneVel.UpdateManager.Persistence
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Security.Cryptography;
    using System.Text;
    using JetBrains.Annotations;

    [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", Justification = "Unsure if proper instances are used. jdoe 21.12.2017")]
    [SuppressMessage("Sonar.Bugs","S3885: Call \"Assembly.Load\" instead.", Justification = "this default value is for internal use only")]

    internal sealed class EncryptionHandler : IDisposable
    {
        /// <summary>
        /// One fixed salt serves all instances, so the same password always yields the same key and
        /// IV.
        /// </summary>
        private static readonly byte[] DefaultSalt = Encoding.ASCII.GetBytes("<SALT_PLACEHOLDER>");

        private readonly ICryptoTransform decryptor;
        private readonly ICryptoTransform encryptor;
        private bool disposed;

        public EncryptionHandler(string password)
        {
            var pdb = new Rfc2898DeriveBytes(password, DefaultSalt);
            var symmetricAlgorithm = Rijndael.Create();
            // Successive GetBytes calls continue one derived stream: the first 32 bytes become a
            // 256-bit key, and the next 16 become the 128-bit IV.
            symmetricAlgorithm.Key = pdb.GetBytes(32);
            symmetricAlgorithm.IV = pdb.GetBytes(16);

            this.decryptor = symmetricAlgorithm.CreateDecryptor();
            this.encryptor = symmetricAlgorithm.CreateEncryptor();
        }

        public void Dispose()
        {
            this.Dispose(true);
        }

        public string Decrypt([NotNull] string text)
        {
            if (text == null)
            {
                throw new ArgumentNullException(nameof(text));
            }

            using (var stream = new MemoryStream())
            {
                using (var cryptoStream = new CryptoStream(stream, this.decryptor, CryptoStreamMode.Write))
                {
                    var data = Convert.FromBase64String(text);
                    cryptoStream.Write(data, 0, data.Length);
                    // Close flushes the final block and removes the padding before the buffer is
                    // read.
                    cryptoStream.Close();
                }

                return Encoding.Unicode.GetString(stream.ToArray());
            }
        }

        public string Encrypt([NotNull] string text)
        {
            if (text == null)
            {
                throw new ArgumentNullException(nameof(text));
            }

            using (var stream = new MemoryStream())
            {
                using (var cryptoStream = new CryptoStream(stream, this.encryptor, CryptoStreamMode.Write))
                {
                    // For example, "ab" is 4 UTF-16 bytes, padded to one 16-byte block, which
                    // gives 24 Base64 characters; an empty string still yields one full padding
                    // block.
                    var data = Encoding.Unicode.GetBytes(text);
                    cryptoStream.Write(data, 0, data.Length);
                    cryptoStream.Close();
                }

                return Convert.ToBase64String(stream.ToArray());
            }
        }

        private void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    this.decryptor.Dispose();
                    this.encryptor.Dispose();
                }
            }

            this.disposed = true;
        }
    }
}
