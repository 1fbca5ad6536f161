namespace BelneVel.Dtms.Base.Persistency
{
    /// <summary>
    /// Keeps the parameter a load hands over.
    /// </summary>
    public class ParameterCollector<T> : IParameterCollector<T>
    {
        public T Parameter { get; private set; }

        public void SetParameter(T parameter)
        {
            Parameter = parameter;
        }
    }
}
