namespace BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories
{
    /// <summary>
    /// Basisklasse für alle mit Description benamsten Elemente
    /// </summary>
    public abstract class DescriptionElement
    {
        /// <summary>
        /// Lets derived types be constructed with no arguments; Tag starts as null.
        /// </summary>
        protected DescriptionElement()
        {    
        }

        public string Tag { get; set; }    
    }
}
