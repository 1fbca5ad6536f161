/*
 * Model contract over parsed modules. It exposes a root path, a model manager, a system modules
 * provider, a type cache, an error strategy and a revision number. Modules are added by parsing,
 * queried or removed by path, and changes are announced through Changed.
 */
using System;
using System.IO;
using BelneVel.Krl2.ErrorHandling;
using BelneVel.Krl2.Interfaces;

namespace BelneVel.Krl2.Contracts
{
    public interface IKrlModel
    {
        IKrlModelManager KrlModelManager { get; }

        string RootPath { get; }

        ISystemModulesProvider SystemModulesProvider { get; }
        
        IKrlTypeCache TypeCache { get; }

        ErrorStrategy ErrorStrategy { get; }

        int Revision { get; }

        bool ContainsModule(string path);

        /// <summary>
        /// Modules are addressed by path here, as in ContainsModule and Remove.
        /// </summary>
        IKrlModule GetModule(string path);

        IKrlModule[] GetModules();

        /// <summary>
        /// The eight Parse overloads each take a file path plus, optionally, text, a Stream or a
        /// TextReader, with or without an ErrorStrategy.
        /// </summary>
        IKrlModule Parse(string filePath, string text);

        IKrlModule Parse(string filePath);

        IKrlModule Parse(string filePath, ErrorStrategy errorStrategy);

        IKrlModule Parse(string filePath, Stream stream);

        IKrlModule Parse(string filePath, Stream stream, ErrorStrategy errorStrategy);

        IKrlModule Parse(string filePath, TextReader reader);

        IKrlModule Parse(string filePath, TextReader reader, ErrorStrategy errorStrategy);

        IKrlModule Parse(string filePath, string text, ErrorStrategy errorStrategy);

        void Remove(string path);

        event EventHandler<ModelChangedEventArgs> Changed;
    }
}
