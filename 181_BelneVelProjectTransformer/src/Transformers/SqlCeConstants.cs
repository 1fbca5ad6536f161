/*
 * Holds the SQL text and connection string template used by both transformers; readers rely on the
 * SELECT column order for ordinals 0 to 3.
 */
namespace BelneVel.ProjectTransformer.Transformers
{
    internal class SqlCeConstants
    {
        /// <summary>
        /// Usage: FileObjects
        /// </summary>
        internal const string SqlCeSelectAll = @"SELECT Name, Folder, Attributes, Data FROM FileObjects";

        /// <summary>
        /// {0} is the table name; CreateEmptyDatabase uses it for FileObjects and Backup. The
        /// primary key on Name and Folder rejects a second row with the same pair, so repeated
        /// files are written with SqlCeUpdateFile.
        /// </summary>
        internal const string SqlCeCreateTable = "CREATE TABLE [{0}] (Name nvarchar(128), Folder nvarchar(255), Attributes int NOT NULL, Data image, PRIMARY KEY ( Name, Folder ) )";
        
        /// <summary>
        /// Usage: FileObjects
        /// </summary>
        internal const string SqlCeAddFile = "INSERT INTO FileObjects(Name, Folder, Attributes, Data) VALUES (@paramName, @paramFolder, @paramAttributes, @paramData)";
        
        /// <summary>
        /// Usage: FileObjects
        /// </summary>
        internal const string SqlCeUpdateFile = "UPDATE FileObjects SET Attributes = @paramAttributes, Data = @paramData WHERE (Name = @paramName) AND (Folder = @paramFolder)";
        
        /// <summary>
        /// Usage: FileObjects
        /// </summary>
        internal const string SqlCeAddFolder = "INSERT INTO FileObjects(Name, Folder, Attributes ) VALUES (@paramName, @paramFolder, @paramAttributes)";

        /// <summary>
        /// {0} is the database path, {1} the ssce mode (the callers pass Shared Read or Read Write)
        /// and {2} the temp file directory.
        /// </summary>
        internal const string ConnectionString = "Data Source=\"{0}\"; ssce:mode={1}; ssce:max buffer size=256; ssce:max database size=4091; ssce:temp file directory=\"{2}\"; ssce:temp file max size=4091; ssce:autoshrink threshold=40";
    }
}
