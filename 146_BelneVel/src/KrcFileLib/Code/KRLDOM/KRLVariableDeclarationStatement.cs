/*
 * A local variable declaration statement with a type reference, a name and an optional initializer
 * expression. Constructors accept the type as a name string, a runtime Type or an existing
 * reference, each with or without an initializer. String types go through KRLTypeReference
 * parsing, so an empty type name throws ArgumentException and a bracketed name becomes an array
 * type.
 */
using System;
namespace BelneVel.KrcFileLib.Code.KRLDOM
{
	using BelneVel.KrcFileLib;

	
	public class KRLVariableDeclarationStatement : KRLStatement
	{
		private KRLExpression init;
		private string name;
		private KRLTypeReference type;
#region Constructors for KRLVariableDeclarationStatement
		/// <summary>
		/// Leaves the type, name and initializer null until they are set.
		/// </summary>
		public KRLVariableDeclarationStatement()
		{
		}
		
		public KRLVariableDeclarationStatement(string type, string name, KRLExpression initExpression)
		{
			Type = new KRLTypeReference(type);
			Name = name;
			InitExpression = initExpression;
		}
		
		public KRLVariableDeclarationStatement(System.Type type, string name, KRLExpression initExpression)
		{
			Type = new KRLTypeReference(type);
			Name = name;
			InitExpression = initExpression;
		}
		
		/// <summary>
		/// Forms without an initializer leave InitExpression null.
		/// </summary>
		public KRLVariableDeclarationStatement(KRLTypeReference type, string name)
		{
			Type = type;
			Name = name;
		}
		
		public KRLVariableDeclarationStatement(string type, string name)
		{
			Type = new KRLTypeReference(type);
			Name = name;
		}
		
		public KRLVariableDeclarationStatement(System.Type type, string name)
		{
			Type = new KRLTypeReference(type);
			Name = name;
		}
		
		public KRLVariableDeclarationStatement(KRLTypeReference type, string name, KRLExpression initExpression)
		{
			Type = type;
			Name = name;
			InitExpression = initExpression;
		}
#endregion

		#region Public Properties for KRLVariableDeclarationStatement

		public KRLExpression InitExpression
		{
			get
			{
				return init;
			}
			set
			{
				init = value;
			}
		}
		
		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}
		
		public KRLTypeReference Type
		{
			get
			{
				return type;
			}
			set
			{
				type = value;
			}
		}
#endregion
	}
}
