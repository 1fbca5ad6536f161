/*
 * Models a .src source file as an ordered list of file parts (functions and other lines). It
 * enumerates, visits and renders those parts in list order and joins the rendered parts with
 * newlines. It also finds the node under an editor line and column, and finds a function by line
 * or by name. While functions are being enumerated, any custom return type that is still unknown
 * is resolved from the module's type cache. A clone gets its own Module that points back to the
 * cloned file.
 */
namespace BelneVel.Krl2.ObjectModel
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using Annotations;
    using Contracts;
    using Core;
    using Interfaces;

    sealed class Src : KrlFile, ISourceFile
    {
        /// <summary>
        /// Holds the parts in file order. Enumeration, visiting, rendering and GetPrevious all
        /// depend on this order.
        /// </summary>
        private readonly List<IKrlFilePart> items;
        /// <summary>
        /// Caches the first function once it has been read. Add and Clear do not reset this field.
        /// </summary>
        private IKrlFunction mainFunction;

        public Src(Module module)
            : base(module)
        {
            if (module == null)
            {
                throw new ArgumentNullException("module");
            }
            
            this.items = new List<IKrlFilePart>();
            this.Extension = ".src";
        }

        public override IEnumerator<IKrlFilePart> GetEnumerator()
        {
            return this.items.GetEnumerator();
        }

        /// <summary>
        /// A Function is matched when the line falls anywhere within its Line to EndLine range, and
        /// the search then continues inside it. Any other part matches only on its exact line, and
        /// the column then picks the element or the part. If nothing matches, or any exception is
        /// thrown, the result is null.
        /// </summary>
        public override IKrlNode GetElementAt(int line, int column)
        {
            try
            {
                foreach (var item in this)
                {
                    var function = item as Function;
                    if (function != null && function.Line <= line && function.EndLine >= line)
                    {
                        return GetElementAt(function, line, column);
                    }
                    
                    if (item.Line != line)
                    {
                        continue;
                    }

                    // A part that holds several elements on one line is resolved by column among
                    // those elements.
                    if (item as IMultiElementLine != null)
                    {
                        return GetElementAt(item as IMultiElementLine, column);
                    }

                    if (IsOver(item, column))
                    {
                        return item;
                    }
                }

                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        IEnumerable<IKrlFunction> ISourceFile.GetFunctions()
        {
            return GetFunctions();
        }
        
        public override void AcceptVisitor([NotNull] IFilePartVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }

            foreach (var filePart in this.items)
            {
                filePart.AcceptVisitor(visitor);
            }
        }

        public IKrlFunction GetFunction(int lineNumber)
        {
            var functions = GetFunctions().ToList();
            functions.Sort((f1, f2) => f1.Line.CompareTo(f2.Line));

            var function = functions.FirstOrDefault(
                f => f.Line <= lineNumber &&
                     f.End != null &&
                     f.End.Line >= lineNumber);

            return function;
        }

        public IKrlFunction MainFunction
        {
            get
            {
                // If the file has no function, the field stays null and the lookup runs again on
                // the next read.
                return this.mainFunction ?? (this.mainFunction = GetFunctions().FirstOrDefault());
            }
        }

        IKrlFunction ISourceFile.GetFunction(string name)
        {
            return GetFunction(name);
        }

        public override object Clone()
        {
            // The clone gets a new Module with the same type and path. ExchangeSourceFile then
            // attaches the clone to that module, and the items are cloned and appended in their
            // original order.
            var clonedModule = new Module(this.Module.ModuleType)
                                   {
                                       Path = this.Module.Path,
                                   };

            var clone = new Src(clonedModule)
                            {
                                Exists = this.Exists
                            };
            clonedModule.ExchangeSourceFile(clone);

            foreach (var item in this.items)
            {
                var itemClone = (IKrlFilePart)item.Clone();
                clone.Add(itemClone);
            }

            return clone;
        }

        public override string GetPath()
        {
            // Returns null when there is no Module.
            return this.Module?.SourcePath;
        }

        public bool EndsWithNewline { get; set; }
        public string Extension { get; set; }

        public void Add(IKrlFilePart item)
        {
            this.items.Add(item);
        }

        public void Clear()
        {
            this.items.Clear();
        }

        public override string ToKrl(IFormatterContext context)
        {
            if (this.items.Count < 0)
            {
                return string.Empty;
            }

            var result = new StringBuilder();
            // Each part is rendered with the same context, and the results are joined by newlines.
            // A final newline is added only when EndsWithNewline is set.
            result.AppendWithNewlinesBetweenItems(this.items.Select(x => x.ToKrl(context)));

            if (this.EndsWithNewline)
            {
                result.AppendLine();
            }

            return result.ToString();
        }

        internal IEnumerable<Function> GetFunctions()
        {
            // The functions are yielded lazily, and each one passes through UpdateTypeInfo first.
            // Enumerating them can therefore change the function's type.
            foreach (var item in this.OfType<Function>())
            {
                this.UpdateTypeInfo(item);
                yield return item;
            }
        }

        internal Function GetFunction(string name)
        {
            // Matching is case-insensitive under the invariant culture, and the first matching
            // function in file order wins.
            return this.GetFunctions().FirstOrDefault(f => f.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase));
        }

        internal IKrlFilePart GetPrevious([NotNull] IKrlFilePart part)
        {
            if (part == null)
            {
                throw new ArgumentNullException("part");
            }

            // IndexOf gives -1 for a part that is not in the list, so the position becomes -2.
            // Both that case and the first part return null.
            var position = this.items.IndexOf(part) - 1;
            if (position >= 0)
            {
                return this.items[position];
            }

            return null;
        }

        /// <summary>
        /// On the function's header line, the function's own elements are searched by column.
        /// Otherwise the statements are scanned in order: an exact line match is resolved by
        /// GetElementInternal, and statement holders are searched recursively.
        /// </summary>
        private static IKrlNode GetElementAt(Function function, int line, int column)
        {
            if (line.Equals(function.Line))
            {
                foreach (var element in function.GetElements())
                {
                    if (IsOver(element, column))
                    {
                        return element;
                    }
                }
            }

            foreach (var statement in function.GetStatements())
            {
                if (statement.Line == line)
                {
                    return GetElementInternal(statement, line, column);
                }

                if (statement as IStatementHolder != null)
                {
                    var element = GetElementAt(statement as IStatementHolder, line, column);
                    if (!element.IsEmpty())
                    {
                        if (element as IMultiElementLine != null)
                        {
                            return GetElementAt(element as IMultiElementLine, column);
                        }

                        return element;
                    }
                }

                // The scan stops once a statement starts below the target line, so it assumes the
                // statements are in line order.
                if (statement.Line > line)
                {
                    break;
                }
            }

            return null;
        }

        /// <summary>
        /// Only a custom type that is still Unknown is resolved, and only when the module has a
        /// model whose type cache knows the name. Once the type is set, later calls return early
        /// unless the cached type is itself Unknown.
        /// </summary>
        private void UpdateTypeInfo(Function function)
        {
            var type = function.Type as CustomDataType;
            
            if (type == null || type.Type != KnownCustomTypes.Unknown)
            {
                return;
            }

            if (!this.Module.HasModel || !this.Module.Model.TypeCache.Contains(type.Name))
            {
                return;
            }

            type.Type = this.Module.Model.TypeCache.GetType(type.Name).Type;
        }
    }
}
