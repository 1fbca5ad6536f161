/*
 * Creates object-store sessions for Mada directory lookups, passing the shared IAtomsServices to
 * each new ObjectstoreSession.
 */
using System;

namespace BelneVel.EditorsAdapter
{
    using JetBrains.Annotations;
    using BelneVel.EditorsAdapter.Common.KinematicTransformation;
    using BelneVel.AtomsServices.Commands;
    using BelneVel.AtomsServicesInterfaces;

    /// <summary>
    /// Objectstore
    /// </summary>
    public class ObjectstoreMadaDirectoryProvider : IMadaDirectoryProvider
    {
        private readonly IAtomsServices atomsServices;

        public ObjectstoreMadaDirectoryProvider([NotNull] IAtomsServices atomsServices)
        {
            if (atomsServices == null)
            {
                throw new ArgumentNullException(nameof(atomsServices));
            }
            this.atomsServices = atomsServices;
        }

        public IMadaDirectorySession CurrentSession
        {
            get;
            private set;
        }

        public IMadaDirectorySession CreateSession(string filePath)
        {
            // Each call replaces CurrentSession with the new session. The earlier session is not
            // disposed here, so disposing it is left to whoever holds it. This matters because
            // ObjectstoreSession deletes its temporary copy on Dispose.
            CurrentSession = new ObjectstoreSession(atomsServices, filePath);
            return CurrentSession;
        }
    }
}
