namespace BelneVel.ToolBaseManagement.Merge.Compare
{
    using System.Diagnostics;

    using JetBrains.Annotations;

    using BelneVel.Krl2.Contracts;

    /// <summary>
    /// Information about a given load data in a tool base sub file.
    /// </summary>
    [DebuggerDisplay("Line = {Line}; Content = {Content}")]
    public class LoadDataMergeInfo
    {
        /// <summary>
        /// The default template.
        /// </summary>
        public const string DefaultTemplate = "{M - 1.0,CM {X 0.0,Y 0.0,Z 0.0,A 0.0,B 0.0,C 0.0},J {X 0.0,Y 0.0,Z 0.0}}";

        /// <summary>
        /// The <see cref="string" />-format for the load data key.
        /// </summary>
        public const string LoadDataKeyFormat = "LOAD_A{0}_DATA";

        /// <summary>
        /// Initializes a new instance of the <see cref="LoadDataMergeInfo"/> class.
        /// </summary>
        /// <param name="line">The line where the given load-data is located.</param>
        /// <param name="data">The data itself.</param>
        /// <param name="lazyDefault"><c>true</c> if the value will be lazy resolved, otherwise <c>false</c>, false is the default.</param>
        public LoadDataMergeInfo(int line, [NotNull] IKrlConstant data, bool lazyDefault = false)
        {
            // SetData resets IsLazyDefault to false, so the flag must be assigned after this call.
            this.SetData(line, data);
            this.IsLazyDefault = lazyDefault;
        }

        /// <summary>
        /// Gets the data itself.
        /// </summary>
        /// <value>
        /// The data.
        /// </value>
        public IKrlConstant Data { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the load-data is the default value or not. The value will be overwritten as lazy evaluated.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the value will be lazy resolved, otherwise <c>false</c>.
        /// </value>
        public bool IsLazyDefault { get; private set; }

        /// <summary>
        /// Gets the line where the load data is located.
        /// </summary>
        /// <value>
        /// The line.
        /// </value>
        public int Line { get; private set; }

        /// <summary>
        /// A lazy default renders the template without reading Data.
        /// </summary>
        public string Content
            => this.IsLazyDefault ? DefaultTemplate : this.Data.ToKrl();

        /// <summary>
        /// Gets the load-data key.
        /// </summary>
        /// <param name="axisNumber">The axis number.</param>
        /// <returns>The load-data key.</returns>
        public static string GetLoadDataKey(int axisNumber)
        {
            // For example, axis number 3 gives "LOAD_A3_DATA".
            return string.Format(LoadDataKeyFormat, axisNumber);
        }

        /// <summary>
        /// Checks whether the given aggregate is the default aggregate or not.
        /// </summary>
        /// <param name="aggregate">The aggregate to be checked.</param>
        /// <returns>
        /// <c>true</c> if the value is the default, otherwise <c>false</c>.
        /// </returns>
        public static bool IsDefault(IKrlAggregate aggregate)
        {
            // Spaces are removed from both sides, and a two-decimal mass is shortened. For
            // example, "M -1.00," becomes "M-1.0,", which matches the template. Any other
            // formatting difference makes the check false.
            return aggregate.ToKrl().Replace(" ", string.Empty).Replace("M-1.00,", "M-1.0,")
                   .Equals(DefaultTemplate.Replace(" ", string.Empty));
        }

        /// <summary>
        /// Checks whether the load-data is the default value or not.
        /// </summary>
        /// <returns>
        /// <c>true</c> if the value is lazy resolved, otherwise <c>false</c>.
        /// </returns>
        public bool IsDefault()
        {
            if (this.IsLazyDefault)
            {
                return true;
            }

            // Data that is not a constant aggregate is never treated as the default.
            var aggregate = this.Data as IKrlConstantAggregate;

            return aggregate != null && IsDefault(aggregate.Value);
        }

        private void SetData(int line, [NotNull] IKrlConstant data)
        {
            this.Line = line;
            this.Data = data;
            this.IsLazyDefault = false;
        }
    }
}
