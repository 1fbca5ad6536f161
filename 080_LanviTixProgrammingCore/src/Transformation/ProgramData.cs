/*
 * Keeps per-program data stores in a protobuf DataStoreList and writes them into the program's
 * .dat code when an update ends. BeginUpdate and EndUpdate wrap the session-variable update.
 * EndUpdate then parses the resulting .dat text, removes an earlier data-store fold and inserts a
 * fresh one just before ENDDAT. The fresh fold holds the serialized list as base64 comment lines.
 * Module variables come from the session variables and are looked up lazily.
 */
namespace LanviTix.ProgrammingCore.Transformation
{
    using System;
    using System.Text;
    using Google.Protobuf;
    using BelneVel.Krl2;
    using BelneVel.Krl2.Contracts;
    using BelneVel.Krl2.DataModel;
    using BelneVel.Krl2.Document;
    using BelneVel.Krl2.ObjectModel;
    using LanviTix.ProgrammingCore.Programs;
    using LanviTix.ProgrammingCore.Transformation.ModelToKrl;

    public class ProgramData : IProgramData
    {
        private readonly IManagedProgram managedProgram;
        private readonly SessionVariables sessionVariables;
        private DataStoreList dataStores;
        private bool disposed;
        private IModuleVariables moduleVariables;

        public ProgramData(IManagedProgram managedProgram, SessionVariables sessionVariables)
        {
            this.managedProgram = managedProgram ?? throw new ArgumentNullException(nameof(managedProgram));
            this.sessionVariables = sessionVariables ?? throw new ArgumentNullException(nameof(sessionVariables));
        }

        /// <summary>
        /// Resolved on first access and cached; later changes to the program's KRL module are not
        /// seen.
        /// </summary>
        public IModuleVariables ModuleVariables => moduleVariables ??
                                                   (moduleVariables =
                                                       sessionVariables.GetModuleVariables(managedProgram
                                                           .GetKrlModule()));

        /// <summary>
        /// Marks the fold holding the stores; GetDataStoreFold finds it with a prefix match on the
        /// fold text.
        /// </summary>
        internal static string DataStoreFoldIdentifier { get; } = "LanviTix";
        /// <summary>
        /// Prefix of every comment line carrying a slice of the base64 data; the reader strips it
        /// again.
        /// </summary>
        internal static string DataStoreIdentifier { get; } = "Data=";
        internal static string PositionPropertiesDataStoreIdentifier { get; } = "PositionProperties";

        /// <summary>
        /// Created on first use, so reading methods test the dataStores field to avoid creating an
        /// empty list.
        /// </summary>
        private DataStoreList DataStores => dataStores ?? (dataStores = new DataStoreList());

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        internal void BeginUpdate()
        {
            sessionVariables.BeginUpdate(managedProgram);
        }

        public IModuleVariables GetModuleVariables(string hintPath)
        {
            return sessionVariables.GetModuleVariables(hintPath);
        }

        internal ProgramDataResult EndUpdate()
        {
            // When no store exists the .dat code is returned as the session produced it, including
            // any fold it already had.
            ProgramDataResult result = sessionVariables.EndUpdate();
            if (IsDataStoreRequired())
            {
                AddDataStores(result);
            }

            return result;
        }

        internal string ToCode()
        {
            // Ends the update, so it belongs after BeginUpdate just as EndUpdate does.
            ProgramDataResult result = EndUpdate();
            return result.DatCode;
        }

        /// <summary>
        /// Returns null for an unknown id or when no store was ever created.
        /// </summary>
        public IStatementDataStore GetDataStore(string id)
        {
            if (dataStores == null || !dataStores.Stores.TryGetValue(id, out DataStore store))
            {
                return null;
            }

            return store;
        }

        public IStatementDataStore CreateDataStore()
        {
            string CreateId()
            {
                // Format "N" gives 32 hex digits; the id starts as the first 6 and grows one digit
                // per clash, e.g. "3fa9c1" taken becomes "3fa9c10".
                string guidDigits = Guid.NewGuid().ToString("N");
                string candidate = guidDigits.Substring(0, 6);
                while (DataStores.Stores.ContainsKey(candidate))
                {
                    candidate = guidDigits.Substring(0, candidate.Length + 1);
                }

                return candidate;
            }

            string id = CreateId();
            // Id is unused at this point, so this always creates and registers a new store.
            return GetOrCreateDataStore(id);
        }

        public IStatementDataStore GetOrCreateDataStore(string id)
        {
            if (DataStores.Stores.TryGetValue(id, out DataStore store))
            {
                return store;
            }

            // A new store is added at once, so repeated calls with one id return the same object.
            store = new DataStore { Id = id };
            DataStores.Stores.Add(id, store);
            return store;
        }

        /// <summary>
        /// Does nothing when the id is unknown or no list exists.
        /// </summary>
        public void RemoveDataStore(string id)
        {
            if (dataStores == null)
            {
                return;
            }

            if (dataStores.Stores.ContainsKey(id))
            {
                dataStores.Stores.Remove(id);
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                }
            }

            disposed = true;
        }

        private static void RemoveExistingDataStores(IDeclarationList declarationList, TextDocument document)
        {
            IKrlFold existingFold = declarationList.GetDataStoreFold();
            if (existingFold != null)
            {
                DocumentLine line = document.GetLineByNumber(existingFold.Line);
                // Without an EndFold only the fold's own line is removed.
                DocumentLine endLine = document.GetLineByNumber(existingFold.EndFold?.Line ?? existingFold.Line);
                // Ends at the start of the next line so the fold's line break goes too; on the
                // last line it ends at that line's end.
                TextSegment textSegment = new TextSegment
                {
                    StartOffset = line.Offset,
                    EndOffset = endLine.LineNumber < document.LineCount
                        ? document.GetLineByNumber(endLine.LineNumber + 1).Offset
                        : endLine.EndOffset
                };
                document.Remove(textSegment);
            }
        }

        private void AddDataStores(ProgramDataResult moduleData)
        {
            if (dataStores == null || dataStores.Stores.Count == 0)
            {
                return;
            }

            // The code is parsed only to locate ENDDAT and any existing data-store fold.
            KrlModel model = new KrlModelBuilder().Build();
            string datPath = moduleData.Program.FullPath + ".dat";
            // With no .dat code a minimal DEFDAT…ENDDAT block is made so the stores have a place
            // to go.
            string datCode = moduleData.DatCode ?? "DEFDAT " + moduleData.Program.Name + Environment.NewLine + "ENDDAT";
            IKrlModule module = model.Parse(datPath, datCode);
            moduleData.DatCode = AddOrReplaceStore(datCode, module.DeclarationList);
        }

        private string AddOrReplaceStore(string datCode, IDeclarationList declarationList)
        {
            TextDocument document = new TextDocument(datCode);
            int endDatOffset = document.GetOffset(declarationList.EndDat.Line, declarationList.EndDat.Column);
            // The anchor is taken before the old fold is removed, so it follows ENDDAT when text
            // before it shifts.
            TextAnchor industrialDatOffset = document.CreateAnchor(endDatOffset);

            RemoveExistingDataStores(declarationList, document);
            InsertNewDataStores(document, industrialDatOffset);

            return document.Text;
        }

        private void InsertNewDataStores(TextDocument document, TextAnchor insertionAnchor)
        {
            StringBuilder builder = new StringBuilder();
            // The ";%{h}" suffix is written into the fold header line as is.
            builder.AppendLine(";FOLD " + DataStoreFoldIdentifier + ";%{h}");
            builder.AppendLine(GetDataStoreString() ?? "");
            builder.AppendLine(";ENDFOLD " + DataStoreFoldIdentifier);
            document.Insert(insertionAnchor.Offset, builder.ToString());
        }

        private string GetDataStoreString()
        {
            // An empty list serializes to no bytes, so the base64 text and the result are empty.
            string data = Convert.ToBase64String(DataStores.ToByteArray());
            if (string.IsNullOrEmpty(data))
            {
                return string.Empty;
            }

            // Example: 600 base64 characters give three lines of 250, 250 and 100 characters, each
            // starting ";Data=".
            StringBuilder builder = new StringBuilder(";" + DataStoreIdentifier);
            int lineLength = 0;
            foreach (char c in data)
            {
                builder.Append(c);
                lineLength++;
                // At an exact multiple of 250 a last ";Data=" line with no data follows.
                if (lineLength >= 250)
                {
                    lineLength = 0;
                    builder.AppendLine();
                    builder.Append(";" + DataStoreIdentifier);
                }
            }

            return builder.ToString();
        }

        private bool IsDataStoreRequired()
        {
            return dataStores != null && dataStores.Stores.Count > 0;
        }
    }
}
