/*
 * Location data and services for a refactoring: path, document type, line, column and current
 * word, plus typed service lookup and a keyed cache whose value a factory builds on demand.
 */
using System;
using BelneVel.Editors.Krl.Refactoring;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Editors.Common.Refactoring
{
    public interface IRefactoringContext : IServiceProvider
    {
        int Column { get; }

        string DocumentType { get; }

        string CurrentWord { get; }

        int Line { get; }

        string Path { get; }

        T GetService<T>();

        T GetCached<T>(string key, Func<T> factoryMethod);
    }
}
