/*
 * Ordered list of KRL statements, each paired with an optional string identifier (null when
 * untagged). The identifier lets later code find a statement, insert after it or remove it. Helper
 * methods append a parameters fold or a call built from plain values. ToKrl joins the KRL of every
 * statement in list order. Identifiers are not checked for uniqueness, and lookups act on the
 * first match.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BelneVel.Common.Technology.TechHandler2;
using BelneVel.Krl;

namespace BelneVel.Common.Technology.Krl
{
    public class StatementList : IEnumerable<Statement>
    {
        /// <summary>
        /// A list of pairs keeps the insertion order and allows duplicate or null identifiers.
        /// </summary>
        private readonly List<KeyValuePair<string, Statement>> list;

        public StatementList()
        {
            this.list = new List<KeyValuePair<string, Statement>>();
        }

        public int Count
        {
            get { return this.list.Count; }
        }

        public Statement this[int i]
        {
            get { return this.list[i].Value; }
        }

        /// <summary>
        /// Returns the first match and throws InvalidOperationException when none exists. A null
        /// identifier matches the first untagged statement.
        /// </summary>
        public Statement this[string identifier]
        {
            get
            {
                foreach (var kvp in this.list)
                {
                    if (kvp.Key == identifier)
                    {
                        return kvp.Value;
                    }
                }

                throw new InvalidOperationException("Could not find element with identifier " + identifier);
            }
        }

        /// <summary>
        /// Removes every pair with the identifier. Remove(null) drops all untagged statements.
        /// </summary>
        public void Remove(string identifier)
        {
            this.list.RemoveAll(x => x.Key == identifier);
        }

        public void Remove(Statement statement)
        {
            this.list.RemoveAll(x => x.Value == statement);
        }

        /// <summary>
        /// Returns null both when the statement is missing, because the default pair has a null
        /// Key, and when the statement has no identifier.
        /// </summary>
        public string GetIdForStatement(Statement statement)
        {
            return this.list.FirstOrDefault(x => x.Value == statement).Key;
        }

        /// <summary>
        /// Writes a fold start tagged foldStartIdentifier, then one EmptyLine per parameter line
        /// whose comment is the line without its first character, then a fold end tagged
        /// foldEndIdentifier.
        /// </summary>
        public void Add(InlineFormParameters parameters, string foldStartIdentifier, string foldEndIdentifier)
        {
            this.Add(foldStartIdentifier, new Fold { Value = "Parameters ;%{h}" });
            foreach (var line in parameters.GetLines())
            {
                this.Add(new EmptyLine { Comment = line.Substring(1) });
            }

            this.Add(foldEndIdentifier, new FoldEnd());
        }

        public void Add(Statement statement)
        {
            this.Add(null, statement);
        }

        public void Add(string identifier, Statement statement)
        {
            this.list.Add(new KeyValuePair<string, Statement>(identifier, statement));
        }

        public void InsertAfter(string identifierItemBefore, string identifier, Statement statement)
        {
            foreach (var kvp in this.list)
            {
                if (kvp.Key == identifierItemBefore)
                {
                    // The method returns right after inserting, because continuing the foreach
                    // over a modified list would throw.
                    int pos = this.list.IndexOf(kvp) + 1;
                    this.Insert(pos, identifier, statement);
                    return;
                }
            }

            throw new InvalidOperationException("Could not find element with identifier " + identifierItemBefore);
        }

        public void Insert(int index, Statement statement)
        {
            this.Insert(index, null, statement);
        }

        public void Insert(int index, string identifier, Statement statement)
        {
            this.list.Insert(index, new KeyValuePair<string, Statement>(identifier, statement));
        }

        /// <summary>
        /// Each argument becomes one Expression, chosen by runtime type: int, double, bool,
        /// IdReference, string or Id. Anything else, including null, throws NotSupportedException.
        /// For example, AddCall("F", 1, 2.0, "x") builds a call with three expressions.
        /// </summary>
        public void AddCall(string name, params object[] parameters)
        {
            var call = new Call { FunctionName = name };
            var expressions = new List<Expression>();
            foreach (var p in parameters)
            {
                var expression = new Expression();
                if (p is int)
                {
                    expression.Set((int)p);
                }
                else if (p is double)
                {
                    expression.Set((double)p);
                }
                else if (p is bool)
                {
                    expression.Set((bool)p);
                }
                else if (p is IdReference)
                {
                    // A fresh Expression may have no left comparable yet, so one is created before
                    // the entity chain that wraps the IdReference is added.
                    if (expression.ComparableLeft == null)
                    {
                        expression.ComparableLeft = new ExpressionComparable();
                    }

                    var entity = new ExpressionComparableEntity { ArithmeticExpression = new ExpressionArithmetic() };
                    entity.ArithmeticExpression.Entities.Add(new ExpressionArithmeticEntity(new ExpressionFactorId(p as IdReference)));
                    expression.ComparableLeft.Entities.Add(entity);
                }
                else
                {
                    var s = p as string;
                    if (s != null)
                    {
                        expression.Set(s);
                    }
                    else
                    {
                        var id = p as Id;
                        if (id != null)
                        {
                            expression.SetId(id.Name);
                        }
                        else
                        {
                            throw new NotSupportedException();
                        }
                    }
                }

                expressions.Add(expression);
            }

            call.Set(expressions);
            this.Add(call);
        }

        public void AddRange(IEnumerable<Statement> statements)
        {
            foreach (var s in statements)
            {
                this.Add(s);
            }
        }

        public void Clear()
        {
            this.list.Clear();
        }

        public IEnumerator<Statement> GetEnumerator()
        {
            // Enumerates a copied list of statements, so the StatementList can be changed while
            // the caller is still iterating.
            return this.list.Select(kvp => kvp.Value).ToList().GetEnumerator();
        }

        /// <summary>
        /// Uses == on each stored statement and returns -1 when no statement matches.
        /// </summary>
        public int IndexOf(Statement statement)
        {
            var i = 0;
            foreach (var p in this.list)
            {
                if (p.Value == statement)
                {
                    return i;
                }

                i++;
            }

            return -1;
        }

        /// <summary>
        /// A line break goes between statements only, so the result has no trailing newline. An
        /// empty list gives "".
        /// </summary>
        public string ToKrl()
        {
            var builder = new StringBuilder();
            bool first = true;
            foreach (var t in this.list)
            {
                if (first)
                {
                    first = false;
                }
                else
                {
                    builder.AppendLine();
                }

                string krl = t.Value.ToKrl();
                builder.Append(krl);
            }

            return builder.ToString();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
