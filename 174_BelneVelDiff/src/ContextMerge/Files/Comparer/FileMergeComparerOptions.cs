/*
 * Holds the four ignore flags used when comparing files: blanks, comments, empty lines and letter
 * case. PropertyChanged is raised for a flag only when its value actually changes, so bound views
 * update only on real edits. The class also supplies the comment delimiters for each file type and
 * a shared list of the characters treated as blanks.
 */
using System.Collections.Generic;
using System.ComponentModel;
using JetBrains.Annotations;

namespace BelneVel.Diff.ContextMerge.Files.Comparer
    {
    public class FileMergeComparerOptions : INotifyPropertyChanged
        {
        #region public properties

        public event PropertyChangedEventHandler PropertyChanged;
        public FileMergeComparerOptions()
            {
            }
        /// <summary>
        /// The parameterless constructor leaves every flag false. This one sets the fields
        /// directly, so no PropertyChanged is raised during construction.
        /// </summary>
        public FileMergeComparerOptions(bool ignoreBlanks, bool ignoreComments, bool ignoreEmptyLines, bool ignoreUpperLowerCase)
            {
            this.ignoreBlanks = ignoreBlanks;
            this.ignoreComments = ignoreComments;
            this.ignoreEmptyLines = ignoreEmptyLines;
            this.ignoreUpperLowerCase = ignoreUpperLowerCase;
            }
        #endregion

        #region comment definitions
        public enum ComparerFileType

            {
            Text,
            Xml,
            Html,
            Krl,
            Binary
            }
        public enum CommentDelimiterType
            {
            Line,
            StartBlock,
            EndBlock
            }
        #endregion

        #region public properties

        public bool IgnoreBlanks
            {
            get { return ignoreBlanks; }
            set
                {
                // Assigning the current value returns early, so listeners are notified only on a
                // real change. The other three setters follow the same pattern.
                if (value == ignoreBlanks)
                    //no update necessary
                    return;

                ignoreBlanks = value;
                OnPropertyChanged(nameof(IgnoreBlanks));
                }
            }

        public bool IgnoreComments
            {
            get { return ignoreComments; }
            set { if (value == ignoreComments)
                    //no update necessary
                    return;
                ignoreComments = value;
                OnPropertyChanged(nameof(IgnoreComments));
                }
            }
        public bool IgnoreEmptyLines
            {
            get { return ignoreEmptyLines; }
            set { if (value == ignoreEmptyLines)
                    //no update necessary
                    return;
                ignoreEmptyLines = value;
                OnPropertyChanged(nameof(IgnoreEmptyLines));
                    }
            }

        public bool IgnoreUpperLowerCase
            {
            get { return ignoreUpperLowerCase; }
            set { if (value == ignoreUpperLowerCase)
                    //no update necessary
                    return;
                ignoreUpperLowerCase = value;
                OnPropertyChanged(nameof(IgnoreUpperLowerCase));
                    }
            }

        /// <summary>
        /// Space and tab are the characters counted as blanks. The list is static and mutable, so
        /// every instance shares it.
        /// </summary>
        internal static IList<string> IgnoreChars = new List<string> { " ", "\t" };
        #endregion
        #region public methods
        /// <summary>
        /// Returns the delimiter for a file type and delimiter kind, or null when that type has no
        /// such delimiter. Xml and Html have only block delimiters, Text and Krl only a line
        /// delimiter, and Binary none. For example, (Krl, Line) gives ";" while (Krl, StartBlock)
        /// gives null. The result does not depend on the instance's flags.
        /// </summary>
        public string StandardCommentModifier(ComparerFileType fileType, CommentDelimiterType delimiterType)
            {
            switch  (fileType)
                {
                case ComparerFileType.Xml:
                case ComparerFileType.Html:
                    switch (delimiterType)
                        {
                        case CommentDelimiterType.StartBlock:
                            return "<!--";
                        case CommentDelimiterType.EndBlock:
                            return "-->";
                        default:
                            return null;
                        }
                case ComparerFileType.Text:                    
                    switch (delimiterType)
                        {
                        case CommentDelimiterType.Line:
                            return ";";
                        default:
                            return null;
                        }
                case ComparerFileType.Krl:
                    switch (delimiterType)
                        {
                        case CommentDelimiterType.Line:
                            return ";";
                        default:
                            return null;
                        }

                default:
                    return null;
                } 
            }
        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged(string propertyName)
            {
                // The null-conditional call does nothing when no handler is attached.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        #endregion
        #region object override
        public override string ToString()
            {
            // The flags are listed as blanks, empty lines, comments and case, which differs from
            // the constructor's parameter order.
            return string.Format("IgnoreBlanks: {0}, IgnoreEmptyLines: {1}, IgnoreComments: {2}, IgnoreUpperLowerCase: {3}",
                IgnoreBlanks, IgnoreEmptyLines, IgnoreComments, IgnoreUpperLowerCase);
            }
        #endregion

        #region private attributes

        private bool ignoreBlanks;
        private bool ignoreComments;
        private bool ignoreEmptyLines;
        private bool ignoreUpperLowerCase;
        #endregion
        }
    }
