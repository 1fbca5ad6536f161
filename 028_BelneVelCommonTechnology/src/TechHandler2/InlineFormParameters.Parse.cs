namespace BelneVel.Common.Technology.TechHandler2
{
    using System;
    using BelneVel.Common.Technology.TechHandler2.ParameterParser;

    public partial class InlineFormParameters
    {
        /// <summary>
        /// Reads the parameters of one fold line, through the parser this instance is (e.g. the
        /// VW fold parameters); a plain parameter set has no syntax of its own to read.
        /// </summary>
        /// <param name="foldText">The fold line.</param>
        public void Parse(string foldText)
        {
            var parser = this as IParamsParser;
            if (parser == null)
            {
                throw new InvalidOperationException("These parameters read no fold text: " + this.GetType().Name);
            }

            parser.Parse(new StringCodeReader(foldText ?? string.Empty), 0);
        }
    }
}
