using System;
using System.Collections.Generic;
using BelneVel.Krl2.Contracts;
using BelneVel.KrlController.Core;
using BelneVel.KrlController.Core.IO;
using BelneVel.KrlInterpreter;
using BelneVel.KrlInterpreter.MotionExecution;

namespace BelneVel.KrlController
{
    /// <summary>
    /// The builder class for creating a <see cref="IKrlController" /> instance.
    /// </summary>
    public class KrlControllerBuilder
    {
        /// <summary>
        /// Defaults: trace motion, no extensions, start initial submits, and line numbers that
        /// include module attributes.
        /// </summary>
        private KrlControllerBuilder(IKrlModel model, IKrlFileSystem fileSystem)
        {
            this.model = model;
            this.fileSystem = fileSystem;
            motionExecution = new TraceMotionExecution();
            controllerExtensions = Array.Empty<IKrlControllerExtension>();
            interpreterExtensions = Array.Empty<IKrlInterpreterExtension>();
            startInitialSubmits = true;
            lineNumberBehavior = LineNumberBehavior.IncludeModuleAttributes;
        }

        /// <summary>
        /// Creates a new instance of the <see cref="KrlControllerBuilder" /> class for a KRL file system.
        /// </summary>
        /// <param name="fileSystem">The KRL file system.</param>
        /// <returns>
        /// A new instance of the <see cref="KrlControllerBuilder" /> class.
        /// </returns>
        public static KrlControllerBuilder ForFileSystem(IKrlFileSystem fileSystem)
        {
            // The file system is not checked for null here, unlike the model in ForModel.
            return new KrlControllerBuilder(null, fileSystem);
        }

        /// <summary>
        /// Creates a new instance of the <see cref="KrlControllerBuilder" /> class for a KRL model.
        /// </summary>
        /// <param name="model">The KRL model.</param>
        /// <returns>
        /// A new instance of the <see cref="KrlControllerBuilder" /> class.
        /// </returns>
        /// <exception cref="ArgumentNullException"><paramref name="model"/> is <c>null</c>.</exception>
        public static KrlControllerBuilder ForModel(IKrlModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            return new KrlControllerBuilder(model, null);
        }

        /// <summary>
        /// Sets the value defining the motion execution.
        /// </summary>
        /// <param name="value">The KRL motion.</param>
        /// <returns>
        /// This instance for chaining.
        /// </returns>
        public KrlControllerBuilder WithMotion(IMotionExecution value)
        {
            motionExecution = value;

            return this;
        }

        /// <summary>
        /// Sets the value to the controller extensions.
        /// </summary>
        /// <param name="extensions">The extensions.</param>
        /// <returns>
        /// This instance for chaining.
        /// </returns>
        public KrlControllerBuilder WithControllerExtensions(IEnumerable<IKrlControllerExtension> extensions)
        {
            // A null value set here reaches the controller constructor, which throws
            // ArgumentNullException for it.
            controllerExtensions = extensions;

            return this;
        }

        /// <summary>
        /// Sets the value to the interpreter extensions.
        /// </summary>
        /// <param name="extensions">The extensions.</param>
        /// <returns>
        /// This instance for chaining.
        /// </returns>
        public KrlControllerBuilder WithInterpreterExtensions(IEnumerable<IKrlInterpreterExtension> extensions)
        {
            interpreterExtensions = extensions;

            return this;
        }

        /// <summary>
        /// Sets the value that enables or disables starting of the initial
        /// submit interpreters.
        /// </summary>
        /// <param name="value">If set to <c>true</c> starts the initial submit interpreters.</param>
        /// <returns>
        /// This instance for chaining.
        /// </returns>
        public KrlControllerBuilder WithInitialSubmitStart(bool value)
        {
            // Only KrlModelController receives this flag; KrlController always starts the initial
            // submits.
            startInitialSubmits = value;

            return this;
        }

        /// <summary>
        /// Sets the value defining what behavior should be performed for line numbers.
        /// </summary>
        /// <param name="value">The KRL line number behavior.</param>
        /// <returns>
        /// This instance for chaining.
        /// </returns>
        public KrlControllerBuilder WithLineNumberBehavior(LineNumberBehavior value)
        {
            lineNumberBehavior = value;

            return this;
        }

        /// <summary>
        /// Builds a new instance of the <see cref="IKrlController" />.
        /// </summary>
        /// <returns>
        /// A new instance of the <see cref="IKrlController" />.
        /// </returns>
        public IKrlController Build()
        {
            // A model, when present, takes precedence; the file-system path is used only when no
            // model was given.
            if (model != null)
            {
                return new KrlModelController(model, motionExecution, controllerExtensions, interpreterExtensions, startInitialSubmits)
                       {
                           LineNumberBehavior = lineNumberBehavior
                       };
            }

            // LineNumberBehavior is set by the object initializer, after the constructor has
            // already started initialization.
            return new KrlController(fileSystem, motionExecution, controllerExtensions, interpreterExtensions)
                   {
                       LineNumberBehavior = lineNumberBehavior
                   };
        }

        private readonly IKrlModel model;
        private readonly IKrlFileSystem fileSystem;
        private IMotionExecution motionExecution;
        private IEnumerable<IKrlControllerExtension> controllerExtensions;
        private IEnumerable<IKrlInterpreterExtension> interpreterExtensions;
        private bool startInitialSubmits;
        private LineNumberBehavior lineNumberBehavior;
    }
}
