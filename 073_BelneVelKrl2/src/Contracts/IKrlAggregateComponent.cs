namespace BelneVel.Krl2.Contracts
{
    using System;

    using BelneVel.Krl2.Interfaces;

    /// <summary>
    /// An IKrlAggregateComponent is the direct equivalent of the KrlStrucComponent - Definition EBNF Grammar
    /// in the Appendix LANDALIA KRL Language Manual.
    /// </summary>
    public interface IKrlAggregateComponent : IKrlNode
    {
        /// <summary>
        /// Gets the aggregate of the member.
        /// </summary>
        IKrlAggregate Aggregate { get; }

        /// <summary>
        /// This is an identifier of the compontent of an aggregate. 
        /// In most cases this is implied for javascript developers an Object Props and then the id is the Key of the member.
        /// </summary>
        /// <remarks>
        /// The identifier of aggregate component can be omitted in AggregateConstants because of the KRL behaviour that identifier's
        /// could be omitted.
        /// </remarks>
        IKrlIdentifierReference Id { get; }

        /// <summary>
        /// Gets the name of the component.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the assigned constant repredented by the component.
        /// </summary>
        IKrlConstant Constant { get; }

        /// <summary>
        /// Gets the type of the data.
        /// </summary>
        IKrlDataType GetDataType();
    }
}
