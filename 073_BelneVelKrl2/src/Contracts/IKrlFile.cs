/*
 * File contract that can be enumerated as file parts and cloned. It adds visitor dispatch, element
 * lookup by line and column, path and source access, and KRL text output, optionally for a given
 * Version.
 */
using System;
using System.Collections.Generic;
using BelneVel.Krl2.Annotations;

namespace BelneVel.Krl2.Contracts
{
    public interface IKrlFile : IEnumerable<IKrlFilePart>, ICloneable
    {
        IKrlModule Module { get; }
        
        bool Exists { get; }

        void AcceptVisitor(IFilePartVisitor visitor);
        
        IKrlNode GetElementAt(int line, int column);

        string GetPath();

        /// <summary>
        /// Annotated CanBeNull, so check the result before use.
        /// </summary>
        [CanBeNull]
        IKrlSource GetSource();

        string ToKrl();

        string ToKrl(Version version);
    }
}
