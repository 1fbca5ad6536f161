namespace BelneVel.MadaConfiguration.Interfaces
{
    using BelneVel.AtomsServices.AccessRights;

    /// <summary>
    ///     Dummy for a <see cref="IGlobalControlParameter" /> which isn't persisted anywhere.
    /// </summary>
    internal class InMemoryGlobalControlParameter : IGlobalControlParameter
    {
        public string Name { get; set; }

        /// <summary>
        /// Only Name and Value can be replaced after creation; the other properties are set once by
        /// the factory methods.
        /// </summary>
        public IProperty<string> Access { get; private set; }

        public IProperty<string> EvalBoundary { get; private set; }

        public IProperty<uint> Index { get; private set; }

        public IProperty<string> MaxValue { get; private set; }

        public IProperty<string> MinValue { get; private set; }

        public IProperty<string> Type { get; private set; }

        public IProperty<string> Value { get; set; }

        /// <summary>
        ///     Creates an <see cref="InMemoryGlobalControlParameter" /> based on an <see cref="IGlobalControlParameter" />
        /// </summary>
        /// <param name="original">The original parameter.</param>
        /// <returns>A dummy control parameter based on the original one.</returns>
        internal static InMemoryGlobalControlParameter FromOriginal(IGlobalControlParameter original)
        {
            // Every property is copied into a new InMemoryProperty, so later writes to Value on
            // this object never reach the original parameter; names are kept from the original
            // rather than fixed strings.
            return new InMemoryGlobalControlParameter
                       {
                           Name = original.Name,
                           Access = new InMemoryProperty<string>(original.Access.Name, original.Access.Value),
                           EvalBoundary =
                               new InMemoryProperty<string>(original.EvalBoundary.Name, original.EvalBoundary.Value),
                           Index = new InMemoryProperty<uint>(original.Index.Name, original.Index.Value),
                           MaxValue =
                               new InMemoryProperty<string>(original.MaxValue.Name, original.MaxValue.Value),
                           MinValue =
                               new InMemoryProperty<string>(original.MinValue.Name, original.MinValue.Value),
                           Type =
                               new InMemoryProperty<string>(original.Type.Name, original.Type.Value),
                           Value =
                               new InMemoryProperty<string>(original.Value.Name, original.Value.Value)
                       };
        }

        /// <summary>
        ///     Creates an <see cref="InMemoryGlobalControlParameter" /> from the given values.
        /// </summary>
        /// <param name="name">The name of the global control parameter</param>
        /// <param name="index">The global control parameter's index.</param>
        /// <param name="value">The value of the control parameter.</param>
        /// <param name="access">The parameter's access level.</param>
        /// <param name="minValue">The lower bound value of the gcp.</param>
        /// <param name="maxValue">The upper bound value of the gcp.</param>
        /// <param name="evalBoundary">The evaluation boundary of the gcp.</param>
        /// <param name="type">The type.</param>
        /// <returns>A dummy control parameter with the given values.</returns>
        internal static InMemoryGlobalControlParameter FromValues(
            string name,
            uint index,
            string value,
            string access,
            string minValue,
            string maxValue,
            string evalBoundary,
            string type = null)
        {
            // Unlike FromOriginal, property names are fixed strings here; type defaults to null,
            // which makes Type report Exists as false.
            return new InMemoryGlobalControlParameter
                       {
                           Name = name,
                           Value = new InMemoryProperty<string>("Value", value),
                           Index = new InMemoryProperty<uint>("Index", index),
                           Access = new InMemoryProperty<string>("Access", access),
                           MinValue = new InMemoryProperty<string>("MinValue", minValue),
                           MaxValue = new InMemoryProperty<string>("MaxValue", maxValue),
                           EvalBoundary = new InMemoryProperty<string>("EvalBoundary", evalBoundary),
                           Type = new InMemoryProperty<string>("Type", type)
                       };
        }
    }
}
