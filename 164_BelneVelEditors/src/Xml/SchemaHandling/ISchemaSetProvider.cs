/*
 * Returns an XML schema set for a schema name and krcVersion.
 */
using System;
using System.Xml.Schema;

namespace BelneVel.Editors.Xml.SchemaHandling
{
    public interface ISchemaSetProvider
    {
        XmlSchemaSet GetSchemaSet(string schemaName, Version krcVersion);
    }
}
