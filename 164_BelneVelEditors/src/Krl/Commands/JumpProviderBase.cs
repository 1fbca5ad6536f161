/*
 * Serves as the base for providers that move the editor to a KRL declaration. Subclasses implement
 * Jump. The protected helpers turn an enum, function or struc declaration into a file path plus a
 * line, column and selection length, then pass these to JumpData.Environment.Open. When a member
 * name is given, the column and length narrow to that member; otherwise the declaration's own name
 * is selected.
 */
using System;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Editors.Krl.Commands
{
    public abstract class JumpProviderBase : IJumpProvider
    {
        #region Construction

        protected JumpProviderBase(JumpData jumpData)
        {
            JumpData = jumpData;
        }

        #endregion Construction

        #region Properties

        public JumpData JumpData { get; }

        #endregion Properties

        #region Methods

        public abstract void Jump();

        /// <summary>
        /// Always returns true. A memberName that no item matches falls back to the enum
        /// identifier's column, but memberName's length is still used for the selection.
        /// </summary>
        protected bool JumpToEnum(IKrlEnumDeclaration enumDeclaration, string memberName)
        {
            int line = enumDeclaration.Line;
            int column = GetEnumColumn(enumDeclaration, memberName);
            string filepath = enumDeclaration.GetPath();
            int textLength = memberName == null ? enumDeclaration.Name.Length : memberName.Length;

            JumpData.Environment.Open(
                filepath, new NavigationInfo(line, column, textLength));
            return true;
        }

        /// <summary>
        /// A null function throws. Otherwise the function Id's line and column are used, the whole
        /// function name is selected, and GetFilePath picks the file.
        /// </summary>
        protected void JumpToFunction(IKrlFunction function)
        {
            if (function == null)
                throw new ArgumentNullException("function");

            int line = function.Id.Line;
            int column = function.Id.Column;
            string filepath = GetFilePath(function);
            JumpData.Environment.Open(filepath, new NavigationInfo(line, column, function.Name.Length));
        }

        protected bool JumpToStruc(IKrlStrucDeclaration strucDeclaration, string memberName)
        {
            int line = strucDeclaration.Line;
            int column = GetColumn(strucDeclaration, memberName);
            // A struc declared inside a function is opened in the module's source file; one
            // outside any function is opened in its data file.
            string filepath = strucDeclaration.GetParentNode<IKrlFunction>() == null
                ? strucDeclaration.Module.DatPath
                : strucDeclaration.Module.SourcePath;
            int textLength = memberName == null ? strucDeclaration.Name.Length : memberName.Length;

            JumpData.Environment.Open(filepath, new NavigationInfo(line, column, textLength));
            return true;
        }

        /// <summary>
        /// Enum item names are compared case-insensitively with leading # removed on both sides, so
        /// red, #RED and #Red all match the item #RED; the first match wins.
        /// </summary>
        private static int GetEnumColumn(IKrlEnumDeclaration enumeration, string memberName)
        {
            if (memberName != null)
            {
                foreach (IKrlEnumItem item in enumeration.Items)
                {
                    if (memberName.TrimStart('#').Equals(
                        item.Name.TrimStart('#'), StringComparison.InvariantCultureIgnoreCase))
                        return item.Column;
                }
            }

            return enumeration.Identifier.Column;
        }

        /// <summary>
        /// Checks every identifier of every member case-insensitively, without removing #. The
        /// first match gives its column; otherwise the struc identifier's column is used.
        /// </summary>
        private int GetColumn(IKrlStrucDeclaration structDeclaration, string memberName)
        {
            if (memberName != null)
            {
                foreach (IKrlStrucMember member in structDeclaration.Members)
                {
                    foreach (IKrlIdentifier id in member.Identifiers)
                    {
                        if (memberName.Equals(id.Name, StringComparison.InvariantCultureIgnoreCase))
                            return id.Column;
                    }
                }
            }

            return structDeclaration.Identifier.Column;
        }

        /// <summary>
        /// A function nested under a declaration list is opened from the module's data file, and
        /// any other function from its source file.
        /// </summary>
        private string GetFilePath(IKrlFunction funcToJumpTo)
        {
            return funcToJumpTo.GetParentNode<IDeclarationList>() != null
                ? funcToJumpTo.Module.DatPath
                : funcToJumpTo.Module.SourcePath;
        }

        #endregion Methods
    }
}
