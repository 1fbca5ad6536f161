using System;
using System.Data;
using System.Data.SqlServerCe;
using System.Globalization;
using System.IO;
using System.IO.Compression;

namespace Syritia.Internal.Archive
{
	/// <summary>
	/// Archive type of project files stored in a SQL Server Compact database: every folder and file is one row of the
	/// table FileObjects (Name, Folder path with '\', Attributes, Data), the layout the project transformer reads.
	/// Folder rows carry <see cref="FileAttributes.Directory"/> and no data; file rows flagged
	/// <see cref="FileAttributes.Compressed"/> hold gzip data. Saving writes a new database with the tables FileObjects
	/// and Backup.
	/// </summary>
	internal class SqlCeArchive : ProjectArchive
	{
		private const string ConnectionString = "Data Source=\"{0}\"; ssce:mode=Read Write; ssce:max database size=4091";

		private const string CreateTable = "CREATE TABLE [{0}] (Name nvarchar(128), Folder nvarchar(255), Attributes int NOT NULL, Data image, PRIMARY KEY ( Name, Folder ) )";

		private const string SelectAll = "SELECT Name, Folder, Attributes, Data FROM FileObjects";

		private const string InsertObject = "INSERT INTO FileObjects(Name, Folder, Attributes, Data) VALUES (@name, @folder, @attributes, @data)";

		/// <summary>Reads every row of FileObjects into the folders and files of the archive.</summary>
		protected override void ReadEntries(string dataSource)
		{
			using (var connection = new SqlCeConnection(string.Format(CultureInfo.InvariantCulture, ConnectionString, dataSource)))
			{
				connection.Open();
				using (var command = new SqlCeCommand(SelectAll, connection))
				{
					var reader = command.ExecuteReader();
					try
					{
						while (reader.Read())
						{
							var folder = reader.GetString(1);
							var path = string.IsNullOrEmpty(folder) ? reader.GetString(0) : folder + "\\" + reader.GetString(0);
							var attributes = (FileAttributes)reader.GetInt32(2);
							if ((attributes & FileAttributes.Directory) == FileAttributes.Directory)
							{
								((ArchiveFolder)this.CreateFolder(path)).Attributes = attributes;
								continue;
							}

							var data = reader.GetValue(3) as byte[] ?? new byte[0];
							if ((attributes & FileAttributes.Compressed) == FileAttributes.Compressed)
							{
								data = Decompress(data);
							}

							var file = (ArchiveFile)this.CreateFile(path);
							file.Data = data;
							file.Attributes = attributes & ~FileAttributes.Compressed;
						}
					}
					finally
					{
						reader.Close();
					}
				}
			}
		}

		/// <summary>Writes all folders and files to a new database <paramref name="dataSource"/>.</summary>
		public override void Compact(string dataSource)
		{
			var temp = dataSource + ".tmp";
			if (File.Exists(temp))
			{
				File.Delete(temp);
			}

			var connectionString = string.Format(CultureInfo.InvariantCulture, ConnectionString, temp);
			using (var engine = new SqlCeEngine(connectionString))
			{
				engine.CreateDatabase();
			}

			using (var connection = new SqlCeConnection(connectionString))
			{
				connection.Open();
				foreach (var table in new[] { "FileObjects", "Backup" })
				{
					using (var command = new SqlCeCommand(string.Format(CultureInfo.InvariantCulture, CreateTable, table), connection))
					{
						command.ExecuteNonQuery();
					}
				}

				foreach (var obj in this.AllObjects(this))
				{
					var file = obj as ArchiveFile;
					using (var command = new SqlCeCommand(InsertObject, connection))
					{
						command.Parameters.AddWithValue("@name", obj.Name);
						command.Parameters.AddWithValue("@folder", obj.FolderName);
						command.Parameters.AddWithValue("@attributes", file == null ? obj.Attributes | FileAttributes.Directory : obj.Attributes & ~FileAttributes.Directory);
						command.Parameters.Add(new SqlCeParameter("@data", SqlDbType.Image)).Value = file == null ? (object)DBNull.Value : file.Data;
						command.ExecuteNonQuery();
					}
				}
			}

			if (File.Exists(dataSource))
			{
				File.Delete(dataSource);
			}

			File.Move(temp, dataSource);
		}

		private static byte[] Decompress(byte[] data)
		{
			using (var gzip = new GZipStream(new MemoryStream(data), CompressionMode.Decompress))
			using (var buffer = new MemoryStream())
			{
				gzip.CopyTo(buffer);
				return buffer.ToArray();
			}
		}
	}
}
