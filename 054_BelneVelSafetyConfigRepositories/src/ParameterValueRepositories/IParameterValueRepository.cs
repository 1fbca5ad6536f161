/*
 * Declares generic reader and writer contracts keyed by string data id, and a parameter value
 * repository. Besides initialising, getting and saving values, the repository keeps temporary
 * values that can be read, set one at a time and then saved together.
 */
namespace BelneVel.SafetyConfig.Repositories.ParameterValueRepositories
{
    using System.Collections.Generic;

    public interface IDataReader<T>
    {
        T Read(string dataId);

        Dictionary<string, T> ReadAll();
    }

    public interface IDataWriter<T>
    {
        void Write(string dataId, T data);

        void WriteAll(Dictionary<string, T> allData);
    }

    public interface IParameterValueRepository
    {
        void InitAll();

        IParameterValue Get(string id);

        IList<IParameterValue> GetAll();

        IParameterValue GetTemporary(string id);

        void SetTemporary(IParameterValue value);

        void SaveAllTemporary();

        void Save(IParameterValue value);

        void SaveAll(IList<IParameterValue> values);
    }
}
