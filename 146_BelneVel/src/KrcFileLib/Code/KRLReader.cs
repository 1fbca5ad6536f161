/*
 * Reader types for KRL source and data: KRLReader is the abstract base whose subclasses supply
 * Read, and KRLSourceReader and KRLDataReader implement it. Every shown member returns a fixed
 * value, so a caller looping on Read sees no items and the properties always report the same
 * state.
 */
using System.Xml;
using System.IO;
using BelneVel.KrcFileLib;
using BelneVel.KrcFileLib.Code.KRLDOM;


namespace BelneVel.KrcFileLib.Code
{
    /// <summary>
    /// Read always returns false, so a while (reader.Read()) loop runs zero times.
    /// </summary>
    public class KRLSourceReader : KRLReader
    {
        public KRLSourceReader()
        {
        }
        public override bool Read()
        {
            return false;
        }
    }

    /// <summary>
    /// Read returns false, ArrayRank and ArrayIndex return 0, ArrayLength returns an empty array
    /// and each text property returns an empty string.
    /// </summary>
    public class KRLDataReader : KRLReader
    {
        public KRLDataReader(Stream stream)
        {
        }

        public KRLDataReader(string fileName)
        {
        }

        public KRLDataReader(KRCFileContent fileName)
        {
        }

        public override bool Read()
        {
            return false;
        }

        public int ArrayRank
        {
            get
            {
                return 0;
            }
        }

        public int[] ArrayLength
        {
            get
            {
                return new int[0];
            }
        }

        public int ArrayIndex
        {
            get { return 0; }
        }
        public string TypeDeclarationName
        {
            get
            {
                return "";
            }
        }
        public string TypeDeclaration
        {
            get
            {
                return "";
            }
        }
        public string VariableType
        {
            get
            {
                return "";
            }
        }
        public string VariableName
        {
            get
            {
                return "";
            }

        }
        public string VariableInitialisation
        {
            get
            {
                return "";
            }
        }
    }

	/// <summary>
	/// <para>
	///  Abstract Base Class for Reading 
	/// </para>
	/// </summary>
	public abstract class KRLReader
	{
		/// <summary>
		/// The only abstract member; each subclass decides when reading stops by returning false.
		/// </summary>
		public abstract bool Read(); 

		/// <summary>
		/// Always Closed, and EOF is always true, whatever Read returned.
		/// </summary>
		public ReadState ReadState
		{
			get
			{
				return ReadState.Closed; 
			}
		}

		public int LineNumber
		{
			get { return -1; }
		}

		public int LinePosition
		{
			get { return -1; }
		}

		public bool EOF
		{
			get { return true; }
		}

		public bool IsArrayAssignment
		{ 
			get { return false; } 
		}     
		
		public bool IsArrayDeclaration
		{ 
			get { return false; } 
		}    


		/// <summary>
		/// Always reports Comment, while MoveToContent reports Expression and MoveToFold reports
		/// Fold.
		/// </summary>
		public KRLCodeTypes CodeType
		{
			get { return KRLCodeTypes.Comment;  }
		}

		public void Close()
		{
		}

 		/// <summary>
 		/// The virtual fold and code readers return empty strings unless a subclass overrides them.
 		/// </summary>
 		public virtual string ReadInnerFold()
		{
			return ""; 
		}

		public virtual string ReadOuterFold()
		{
			return ""; 
		}

		public virtual string ReadKrlCode()
		{
			return "";
		}

		public virtual void Skip()
		{
		}

		public virtual KRLCodeTypes MoveToContent()
		{
			return KRLCodeTypes.Expression;
		}

		public virtual KRLCodeTypes MoveToFold()
		{
			return KRLCodeTypes.Fold; 
		}
	}
	
}
