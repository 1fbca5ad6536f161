/*
 * Fills an Arguments object from the command line, picks a transformer from Action and
 * SourceFormat, and runs it on one file or on every .wvs and .afc file in a source directory. Each
 * file runs in its own try block, so a failure is logged and the loop moves on to the next file.
 * Failures decide the exit code taken from ReturnCodes. A Stopwatch times the run, and its elapsed
 * time is logged at the end unless no transformer matches.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using BelneVel.CoreUtil.CommandLineArguments;
using BelneVel.CoreUtil.IO.Compression.Zip;
using BelneVel.CoreUtil.Logging;
using BelneVel.ProjectTransformer.Contracts;
using BelneVel.ProjectTransformer.Transformers;

namespace BelneVel.ProjectTransformer
{
    internal class Program
    {
        private static int Main(string[] args)
        {
            var arguments = new Arguments();
            var commandLineArgumentParser = new CommandLineArgumentParser(true);
            // Values from args are applied onto the properties of arguments before anything else
            // reads them.
            commandLineArgumentParser.OverridePropertiesByCommandLineArgs(arguments, null, args);

            var logger = GetLogger(arguments);

            var sw = new Stopwatch();
            sw.Start();
            logger.WriteInfo("Processing started...");

            logger.WriteInfo(commandLineArgumentParser.ToString());
            var returnCode = ReturnCodes.Success;
            try
            {
                var transformer = GetTransformer(arguments, logger);
                if (transformer == null)
                {
                    logger.WriteError("Action to perform could not be identified.");
                    // Returning here skips the stopwatch and the final timing log.
                    return (int) ReturnCodes.NoTransformer;
                }

                var files = new List<string>();
                // An existing directory means batch mode, with Destination used as a directory and
                // created if absent. Any other Source is treated as a single file, with
                // Destination as the output file path.
                var sourceIsDirectory = Directory.Exists(arguments.Source);
                if (sourceIsDirectory)
                {
                    if (!Directory.Exists(arguments.Destination))
                    {
                        Directory.CreateDirectory(arguments.Destination);
                    }
                    
                    // Both patterns follow Recursive. Files found in subfolders still land flat in
                    // Destination, because only the file name is joined to it below.
                    files.AddRange(Directory.GetFiles(arguments.Source, "*.wvs", arguments.Recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly));
                    files.AddRange(Directory.GetFiles(arguments.Source, "*.afc", arguments.Recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly));
                }
                else
                {
                    files.Add(arguments.Source);
                }

                foreach (var fileToProcess in files)
                {
                    try
                    {
                        logger.WriteInfo("Processing file: " + fileToProcess);
                        // Example: with Source C:\in and Destination C:\out, the file
                        // C:\in\sub\a.wvs is written to C:\out\a.wvs.
                        transformer.ProcessProject(fileToProcess, sourceIsDirectory ? Path.Combine(arguments.Destination, Path.GetFileName(fileToProcess)) : arguments.Destination);
                    }
                    catch (Exception ex) // try processing all files even if an exception is thrown.
                    {
                        logger.WriteError(ex.ToString());
                        // The code is never reset to Success. With three files and the second
                        // failing, Main returns 1, and it still returns 1 if every file fails.
                        returnCode = files.Count == 1 ? ReturnCodes.UnknownError : ReturnCodes.PartiallySuccess;
                    }
                }
            }
            catch (Exception ex)
            {
                logger.WriteError(ex.ToString());
                // This outer catch handles errors outside the per-file work, such as creating the
                // directory or listing its files.
                returnCode = ReturnCodes.UnknownError;
            }

            sw.Stop();
            logger.WriteInfo("Processing done in: " + sw.Elapsed);
            
            return (int) returnCode;
        }

        private static ILogger GetLogger(Arguments arguments)
        {
            return new ConsoleLogger();
        }

        private static ProjectTransformerBase GetTransformer(Arguments arguments, ILogger logger)
        {
            // DestinationFormat is not read. Repair and SqlCe are the zero members of their enums,
            // so if the parser leaves both unset, this returns a SqlCeRepairer.
            switch (arguments.Action)
            {
                case TransformAction.Transform:
                {
                    if (arguments.SourceFormat == ProjectFormat.SqlCe)
                    {
                        return new SqlCe2ZipTransformer(logger);
                    }

                    return null;
                }
                case TransformAction.Repair:
                {
                    if (arguments.SourceFormat == ProjectFormat.SqlCe)
                    {
                        return new SqlCeRepairer(logger);
                    }

                    return null;
                }
                default:
                {
                    return null;
                }
            }
        }
    }
}
