namespace BelneVel.Common.ApplicationServices.Interfaces.Dialogs
{
	/// <summary>
	/// Stores data for an answer to be shown on a dialog.
	/// </summary>
	public class DialogAnswer
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DialogAnswer"/> class.
		/// </summary>
		/// <param name="key">Programmatic key for this answer. This needs to be unique and well-known throughout the whole application.</param>
		/// <param name="answer">Resource key containing or referencing the text to be displayed for this answer button.</param>
		/// <param name="args">Arguments for formatting the key/answer</param>
		public DialogAnswer(string key, string answer, params object[] args)
		{
			this.Key = key;
			// With no extra arguments, params yields an empty array rather than null. Args is null
			// only if null is passed explicitly.
			this.Args = args;

			// May be null, as for the standard answers created in DialogAnswers.
			this.AnswerResourceKey = answer;
		}

		/// <summary>
		/// Gets arguments used when the AnswerText is a format string.
		/// </summary>
		public object[] Args { get; private set; }

		/// <summary>
		/// Gets the key label for this answer.
		/// </summary>
		public string Key { get; private set; }

		/// <summary>
		/// Gets the text to be displayed for the key in question.
		/// </summary>
		public string AnswerResourceKey { get; private set; }
	}
}
