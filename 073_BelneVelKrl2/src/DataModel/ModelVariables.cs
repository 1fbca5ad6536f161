using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.DataModel
{
   /// <summary>
   /// Provides variables for a KRL model.
   /// </summary>
   public class ModelVariables : IModelVariables, IDisposable
   {
      #region Fields -----------------------------------------------------------
      private bool disposed;

      private readonly object modificationLock = new object();
      private readonly ConcurrentDictionary<IKrlModule, ModuleVariables> moduleVariables
         = new ConcurrentDictionary<IKrlModule, ModuleVariables>();
      #endregion Fields

      #region Constructors -----------------------------------------------------
      /// <summary>
      /// Creates a new instance of the ModelVariables class.
      /// </summary>
      public ModelVariables([NotNull] IKrlModel model, [NotNull] Func<IKrlModule, IKrlSource> sourceResolver)
         : this(model, sourceResolver, null)
      {
      }

      /// <summary>
      /// Creates a new instance of the ModelVariables class.
      /// </summary>
      public ModelVariables([NotNull] IKrlModel model, [NotNull] Func<IKrlModule, IKrlSource> sourceResolver,
          Func<IKrlModule, IKrlSource> sourceCreator)
      {
         Model = model ?? throw new ArgumentNullException(nameof(model));
         SourceResolver = sourceResolver ?? throw new ArgumentNullException(nameof(sourceResolver));
         // May be null; it is passed to each ModuleVariables instance unchanged.
         SourceCreator = sourceCreator;
      }

      /// <summary>
      /// Creates a new instance of the ModelVariables class.
      /// </summary>
      public ModelVariables([NotNull] IKrlModel model)
         : this(model, GetDefaultSource)
      {
      }
      #endregion Constructors

      #region IDisposable implementation ---------------------------------------
      /// <summary>
      /// Disposes the resources used by this instance.
      /// </summary>
      public void Dispose()
      {
         Dispose(true);
         GC.SuppressFinalize(this);
      }
      #endregion IDisposable implementation

      #region Methods ----------------------------------------------------------
      /// <summary>
      /// Gets the <see cref="ModuleVariables"/> instance for the given program path.
      /// </summary>
      /// <param name="hintPath">Path the lookup key</param>
      public IModuleVariables GetModuleVariables(string hintPath)
      {
         if (hintPath == null) throw new ArgumentNullException(nameof(hintPath));

         EnsureNotDisposed();

         var module = GetModuleByHintPath(hintPath);
         return module != null
            ? GetModuleVariables(module)
            : null;
      }

      /// <summary>
      /// Gets the <see cref="ModuleVariables"/> instance for the given program.
      /// </summary>
      /// <param name="module">Module that owns the variable declarations</param>
      public IModuleVariables GetModuleVariables(IKrlModule module)
      {
         if (module == null) throw new ArgumentNullException(nameof(module));
         if (module.Model == null)
            throw new ArgumentException("The given module must be part of the model.", nameof(module));
         // Modules are compared by reference to this model; a module from another model is
         // rejected even if its path matches.
         if (module.Model != Model)
            throw new ArgumentException("The given module is not part of the model.", nameof(module));

         EnsureNotDisposed();
         // Existing instances are reused; otherwise one is created, which may be null.
         return moduleVariables.TryGetValue(module, out var v)
            ? v
            : CreateVariables(module);
      }

      /// <summary>
      /// Gets all module variable declarations managed by this instance.
      /// </summary>
      [NotNull]
      public IEnumerable<IModuleVariables> GetModuleVariables()
      {
         // Returns a snapshot copy, so later additions do not affect enumeration.
         return moduleVariables.Values.ToArray();
      }

      /// <summary>
      /// Determines if variable declarations can be provided for the given module path
      /// </summary>
      /// <param name="hintPath">Path the lookup key</param>
      /// <returns>
      /// true if variable declarations can be provided for the given module,
      /// otherwise false
      /// </returns>
      public bool CanProvideVariablesFor(string hintPath)
      {
         if (hintPath == null) throw new ArgumentNullException(nameof(hintPath));

         EnsureNotDisposed();

         var module = GetModuleByHintPath(hintPath);
         return module != null && CanProvideVariablesFor(module);
      }

      /// <summary>
      /// Determines if variable declarations can be provided for the given module
      /// </summary>
      /// <param name="module">Module to determine possible
      /// availability of variable declarations for</param>
      /// <returns>
      /// true if variable declarations can be provided for the given module,
      /// otherwise false
      /// </returns>
      public bool CanProvideVariablesFor([NotNull] IKrlModule module)
      {
         if (module == null) throw new ArgumentNullException(nameof(module));

         EnsureNotDisposed();

         // A module that already has variables is accepted without checking its dat file again.
         if (moduleVariables.ContainsKey(module))
            return true;

         return module.HasDatFile();
      }

      /// <summary>
      /// Gets the source for the dat file of the given module.
      /// </summary>
      /// <param name="module">module</param>
      public IKrlSource GetSource(IKrlModule module)
      {
         if (module == null) throw new ArgumentNullException(nameof(module));

         // Does not check disposal and does not register the module, unlike GetModuleVariables.
         return SourceResolver(module);
      }
      #endregion Methods

      #region Properties -------------------------------------------------------
      /// <summary>
      /// Gets the model these variables are available for.
      /// </summary>
      public IKrlModel Model { get; }

      /// <summary>
      /// Creates a transaction.
      /// </summary>
      public ITransaction CreateTransaction()
      {
         EnsureNotDisposed();
         // Only one transaction may be open at a time; the lock makes the check and the assignment
         // one step.
         lock (modificationLock)
         {
            if (CurrentTransaction != null)
               throw new InvalidOperationException("Another transaction is already in progress");

            CurrentTransaction = new ModelTransaction(this);
            CurrentTransaction.Closed += OnTransactionClosed;
         }
         // Read outside the lock, so if the transaction closes concurrently this may return null.
         return CurrentTransaction;
      }

      /// <summary>
      /// Gets a function that returns the source for loading
      /// the variable declarations from disk.
      /// </summary>
      [NotNull]
      internal Func<IKrlModule, IKrlSource> SourceResolver { get; }

      /// <summary>
      /// Gets a function that creates a source for creating
      /// a new dat file.
      /// </summary>
      public Func<IKrlModule, IKrlSource> SourceCreator { get; }

      /// <summary>
      /// Non-null only while a transaction created by CreateTransaction is open; guarded by
      /// modificationLock.
      /// </summary>
      private Transaction CurrentTransaction { get; set; }
      #endregion Properties

      #region Helpers ----------------------------------------------------------
      /// <summary>
      /// Disposes the resources used by this instance.
      /// </summary>
      /// <param name="disposing">
      /// true to release both managed and unmanaged resources;
      /// false to release only unmanaged resources.
      /// </param>
      protected virtual void Dispose(bool disposing)
      {
         // Owned module variables are disposed and forgotten only once; after that every public
         // method except GetSource and the parameterless GetModuleVariables throws
         // ObjectDisposedException.
         if (!disposed)
         {
            if (disposing)
            {
               foreach (var pair in moduleVariables)
                  pair.Value.Dispose();
               moduleVariables.Clear();
            }
         }
         disposed = true;
      }

      /// <summary>
      /// Default source resolver that resolves the source
      /// of the given <see cref="IKrlModule"/> from its dat file,
      /// falling back to an in-memory source.
      /// </summary>
      /// <param name="module">Module that declares where its variables are located</param>
      /// <returns>The source for the file</returns>
      private static IKrlSource GetDefaultSource(IKrlModule module)
      {
         // Falls back to an in-memory source when the module has no dat file or that file yields
         // no source.
         return module.DatFile?.GetSource() ?? new InMemorySource(module);
      }

      /// <summary>
      /// Returns null when the module has no dat file, so both GetModuleVariables overloads can
      /// return null for such modules.
      /// </summary>
      private ModuleVariables CreateVariables(IKrlModule module)
      {
         if (!module.HasDatFile())
            return null;

         var variables = new ModuleVariables(module, SourceResolver, SourceCreator)
         {
            ModelVariables = this
         };
         // Registration happens outside the lock, so two concurrent callers can each create an
         // instance and the last write replaces the first.
         moduleVariables[module] = variables;

         // If a transaction is open, the new module's changes are enlisted in it so one commit or
         // rollback also covers modules created after the transaction began.
         lock (modificationLock)
         {
            CurrentTransaction?.AddChildTransaction(variables.CreateTransaction());
         }

         return variables;
      }

      private void EnsureNotDisposed()
      {
         if (disposed)
            throw new ObjectDisposedException(nameof(ModelVariables));
      }

      private IKrlModule GetModuleByHintPath([NotNull] string hintPath)
      {
         if (hintPath == null) throw new ArgumentNullException(nameof(hintPath));

         // Strips the extension and any trailing dot, e.g. "KRC:/R1/Program/foo.src" becomes
         // "KRC:/R1/Program/foo", so the path can be suffix-matched against module paths.
         var programPath = Path.ChangeExtension(hintPath, string.Empty).TrimEnd('.');
         // A leading "KRC:" prefix (any case) is removed so the rest can match the end of a module
         // path.
         programPath = programPath.StartsWith("KRC:", StringComparison.OrdinalIgnoreCase)
                          ? programPath.Remove(0, 4)
                          : programPath;
         var programName = Path.GetFileNameWithoutExtension(hintPath);

         // A module matches only when its path ends with the stripped path and its name equals the
         // file name without extension, both compared ignoring case.
         bool IsMatch(IKrlModule candidate)
         {
            if (!candidate.Path.EndsWith(programPath, StringComparison.OrdinalIgnoreCase))
               return false;

            return string.Equals(programName, candidate.Name, StringComparison.OrdinalIgnoreCase);
         }

         // The first matching module in model order wins; null means no module matches.
         foreach (var module in Model.GetModules())
         {
            if (IsMatch(module))
               return module;
         }
         return null;
      }

      /// <summary>
      /// Unhooks and clears the current transaction so CreateTransaction can open a new one.
      /// </summary>
      private void OnTransactionClosed(object sender, TransactionClosedEventArgs e)
      {
         lock (modificationLock)
         {
            CurrentTransaction.Closed -= OnTransactionClosed;
            CurrentTransaction = null;
         }
      }
      #endregion Helpers

      #region Nested classes ---------------------------------------------------
      private class ModelTransaction : Transaction
      {
         private readonly ModelVariables modelVariables;

         public ModelTransaction([NotNull] ModelVariables modelVariables)
         {
            this.modelVariables = modelVariables
                                  ?? throw new ArgumentNullException(nameof(modelVariables));

            // Every module already registered joins this transaction as a child; modules created
            // later are added by CreateVariables.
            foreach (var moduleVariable in modelVariables.moduleVariables.Values)
               AddChildTransaction(moduleVariable.GetOrCreateTransaction());
         }

         /// <summary>
         /// Commit or rollback is passed on to every child module transaction.
         /// </summary>
         protected override void Closing(bool commitChanges)
         {
            CloseChildren(commitChanges);
         }
      }
      #endregion Nested classes
   }
}
