/*
 * Delegates parsing to the parser that BsiFileHelper chooses from the file name, so the required
 * result type T depends on that parser.
 */
using JetBrains.Annotations;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.ExceptionHandling;
using System;

namespace BelneVel.ProjectGenerator.Parser
{
    public class BsiParser : LightWeightService, IParser
    {
        #region Construction

        public BsiParser(IServiceProvider serviceProvider) 
            : base(serviceProvider)
        {
        }

        #endregion

        #region IBsiParser

        public T Parse<T>(string fileName) where T : class
        {
            // GetParser throws ArgumentNullException for a null name and NoATDParserAvailable for
            // an unknown one, before any file is opened.
            return BsiFileHelper.GetParser(fileName).Parse<T>(fileName);
        }
        #endregion

    }
}
