/*
 * Holds one finding from an analyser: its place in a source file (line, column, length, path), its
 * message and severity, plus free-form Userdata and Tag for whoever consumes it. Equality and
 * hashing compare only location, message, path and result type. Two findings at the same spot with
 * the same text therefore count as equal even when their Id, analyser, CallPath, Tag or Userdata
 * differ.
 */
using System.Collections.Generic;

namespace BelneVel.Krl.Analysers
{
    public class AnalyserResult
    {
        public AnalyserResult(BackgroundAnalyser analyser, string id)
        {
            Id = id;
            Analyser = analyser;
            Userdata = new Dictionary<string, object>();
        }

        public string Id { get; private set; }
        public BackgroundAnalyser Analyser { get;  private set; }
        /// <summary>
        /// Set by BackgroundAnalyser.AddResult from the analyser's CallPath at the moment the
        /// result is recorded.
        /// </summary>
        public string CallPath { get; internal set; }
        public int Column { get; set; }
        public int Length { get; set; }
        public int Line { get; set; }
        public string Message { get; set; }
        public string Path { get; set; }
        public AnalyserResultType ResultType { get; set; }
        public object Tag { get; set; }
        public Dictionary<string, object> Userdata { get; private set; }

        public bool Equals(AnalyserResult other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other)) return true;
            return other.Column == Column && other.Length == Length && other.Line == Line && Equals(other.Message, Message) && Equals(other.Path, Path) && Equals(other.ResultType, ResultType);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            // The type check is exact, so an instance of a derived type is never equal to an
            // AnalyserResult.
            if (obj.GetType() != typeof(AnalyserResult))
                return false;

            return Equals((AnalyserResult) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Folds in the same fields Equals compares, multiplying by 397 and XORing each
                // step; e.g. Column 2 and Length 3 give 2*397=794, then 794^3=793, before Line is
                // folded in.
                int hashCode = Column;
                hashCode = (hashCode*397) ^ Length;
                hashCode = (hashCode*397) ^ Line;
                hashCode = (hashCode*397) ^ (Message != null ? Message.GetHashCode() : 0);
                hashCode = (hashCode*397) ^ (Path != null ? Path.GetHashCode() : 0);
                hashCode = (hashCode*397) ^ ResultType.GetHashCode();
                return hashCode;
            }
        }

        public override string ToString()
        {
            return $"(L:{Line}, C:{Column}) {Message}";
        }

    }
}
