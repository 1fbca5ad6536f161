/*
 * Strongly typed list wrappers over System.Collections.CollectionBase, one each for statements,
 * comment statements, expressions, array element assignments, type declarations, parameter
 * declarations, type members and modules. Every class delegates to the inherited List, so
 * ordering, duplicates and index rules are those of CollectionBase. Each constructor that takes an
 * array or a collection of the same type fills the new instance through AddRange. Because only
 * typed Add, Insert and indexer setters are exposed here, the casts in the getters rely on entries
 * having come in through these typed members.
 */
using System;
using System.Collections;
using System.CodeDom.Compiler;

namespace BelneVel.KrcFileLib.Code.KRLDOM 
{
	/// <summary>
	/// Ordered list of statements. Duplicates are kept, and entries come back in the order they
	/// were added or inserted.
	/// </summary>
	public class KRLStatementCollection : CollectionBase
	{
		public KRLStatementCollection()
		{
		}
		
		/// <summary>
		/// A null array throws ArgumentNullException from AddRange, and an empty array gives an
		/// empty collection.
		/// </summary>
		public KRLStatementCollection(KRLStatement[] value)
		{
			this.AddRange(value);
		}
		
		/// <summary>
		/// Copies references, not objects: the new list holds the same statement instances as the
		/// source, so editing one statement shows in both.
		/// </summary>
		public KRLStatementCollection(KRLStatementCollection value)
		{
			this.AddRange(value);
		}
		
		/// <summary>
		/// Index must be in 0..Count-1; outside that range the underlying list throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		public KRLStatement this[int index]
		{
			get 
			{
				// The cast holds as long as every entry came in through the typed members of this
				// class.
				return ((KRLStatement)(this.List[index]));
			}
			set 
			{
				// Setting replaces the entry in place, so Count is unchanged.
				this.List[index] = value;
			}
		}
		
		/// <summary>
		/// Wraps the expression in a new KRLExpressionStatement, so the list only ever receives
		/// statements and Contains(expression) cannot find it later.
		/// </summary>
		public int Add(KRLExpression value)
		{
			return this.Add(new KRLExpressionStatement(value));
		}

		/// <summary>
		/// Returns the zero-based position of the new entry, which equals the previous Count;
		/// adding null throws ArgumentNullException from CollectionBase's validation.
		/// </summary>
		public int Add(KRLStatement value)
		{
			return this.List.Add(value);
		}
		
		/// <summary>
		/// Adds one entry at a time through Add, so each one gets the same validation as a single
		/// Add, and a null entry part way stops the loop after the earlier entries are in.
		/// </summary>
		public void AddRange(KRLStatementCollection value)
		{
			if ((value == null)) 
			{
				throw new System.ArgumentNullException("value");
			}
			// Count is read on every pass, so the loop walks whatever the source holds while it
			// runs.
			for (int i = 0; (i < value.Count); i = (i + 1))
			{
				this.Add(value[i]);
			}
		}
		
		public void AddRange(KRLStatement[] value)
		{
			if ((value == null)) 
			{
				throw new System.ArgumentNullException("value");
			}
			for (int i = 0; (i < value.Length); i = (i + 1))
			{
				this.Add(value[i]);
			}
		}
		
		/// <summary>
		/// Uses Equals, which for these types is reference identity unless they override it.
		/// </summary>
		public bool Contains(KRLStatement value)
		{
			return List.Contains(value);
		}
		
		/// <summary>
		/// Copies in list order starting at index; a target too short for Count entries throws.
		/// </summary>
		public void CopyTo(KRLStatement[] array, int index)
		{
			this.List.CopyTo(array, index);
		}
		
		/// <summary>
		/// Returns -1 when the statement is not in the list, otherwise the first matching position.
		/// </summary>
		public int IndexOf(KRLStatement value)
		{
			return this.List.IndexOf(value);
		}
		
		/// <summary>
		/// Index may equal Count, which appends; later entries move up by one.
		/// </summary>
		public void Insert(int index, KRLStatement value)
		{
			this.List.Insert(index, value);
		}
		
		/// <summary>
		/// Removes only the first match; a value not in the list throws ArgumentException from
		/// CollectionBase.
		/// </summary>
		public void Remove(KRLStatement value)
		{
			this.List.Remove(value);
		}
	}

	/// <summary>
	/// Same contract as the statement list, limited to comment statements.
	/// </summary>
	public class KRLCommentStatementCollection : CollectionBase  
	{
		public KRLCommentStatementCollection()
		{
		}
		
		/// <summary>
		/// For example, an array of three comments gives Count 3 with the comments at indexes 0, 1
		/// and 2.
		/// </summary>
		public KRLCommentStatementCollection(KRLCommentStatement[] value)
		{
			this.AddRange(value);
		}
		
		public KRLCommentStatementCollection(KRLCommentStatementCollection value)
		{
			this.AddRange(value);
		}
		
		public KRLCommentStatement this[int index]
		{
			get 
			{
				return ((KRLCommentStatement)(this.List[index]));
			}
			set 
			{
				this.List[index] = value;
			}
		}

		public int Add(KRLCommentStatement value)
		{
			return this.List.Add(value);
		}
		
		public void AddRange(KRLCommentStatementCollection value)
		{
			if ((value == null)) 
			{
				throw new System.ArgumentNullException("value");
			}
			for (int i = 0; (i < value.Count); i = (i + 1))
			{
				this.Add(value[i]);
			}
		}
		
		public void AddRange(KRLCommentStatement[] value)
		{
			if ((value == null)) 
			{
				throw new System.ArgumentNullException("value");
			}
			for (int i = 0; (i < value.Length); i = (i + 1))
			{
				this.Add(value[i]);
			}
		}
		
		public bool Contains(KRLCommentStatement value)
		{
			return List.Contains(value);
		}
		
		public void CopyTo(KRLCommentStatement[] array, int index)
		{
			this.List.CopyTo(array, index);
		}
		
		public int IndexOf(KRLCommentStatement value)
		{
			return this.List.IndexOf(value);
		}
		
		public void Insert(int index, KRLCommentStatement value)
		{
			this.List.Insert(index, value);
		}
		
		public void Remove(KRLCommentStatement value)
		{
			this.List.Remove(value);
		}
	}
	
	/// <summary>
	/// Ordered argument or operand list; KRLMethodInvokeExpression keeps its parameters in one of
	/// these.
	/// </summary>
	public class KRLExpressionCollection : CollectionBase
	{
		public KRLExpressionCollection()
		{
		}
		
		/// <summary>
		/// A params call with no arguments passes an empty array, which gives an empty list rather
		/// than null.
		/// </summary>
		public KRLExpressionCollection(KRLExpression[] value)
		{
			this.AddRange(value);
		}

		public KRLExpressionCollection(KRLExpressionCollection value)
		{
			this.AddRange(value);
		}
		
		public KRLExpression this[int index]
		{
			get 
			{
				return ((KRLExpression)(this.List[index]));
			}
			set 
			{
				this.List[index] = value;
			}
		}

		/// <summary>
		/// Unlike the statement list, no wrapping takes place: the expression itself is stored.
		/// </summary>
		public int Add(KRLExpression value)
		{
			return this.List.Add(value);
		}
		
		/// <summary>
		/// Passing the same instance as both target and source keeps Count growing inside the loop,
		/// since the bound is re-read each pass.
		/// </summary>
		public void AddRange(KRLExpressionCollection value)
		{
			if ((value == null)) 
			{
				throw new System.ArgumentNullException("value");
			}
			for (int i = 0; (i < value.Count); i = (i + 1))
			{
				this.Add(value[i]);
			}
		}
		
		public void AddRange(KRLExpression[] value)
		{
			if ((value == null)) 
			{
				throw new System.ArgumentNullException("value");
			}
			for (int i = 0; (i < value.Length); i = (i + 1))
			{
				this.Add(value[i]);
			}
		}

		/// <summary>
		/// True only when an entry equals this value; a copy built with the same content counts as
		/// a different entry.
		/// </summary>
		public bool Contains(KRLExpression value)
		{
			return List.Contains(value);
		}
		
		public void CopyTo(KRLExpression[] array, int index)
		{
			this.List.CopyTo(array, index);
		}
		
		public int IndexOf(KRLExpression value)
		{
			return this.List.IndexOf(value);
		}
		
		public void Insert(int index, KRLExpression value)
		{
			this.List.Insert(index, value);
		}
		
		public void Remove(KRLExpression value)
		{
			this.List.Remove(value);
		}
	}

	/// <summary>
	/// Holds array element assignments, for example those attached to a member variable and written
	/// after its declaration.
	/// </summary>
	public class KRLArrayElementAssignStatementCollection : CollectionBase
	{
		public KRLArrayElementAssignStatementCollection()
		{
		}
		
		public KRLArrayElementAssignStatementCollection(KRLArrayElementAssignStatement[] value)
		{
			this.AddRange(value);
		}

		public KRLArrayElementAssignStatementCollection(KRLArrayElementAssignStatementCollection value)
		{
			this.AddRange(value);
		}
		
		/// <summary>
		/// Reading past Count - 1 throws rather than returning null.
		/// </summary>
		public KRLArrayElementAssignStatement this[int index]
		{
			get 
			{
				return ((KRLArrayElementAssignStatement)(this.List[index]));
			}
			set 
			{
				this.List[index] = value;
			}
		}

		/// <summary>
		/// The same assignment object may be added twice and will then appear twice.
		/// </summary>
		public int Add(KRLArrayElementAssignStatement value)
		{
			return this.List.Add(value);
		}
		
		public void AddRange(KRLArrayElementAssignStatementCollection value)
		{
			if ((value == null)) 
			{
				throw new System.ArgumentNullException("value");
			}
			for (int i = 0; (i < value.Count); i = (i + 1))
			{
				this.Add(value[i]);
			}
		}
		
		public void AddRange(KRLArrayElementAssignStatement[] value)
		{
			if ((value == null)) 
			{
				throw new System.ArgumentNullException("value");
			}
			for (int i = 0; (i < value.Length); i = (i + 1))
			{
				this.Add(value[i]);
			}
		}

		public bool Contains(KRLArrayElementAssignStatement value)
		{
			return List.Contains(value);
		}
		
		public void CopyTo(KRLArrayElementAssignStatement[] array, int index)
		{
			this.List.CopyTo(array, index);
		}
		
		public int IndexOf(KRLArrayElementAssignStatement value)
		{
			return this.List.IndexOf(value);
		}
		
		public void Insert(int index, KRLArrayElementAssignStatement value)
		{
			this.List.Insert(index, value);
		}
		
		public void Remove(KRLArrayElementAssignStatement value)
		{
			this.List.Remove(value);
		}
	}

	/// <summary>
	/// Ordered list of type declarations.
	/// </summary>
	public class KRLTypeDeclarationCollection : CollectionBase
	{
		public KRLTypeDeclarationCollection()
		{
		}
		
		public KRLTypeDeclarationCollection(KRLTypeDeclaration[] value)
		{
			this.AddRange(value);
		}

		public KRLTypeDeclarationCollection(KRLTypeDeclarationCollection value)
		{
			this.AddRange(value);
		}
		
		/// <summary>
		/// Replacing an entry through the setter does not check that the old and new values differ.
		/// </summary>
		public KRLTypeDeclaration this[int index]
		{
			get 
			{
				return ((KRLTypeDeclaration)(this.List[index]));
			}
			set 
			{
				this.List[index] = value;
			}
		}

		public int Add(KRLTypeDeclaration value)
		{
			return this.List.Add(value);
		}
		
		public void AddRange(KRLTypeDeclarationCollection value)
		{
			if ((value == null)) 
			{
				throw new System.ArgumentNullException("value");
			}
			for (int i = 0; (i < value.Count); i = (i + 1))
			{
				this.Add(value[i]);
			}
		}
		
		public void AddRange(KRLTypeDeclaration[] value)
		{
			if ((value == null)) 
			{
				throw new System.ArgumentNullException("value");
			}
			for (int i = 0; (i < value.Length); i = (i + 1))
			{
				this.Add(value[i]);
			}
		}

		public bool Contains(KRLTypeDeclaration value)
		{
			return List.Contains(value);
		}
		
		public void CopyTo(KRLTypeDeclaration[] array, int index)
		{
			this.List.CopyTo(array, index);
		}
		
		public int IndexOf(KRLTypeDeclaration value)
		{
			return this.List.IndexOf(value);
		}
		
		/// <summary>
		/// Inserting at 0 puts the declaration first; inserting at Count is the same as Add.
		/// </summary>
		public void Insert(int index, KRLTypeDeclaration value)
		{
			this.List.Insert(index, value);
		}
		
		public void Remove(KRLTypeDeclaration value)
		{
			this.List.Remove(value);
		}
	}

	/// <summary>
	/// Parameter list in declaration order, which is the order parameters are written out.
	/// </summary>
	public class KRLParameterDeclarationExpressionCollection : CollectionBase
	{
		public KRLParameterDeclarationExpressionCollection()
		{
		}
		
		public KRLParameterDeclarationExpressionCollection(KRLParameterDeclarationExpression[] value)
		{
			this.AddRange(value);
		}

		public KRLParameterDeclarationExpressionCollection(KRLParameterDeclarationExpressionCollection value)
		{
			this.AddRange(value);
		}
		
		/// <summary>
		/// For example, after adding parameters a and b, index 1 returns b.
		/// </summary>
		public KRLParameterDeclarationExpression this[int index]
		{
			get 
			{
				return ((KRLParameterDeclarationExpression)(this.List[index]));
			}
			set 
			{
				this.List[index] = value;
			}
		}

		/// <summary>
		/// Returns the new parameter's position, which is its place in the emitted parameter list.
		/// </summary>
		public int Add(KRLParameterDeclarationExpression value)
		{
			return this.List.Add(value);
		}
		
		public void AddRange(KRLParameterDeclarationExpressionCollection value)
		{
			if ((value == null)) 
			{
				throw new System.ArgumentNullException("value");
			}
			for (int i = 0; (i < value.Count); i = (i + 1))
			{
				this.Add(value[i]);
			}
		}
		
		public void AddRange(KRLParameterDeclarationExpression[] value)
		{
			if ((value == null)) 
			{
				throw new System.ArgumentNullException("value");
			}
			for (int i = 0; (i < value.Length); i = (i + 1))
			{
				this.Add(value[i]);
			}
		}

		public bool Contains(KRLParameterDeclarationExpression value)
		{
			return List.Contains(value);
		}
		
		public void CopyTo(KRLParameterDeclarationExpression[] array, int index)
		{
			this.List.CopyTo(array, index);
		}
		
		public int IndexOf(KRLParameterDeclarationExpression value)
		{
			return this.List.IndexOf(value);
		}
		
		public void Insert(int index, KRLParameterDeclarationExpression value)
		{
			this.List.Insert(index, value);
		}
		
		public void Remove(KRLParameterDeclarationExpression value)
		{
			this.List.Remove(value);
		}
	}

	/// <summary>
	/// Ordered list of type members such as variables, methods and snippets.
	/// </summary>
	public class KRLTypeMemberCollection : CollectionBase
	{
		public KRLTypeMemberCollection()
		{
		}
		
		public KRLTypeMemberCollection(KRLTypeMember[] value)
		{
			this.AddRange(value);
		}
		
		public KRLTypeMemberCollection(KRLTypeMemberCollection value)
		{
			this.AddRange(value);
		}
		
		/// <summary>
		/// Cast back to KRLTypeMember; callers test for the concrete member type themselves.
		/// </summary>
		public KRLTypeMember this[int index]
		{
			get 
			{
				return ((KRLTypeMember)(this.List[index]));
			}
			set 
			{
				this.List[index] = value;
			}
		}

		/// <summary>
		/// Duplicate members are not detected, and the list does not check names.
		/// </summary>
		public int Add(KRLTypeMember value)
		{
			return this.List.Add(value);
		}
		
		public void AddRange(KRLTypeMemberCollection value)
		{
			if ((value == null)) 
			{
				throw new System.ArgumentNullException("value");
			}
			for (int i = 0; (i < value.Count); i = (i + 1))
			{
				this.Add(value[i]);
			}
		}
		
		public void AddRange(KRLTypeMember[] value)
		{
			if ((value == null)) 
			{
				throw new System.ArgumentNullException("value");
			}
			for (int i = 0; (i < value.Length); i = (i + 1))
			{
				this.Add(value[i]);
			}
		}

		/// <summary>
		/// Matches by Equals, not by member name.
		/// </summary>
		public bool Contains(KRLTypeMember value)
		{
			return List.Contains(value);
		}
		
		/// <summary>
		/// The target array must have room for Count entries from index onward.
		/// </summary>
		public void CopyTo(KRLTypeMember[] array, int index)
		{
			this.List.CopyTo(array, index);
		}
		
		public int IndexOf(KRLTypeMember value)
		{
			return this.List.IndexOf(value);
		}
		
		public void Insert(int index, KRLTypeMember value)
		{
			this.List.Insert(index, value);
		}
		
		public void Remove(KRLTypeMember value)
		{
			this.List.Remove(value);
		}
	}

	/// <summary>
	/// Module list, created empty by KRLApplication and returned from its Modules property.
	/// </summary>
	public class KRLModuleCollection : CollectionBase
	{
		public KRLModuleCollection()
		{
		}
		
		public KRLModuleCollection(KRLModule[] value)
		{
			this.AddRange(value);
		}
		
		public KRLModuleCollection(KRLModuleCollection value)
		{
			this.AddRange(value);
		}
		
		/// <summary>
		/// Indexes follow insertion order, so index 0 is the first module added unless Insert moved
		/// it.
		/// </summary>
		public KRLModule this[int index]
		{
			get 
			{
				return ((KRLModule)(this.List[index]));
			}
			set 
			{
				this.List[index] = value;
			}
		}

		/// <summary>
		/// Returns the position of the new module, which is the Count before the call.
		/// </summary>
		public int Add(KRLModule value)
		{
			return this.List.Add(value);
		}
		
		/// <summary>
		/// Modules are added in the source's order, after any already held.
		/// </summary>
		public void AddRange(KRLModuleCollection value)
		{
			if ((value == null)) 
			{
				throw new System.ArgumentNullException("value");
			}
			for (int i = 0; (i < value.Count); i = (i + 1))
			{
				this.Add(value[i]);
			}
		}
		
		public void AddRange(KRLModule[] value)
		{
			if ((value == null)) 
			{
				throw new System.ArgumentNullException("value");
			}
			for (int i = 0; (i < value.Length); i = (i + 1))
			{
				this.Add(value[i]);
			}
		}

		/// <summary>
		/// Reference match: a different module object with the same name is not found.
		/// </summary>
		public bool Contains(KRLModule value)
		{
			return List.Contains(value);
		}
		
		public void CopyTo(KRLModule[] array, int index)
		{
			this.List.CopyTo(array, index);
		}
		
		public int IndexOf(KRLModule value)
		{
			return this.List.IndexOf(value);
		}
		
		/// <summary>
		/// Shifts the module at index and all later ones up by one.
		/// </summary>
		public void Insert(int index, KRLModule value)
		{
			this.List.Insert(index, value);
		}
		
		/// <summary>
		/// Throws ArgumentException when the module is not in the list.
		/// </summary>
		public void Remove(KRLModule value)
		{
			this.List.Remove(value);
		}
	}
}
