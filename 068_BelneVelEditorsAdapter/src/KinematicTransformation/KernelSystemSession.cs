/*
 * Wraps a kernel system and a machine data directory session into a transformation session. The
 * position transformation is built once in the constructor from the kernel system and the
 * session's directory. If that build throws, the exception is swallowed, ErrorMessage is set and
 * no transformation is held, so callers should check ErrorMessage before reading Transformation.
 * Dispose releases the directory session and drops the transformation, after which Transformation
 * throws.
 */
using System;
using JetBrains.Annotations;
using BelneVel.EditorsAdapter.Common.KinematicTransformation;
using BelneVel.EditorsAdapter.Properties;
using BelneVel.KernelSystem;
using IPositionTransformation = BelneVel.KernelSystem.IPositionTransformation;


namespace BelneVel.EditorsAdapter.KinematicTransformation
{
    /// <summary>
    ///     A transformation session that creates a position transformation from a kernel system and a machine data directory session.
    /// </summary>
    public class KernelSystemSession : ITransformationSession
    {
        private readonly IMadaDirectorySession madaDirectorySession;
        private IPositionTransformation transformation;

        /// <summary>
        ///     Initializes a new instance of the <see cref="KernelSystemSession"/> class.
        /// </summary>
        /// <param name="kernelSystem">The kernel system.</param>
        /// <param name="madaDirectorySession">The mada directory session.</param>
        public KernelSystemSession([NotNull] IKernelSystem kernelSystem,
            [NotNull] IMadaDirectorySession madaDirectorySession)
        {
            if (kernelSystem == null)
                throw new ArgumentNullException(nameof(kernelSystem));

            if(madaDirectorySession == null)
                throw new ArgumentNullException(nameof(madaDirectorySession));

            this.KernelSystem = kernelSystem;
            this.madaDirectorySession = madaDirectorySession;

            // Any failure here leaves transformation null and only records a resource message; the
            // constructor itself still succeeds.
            try
            {
                this.transformation = KernelSystemFactory.CreatePositionTransformation(kernelSystem, madaDirectorySession.MadaDirectory);
            }
            catch (Exception)
            {
                ErrorMessage = Resources.LoadMadaError;
            }
        }

        #region ITransformationSession Members

        public IPositionTransformation Transformation
        {
            get
            {
                // Null means either Dispose ran or creation failed in the constructor, and both
                // cases report ObjectDisposedException.
                if(transformation == null)
                    throw new ObjectDisposedException(nameof(KernelSystemSession));
                return transformation;
            }
        }

        public IKernelSystem KernelSystem { get; private set; }

        public string ErrorMessage { get; private set; }

        public void Dispose()
        {
            // The directory session handed to the constructor is disposed here, so this session
            // ends its lifetime too.
            madaDirectorySession.Dispose();
            transformation = null;
        }
        #endregion
    }
}
