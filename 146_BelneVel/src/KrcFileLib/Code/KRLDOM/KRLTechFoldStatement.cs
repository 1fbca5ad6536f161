/*
 * A fold whose parameter text is generated from a module, command and variant name plus a numbered
 * list of string parameters. This generated text replaces the fixed parameter of the base fold,
 * and the base FoldTitel appends it after the title and attribute block.
 */
using System.Text;
using System.Collections.Specialized;
namespace BelneVel.KrcFileLib.Code.KRLDOM
{
	using BelneVel.KrcFileLib;
	
	public class KRLTechFoldStatement : KRLFoldStatement
	{
		public string Command;
		
		public string Module;
		
		public string Variant;
		
		protected StringCollection parameters = new StringCollection();
		
		#region Constructors for KRLTechFoldStatement
		public KRLTechFoldStatement(FoldAttributes attributes, string module, string command, string variant) : base(string.Empty, attributes, string.Empty)
		{
			Module = module;
			Command = command;
			Variant = variant;
		}
		
		public KRLTechFoldStatement(string text, FoldAttributes attributes, string module, string command, string variant, params string[] parameters) : base(text, attributes, string.Empty)
		{
			Module = module;
			Command = command;
			Variant = variant;
			foreach (string value in parameters)
			{
				this.parameters.Add(value);
			}
		}
		#endregion

		#region Public Properties for KRLTechFoldStatement
		public override string FoldParameter
		{
			get
			{
				StringBuilder stringBuilder = new StringBuilder();
				if(Module != null)
				{
					stringBuilder.AppendFormat("%M{0}", Module);
				}
				if(Command != null)
				{
					stringBuilder.AppendFormat(",%C{0}", Command);
				}
				if(Variant != null)
				{
					stringBuilder.AppendFormat(",%V{0}", Variant);
				}
				// Parameters are numbered by position starting at 1. Null entries are skipped but
				// still use up a number, and only the first non-null entry gets the "%P" prefix.
				// Example: module "A", command "B", variant null and parameters null, "x", "y"
				// give "%MA,%CB,%P 2:x, 3:y".
				bool isFirstParameter = true;
				for (int i = 0; i < parameters.Count; i++)
				{
					if(isFirstParameter)
					{
						if(parameters[i] != null)
						{
							stringBuilder.AppendFormat(",%P {0}:{1}", i + 1, parameters[i]);
							isFirstParameter = false;
						}
					}
					else if(parameters[i] != null)
					{
						stringBuilder.AppendFormat(", {0}:{1}", i + 1, parameters[i]);
					}
				}
				return stringBuilder.ToString();
			}
		}
		
		public StringCollection Parameters
		{
			get
			{
				return parameters;
			}
		}
		#endregion
	}
}
