using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.DataModel;

namespace LanviTix.ProgrammingCore.Extensions
{
    /// <summary>
    /// Reads KRL aggregates as the position structures of the controller.
    /// </summary>
    public static class KrlAggregateExtensions
    {
        /// <summary>
        /// Reads the aggregate as an axis position (E6AXIS).
        /// </summary>
        public static IKrlStruct ToE6Axis(this IKrlAggregate aggregate)
        {
            return aggregate.GetStructDataValue<IKrlE6Axis>();
        }

        /// <summary>
        /// Reads the aggregate as a Cartesian position (E6POS).
        /// </summary>
        public static IKrlStruct ToE6Pos(this IKrlAggregate aggregate)
        {
            return aggregate.GetStructDataValue<IKrlE6Pos>();
        }
    }
}
