namespace LanviTix.ProgrammingCore.Transformation.ModelToKrl
{
    using System.Collections.Generic;
    using TelveVo.Create3D;

    /// <summary>
    /// Passed to code that turns one statement into controller code. The Append and AppendLine
    /// methods write to the output, and GetDataStore reads stored data. TransformAndAppend hands
    /// nested statements back to the transformation, so a statement's output can wrap the output of
    /// its child statements.
    /// </summary>
    public interface ILanviTixStatementTransformationContext
    {
        /// <summary>
        ///     Gets the program data, including which places are available.
        /// </summary>
        /// <value>
        ///     The program place data.
        /// </value>
        IProgramData ProgramData { get; }

        /// <summary>
        ///     Gets the settings.
        /// </summary>
        /// <value>
        ///     The settings.
        /// </value>
        ITransformationSettings Settings { get; }

        /// <summary>
        ///     Gets the statement.
        /// </summary>
        /// <value>
        ///     The statement.
        /// </value>
        IStatement Statement { get; }

        /// <summary>
        ///     Appends the specified text.
        /// </summary>
        /// <param name="code">The text.</param>
        void Append(string code);

        /// <summary>
        ///     Appends the line with the specified text..
        /// </summary>
        /// <param name="code">The text.</param>
        void AppendLine(string code);

        /// <summary>
        ///     Appends a line.
        /// </summary>
        void AppendLine();

        /// <summary>
        ///     Gets the data store.
        /// </summary>
        /// <returns>The <see cref="IStatementDataStore" /> containing data.</returns>
        IStatementDataStore GetDataStore();

        /// <summary>
        ///     Gets the data store.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns>The <see cref="IStatementDataStore" /> containing data for the statement with the id <paramref name="id" />.</returns>
        IStatementDataStore GetDataStore(string id);

        /// <summary>
        ///     Transforms the specified model element and append the generated code.
        /// </summary>
        /// <param name="statement">The statement.</param>
        void TransformAndAppend(IStatement statement);

        /// <summary>
        ///     Transforms the specified model elements and append the generated code.
        /// </summary>
        /// <param name="statements">The statements.</param>
        void TransformAndAppend(IList<IStatement> statements);

        /// <summary>
        ///     Transforms the specified model element and append the generated code followed by a new line.
        /// </summary>
        /// <param name="statement">The statement.</param>
        void TransformAndAppendLine(IStatement statement);

        /// <summary>
        ///     Transforms the specified model elements and append the generated code followed by a new line.
        /// </summary>
        /// <param name="statements">The statements.</param>
        void TransformAndAppendLine(IList<IStatement> statements);
    }
}
