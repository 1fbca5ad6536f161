/*
 * Exception that carries the file, line, column and length of a source problem; ErrorStrategy
 * reads these to place the error. The file-only constructor sets line and column to -1 to mean no
 * position, and Length stays 0 unless the five-argument constructor is used.
 */
using System;

namespace BelneVel.Krl2.ErrorHandling
{
    public class KrlException : Exception
    {
        public KrlException(string file, string message)
            : base(message)
        {
            this.File = file;
            this.Line = -1;
            this.Column = -1;
        }

        public KrlException(string file, string message, int line, int column)
            : base(message)
        {
            this.File = file;
            this.Line = line;
            this.Column = column;
        }

        public KrlException(string file, string message, int line, int column, int length)
            : base(message)
        {
            this.File = file;
            this.Line = line;
            this.Column = column;
            this.Length = length;
        }

        public int Column { get; protected set;  }

        public string File { get; protected set; }

        public int Length { get; protected set; }

        public int Line { get; protected set; }
    }
}
