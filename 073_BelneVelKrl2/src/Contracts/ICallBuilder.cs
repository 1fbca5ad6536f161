namespace BelneVel.Krl2.Contracts
{
    using BelneVel.Krl2.Annotations;

    /// <summary>
    /// Fluent builder for calls; parameters are addressed by index in the list built so far.
    /// </summary>
    public interface ICallBuilder
    {
        /// <summary>
        /// Builds and returns an instance of <see cref="IKrlCall"/>.
        /// </summary>
        IKrlCall Build();

        /// <summary>
        /// Sets the name of the function that should be invoked.
        /// </summary>
        /// <param name="functionName">
        /// The functionName to use.
        /// </param>
        ICallBuilder WithFunctionName(string functionName);

        /// <summary>
        /// Adds a parameter to the parameters's list.
        /// </summary>
        /// <param name="parameter">
        /// The name of the parameter which should be added to the list.
        /// </param>
        ICallBuilder AddParameter(string parameter);

        /// <summary>
        /// Removes the parameter with the specified <paramref name="parameterIndex"/> from 
        /// the parameter's list.
        /// </summary>
        /// <param name="parameterIndex">
        /// The index of the parameter which should be removed.
        /// </param>
        ICallBuilder RemoveParameter(int parameterIndex);

        /// <summary>
        /// Replaces the parameter that is specified by the <paramref name="parameterIndex"/> with the parameter - <paramref name="parameter"/>.
        /// </summary>
        /// <param name="parameterIndex">
        /// The index of the parameter that should be replaced with the new parameter.
        /// </param>
        /// <param name="parameter">
        /// The new parameter that should replace the old one.
        /// </param>
        ICallBuilder ReplaceParameter(int parameterIndex, string parameter);

        /// <summary>
        /// Inserts the parameter - <paramref name="parameter"/> at the position specifed by the <paramref name="parameterIndex"/>.
        /// </summary>
        /// <param name="parameterIndex">
        /// The parameters index.
        /// </param>
        /// <param name="parameter">
        /// The new parameter.
        /// </param>
        ICallBuilder InsertParameter(int parameterIndex, string parameter);
    }
}
