/*
 * Picks the single external file a removal path refers to. Files moved in R1 are searched first,
 * and each failed lookup is reported as DuplicateExternalFileException.
 */
namespace BelneVel.AtomsServices.OptionHandling
{
    using BelneVel.Atoms.Device;
    using BelneVel.AtomsServices.Interfaces.OptionHandling;
    using BelneVel.AtomsServices.OptionHandling.Contracts.CustomExceptions;

    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class OptionExternalFileToRemoveFilter : IOptionExternalFileToRemoveFilter
	{
        public IExternalFile GetOptionExternalFileToRemove(string filePathToRemove, IList<IExternalFile> movedExternalFilesInR1, IEnumerable<IExternalFile> optionExternalFiles)
		{
            // This is resolved before the try block, so any exception from the resolver is not
            // wrapped.
            var relativeFileToRemoveTarget = TargetFileResolver.GetResolvedRelativeTargetFilePath(filePathToRemove);

            try
	        {
                // This check compares the raw ActionParameter with the path, ignoring case and
                // without resolving targets; a null list skips straight to the option files.
                if (movedExternalFilesInR1 != null && movedExternalFilesInR1.Any(x => x.Manifest.ActionParameter.Equals(filePathToRemove, StringComparison.InvariantCultureIgnoreCase)))
                {
                    return movedExternalFilesInR1.Single(x => x.Manifest.ActionParameter.Equals(filePathToRemove, StringComparison.InvariantCultureIgnoreCase));
                }

                // Both sides are resolved here, so different paths that resolve to one target
                // count as the same file; Single throws when there is no match as well as when
                // there are several.
                return optionExternalFiles.Single(optionExternalFile => string.Equals(TargetFileResolver.GetResolvedRelativeTargetFilePath(optionExternalFile.Manifest.ActionParameter), relativeFileToRemoveTarget, StringComparison.InvariantCultureIgnoreCase));
	        }
	        catch (InvalidOperationException exception)
	        {
                // An absent file therefore raises the same exception type as a duplicate.
                throw new DuplicateExternalFileException(string.Format(Resources.DuplicateExternalFileErrorMessage, filePathToRemove), exception);
	        }
		}
	}
}
