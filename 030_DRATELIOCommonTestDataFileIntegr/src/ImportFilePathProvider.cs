/*
 * Finds the import files to read in a directory, either every file with the given extension or one
 * named file, and reports access problems as FileAccessException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DRATELIO.Common.TestData.FileIntegration.Exceptions;
using DRATELIO.Common.TestData.FileIntegration.Extensions;

namespace DRATELIO.Common.TestData.FileIntegration
{
    public static class ImportFilePathProvider
    {
        public static IEnumerable<string> GetImportFilePaths(string directory, string fileName, string extension)
        {
            // A missing directory is reported with the full path the caller asked for.
            if (!Directory.Exists(directory))
            {
                throw new FileAccessException(Path.Combine(directory, fileName + extension));
            }

            try
            {
                switch (fileName)
                {
                    // A null, empty or "*" name selects every top-level file matching "*" plus the
                    // extension, such as "*.gdt".
                    case null:
                    case "":
                    case "*":
                        return Directory.GetFiles(directory, $"*{extension}", SearchOption.TopDirectoryOnly).Where(File.Exists);
                    default:
                        // A named file yields a one-item sequence, or an empty one if the file
                        // does not exist.
                        return Path.Combine(directory, fileName + extension).ToEnumerable().Where(File.Exists);
                }
            }
            catch (Exception exception)
            {
                // Any failure from listing or building the path is wrapped with the file name and
                // extension.
                throw new FileAccessException(fileName + extension, exception);
            }
        }
    }
}
