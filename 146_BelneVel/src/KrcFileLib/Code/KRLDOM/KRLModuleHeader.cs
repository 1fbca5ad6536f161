/*
 * Models a module header as access flags, a release number, a comment, a user name and key/value
 * parameters, and renders them as lines that each start with an ampersand keyword. Text writes the
 * lines in a fixed order: ACCESS always, then REL, COMMENT and USER only when set, then one PARAM
 * line per added parameter in insertion order. Most flags have no setter here and keep their field
 * defaults; readable and visible start true.
 */
using System.Collections;
using System.Text;
namespace BelneVel.KrcFileLib.Code.KRLDOM
{
	using BelneVel.KrcFileLib.Code;

	public class KRLModuleHeader : KRLObject
	{
		/// <summary>
		/// One key/value pair, written out as a PARAM line.
		/// </summary>
		public struct Param
		{
			public string Key;
			
			public string Value;
			
			public Param(string key, string val)
			{
				Key = key;
				Value = val;
			}
		}
		
		/// <summary>
		/// Member names become keyword text through ToString, so renaming a member changes the
		/// output.
		/// </summary>
		private enum Keywords
		{
			ACCESS,
			REL,
			COMMENT,
			USER,
			PARAM
		}
		
		private bool changed;
		
		private string comment;
		
		private bool error;
		
		private bool oldParent;
		
		/// <summary>
		/// An untyped list. Text casts each entry to Param in its foreach, so adding anything else
		/// through Parameters throws when Text is read.
		/// </summary>
		private ArrayList parameters = new ArrayList();
		
		private bool parent;
		
		private bool predefined;
		
		private bool readable = true;
		
		private int rel;
		
		private int sonCounter;
		
		private string userName;
		
		private bool visible = true;
		
		#region Constructors for KRLModuleHeader

		public KRLModuleHeader()
		{
		}
		
		public KRLModuleHeader(bool visible)
		{
			this.visible = visible;
		}
		
		public KRLModuleHeader(string user, string comment, bool visible)
		{
			userName = user;
			this.comment = comment;
			this.visible = visible;
		}
#endregion

		#region Private Properties for KRLModuleHeader

		/// <summary>
		/// Appends one letter per set flag in a fixed order, then the son counter if it is
		/// positive. Example: the defaults with predefined set give "RV$".
		/// </summary>
		private string AccessLine
		{
			get
			{
				StringBuilder stringBuilder = new StringBuilder(10);
				if(changed)
				{
					stringBuilder.Append('A');
				}
				if(readable)
				{
					stringBuilder.Append('R');
				}
				if(visible)
				{
					stringBuilder.Append('V');
				}
				if(error)
				{
					stringBuilder.Append('E');
				}
				if(predefined)
				{
					stringBuilder.Append('$');
				}
				if(parent)
				{
					stringBuilder.Append('P');
				}
				if(oldParent)
				{
					stringBuilder.Append('O');
				}
				if(sonCounter > 0)
				{
					stringBuilder.Append(sonCounter.ToString());
				}
				return stringBuilder.ToString();
			}
		}
#endregion

		#region Public Properties for KRLModuleHeader

		public bool Changed
		{
			get
			{
				return changed;
			}
		}
		
		public string Comment
		{
			get
			{
				return comment;
			}
			set
			{
				comment = value;
			}
		}
		
		public bool Error
		{
			get
			{
				return error;
			}
		}
		
		public bool OldParent
		{
			get
			{
				return oldParent;
			}
		}
		
		public ArrayList Parameters
		{
			get
			{
				return parameters;
			}
		}
		
		public bool Parent
		{
			get
			{
				return parent;
			}
		}
		
		public bool Predefined
		{
			get
			{
				return predefined;
			}
			set
			{
				predefined = value;
			}
		}
		
		public bool Readable
		{
			get
			{
				return readable;
			}
		}
		
		public int Release
		{
			get
			{
				return rel;
			}
			set
			{
				rel = value;
			}
		}
		
		public int SonCounter
		{
			get
			{
				return sonCounter;
			}
		}
		
		public virtual string Text
		{
			get
			{
				StringBuilder stringBuilder = new StringBuilder(100);
				// Example with the defaults, release 2 and comment "x": "&ACCESS RV", "&REL 2" and
				// "&COMMENT x", each ending in CR LF.
				stringBuilder.AppendFormat("&{0} {1}\r\n", Keywords.ACCESS.ToString(), AccessLine);
				// A zero or negative release is left out.
				if(Release > 0)
				{
					stringBuilder.AppendFormat("&{0} {1}\r\n", Keywords.REL.ToString(), Release);
				}
				if(Comment != null && Comment.Length > 0)
				{
					stringBuilder.AppendFormat("&{0} {1}\r\n", Keywords.COMMENT.ToString(), Comment);
				}
				if(UserName != null && UserName.Length > 0)
				{
					stringBuilder.AppendFormat("&{0} {1}\r\n", Keywords.USER.ToString(), UserName);
				}
				foreach (Param param in parameters)
				{
					stringBuilder.AppendFormat("&{0} {1} = {2}\r\n", Keywords.PARAM.ToString(), param.Key, param.Value);
				}
				return stringBuilder.ToString();
			}
		}
		
		public string UserName
		{
			get
			{
				return userName;
			}
			set
			{
				userName = value;
			}
		}
		
		public bool Visible
		{
			get
			{
				return visible;
			}
			set
			{
				visible = value;
			}
		}
#endregion

		#region Public Methods and Operators for KRLModuleHeader

		/// <summary>
		/// Duplicate keys are kept, and each produces its own PARAM line.
		/// </summary>
		public void AddParam(string key, string val)
		{
			parameters.Add(new Param(key, val));
		}
#endregion

	}
}
