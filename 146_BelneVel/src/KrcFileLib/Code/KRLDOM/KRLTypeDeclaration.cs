/*
 * Abstract base for type declarations, holding a member collection and enum and struct flags.
 * IsEnum and IsStruct read false for modules whatever was set. Members raises PopulateMembers
 * once, on the first read, so a handler can fill the collection lazily before it is returned.
 */
using System;
namespace BelneVel.KrcFileLib.Code.KRLDOM
{
	using BelneVel.KrcFileLib;

	public abstract class KRLTypeDeclaration : KRLTypeMember
	{
		private bool isEnum;
		private bool isStruct;
		private KRLTypeMemberCollection members;
		
		private bool populatedMembers;
		public event EventHandler PopulateMembers;
		public KRLTypeDeclaration()
		{
			members = new KRLTypeMemberCollection();
		}

#region Public Properties for KRLTypeDeclaration

		public bool IsEnum
		{
			get
			{
				if(IsModule)
				{
					return false;
				}
				return isEnum;
			}
			set
			{
				isEnum = value;
			}
		}
		
		public bool IsModule
		{
			get
			{
				return(this is KRLModule);
			}
		}
		
		public bool IsStruct
		{
			get
			{
				if(IsModule)
				{
					return false;
				}
				return isStruct;
			}
			set
			{
				isStruct = value;
			}
		}
		
		public KRLTypeMemberCollection Members
		{
			get
			{
				if (!populatedMembers)
				{
					// Setting the flag first stops a handler that reads Members from raising the
					// event again.
					populatedMembers = true;
					if (PopulateMembers != null)
					{
						PopulateMembers(this, EventArgs.Empty);
					}
				}
				return members;
			}
		}
#endregion

	}
}
