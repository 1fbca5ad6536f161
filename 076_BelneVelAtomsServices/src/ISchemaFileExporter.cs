/*
 * Exports named schema files into a directory; callers should dispose the exporter when done.
 */
using System;
using System.Collections.Generic;

namespace BelneVel.AtomsServices;

public interface ISchemaFileExporter : IDisposable
{
    void Export(string exportDirectory, IEnumerable<string> schemaFileNames);
}
