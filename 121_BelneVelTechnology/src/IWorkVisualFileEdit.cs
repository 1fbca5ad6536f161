/*
 * Extends IFileEdit with a code writer lookup by hint and global data path.
 */
using JetBrains.Annotations;
using BelneVel.Common.ApplicationServices.CodeEdit;

namespace BelneVel.Technology
{
    public interface IWorkVisualFileEdit : IFileEdit
    {
        ICodeWrite GetGlobalPointCodeWrite(string hintPath, string globalDatPath);
    }
}
