using BelneVel.CoreUtil.Attributes;
using System;
using System.Runtime.Serialization;

namespace BelneVel.Contracts.DeviceInfoService
{
	/// <summary>
	///     Provides information about the progress of a current operation.
	/// </summary>
	[DataContract(Namespace = "BelneVel.Contracts")]
	public class ProgressInfo
	{
		/// <summary>Default CTOR</summary>
		public ProgressInfo()
		{
			ProgressMessage = string.Empty;
		}

		/// <summary>Specialized CTOR for mockups</summary>
		/// <param name="percentage">Holds the percentage of operation progress.</param>
		public ProgressInfo(
		  [Range(MIN_PERCENTAGE, MAX_PERCENTAGE)]
			int percentage)
			: this(percentage, string.Empty, ProgressKey.None, new string[] { })
		{
		}

		/// <summary>Specialized CTOR for mockups</summary>
		/// <param name="percentage">Holds the percentage of operation progress.</param>
		/// <param name="message">Holds the informational message about the operation.</param>
		/// <param name="messageKey">Holds the infomational message key.</param>
		/// <param name="messageAttributes">Holds the string attributes for the informational message.</param>
		[UseAsMockUp]
		public ProgressInfo(
		  [Range(MIN_PERCENTAGE, MAX_PERCENTAGE)]
			int percentage, [CanBeEmpty] string message, [CanBeNone] ProgressKey messageKey, [CanBeNull] params string[] messageAttributes)
		{
			if (message == null)
			{
				throw new ArgumentNullException(nameof(message));
			}

			// Values outside 0 to 100 throw ArgumentOutOfRangeException before any field is set.
			ProgressValue = CheckContsraint(percentage);
			ProgressMessage = message;
			ProgressMessageKey = messageKey;
			// The array is stored as passed, so it may be null when null is given for the params
			// argument.
			ProgressAttributes = messageAttributes;
		}

		/// <summary>Access class for the progress message attributes. </summary>
		[DataMember]
		public string[] ProgressAttributes
		{
			[ExcludeFromAutomaticTest]
			get
			{
				return _progressAttributes;
			}
			[ExcludeFromAutomaticTest]
			set
			{
				_progressAttributes = value;
			}
		}

		/// <summary>Access class for the progress message. </summary>
		[DataMember]
		public string ProgressMessage
		{
			[ExcludeFromAutomaticTest]
			get
			{
				return _progressMessage;
			}
			[ExcludeFromAutomaticTest]
			set
			{
				_progressMessage = value;
			}
		}

		/// <summary>Access class for the progress message key. </summary>
		[DataMember]
		public ProgressKey ProgressMessageKey
		{
			[ExcludeFromAutomaticTest]
			get
			{
				return _progressMessageKey;
			}
			[ExcludeFromAutomaticTest]
			set
			{
				_progressMessageKey = value;
			}
		}

		/// <summary>Access class for the progress value.</summary>
		[DataMember]
		public int ProgressValue
		{
			[return: Range(MIN_PERCENTAGE, MAX_PERCENTAGE)]
			get
			{
				return _progressValue;
			}

			[param: Range(MIN_PERCENTAGE, MAX_PERCENTAGE)]
			set
			{
				// Every assignment, including one made during deserialization, is checked against
				// the 0 to 100 range.
				_progressValue = CheckContsraint(value);
			}
		}

		private const int MAX_PERCENTAGE = 100;
		private const int MIN_PERCENTAGE = 0;
		private string[] _progressAttributes;
		private string _progressMessage;
		private ProgressKey _progressMessageKey;
		private int _progressValue;

		/// <summary>
		/// Both bounds are inclusive: 0 and 100 pass, while -1 and 101 throw.
		/// </summary>
		private static int CheckContsraint(int newValue)
		{
			// A non-short-circuit Or is used; both comparisons are evaluated, and the result
			// matches a short-circuit test.
			if ((newValue < MIN_PERCENTAGE) | (newValue > MAX_PERCENTAGE))
			{
				throw new ArgumentOutOfRangeException(nameof(newValue), newValue, "The value has to >=" + MIN_PERCENTAGE + " and <=" + MAX_PERCENTAGE + "!");
			}

			return newValue;
		}
	}
}
