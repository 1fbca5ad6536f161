/*
 * MEF-exported provider that takes every IStatementCommand export through its importing
 * constructor, stores them as an array once, and returns that same array from each GetCommands
 * call.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;

namespace LanviTix.ProgrammingCore
{
    [Export(typeof(IStatementCommandProvider))]
    public class DefaultStatementCommandProvider : IStatementCommandProvider
    {
        #region Fields

        private readonly IStatementCommand[] commands;

        #endregion

        #region Constructor

        [ImportingConstructor]
        public DefaultStatementCommandProvider([ImportMany] IEnumerable<IStatementCommand> commands)
        {
            // The imports are read into an array once, so later calls see a fixed set; a null
            // import throws ArgumentNullException here rather than failing later.
            var tempCommands = (commands != null) ? commands.ToArray() : null;
            if (tempCommands == null)
                throw new ArgumentNullException(nameof(commands));

            this.commands = tempCommands;
        }

        #endregion

        #region Implementation of IStatementCommandProvider

        public IEnumerable<IStatementCommand> GetCommands()
        {
            return this.commands;
        }
        #endregion
    }
}
