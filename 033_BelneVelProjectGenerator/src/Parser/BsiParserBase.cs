using JetBrains.Annotations;
using BelneVel.CoreUtil.ExceptionHandling;
using System;
using System.IO;

namespace BelneVel.ProjectGenerator.Parser
{
    /// <summary>
    /// Parser of csv BSI file and storing its content to <see cref="BsiParameter" />.
    /// </summary>
    public abstract class BsiParserBase : IBsiParser
    {
        /// <summary>
        /// Parse csv BSI file content and return parameter of given BSI file.
        /// </summary>
        /// <typeparam name="T">The result type.</typeparam>
        /// <param name="fileName">Name of a csv file.</param>
        /// <returns>Instance of BsiParameter.</returns>
        public T Parse<T>([NotNull] string fileName)
            where T : class
        {
            // The name is validated and T checked before the file is touched, so a wrong T never
            // opens the file.
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentException("Value cannot be null or empty.", nameof(fileName));
            }

            if (typeof(BsiParameter) != typeof(T))
            {
                throw new ArgumentOutOfRangeException(nameof(T));
            }

            FileInfo fileInfo = new FileInfo(fileName);
            if (!fileInfo.Exists)
            {
                throw MessageHelper.CreateException(ExceptionSource.ExternalOperation, ProjectGeneratorErrorCode.ConfigFileNotFound, fileName);
            }

            return ParseFile(fileInfo) as T;
        }

        /// <summary>
        /// Read string and looking if it matches the one line pattern of the BSI format
        /// </summary>
        /// <param name="line">One Line in the BSI File</param>
        /// <returns>Return one item of BSI file.</returns>
        public abstract PartsListItem ParseComponentLine(string line);

        /// <summary>
        /// Process the header of BSI file and writes their values into a BsiParameter instance
        /// </summary>
        /// <param name="result">The Parameter, which is filled during processing a assembly inspector file. Should be initialized.</param>
        /// <param name="line">One Line in the BSI File</param>
        /// <returns>Return if End of header reached.</returns>
        public abstract bool ParseHeaderLine(BsiParameter result, string line);

        #region Private Stuff

        /// <summary>
        /// Parses the specific BSI file
        /// </summary>
        /// <param name="fileInfo">Name of selected file</param>
        /// <returns>Return read BSI parameters.</returns>
        internal BsiParameter ParseFile(FileInfo fileInfo)
        {
            // Lines go to ParseHeaderLine until it returns true, and every later line is tried as
            // a parts item.
            var parameter = new BsiParameter();
            using (StreamReader sr = new StreamReader(fileInfo.Open(FileMode.Open, FileAccess.Read, FileShare.Read)))
            {
                var read = false;
                string line;
                while ((line = sr.ReadLine()) != null)
                {
                    if (read)
                    {
                        PartsListItem result = ParseComponentLine(line);
                        if (result != null)
                        {
                            parameter.PartsList.Add(result);
                        }
                    }
                    else
                    {
                        read = ParseHeaderLine(parameter, line);
                    }
                }
            }

            // A missing Product rejects the whole file, even when parts were read.
            if (string.IsNullOrEmpty(parameter.Header.Product))
            {
                throw MessageHelper.CreateException(ExceptionSource.Context, ProjectGeneratorErrorCode.BSIHeaderInvalidContent);
            }

            return parameter;
        }
        #endregion

    }
}
