using BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories;
using System;
using System.Collections.Generic;
using System.Linq;


namespace BelneVel.SafetyConfig.Repositories.ParameterValueRepositories
{
    /// <summary>
    /// Reads values through the data reader and keeps an in-memory working copy for edits until
    /// SaveAllTemporary writes them out.
    /// </summary>
    public class ParameterValueRepository : IParameterValueRepository
    {
        /// <summary>
        /// A reader providing the parameter values.
        /// </summary>
        private readonly IDataReader<IConvertible> dataReader;

        private readonly IDataWriter<IConvertible> dataWriter; 

        private IList<IParameterValue> parametersValues;

        /// <summary>
        /// Constructor of the ParameterValueRepository.
        /// </summary>
        /// <param name="dataReader">A reader providing the parameter values.</param>
        /// <exception cref="ArgumentNullException">Throws if an argument is null.</exception>
        public ParameterValueRepository(IDataReader<IConvertible> dataReader)
        {
            if (dataReader == null)
            {
                throw new ArgumentNullException("dataReader");
            }
            this.dataReader = dataReader;
            // Starts empty, so GetTemporary throws until InitAll has loaded the values.
            parametersValues = new List<IParameterValue>();
        }

        public ParameterValueRepository() { } 

        public ParameterValueRepository(IDataReader<IConvertible> dataReader, IDataWriter<IConvertible> dataWriter)
        {
            if (dataReader == null)
            {
                throw new ArgumentNullException("dataReader");
            }

            if (dataWriter == null)
            {
                throw new ArgumentNullException("dataWriter");
            }

            this.dataReader = dataReader;
            this.dataWriter = dataWriter;
        }

        /// <summary>
        /// Get an IParameterValue.
        /// </summary>
        /// <param name="id">The id (i.e. title) of the parameter to be get.</param>
        /// <returns>Returns Parameter Value as an IParameterValue.</returns>
        public IParameterValue Get(string id)
        {
            // Reads straight from the reader each time; temporary edits are not reflected here.
            return new ParameterValue(id, dataReader.Read(id));
        }

        /// <summary>
        /// Get temporary saved IParameterValue. With 'SetTemporary' a new value can be set temporary (it is only stored temporary in memory). With 'SaveAllTemporary' the temporary stored value can be stored to file system.
        /// This functionality is needed for 'allow editing safety parameters'.
        /// </summary>
        /// <param name="id">The title of the parameter to be get.</param>
        /// <returns>The parameter value as an IParameterValue.</returns>
        public IParameterValue GetTemporary(string id)
        {
            // Single throws when the id is absent or occurs more than once in the working copy.
            return parametersValues.Single(parameter => parameter.ParameterId == id);
        }
        /// <summary>
        /// Initialize a list of all parameters. These list of parameters is temporary stored to memory.
        /// </summary>
        public void InitAll()
        {
            // Replaces the working copy, discarding any unsaved temporary edits.
            parametersValues = GetAll();
        }

        /// <summary>
        /// Get a list of all IParameterValue.
        /// </summary>
        /// <returns>The list of all parameters values fetch from storage.</returns>
        public IList<IParameterValue> GetAll()
        {
            List<IParameterValue> parameterValues = new List<IParameterValue>();
            foreach (KeyValuePair<string, IConvertible> keyValuePair in dataReader.ReadAll())
            {
                parameterValues.Add(new ParameterValue(keyValuePair.Key, keyValuePair.Value));
            }
            return parameterValues;
        }

        public void SetTemporary(IParameterValue value)
        {
            // Looks up by id first, so an unknown id throws from Single instead of being added.
            IParameterValue pValue = this.GetTemporary(value.ParameterId);
            int index = parametersValues.IndexOf(pValue);
            if (index != -1)
            {
                parametersValues[index] = value;
            }
        }

        /// <summary>
        /// 'Save' all temporary stored parameters to file system.
        /// </summary>
        public void SaveAllTemporary()
        {
            // Writes the complete working copy, so InitAll must have run or the writer gets an
            // empty set.
            SaveAll(parametersValues);
        }

        /// <summary>
        /// Save a value of a parameter to file system.
        /// </summary>
        /// <param name="value">The value to be saved as an IParameterValue.</param>
        /// <exception cref="ArgumentNullException">Throws if the given value is null.</exception>
        public void Save(IParameterValue value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // Needs the constructor that takes a writer; otherwise dataWriter is null.
            dataWriter.Write(value.ParameterId, value.Value);
        }

        /// <summary>
        /// Save a given list of all parameter values to file system
        /// </summary>
        /// <param name="values">The list of all parameters values to save.</param>
        public void SaveAll(IList<IParameterValue> values)
        {
            if (values == null)
            {
                throw new ArgumentNullException("values");
            }
            Dictionary<string, IConvertible> valuesAsKeyValueDict = new Dictionary<string, IConvertible>();
            foreach(IParameterValue paraValue in values)
            {
                // Indexer assignment makes a later duplicate id overwrite an earlier one instead
                // of throwing.
                valuesAsKeyValueDict[paraValue.ParameterId] = paraValue.Value;
            }
            dataWriter.WriteAll(valuesAsKeyValueDict);
        }
    }
}
