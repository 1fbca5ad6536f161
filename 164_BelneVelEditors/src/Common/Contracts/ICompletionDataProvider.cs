/*
 * Supplies AvalonEdit completion entries for a given completion scope and context; implementations
 * are disposable, so whoever owns one must dispose it.
 */
using System;
using System.Collections.Generic;
using ICSharpCode.AvalonEdit.CodeCompletion;
using BelneVel.Editors.Common.CodeCompletion;

namespace BelneVel.Editors.Common.Contracts
{
    public interface ICompletionDataProvider : IDisposable
    {
        IEnumerable<ICompletionData> ProvideData(CompletionScope scope, CompletionContext context);
    }
}
