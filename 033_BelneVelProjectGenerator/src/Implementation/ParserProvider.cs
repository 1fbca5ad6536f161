/*
 * Creates a new parser for one of a fixed set of case-sensitive format names, passing the service
 * provider to every parser except the configuration one.
 */
using System;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.ProjectGenerator.Parser;

namespace BelneVel.ProjectGenerator.Implementation
{
    internal class ParserProvider : LightWeightService, IParserProvider
    {
        public ParserProvider(IServiceProvider serviceProvider) : base(serviceProvider)
        {
        }

        public IParser GetParser(string name)
        {
            switch (name)
            {
                case "BSI":
                    return new BsiParser(this.ServiceProvider);
                case "BSIKRob":
                    return new BsiKRobParser(this.ServiceProvider);
                case "ATD":
                    return new AtdParser(this.ServiceProvider);
                case "Configuration":
                    return new ConfigParser();
                case "VersionINI":
                    return new VersionIniParser(this.ServiceProvider);
                // Any other name, including null, raises ParserUnknown carrying the requested
                // name.
                default:
                    throw MessageHelper.CreateException(ExceptionSource.Application, ProjectGeneratorErrorCode.ParserUnknown, name);
            }
        }
    }
}
