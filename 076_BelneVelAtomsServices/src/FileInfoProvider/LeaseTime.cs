/*
 * Pairs a lease-time value with the text shown for it in a selection list.
 */
namespace BelneVel.AtomsServices.FileInfoProvider
{
	public class LeaseTime
	{
		public LeaseTime(int value, string text)
		{
			Value = value;
			Text = text;
		}

		public string Text { get; private set; }

		public int Value { get; private set; }
	}
}
