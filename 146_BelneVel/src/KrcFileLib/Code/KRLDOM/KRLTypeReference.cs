/*
 * Describes a type either by name or as an array of an element type with a rank. The string
 * constructor parses a trailing bracket suffix and nests one element reference per bracket pair.
 * TypeName follows array references down to the element name and returns it in upper case.
 */
using System;
namespace BelneVel.KrcFileLib.Code.KRLDOM
{
	using BelneVel.KrcFileLib;
	
	public class KRLTypeReference : KRLObject
	{
		private KRLTypeReference arrayElementType;
		
		private int arrayRank;
		
		private KRLExpressionCollection dimensions;
		
		private string typeName;

#region Constructors for KRLTypeReference

		public KRLTypeReference(string typeName)
		{
			// Null or empty names throw ArgumentException.
			if (typeName == null || typeName.Length == 0)
			{
				throw new ArgumentException("Invalid type!", "typeName");
			}
			int openBracketIndex = typeName.LastIndexOf('[');
			int closeBracketIndex = typeName.LastIndexOf(']');
			// Only a name ending in "]" counts as an array; the rank is one plus the number of
			// commas inside the last brackets. Example: "REAL[,]" gives rank 2 with element type
			// "REAL", and "INT[][]" gives rank 1 whose element is rank 1 of "INT".
			if (openBracketIndex >= 0 && closeBracketIndex == typeName.Length - 1)
			{
				arrayRank = 1;
				for (int i = openBracketIndex + 1; i < closeBracketIndex; i++)
				{
					if (typeName[i] == ',')
					{
						arrayRank++;
					}
				}
				this.typeName = null;
				arrayElementType = new KRLTypeReference(typeName.Substring(0, openBracketIndex));
			}
			else
			{
				this.typeName = typeName;
				arrayRank = 0;
				arrayElementType = null;
			}
		}
		
		public KRLTypeReference(string typeName, int rank)
		{
			// The element name is parsed again, so a bracketed name here adds a further array
			// level.
			this.typeName = null;
			arrayRank = rank;
			arrayElementType = new KRLTypeReference(typeName);
		}
		
		public KRLTypeReference(Type type)
		{
			if (type.IsArray)
			{
				arrayRank = type.GetArrayRank();
				arrayElementType = new KRLTypeReference(type.GetElementType());
				typeName = null;
			}
			else
			{
				arrayRank = 0;
				arrayElementType = null;
				typeName = type.FullName;
			}
		}
		
		public KRLTypeReference(KRLTypeReference arrayType, int rank)
		{
			typeName = null;
			arrayRank = rank;
			arrayElementType = arrayType;
		}
#endregion
#region Public Properties for KRLTypeReference

		public KRLTypeReference ArrayElementType
		{
			get
			{
				return arrayElementType;
			}
			set
			{
				arrayElementType = value;
			}
		}
		
		public int ArrayRank
		{
			get
			{
				return arrayRank;
			}
			set
			{
				arrayRank = value;
			}
		}
		
		public KRLExpressionCollection Dimensions
		{
			get
			{
				if(dimensions == null)
				{
					dimensions = new KRLExpressionCollection();
				}
				return dimensions;
			}
		}
		
		public string TypeName
		{
			get
			{
				// An array reference without an element type falls through to its own name, which
				// the array constructors leave null, so it reads as empty.
				if(arrayRank > 0 && arrayElementType != null)
				{
					return arrayElementType.TypeName;
				}
				if(typeName != null)
				{
					// Upper-casing makes "int" and "INT" read back the same.
					return typeName.ToUpper();
				}
				return string.Empty;
			}
			set
			{
				typeName = value;
			}
		}
#endregion
	}
}
