/*
 * Helpers linking the program model to its KRL form. They find or add routines by name and list
 * routines as transformation contexts with the main routine first. They also read back the
 * data-store fold that ProgramData writes into the .dat declarations.
 */
namespace LanviTix.ProgrammingCore.Transformation
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using BelneVel.Krl2;
    using BelneVel.Krl2.Contracts;
    using BelneVel.Krl2.ObjectModel;
    using LanviTix.ProgrammingCore.Transformation.KrlToModel;
    using TelveVo.Create3D;

    internal static class TransformationExtensions
    {
        /// <summary>
        /// Names are compared ignoring case, the main routine first, then the others in order; a
        /// new routine is added only when none matches.
        /// </summary>
        public static IRoutine GetOrCreateRoutine(this IProgram program, string name)
        {
            if (program == null)
            {
                throw new ArgumentNullException(nameof(program));
            }

            if (string.Equals(program.MainRoutine?.Name, name, StringComparison.OrdinalIgnoreCase))
            {
                return program.MainRoutine;
            }

            foreach (IRoutine routine in program.Routines)
            {
                if (string.Equals(routine.Name, name, StringComparison.OrdinalIgnoreCase))
                {
                    return routine;
                }
            }

            return program.AddRoutine(name);
        }

        /// <summary>
        /// Because this is an iterator, the argument checks run only when enumeration starts, not
        /// at the call.
        /// </summary>
        public static IEnumerable<RoutineTransformationContext> GetRoutines(this IProgram program,
            IProgramData programData)
        {
            if (program == null)
            {
                throw new ArgumentNullException(nameof(program));
            }

            if (program.MainRoutine == null)
            {
                throw new ArgumentException("MainRoutine of program can not be null", nameof(program));
            }

            // Only the main routine's context gets true.
            yield return new RoutineTransformationContext(program.MainRoutine, true) { ProgramData = programData };
            foreach (IRoutine routine in program.Routines)
            {
                yield return new RoutineTransformationContext(routine) { ProgramData = programData };
            }
        }

        public static IKrlFold GetDataStoreFold(this IDeclarationList declarationList)
        {
            return declarationList
                .OfType<IKrlFold>()
                .FirstOrDefault(x => x.Value.StartsWith(ProgramData.DataStoreFoldIdentifier));
        }

        /// <summary>
        /// Returns null for a null list, no fold or no data; invalid base64 makes FromBase64String
        /// throw FormatException.
        /// </summary>
        public static DataStoreList GetDataStoreList(this IDeclarationList declarationList)
        {
            IKrlFold fold = declarationList?.GetDataStoreFold();
            if (fold == null)
            {
                return null;
            }

            // The slices are joined in document order, undoing the 250-character split made on
            // write.
            string dataString = string.Join(string.Empty, GetDataStoreComments(fold, declarationList));
            if (string.IsNullOrEmpty(dataString))
            {
                return null;
            }

            byte[] data = Convert.FromBase64String(dataString);
            return DataStoreList.Parser.ParseFrom(data);
        }

        private static IEnumerable<string> GetDataStoreComments(IKrlFold fold, IDeclarationList declarationList)
        {
            if (fold == null)
            {
                yield break;
            }

            IKrlDeclaration current = fold;
            // Stops at the fold's EndFold or when the next declaration cannot be found.
            while ((current = GetNextStatementOrDeclaration(current)) != null &&
                   !Equals(current, fold.EndFold))
            {
                if (current is IKrlEmptyLine comment)
                {
                    string content = comment.Comment;
                    // Matched ignoring case; only empty-line entries with a comment are read,
                    // other declarations in the fold are skipped.
                    if (content != null && content.StartsWith(ProgramData.DataStoreIdentifier,
                            StringComparison.InvariantCultureIgnoreCase))
                    {
                        yield return content.Substring(ProgramData.DataStoreIdentifier.Length).Trim();
                    }
                }
            }

            IKrlDeclaration GetNextStatementOrDeclaration(IKrlDeclaration declaration)
            {
                // A declaration not in the list ends the walk by returning null.
                int index = declarationList.IndexOf(declaration);
                if (index == -1)
                {
                    return null;
                }

                return declarationList[index + 1];
            }
        }
    }
}
