namespace BelneVel.Krl2.UnitTesting
{
    using Contracts;
    using System;

    /// <summary>
    /// Builds <see cref="IDatFile"/> instances.
    /// </summary>
    public class DatFileBuilder : IModelBasedDatFileBuilder, IDatFileBuilder
    {
        /// <summary>
        /// Used when WithPath is never called, so Done parses the code as if it came from a file
        /// with this name.
        /// </summary>
        private string filePath = "File.dat";
        private string code;

        /// <summary>
        /// Parses the code provided to the builder.
        /// </summary>
        /// <returns>
        /// The <see cref="IDatFile"/> parsed from the code.
        /// </returns>
        public IDatFile Done()
        {
            var model = new KrlModel();
            // A fresh KrlModel is parsed on every call, so repeated Done calls never share state;
            // with no FromCode call the code passed here is null.
            var dat = model.Parse(this.filePath, this.code).DatFile;
            return dat;
        }

        /// <inheritdoc />
        public IDatFileBuilder FromCode(string datCode)
        {
            // Stored unchecked, so null or invalid code only surfaces when Done parses it.
            this.code = datCode;
            return this;
        }

        /// <summary>
        /// Sets the path of the dat file.
        /// </summary>
        /// <param name="sourcePath">
        /// The source path.
        /// </param>
        /// <returns>
        /// The <see cref="DatFileBuilder" />.
        /// </returns>
        /// <exception cref="ArgumentNullException">The provided path was null.</exception>
        /// <exception cref="ArgumentOutOfRangeException">The provided path is not a dat file.</exception>
        public DatFileBuilder WithPath(string sourcePath)
        {
            if (sourcePath == null)
            {
                throw new ArgumentNullException(nameof(sourcePath));
            }

            // The path is checked for the dat extension before it is stored, so a rejected path
            // leaves the previous filePath in place.
            if (!KrlExtensions.IsDatFile(sourcePath))
            {
                // The path itself is passed as the paramName argument, so the exception names the
                // path rather than the parameter.
                throw new ArgumentOutOfRangeException(sourcePath);
            }

            this.filePath = sourcePath;
            return this;
        }
    }
}
