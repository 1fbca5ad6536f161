/*
 * Supplies inline forms with three variable sets: the module variables, the global point variables
 * and the config variables. It gets them either from a statement, through its environment's
 * program variable manager, or from a KRL creation context, by looking up modules by name. Each
 * set is fetched on first request and cached. BeginEdit and EndEdit bracket an edit. While an edit
 * is open, each set handed out gets one transaction, and EndEdit commits all of them and resets.
 * Instances are created only through ForStatement or ForKrlCreationContext, which set either the
 * statement or the context.
 */
using System;
using System.Collections.Generic;
using LanviTix.Programming.Statements.Commands.Krl;
using LanviTix.Programming.TechnologyCore.Statements;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Programs;
using BelneVel.Krl2.DataModel;
using TelveVo.Create3D;

namespace LanviTix.Programming.TechnologyCore
{
    /// <summary>
    /// Provides technology inline form variables.
    /// </summary>
    public class InlineFormVariablesProvider : IInlineFormVariablesProvider
    {
        /// <summary>
        /// Exactly one of these is non-null, depending on which factory was used. Every lookup
        /// branches on whether statement is null.
        /// </summary>
        private readonly IKrlStatementCreationContext context;
        private readonly ITechnologyStatement statement;
        /// <summary>
        /// Guards inEdit and transactions. Monitor locks are reentrant, so BeginEdit can call
        /// EnsureTransactionWhenRequired while it already holds this lock.
        /// </summary>
        private readonly object editLock = new object();
        /// <summary>
        /// Keyed by the variables instance, so a set gets at most one transaction per edit, even if
        /// it is fetched many times.
        /// </summary>
        private readonly Dictionary<IModuleVariables, ITransaction> transactions = new Dictionary<IModuleVariables, ITransaction>();

        private bool inEdit;

        private IModuleVariables moduleVariables;
        private IModuleVariables globalPointVariables;
        private IModuleVariables configDatVariables;

        private InlineFormVariablesProvider(ITechnologyStatement statement)
        {
            this.statement = statement ?? throw new ArgumentNullException(nameof(statement));
        }
        private InlineFormVariablesProvider(IKrlStatementCreationContext context)
        {
            this.context = context ?? throw new ArgumentNullException(nameof(context));
        }

        /// <inheritdoc cref="IInlineFormVariablesProvider.BeginEdit" />
        public void BeginEdit()
        {
            // Opens transactions for variables already fetched and cached. Variables first fetched
            // later get theirs lazily in EnsureTransactionWhenRequired.
            lock (editLock)
            {
                inEdit = true;

                // Sets not fetched yet are null here, and EnsureTransactionWhenRequired skips
                // them.
                foreach (IModuleVariables cachedVariables in new[] { this.moduleVariables, globalPointVariables, configDatVariables })
                {
                    EnsureTransactionWhenRequired(cachedVariables);
                }
            }
        }

        /// <inheritdoc cref="IInlineFormVariablesProvider.EndEdit" />
        public void EndEdit()
        {
            lock (editLock)
            {
                // The finally block resets the state even if a commit throws. Transactions after
                // the failing one are then dropped without being committed.
                try
                {
                    foreach (ITransaction transaction in transactions.Values)
                    {
                        transaction.Commit();
                    }
                }
                finally
                {
                    inEdit = false;
                    transactions.Clear();
                }
            }
        }

        /// <inheritdoc cref="IInlineFormVariablesProvider.GetModuleVariables" />
        public IModuleVariables GetModuleVariables()
        {
            // GetModuleVariablesInternal already caches, so this assignment keeps the same
            // instance after the first call.
            moduleVariables = GetModuleVariablesInternal();
            EnsureTransactionWhenRequired(moduleVariables);
            return moduleVariables;
        }

        /// <summary>
        /// Ensures the after <see cref="BeginEdit" /> was called before the first access to the module vairables returned by <see cref="GetModuleVariables" />> a transaction is present.
        /// </summary>
        /// <param name="variables">The module variables.</param>
        private void EnsureTransactionWhenRequired(IModuleVariables variables)
        {
            if (variables == null)
            {
                return;
            }

            lock (editLock)
            {
                // Outside an edit, variables are handed out without a transaction.
                if (!inEdit)
                {
                    return;
                }

                if (transactions.ContainsKey(variables))
                {
                    return;
                }

                // One transaction is created per set on first access inside an edit, and it stays
                // open until EndEdit.
                transactions[variables] = variables.CreateTransaction();
            }
        }

        private IModuleVariables GetModuleVariablesInternal()
        {
            if (moduleVariables == null)
            {
                if (statement != null)
                {
                    moduleVariables = statement.Environment.ProgramVariableManager.GetVariables(statement);
                }
                else
                {
                    moduleVariables = context.ModuleVariables;
                }
            }

            return moduleVariables;
        }

        /// <inheritdoc cref="IInlineFormVariablesProvider.GetGlobalPointVariables" />
        public IModuleVariables GetGlobalPointVariables()
        {
            IModuleVariables globalPointVars = GetOrCreateGlobalPointVariables();
            EnsureTransactionWhenRequired(globalPointVars);
            return globalPointVars;
        }

        private IModuleVariables GetOrCreateGlobalPointVariables()
        {
            if (globalPointVariables == null)
            {
                if (statement != null)
                {
                    // If the program has no global points program, this throws, whereas a missing
                    // config program returns null instead.
                    IProgram globalPointDataFile = statement.Routine?.Program?.GetGlobalPointsProgram();
                    if (globalPointDataFile == null)
                    {
                        throw new NotSupportedException("Creating the Global_Points.dat is not supported yet.");
                    }

                    // The managed program is synchronized before its variables are read.
                    EnsureSynchronized(globalPointDataFile);

                    globalPointVariables = statement.Environment.ProgramVariableManager.GetVariables(globalPointDataFile);
                }
                else
                {
                    // This calls GetModuleVariables, so during an edit it also opens a transaction
                    // for the module variables.
                    globalPointVariables = GetModuleVariables().ModelVariables.GetModuleVariables("GLOBAL_POINTS.DAT");
                }
            }
            return globalPointVariables;
        }

        /// <inheritdoc cref="IInlineFormVariablesProvider.GetConfigVariables" />
        public IModuleVariables GetConfigVariables()
        {
            IModuleVariables configVars = GetOrCreateConfigDatVariables();
            EnsureTransactionWhenRequired(configVars);
            return configVars;
        }

        private IModuleVariables GetOrCreateConfigDatVariables()
        {
            if (configDatVariables == null)
            {
                if (statement != null)
                {
                    IProgram configDatFile = statement.Routine?.Program?.GetConfigProgram();
                    if (configDatFile == null)
                    {
                        // The null result is not cached, so each later call looks for the config
                        // program again.
                        return null;
                    }

                    EnsureSynchronized(configDatFile);

                    configDatVariables = statement.Environment.ProgramVariableManager.GetVariables(configDatFile);
                }
                else
                {
                    configDatVariables = GetModuleVariables().ModelVariables.GetModuleVariables("$CONFIG.DAT");
                }
            }

            return configDatVariables;
        }

        /// <summary>
        /// Creates an inline form variable provider for an available KRL creation context.
        /// </summary>
        /// <param name="context">The KRL statement creation context.</param>
        /// <returns>An initialized inline form variable provider.</returns>
        public static InlineFormVariablesProvider ForKrlCreationContext(IKrlStatementCreationContext context) =>
            new InlineFormVariablesProvider(context);

        /// <summary>
        /// Creates an inline form variable provider for a statement.
        /// </summary>
        /// <param name="statement">The statement requiring the variables provider.</param>
        /// <returns>An initialized inline form variable provider.</returns>
        public static IInlineFormVariablesProvider ForStatement(ITechnologyStatement statement) =>
            new InlineFormVariablesProvider(statement);

        private void EnsureSynchronized(IProgram program)
        {
            // Reads statement without a null check, so it is reachable only from the statement
            // branches above.
            statement.Environment.ProgramManagerProvider.GetManagedProgram(program).Synchronize();
        }
    }
}
