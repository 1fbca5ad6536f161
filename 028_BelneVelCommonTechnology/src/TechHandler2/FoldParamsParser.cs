/*
 * Reads the key/value pairs written on ";Params" comment lines inside a fold, a run of comment
 * lines opened by ";FOLD" and closed by ";ENDFOLD", into the case-insensitive dictionary it
 * inherits. Constructors that take a source call the matching Parse overload, so the new instance
 * is already filled. Each Parse clears the entries and walks down, counting nested fold starts and
 * ends, until the count returns to zero or a line is no longer a comment. Only the ICodeRead
 * overload can start on an ";ENDFOLD" or ";Params" line and records StartLine and EndLine.
 */
namespace BelneVel.Common.Technology.TechHandler2
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using CoreUtil.DependencyInjection;
    using BelneVel.Common.ApplicationServices.CodeEdit;
    using BelneVel.Common.Tracing;
    using ParameterParser;

    /// <summary>
    /// Parses the parameters of the current fold.
    /// </summary>
    public class FoldParamsParser : InlineFormParameters, IParamsParser
    {
        /// <summary>
        /// Parse errors on file sources are logged here instead of reaching the caller.
        /// </summary>
        private readonly PrettyTraceSource trace = TraceSourceFactory.GetSource("TechnologyHandler");

        /// <summary>
        /// Initializes a new instance of the <see cref="FoldParamsParser"/> class.
        /// </summary>
        [InjectionConstructor]
        public FoldParamsParser()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FoldParamsParser"/> class.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        public FoldParamsParser(InlineFormParameters parameters)
        {
            // Copies only the entries; StartLine and ParameterFoldIsParent keep the base
            // constructor's -1 and false, and EndLine stays 0.
            foreach (var parameter in parameters)
            {
                this.Add(parameter.Key, parameter.Value);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FoldParamsParser"/> class.
        /// </summary>
        /// <param name="file">The file.</param>
        /// <param name="currentLineNumber">The current line number.</param>
        public FoldParamsParser(ICodeRead file, int currentLineNumber)
        {
            this.Parse(file, currentLineNumber);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FoldParamsParser"/> class.
        /// </summary>
        /// <param name="file">The file.</param>
        /// <param name="currentLineNumber">The current line number.</param>
        public FoldParamsParser(FileWork.Module file, int currentLineNumber)
        {
            this.Parse(file, currentLineNumber);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FoldParamsParser"/> class.
        /// </summary>
        /// <param name="fold">The fold.</param>
        public FoldParamsParser(string fold)
        {
            this.Parse(fold);
        }

        /// <summary>
        /// Parses the file parameters for the module.
        /// </summary>
        /// <param name="file">The file.</param>
        /// <param name="currentLineNumber">The line number.</param>
        public void Parse(ICodeRead file, int currentLineNumber)
        {
            try
            {
                // Resetting both markers to -1 keeps values from an earlier parse from being read
                // as results of this one.
                this.Clear();
                this.StartLine = -1;
                this.EndLine = -1;

                // Upper-casing and trimming lets the keyword checks below ignore case and
                // indentation; a line not starting with ";" leaves the instance empty.
                var currentLine = file.GetLine(currentLineNumber).ToUpper(CultureInfo.InvariantCulture).Trim();
                if (!currentLine.StartsWith(";"))
                {
                    // No fold
                    return;
                }

                // When called on a closing line, the scan restarts from the matching opening line
                // so the same pairs are found as from the top.
                if (IsFoldEnd(currentLine))
                {
                    currentLineNumber = this.GetLineNumberOfStartFold(currentLineNumber, file);
                    if (currentLineNumber < 0)
                    {
                        return;
                    }

                    currentLine = file.GetLine(currentLineNumber).Trim();
                }

                // From a ";Params" line the position moves up past all consecutive Params lines to
                // the line above them, so the downward scan starts at the header and still reads
                // them; passing the top of the file parses nothing.
                while (currentLine.StartsWith(";Params ", true, CultureInfo.CurrentCulture))
                {
                    currentLineNumber--;
                    if (currentLineNumber < 0)
                    {
                        return;
                    }

                    currentLine = file.GetLine(currentLineNumber).Trim();
                }

                // foldCounter starts at 1 for the fold the scan begins in; the max - 1 bound stops
                // the loop before the pre-increment read below would go past the last line.
                var foldCounter = 1;
                int max = file.LineCount;

                while ((currentLine.StartsWith(";") || string.IsNullOrEmpty(currentLine)) && foldCounter > 0 && currentLineNumber < max - 1)
                {
                    // StartLine is the first scanned line containing ";%{H}" in any case; later
                    // matches do not move it.
                    if (this.StartLine < 0 && currentLine.ToUpper().Contains(";%{H}"))
                    {
                        this.StartLine = currentLineNumber;
                    }

                    if (currentLine.StartsWith(";Params ", true, CultureInfo.CurrentCulture))
                    {
                        // ";Params" has seven characters, so ";Params A=1; B=2" leaves " A=1;
                        // B=2", which splits at ";" and trims to keys A and B with values 1 and 2.
                        currentLine = currentLine.Substring(7);
                        foreach (var param in currentLine.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                        {
                            // A piece without "=" is ignored; for "A=1=2" only the text between
                            // the first and second "=" is kept, giving value 1.
                            var pair = param.Split('=');
                            if (pair.Length > 1)
                            {
                                var key = pair[0].Trim().DecodeParameter();
                                var value = pair[1].Trim().DecodeParameter();
                                // Add throws on a key already present, compared without case, so a
                                // repeated key ends the parse through the catch below with the
                                // earlier pairs kept.
                                this.Add(key, value);
                            }
                        }
                    }

                    currentLine = file.GetLine(++currentLineNumber).Trim();

                    // A nested ";FOLD" not ending in ";%{H}" ends the region: EndLine becomes the
                    // line before it and parsing stops with foldCounter still above zero.
                    if (currentLine.StartsWith(";FOLD", StringComparison.InvariantCultureIgnoreCase) &&
                        !currentLine.TrimEnd().EndsWith(";%{H}", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // Not own fold
                        this.EndLine = currentLineNumber - 1;
                        return;
                    }

                    // Only ";FOLD" lines ending in ";%{H}" get here to raise the depth.
                    if (IsFoldStart(currentLine))
                    {
                        foldCounter++;
                    }
                    else if (IsFoldEnd(currentLine))
                    {
                        foldCounter--;
                    }
                }
            }
            catch (Exception ex)
            {
                // currentLineNumber is the last line reached, not always the one passed in.
                this.trace.WriteError($"Error while parsing fold parameters on line {currentLineNumber} in module <{file.FileName}>");
                this.trace.WriteException(ex, true);
            }
        }

        /// <summary>
        /// Parses the file parameters for the module.
        /// </summary>
        /// <param name="file">The file.</param>
        /// <param name="currentLineNumber">The line number.</param>
        public void Parse(FileWork.Module file, int currentLineNumber)
        {
            try
            {
                // Unlike the ICodeRead overload, this one leaves StartLine and EndLine unchanged,
                // has no line-count bound and does not walk up from a closing or Params line.
                this.Clear();

                string currentLine = file.GetLine(currentLineNumber).Trim();
                if (!currentLine.StartsWith(";"))
                {
                    // No fold
                    return;
                }

                var foldCounter = 1;

                // Empty lines keep the scan going, and every ";FOLD" counts as a nested start
                // whatever it ends with.
                while ((currentLine.StartsWith(";") || string.IsNullOrEmpty(currentLine)) && foldCounter > 0)
                {
                    if (currentLine.StartsWith(";Params ", true, CultureInfo.CurrentCulture))
                    {
                        currentLine = currentLine.Substring(7);
                        foreach (var param in currentLine.Split(';'))
                        {
                            var pair = param.Split('=');
                            if (pair.Length > 1)
                            {
                                var key = pair[0].Trim().DecodeParameter();
                                var value = pair[1].Trim().DecodeParameter();
                                this.Add(key, value);
                            }
                        }
                    }

                    currentLine = file.GetLine(++currentLineNumber).Trim();

                    if (currentLine.StartsWith(";FOLD", StringComparison.InvariantCultureIgnoreCase))
                    {
                        foldCounter++;
                    }
                    else if (currentLine.StartsWith(";ENDFOLD", StringComparison.InvariantCultureIgnoreCase))
                    {
                        foldCounter--;
                    }
                }
            }
            catch (Exception ex)
            {
                this.trace.WriteError($"Error while parsing fold parameters on line {currentLineNumber} in module <{file.FileName}>");
                this.trace.WriteException(ex, true);
            }
        }

        /// <summary>
        /// Parses the fold.
        /// </summary>
        /// <param name="foldText">The fold text.</param>
        public void Parse(string foldText)
        {
            // Has no catch, so a repeated key reaches the caller; empty text or a first line not
            // starting with ";" leaves the instance empty.
            this.Clear();

            var textReader = new StringReader(foldText);

            var currentLine = textReader.ReadLine();
            if (currentLine == null)
            {
                // No fold
                return;
            }

            currentLine = currentLine.Trim();

            if (!currentLine.StartsWith(";"))
            {
                // No fold
                return;
            }

            var foldCounter = 1;

            // Unlike the file overloads, an empty line ends the scan; at the end of the text
            // ReadLine gives null, and continue sends it back to this check, which stops the loop.
            while (!string.IsNullOrEmpty(currentLine) && currentLine.StartsWith(";") && foldCounter > 0)
            {
                if (currentLine.StartsWith(";Params ", true, CultureInfo.CurrentCulture))
                {
                    currentLine = currentLine.Substring(7);
                    foreach (var param in currentLine.Split(';'))
                    {
                        var pair = param.Split('=');
                        if (pair.Length > 1)
                        {
                            var key = pair[0].Trim().DecodeParameter();
                            var value = pair[1].Trim().DecodeParameter();
                            this.Add(key, value);
                        }
                    }
                }

                currentLine = textReader.ReadLine();
                if (currentLine is null)
                {
                    continue;
                }

                currentLine = currentLine.Trim();

                if (currentLine.StartsWith(";FOLD", StringComparison.InvariantCultureIgnoreCase))
                {
                    foldCounter++;
                }
                else if (currentLine.StartsWith(";ENDFOLD", StringComparison.InvariantCultureIgnoreCase))
                {
                    foldCounter--;
                }
            }
        }

        private static bool IsFoldEnd(string currentLine)
        {
            return currentLine.StartsWith(";ENDFOLD", StringComparison.InvariantCultureIgnoreCase);
        }

        private static bool IsFoldStart(string currentLine)
        {
            return currentLine.StartsWith(";FOLD", StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Walks up from the line above an ";ENDFOLD", adding one for each ";ENDFOLD" and
        /// subtracting one for each ";FOLD", and returns the line where the count reaches 0.
        /// Example: 0 ";FOLD A", 1 ";FOLD B", 2 ";ENDFOLD", 3 ";ENDFOLD"; from 3 the count goes 2,
        /// 1, 0 and the result is 0. Reaching the top without a match also gives 0.
        /// </summary>
        private int GetLineNumberOfStartFold(int currentLineNumber, ICodeRead file)
        {
            var foldCounter = 1;
            currentLineNumber--;
            while (currentLineNumber >= 0 && foldCounter > 0)
            {
                var currentLine = file.GetLine(currentLineNumber).TrimStart(' ', '\t');
                if (IsFoldEnd(currentLine))
                {
                    foldCounter++;
                }
                else if (IsFoldStart(currentLine))
                {
                    foldCounter--;
                }

                currentLineNumber--;
            }

            return ++currentLineNumber;
        }

        #region Hidden interface members of IParmamParser, because this type provides doubles method signatures with other types but same names

        /// <summary>
        /// These explicit members forward to the inherited Dictionary members, so calls through
        /// IParamsParser behave as on the dictionary.
        /// </summary>
        IEqualityComparer<string> IParamsParser.Comparer => this.Comparer;

        Dictionary<string, string>.KeyCollection IParamsParser.Keys => this.Keys;

        Dictionary<string, string>.ValueCollection IParamsParser.Values => this.Values;

        bool IParamsParser.ContainsValue(string value) => this.ContainsValue(value);

        Dictionary<string, string>.Enumerator IParamsParser.GetEnumerator() => this.GetEnumerator();
        #endregion
    }
}
