/*
 * Base class that gives derived nodes a lazily created dictionary for arbitrary user data, exposed
 * only as a collection.
 */
using System.Collections;
using System.Collections.Specialized;
namespace BelneVel.KrcFileLib.Code.KRLDOM
{
	using BelneVel.KrcFileLib;
	
	public class KRLObject
	{
		private IDictionary userData;

#region Public Properties for KRLObject

		public ICollection UserData
		{
			get
			{
				if(userData == null)
				{
					userData = new ListDictionary();
				}
				return userData;
			}
		}
#endregion

	}
}
