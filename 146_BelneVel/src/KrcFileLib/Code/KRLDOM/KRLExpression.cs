namespace BelneVel.KrcFileLib.Code.KRLDOM
{
	/// <summary>
	/// <para>
	/// Represents the root of all expressions.
	/// </para>
	/// </summary>
	public abstract class KRLExpression : KRLObject
	{
	}

	/// <summary>
	/// <para>
	/// Represents the referencing of a TypeVariable, either for read or assignment.
	/// </para>
	/// </summary>
	public class KRLVariableRefereneExpression : KRLExpression
	{
		private string variabledName;

		/// <summary>
		/// <para>
		/// Initializes anew instance of <see cref='BelneVel.KrcFileLib.Code.KRLDOM.KRLVariableRefereneExpression'/>.
		/// </para>
		/// </summary>
		public KRLVariableRefereneExpression()
		{
		}

		/// <summary>
		/// <para>
		/// Initializes a new instance of <see cref='BelneVel.KrcFileLib.Code.KRLDOM.KRLVariableRefereneExpression'/> with
		/// the specified variable name.
		/// </para>
		/// </summary>
		public KRLVariableRefereneExpression(string variabledName)
		{
			this.VariabledName = variabledName;
		}

		/// <summary>
		/// <para>
		/// Gets or sets the name of the referenced variable.
		/// </para>
		/// </summary>
		public string VariabledName
		{
			// Never returns null: an unset name reads as empty, so the generator can write it
			// unchecked.
			get
			{
				if (this.variabledName != null)
				{
					return this.variabledName;
				}
				return string.Empty;
			}
			set
			{
				this.variabledName = value;
			}
		}
	}

	/// <summary>
	/// <para>
	/// Represents a reference to a type.
	/// </para>
	/// </summary>
	public class KRLTypeReferenceExpression : KRLExpression
	{
		/// <summary>
		/// <para>
		/// Initializes a new instance of <see cref='BelneVel.KrcFileLib.Code.KRLDOM.KRLTypeReferenceExpression'/>.
		/// </para>
		/// </summary>
		public KRLTypeReferenceExpression()
		{
		}
	}

	/// <summary>
	/// <para>
	/// Represents a code snippet expression.
	/// </para>
	/// </summary>
	public class KRLSnippetExpression : KRLExpression
	{
		private string text;

		/// <summary>
		/// <para>
		/// Initializes a new instance of <see cref='BelneVel.KrcFileLib.Code.KRLDOM.KRLSnippetExpression'/>.
		/// </para>
		/// </summary>
		public KRLSnippetExpression()
		{
		}

		/// <summary>
		/// <para>
		/// Initializes a new instance of <see cref='BelneVel.KrcFileLib.Code.KRLDOM.KRLSnippetExpression'/>
		/// using the specified string.
		/// </para>
		/// </summary>
		public KRLSnippetExpression(string text)
		{
			this.text = text;
		}

		/// <summary>
		/// <para>
		/// Gets or sets the text of the snippet.
		/// </para>
		/// </summary>
		public string Text
		{
			// An unset text reads as empty rather than null.
			get
			{
				if (this.text != null)
				{
					return this.text;
				}
				return string.Empty;
			}
			set
			{
				this.text = value;
			}
		}
	}

	/// <summary>
	/// <para>
	/// Represents an expression that evaluates to a primitive value.
	/// </para>
	/// </summary>
	public class KRLPrimitiveExpression : KRLExpression
	{
		/// <summary>
		/// Holds an arbitrary boxed value; no type check is made on it.
		/// </summary>
		private object value;

		/// <summary>
		/// <para>
		/// Initializes a new instance of <see cref='BelneVel.KrcFileLib.Code.KRLDOM.KRLPrimitiveExpression'/> with
		/// the given value.</para>
		/// </summary>
		public KRLPrimitiveExpression(object value)
		{
			this.Value = value;
		}

		/// <summary>
		/// <para>
		/// Gets or sets the primitive value of the expresison.
		/// </para>
		/// </summary>
		public object Value
		{
			get
			{
				return this.value;
			}
			set
			{
				this.value = value;
			}
		}
	}

	/// <summary>
	/// <para>
	/// Represents a parameter declaration expression.
	/// </para>
	/// </summary>
	public class KRLParameterDeclarationExpression : KRLExpression
	{
		private FieldDirections dir;
		private string name;

		/// <summary>
		/// <para>
		/// Initializes a new instance of <see cref='BelneVel.KrcFileLib.Code.KRLDOM.KRLParameterDeclarationExpression'/>.
		/// </para>
		/// </summary>
		public KRLParameterDeclarationExpression()
		{
		}
		
		/// <summary>
		/// <para>
		/// Initializes a new instance of <see cref='BelneVel.KrcFileLib.Code.KRLDOM.KRLParameterDeclarationExpression'/> using the specified type and name.
		/// </para>
		/// </summary>
		public KRLParameterDeclarationExpression(string type, string name) : this(new KRLTypeReference(type), name)
		{
		}

		/// <summary>
		/// <para>
		/// Initializes a new instance of <see cref='BelneVel.KrcFileLib.Code.KRLDOM.KRLParameterDeclarationExpression'/> using the specified type, parameter name, and direction.
		/// </para>
		/// </summary>
		public KRLParameterDeclarationExpression(string type, string name, FieldDirections dir) : this(new KRLTypeReference(type), name, dir)
		{
		}
		
		/// <summary>
		/// <para>
		/// Initializes a new instance of <see cref='BelneVel.KrcFileLib.Code.KRLDOM.KRLParameterDeclarationExpression'/> using the specified type and name.
		/// </para>
		/// </summary>
		public KRLParameterDeclarationExpression(System.Type type, string name) : this(new KRLTypeReference(type), name)
		{
		}

		
		/// <summary>
		/// <para>
		/// Initializes a new instance of <see cref='BelneVel.KrcFileLib.Code.KRLDOM.KRLParameterDeclarationExpression'/> using the specified type and name.
		/// </para>
		/// </summary>
		public KRLParameterDeclarationExpression(KRLTypeReference type, string name) : this(type, name, FieldDirections.Out)
		{
		}
		
		/// <summary>
		/// <para>
		/// Initializes a new instance of <see cref='BelneVel.KrcFileLib.Code.KRLDOM.KRLParameterDeclarationExpression'/> using the specified type, parameter name, and direction.
		/// </para>
		/// </summary>
		public KRLParameterDeclarationExpression(KRLTypeReference type, string name, FieldDirections dir)
		{
			this.type = type;
			this.name = name;
			this.dir = dir;
		}
		
		/// <summary>
		/// The only constructor that sets NoDeclaration; all the others leave it false.
		/// </summary>
		public KRLParameterDeclarationExpression(string type, string name, FieldDirections dir, bool noDeclaration)
		{
			this.type = new KRLTypeReference(type);
			this.name = name;
			this.dir = dir; 
			this.noDeclaration = noDeclaration; 

		}

		/// <summary>
		/// <para>
		/// Gets or sets the direction of the parameter.
		/// </para>
		/// </summary>
		public FieldDirections Direction
		{
			get
			{
				return this.dir;
			}
			set
			{
				this.dir = value;
			}
		}
		
		/// <summary>
		/// <para>
		/// Gets or sets the name of the parameter to declare.
		/// </para>
		/// </summary>
		public string Name
		{
			get
			{
				return this.name;
			}
			set
			{
				this.name = value;
			}
		}

		private bool noDeclaration; 
		public bool NoDeclaration
		{
			get 
			{
				return noDeclaration;
			}
			set 
			{
				noDeclaration = value;
			}
		}
		private KRLTypeReference type;
		/// <summary>
		/// <para>
		/// Gets or sets the type of the parameter.
		/// </para>
		/// </summary>
		public KRLTypeReference Type
		{
			get
			{
				return this.type;
			}
			set
			{
				this.type = value;
			}
		}
	}

	/// <summary>
	/// <para>
	/// Represents a method reference.
	/// </para>
	/// </summary>
	public class KRLMethodReferenceExpression : KRLExpression
	{
		private string methodName;
		private KRLExpression targetObject;

		/// <summary>
		/// <para>
		/// Initializes a new instance of <see cref='BelneVel.KrcFileLib.Code.KRLDOM.KRLMethodReferenceExpression'/>.
		/// </para>
		/// </summary>
		public KRLMethodReferenceExpression()
		{
		}
		
		public KRLMethodReferenceExpression(KRLExpression targetObject, string methodName)
		{
			this.targetObject = targetObject;
			this.methodName = methodName;
		}

		/// <summary>
		/// <para>
		/// Gets or sets the methodName to get a reference to.
		/// </para>
		/// </summary>
		public string MethodName
		{
			// Falls back to empty so that invocation output never writes null.
			get
			{
				if ((this.methodName != null))
				{
					return this.methodName;
				}
				return string.Empty;
			}
			set
			{
				this.methodName = value;
			}
		}

		/// <summary>
		/// <para>
		/// Gets or sets the object to reference the method on.
		/// </para>
		/// </summary>
		public KRLExpression TargetObject
		{
			get
			{
				return this.targetObject;
			}
			set
			{
				this.targetObject = value;
			}
		}
	}

	/// <summary>
	/// <para>
	/// Represents a method invocation expression.
	/// </para>
	/// </summary>
	public class KRLMethodInvokeExpression : KRLExpression
	{
		private KRLMethodReferenceExpression method;
		private KRLExpressionCollection parameters;

		/// <summary>
		/// <para>
		/// Initializes a new instance of <see cref='BelneVel.KrcFileLib.Code.KRLDOM.KRLMethodInvokeExpression'/>.
		/// </para>
		/// </summary>
		public KRLMethodInvokeExpression()
		{
			this.parameters = new KRLExpressionCollection(new KRLExpression[0]);
		}

		/// <summary>
		/// <para>
		/// Initializes a new instance of <see cref='BelneVel.KrcFileLib.Code.KRLDOM.KRLMethodInvokeExpression'/> using the methodName to invoke and a list of parameters to pass.
		/// </para>
		/// </summary>
		public KRLMethodInvokeExpression(KRLExpression targetObject, string methodName, params KRLExpression[] parameters)
		{
			this.method = new KRLMethodReferenceExpression(targetObject, methodName);
			// A params call with no arguments yields an empty collection; passing an explicit null
			// array throws ArgumentNullException.
			this.parameters = new KRLExpressionCollection(parameters);
		}

		/// <summary>
		/// <para>
		/// Initializes a new instance of <see cref='BelneVel.KrcFileLib.Code.KRLDOM.KRLMethodInvokeExpression'/> using the specified method reference and parameters.
		/// </para>
		/// </summary>
		public KRLMethodInvokeExpression(KRLMethodReferenceExpression method, params KRLExpression[] parameters)
		{
			this.method = method;
			this.parameters = new KRLExpressionCollection(parameters);
		}

		/// <summary>
		/// <para>
		/// Gets or sets the method to invoke.
		/// </para>
		/// </summary>
		public KRLMethodReferenceExpression Method
		{
			// When no method is set, a fresh empty reference is returned on every read, so setting
			// properties on that result does not persist.
			get
			{
				if (this.method != null)
				{
					return this.method;
				}
				return new KRLMethodReferenceExpression();
			}
			set
			{
				this.method = value;
			}
		}

		/// <summary>
		/// <para>
		/// Gets the collection of parameters to use when invoking the method.
		/// </para>
		/// </summary>
		public KRLExpressionCollection Parameters
		{
			// Empty when built with the parameterless constructor.
			get
			{
				return this.parameters;
			}
		}
	}
}
