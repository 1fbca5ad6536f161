/*
 * Builds one immutable row of the SctlParaSg parameter list from a parameter value and its
 * description. It copies id, name, type name, value and index, and renders the value's bytes as
 * hex. Everything is computed once in the constructor, so the row does not follow later changes to
 * the value.
 */
using System;
using System.Text;
using BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories;
using BelneVel.SafetyConfig.Repositories.ParameterValueRepositories;
namespace BelneVel.RuntimeTools.SafetyParameterViewer.SctlParaSg
{
    public class ParameterViewModel
    {
        #region constructors

        public ParameterViewModel(IParameterValue parameter, IParameterInfo parameterInfo)
        {
            if (parameter == null)
            {
                throw new System.ArgumentNullException("parameter");
            }

            if (parameterInfo == null)
            {
                throw new System.ArgumentNullException("parameterInfo");
            }

            this.Id = parameter.ParameterId;
            this.Name = parameterInfo.Name;
            this.Type = parameterInfo.DataType.Name;
            this.Value = parameter.Value;

            // Encodes the value into bytes according to its description. An empty result makes
            // GetHexBytes throw, so the constructor fails.
            byte[] byteArray = ParameterValueConverter.CreateBufferFromValue(parameterInfo, parameter.Value);

            this.HexBytes = this.GetHexBytes(byteArray);
            this.Index = parameterInfo.Index;
        }

        #endregion

        #region properties

        public string HexBytes { get; }

        public string Id { get; }

        public uint Index { get; }

        public string Name { get; }


        public string Type { get; }

    

        public IConvertible Value { get; }


        #endregion

        #region methods
        /// <summary>
        /// Formats each byte as two uppercase hex digits separated by single spaces; for example,
        /// {0x01, 0xAB} becomes "01 AB". Null input throws ArgumentNullException, and empty input
        /// throws ArgumentException.
        /// </summary>
        private string GetHexBytes(byte[] byteArray)
        {
            if (byteArray == null)
            {
                throw new ArgumentNullException("byteArray");
            }

            if (byteArray.Length == 0)
            {
                throw new ArgumentException("Argument 'byteArray' must have at least one element!");
            }

            StringBuilder hexBuilder = new StringBuilder();
            for (uint k = 0; k < byteArray.Length; k++)
            {
                hexBuilder.AppendFormat("{0:X2} ", byteArray[k]);
            }

            if (hexBuilder.Length != 0)
            {
                hexBuilder.Length--;
            }

            return hexBuilder.ToString();
        }
        #endregion
    }
}
