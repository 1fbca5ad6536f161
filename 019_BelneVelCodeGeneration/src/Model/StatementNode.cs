using System;
using System.Collections;
using System.Collections.Generic;

namespace BelneVel.CodeGeneration.Model
{
	/// <summary>
	/// Possible implementation of <see cref="IStatementNode"/>.
	/// </summary>
	public class StatementNode : IStatementNode
	{
		/// <summary>
		/// Sequence of statements.
		/// </summary>
		private readonly LinkedList<object> statementSequence;

		/// <summary>
		/// Table of indizes to the statements for faster access.
		/// </summary>
		private readonly Dictionary<object, LinkedListNode<object>> table;

		/// <summary>
		/// Default constructor
		/// </summary>
		public StatementNode()
		{
			statementSequence = new LinkedList<object>();
			table = new Dictionary<object, LinkedListNode<object>>();
		}

		#region IStatementNode Members

		/// <summary>
		/// How many statements live in this StatementListNode?
		/// </summary>
		public int Count
		{
			get { return statementSequence.Count; }
		}

		/// <summary>
		/// Adds a new statement to the collection and stores the key
		/// in a dictionary.
		/// </summary>
		/// <param name="statement">The statement that shall be added</param>
		/// <param name="key">Key that may be used to find this statement</param>
		public void AddWithKey(object statement, object key)
		{
			if (statement == null) throw new ArgumentNullException("statement");
			if (key == null) throw new ArgumentNullException("key");

			LinkedListNode<object> statementNode = new LinkedListNode<object>(statement);

			// Also appended when the key already existed, so the old statement stays in the
			// sequence but can no longer be found by key.
			statementSequence.AddLast(statementNode);
			// If a key as been added before it will be replaced...
			table[key] = statementNode;
		}

		/// <summary>
		/// Adds a new statement to the collection.
		/// </summary>
		/// <param name="statement">The statement that shall be added.</param>
		public void Add(object statement)
		{
			if (statement == null) throw new ArgumentNullException("statement");
			// Statements added without a key cannot be targets of InsertBefore or InsertAfter.
			statementSequence.AddLast(statement);
		}

		/// <summary>
		/// Inserts the statementToInsert before a node with the given key.
		/// </summary>
		/// <param name="searchKey">The key for the node before which the statement
		/// should be inserted</param>
		/// <param name="statementToInsert">The statement to be inserted</param>
		/// <returns>True == statement inserted, else false==statement not inserted, since key was not found</returns>
		public bool InsertBefore(object searchKey, object statementToInsert)
		{
			// Inserted statements get no key and are not checked for null.
			if (ExistsStatementFor(searchKey))
			{
				statementSequence.AddBefore(table[searchKey], statementToInsert);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Gets the statement for a given key
		/// </summary>
		/// <typeparam name="T">Any reside type, for instance DeclarationStatement or similar</typeparam>
		/// <param name="key">Key for the statement</param>
		/// <returns>Statement or null, if the key is unknown</returns>
		public T GetStatementForKey<T>(object key) where T : class
		{
			// Returns null both for an unknown key and for a statement that is not of type T.
			if (ExistsStatementFor(key)) return (table[key].Value as T);
			else return default(T);
		}

		/// <summary>
		/// Does a statement with a certain key exist in this sequence)
		/// </summary>
		/// <param name="key">The given key</param>
		/// <returns>True if there is a statement with the given key, false otherwise</returns>
		public bool ExistsStatementFor(object key)
		{
			return table.ContainsKey(key);
		}

		#endregion

		#region IEnumerable Members

		/// <summary>
		/// Get an enumerator that enumerates all the statements in this sequence
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			return statementSequence.GetEnumerator();
		}

		#endregion

		/// <summary>
		/// Insert a statement after a certain statement which can be referenced by a key
		/// </summary>
		/// <param name="searchKey">Key for the statement instance</param>
		/// <param name="statementToInsert">A statement that is to be inserted after the statement that has the key</param>
		/// <returns>True if the statement was inserted, false if the key was not found</returns>
		public bool InsertAfter(object searchKey, object statementToInsert)
		{
			if (ExistsStatementFor(searchKey))
			{
				statementSequence.AddAfter(table[searchKey], statementToInsert);
				return true;
			}
			return false;
		}
	}
}
