using System;

namespace BelneVel.AtomsServices.Interfaces.Deployment
{
	/// <summary>
	/// extended exception class that is used when exceptions are thrown during deployment
	/// </summary>
	public class LocalizedException : Exception
	{
		/// <summary>
		/// creates a new instance of <see cref="LocalizedException"/>
		/// </summary>
		/// <param name="localizedMessage">exception message</param>
		public LocalizedException(string localizedMessage)
			: base(localizedMessage)
		{
		}
	}
}
