using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.Analysers
{
    /// <summary>
    /// Represents an <code>Analyser</code> result.
    /// </summary>
    [DebuggerDisplay("(L:{Line}, C:{Column}) {Message}")]
    public sealed class AnalyserResult
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AnalyserResult"/> class.
        /// </summary>
        /// <param name="analyser">The analyzer that issues this result.</param>
        /// <param name="id">The identifier.</param>
        public AnalyserResult(BackgroundAnalyser analyser, string id)
        {
            // Id is assigned before the result type is looked up, since the analyser maps this id
            // to its configured severity.
            this.Id = id;
            this.Analyser = analyser;
            // Userdata starts empty and is never replaced, so the extension methods can write into
            // it without a null check.
            this.Userdata = new Dictionary<string, object>();
            this.ResultType = analyser.GetResultType(id);
        }

        /// <summary>
        /// Gets or sets all results.
        /// </summary>
        /// <value>All results.</value>
        internal IReadOnlyCollection<AnalyserResult> AllResults { get; set; }

        /// <summary>
        /// Gets the analyzer that issues this result.
        /// </summary>
        /// <value>The analyzer.</value>
        public BackgroundAnalyser Analyser { get; }

        /// <summary>
        /// Gets or sets the column.
        /// </summary>
        /// <value>The column.</value>
        public int Column { get; set; }

        /// <summary>
        /// Gets or sets the end line.
        /// </summary>
        /// <value>The end line.</value>
        public int? EndLine { get; set; }

        /// <summary>
        /// Gets the end line under the name the editors' quick fixes read.
        /// </summary>
        public int? EndlineLine => this.EndLine;

        /// <summary>
        /// Gets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        public string Id { get; }

        /// <summary>
        /// Gets or sets the length.
        /// </summary>
        /// <value>The length.</value>
        public int Length { get; set; }

        /// <summary>
        /// Gets or sets the line.
        /// </summary>
        /// <value>The line.</value>
        public int Line { get; set; }

        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        /// <value>The message.</value>
        public string Message { get; set; }

        /// <summary>
        /// Gets or sets the node.
        /// </summary>
        /// <value>The node.</value>
        public IKrlNode Node { get; set; }

        /// <summary>
        /// Gets or sets the path.
        /// </summary>
        /// <value>The full path.</value>
        public string Path { get; set; }

        /// <summary>
        /// Gets the type of the result.
        /// </summary>
        /// <value>The type of the result.</value>
        public AnalyserResultType ResultType { get; }

        /// <summary>
        /// Gets or sets the userdata.
        /// </summary>
        /// <value>The userdata.</value>
        public Dictionary<string, object> Userdata { get; }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <returns>
        /// true if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.
        /// </returns>
        /// <param name="other">An object to compare with this object.</param>
        public bool Equals(AnalyserResult other)
        {
            // Equality ignores Id, Analyser, Node, EndLine and Userdata, so two results from
            // different analysers with the same position, text, path and severity count as equal.
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Message and Path go through static object.Equals, so two null values compare equal
            // instead of throwing.
            return other.Line == this.Line
                   && other.Column == this.Column
                   && other.Length == this.Length
                   && Equals(other.Message, this.Message)
                   && Equals(other.Path, this.Path)
                   && Equals(other.ResultType, this.ResultType);
        }

        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <returns>
        /// true if the specified object  is equal to the current object; otherwise, false.
        /// </returns>
        /// <param name="obj">The object to compare with the current object. </param>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // The exact type is compared rather than using "is"; the class is sealed, so no
            // subtype could reach here anyway.
            if (obj.GetType() != typeof(AnalyserResult))
            {
                return false;
            }

            return this.Equals((AnalyserResult)obj);
        }

        /// <summary>
        /// Serves as a hash function for a particular type. 
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        public override int GetHashCode()
        {
            // Hashes the same six fields Equals compares, so equal results always share a hash
            // code; unchecked overflow just wraps and is harmless for hashing.
            return (((((((this.Column * 397) ^ this.Length) * 397) ^ this.Line) * 397) ^ (this.Message != null ? this.Message.GetHashCode() : 0)) * 397
                    ^ (this.Path != null ? this.Path.GetHashCode() : 0)) * 397 ^ this.ResultType.GetHashCode();
        }

        /// <summary>
        /// Gets the results of the specified kind other than this one.
        /// </summary>
        /// <param name="resultId">The result identifier.</param>
        /// <returns>An <see cref="IEnumerable{T}"/> of <see cref="AnalyserResult"/>.</returns>
        /// <exception cref="ArgumentNullException"><code>resultId</code> is <code>null</code>.</exception>
        public IEnumerable<AnalyserResult> GetOtherResults(string resultId)
        {
            if (resultId == null)
            {
                throw new ArgumentNullException(nameof(resultId));
            }

            // Equality is by value, so any other result equal to this one is dropped too, not only
            // this exact instance.
            return this.GetResults(resultId).Where(x => !object.Equals(this, x));
        }

        /// <summary>
        /// Gets the results of the specified kind.
        /// </summary>
        /// <param name="resultId">The result identifier.</param>
        /// <returns>An <see cref="IEnumerable{T}"/> of <see cref="AnalyserResult"/>.</returns>
        /// <exception cref="ArgumentNullException"><code>resultId</code> is <code>null</code>.</exception>
        public IEnumerable<AnalyserResult> GetResults(string resultId)
        {
            if (resultId == null)
            {
                throw new ArgumentNullException(nameof(resultId));
            }

            // AllResults is set from outside; while it is null this call throws a
            // NullReferenceException when enumerated. The id match is case-sensitive.
            return this.AllResults.Where(x => string.Equals(x.Id, resultId, StringComparison.InvariantCulture));
        }

        /// <summary>
        /// Returns a <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </returns>
        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.String.Format(System.String,System.Object,System.Object,System.Object)", Justification = "Not needed")]
        [SuppressMessage("Microsoft.Usage", "CA2241:ProvideCorrectArgumentsToFormattingMethods", Justification = "Is correct")]
        public override string ToString()
        {
            return $"(L:{this.Line}, C:{this.Column}) {this.Message}";
        }

        /// <summary>
        /// Tries to retrieve a value from the <see cref="Userdata" /> dictionary.
        /// </summary>
        /// <typeparam name="T">The type of the expected value.</typeparam>
        /// <param name="userDataKey">The user data key.</param>
        /// <param name="value">Returns the retrieved value.</param>
        /// <returns><code>true</code> if the value could be retrieved; otherwise, <code>false</code>.</returns>
        public bool TryGet<T>(string userDataKey, out T value)
        {
            // A stored null fails the "is T" test, so a null value reads as absent and returns
            // false.
            if (this.Userdata != null && this.Userdata.TryGetValue(userDataKey, out var uservalue) && uservalue is T)
            {
                value = (T)uservalue;
                return true;
            }

            value = default(T);
            return false;
        }
    }

    /// <summary>
    /// Encapsulates some useful extension methods for class <see cref="AnalyserResult"/>.
    /// </summary>
    public static class AnalyserResultExtensions
    {
        /// <summary>
        /// Set the special suppression comment line.
        /// </summary>
        /// <param name="result">The issued result.</param>
        /// <param name="lineForSuppression">The line for special suppression comment.</param>
        /// <returns>The <see cref="AnalyserResult"/>.</returns>
        /// <exception cref="ArgumentNullException"><code>result</code> is <code>null</code>.</exception>
        public static AnalyserResult SuppressableAtLine(this AnalyserResult result, int lineForSuppression)
        {
            if (result == null)
            {
                throw new ArgumentNullException(nameof(result));
            }

            // Overwrites any earlier suppression line already stored for this result.
            result.Userdata["SuppressCommentLine"] = lineForSuppression;
            return result;
        }

        /// <summary>
        /// Adds user data to the <see cref="AnalyserResult.Userdata"/> dictionary.
        /// </summary>
        /// <typeparam name="T">The type of the value.</typeparam>
        /// <param name="result">The <see cref="AnalyserResult"/>.</param>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        /// <returns>The result.</returns>
        /// <exception cref="ArgumentNullException"><code>result</code> is <code>null</code>.</exception>
        public static AnalyserResult AddUserData<T>(this AnalyserResult result, string key, T value)
        {
            if (result == null)
            {
                throw new ArgumentNullException(nameof(result));
            }

            result.Userdata[key] = value;
            return result;
        }

        /// <summary>
        /// Adds user data to the <see cref="AnalyserResult.Userdata"/> dictionary.
        /// </summary>
        /// <typeparam name="T">The type of the value.</typeparam>
        /// <param name="result">The <see cref="AnalyserResult"/>.</param>
        /// <param name="value">The value.</param>
        /// <returns>The result.</returns>
        /// <exception cref="ArgumentNullException"><code>result</code> is <code>null</code>.</exception>
        public static AnalyserResult AddUserData<T>(this AnalyserResult result, T value)
        {
            if (result == null)
            {
                throw new ArgumentNullException(nameof(result));
            }

            // The key is the runtime type name, so a second value of the same type replaces the
            // first; a null value throws here because GetType is called on it.
            result.Userdata[value.GetType().Name] = value;
            return result;
        }
    }
}
