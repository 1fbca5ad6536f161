/*
 * A module declaration: a type declaration that also carries a header, a source type and a flag
 * for whether it has data. The shorter constructors default to SourceTypes.None and a new empty
 * header. It never counts as a data member, and its inherited IsEnum and IsStruct read false
 * because IsModule is true for it.
 */
using System;
namespace BelneVel.KrcFileLib.Code.KRLDOM
{
	using BelneVel.KrcFileLib;
	
	public class KRLModule : KRLTypeDeclaration
	{
		private bool hasData;

		private KRLModuleHeader header;
		private SourceTypes sourceType;
		#region Constructors for KRLModule
		
		public KRLModule(string name) : this(name, SourceTypes.None, new KRLModuleHeader())
		{
		}
		
		public KRLModule(string name, SourceTypes type) : this(name, type, new KRLModuleHeader())
		{
		}
		
		public KRLModule(string name, SourceTypes type, KRLModuleHeader header)
		{
			this.name = name;
			this.header = header;
			sourceType = type;
		}
#endregion
		#region Public Properties for KRLModule
		
		public bool HasData
		{
			get
			{
				return hasData;
			}
			set
			{
				hasData = value;
			}
		}
		
		public KRLModuleHeader Header
		{
			get
			{
				return header;
			}
			set
			{
				header = value;
			}
		}
		
		public override bool IsDataMember
		{
			get
			{
				return false;
			}
			set
			{
				throw new NotSupportedException("IsDataMember can't be set for a KRLModule");
			}
		}
		
		public SourceTypes SourceType
		{
			get
			{
				return sourceType;
			}
			set
			{
				sourceType = value;
			}
		}
#endregion

	}
}
