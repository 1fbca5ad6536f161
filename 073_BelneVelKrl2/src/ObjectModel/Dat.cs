/*
 * Holds the ordered top-level parts of a module's data file, the unit that is rendered, visited,
 * searched by position and cloned. The parts live in a private list exposed through the
 * enumerator, and Add, Insert and Clear change that list in place. Position lookups descend into a
 * declaration list that spans the requested line. ToKrl joins the parts' own text with newlines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Core;
using BelneVel.Krl2.Interfaces;

namespace BelneVel.Krl2.ObjectModel
{
    internal class Dat : KrlFile, IDatFile
    {
        private readonly List<IKrlFilePart> items;

        public Dat(Module module) : base(module)
        {
            items = new List<IKrlFilePart>();
        }

        public override string GetPath()
        {
            return Module?.DatPath;
        }

        /// <summary>
        /// Returns the first DeclarationList among the parts, or null when the file has none.
        /// </summary>
        public IDeclarationList DeclarationList => this.OfType<DeclarationList>().FirstOrDefault();

        public override IEnumerator<IKrlFilePart> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        public override void AcceptVisitor([NotNull] IFilePartVisitor visitor)
        {
            if (visitor == null)
                throw new ArgumentNullException(nameof(visitor));
            foreach (var item in items)
                item.AcceptVisitor(visitor);
        }

        public override IKrlNode GetElementAt(int line, int column)
        {
            try
            {
                foreach (var item in this)
                {
                    // A declaration list is matched by its whole line range, from Line through
                    // ParsedToLine. Other parts must start on the requested line.
                    if (item is DeclarationList declarationList && declarationList.Line <= line && declarationList.ParsedToLine >= line)
                        return GetElementAt(declarationList, line, column);
                    if (item.Line != line)
                        continue;
                    if (item is IMultiElementLine multiElementLine)
                        return GetElementAt(multiElementLine, column);
                    if (IsOver(item, column))
                        return item;
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public override object Clone()
        {
            // The copy is created without a module, so GetPath on it returns null. Each cloned
            // part is re-parented to the copy.
            var clone = new Dat(null) { Line = Line, Column = Column, EndColumn = EndColumn, ParsedToLine = ParsedToLine, Exists = Exists, EndsWithNewline = EndsWithNewline };
            foreach (IKrlFilePart item in this)
            {
                FilePart itemClone = (FilePart)item.Clone();
                itemClone.Parent = clone;
                clone.Add(itemClone);
            }
            return clone;
        }

        public bool EndsWithNewline { get; set; }

        public void Add(FilePart item)
        {
            items.Add(item);
        }

        public void Insert(int index, FilePart item)
        {
            items.Insert(index, item);
        }

        public override string ToKrl(IFormatterContext context)
        {
            StringBuilder builder = new StringBuilder();
            builder.AppendWithNewlinesBetweenItems(items.Select(x => x.ToKrl(context)));
            // A trailing newline is added when the last part is a FilePartComment or when
            // EndsWithNewline is set.
            if (items.LastOrDefault() is FilePartComment || EndsWithNewline)
                builder.AppendLine();
            return builder.ToString();
        }

        internal void Clear()
        {
            items.Clear();
        }

        private static IKrlNode GetElementAt(DeclarationList declarationList, int line, int column)
        {
            // A request on the list's first line returns the list itself. Otherwise the first
            // declaration starting on that line is returned, or searched by column when it holds
            // several elements.
            if (declarationList.Line == line)
                return declarationList;
            foreach (IKrlDeclaration declaration in declarationList)
            {
                if (declaration.Line != line)
                    continue;
                if (declaration is IMultiElementLine multiElementLine)
                    return GetElementAt(multiElementLine, column);
                return declaration;
            }
            return null;
        }
    }
}
