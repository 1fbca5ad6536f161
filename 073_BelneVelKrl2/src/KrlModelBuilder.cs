using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ErrorHandling;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.Parsing;
using System;
namespace BelneVel.Krl2
{
    /// <summary>
    /// Fluent builder for KrlModel: each With method sets one setting and returns this builder so
    /// calls can be chained, and Build reads whatever has been set so far.
    /// </summary>
    public class KrlModelBuilder
    {
        internal IKrlModelManager KrlModelManager
        {
            get;
            private set;
        }
        internal bool LoadSystemModules
        {
            get;
            private set;
        }
        //
        // Zusammenfassung:
        //     The error strategy to use while parsing the model.
        internal ErrorStrategy ErrorStrategy
        {
            get;
            private set;
        } = new DefaultErrorStrategy();

        //
        // Zusammenfassung:
        //     The directory in which the root module exists.
        internal string RootPath
        {
            get;
            private set;
        }
        internal ISystemModulesProvider SystemModulesProvider
        {
            get;
            private set;
        }

        /// <summary>
        /// Settings never set are passed as their defaults, so the model gets a null provider,
        /// manager or root path and false for system modules unless the matching With method was
        /// called first.
        /// </summary>
        public KrlModel Build()
        {
            return new KrlModel(ErrorStrategy, SystemModulesProvider, RootPath, LoadSystemModules)
            {
                KrlModelManager = KrlModelManager
            };
        }

        //
        // Zusammenfassung:
        //     Sets the error strategy for parsing the model.
        public KrlModelBuilder WithErrorStrategy([NotNull] ErrorStrategy errorStrategy)
        {
            ErrorStrategy = errorStrategy ?? throw new ArgumentNullException("errorStrategy");
            return this;
        }

        //
        // Zusammenfassung:
        //     Sets the module manager.
        public KrlModelBuilder WithKrlModelManager([NotNull] IKrlModelManager krlModelManager)
        {
            KrlModelManager = krlModelManager ?? throw new ArgumentNullException("krlModelManager");
            return this;
        }

        public KrlModelBuilder WithLoadedSystemModules()
        {
            LoadSystemModules = true;
            return this;
        }

        //
        // Zusammenfassung:
        //     Sets the directory of the root module.
        public KrlModelBuilder WithRootPath([NotNull] string rootPath)
        {
            // Unlike the other setters, a null root path is stored as given rather than rejected.
            RootPath = rootPath;
            return this;
        }

        //
        // Zusammenfassung:
        //     Sets the system modules.
        public KrlModelBuilder WithSystemModulesProvider([NotNull] ISystemModulesProvider systemModulesProvider)
        {
            SystemModulesProvider = systemModulesProvider ?? throw new ArgumentNullException("systemModulesProvider");
            return this;
        }

        //
        // Zusammenfassung:
        //     Resets the system modules to default system modules.
        public KrlModelBuilder WithDefaultSystemModulesProvider()
        {
            // Every call creates a new SystemModulesProvider and replaces any provider set
            // earlier.
            return WithSystemModulesProvider(new SystemModulesProvider());
        }
    }
}
