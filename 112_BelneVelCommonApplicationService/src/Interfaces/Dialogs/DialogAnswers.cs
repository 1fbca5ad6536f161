namespace BelneVel.Common.ApplicationServices.Interfaces.Dialogs
{
	/// <summary>
	/// Common dialog answers.
	/// </summary>
	public static class DialogAnswers
	{
		/// <summary>
		/// Answer <see langword="Cancel"/>.
		/// </summary>
		public const string CancelKey = "Cancel";

		/// <summary>
		/// Answer <see langword="No"/>.
		/// </summary>
		public const string NoKey = "No";

		/// <summary>
		/// Answer <see langword="Ok"/>.
		/// </summary>
		public const string OkKey = "Ok";

		/// <summary>
		/// Answer <see langword="Yes"/>.
		/// </summary>
		public const string YesKey = "Yes";

		private static DialogAnswer cancel;
		private static DialogAnswer no;
		private static DialogAnswer ok;
		private static DialogAnswer yes;

		/// <summary>
		/// Gets the answer Cancel.
		/// </summary>
		public static DialogAnswer Cancel
		{
			get
			{
				if (cancel == null)
				{
					// Created on first access and reused afterwards, so later reads return the
					// same instance. Passing null sets only the answer text; Args becomes an empty
					// array.
					cancel = new DialogAnswer(CancelKey, null);
				}

				return cancel;
			}
		}

		/// <summary>
		/// Gets the answer No.
		/// </summary>
		public static DialogAnswer No
		{
			get
			{
				if (no == null)
				{
					no = new DialogAnswer(NoKey, null);
				}

				return no;
			}
		}

		/// <summary>
		/// Gets the answer Ok.
		/// </summary>
		public static DialogAnswer Ok
		{
			get
			{
				if (ok == null)
				{
					ok = new DialogAnswer(OkKey, null);
				}

				return ok;
			}
		}

		/// <summary>
		/// Gets the answer Yes.
		/// </summary>
		public static DialogAnswer Yes
		{
			get
			{
				if (yes == null)
				{
					yes = new DialogAnswer(YesKey, null);
				}

				return yes;
			}
		}

		/// <summary>
		/// Gets the combination of answers Yes and No.
		/// </summary>
		public static DialogAnswer[] YesNo
		{
			get
			{
				// A new array is built on every call, so a caller may change it without affecting
				// others. The answer objects inside are the shared instances.
				return new[] { Yes, No };
			}
		}

		/// <summary>
		/// Gets the combination of answers Yes, No and Cancel.
		/// </summary>
		public static DialogAnswer[] YesNoCancel
		{
			get
			{
				return new[] { Yes, No, Cancel };
			}
		}

		/// <summary>
		/// Gets the combination of answers Ok and Cancel.
		/// </summary>
		public static DialogAnswer[] OkCancel
		{
			get
			{
				return new[] { Ok, Cancel };
			}
		}
	}
}
