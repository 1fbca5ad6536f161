/*
 * Holds one string, LastChanges, which starts empty and is stored and returned as given.
 */
namespace BelneVel.VWUser
{
	public class Config
	{
		private string lastChanges=string.Empty;
		public Config()
		{
		}

		public string LastChanges
		{
			get
			{
				return lastChanges;
			}
			set
			{
				lastChanges=value;
			}
		}
	}
}
