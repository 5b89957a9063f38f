/*
 * An exception that carries the name of a file that could not be accessed. One constructor wraps a
 * cause and reuses that cause's message.
 */
namespace DRATELIO.Common.TestData.FileIntegration.Exceptions;

using System;

/// <summary>
/// Something went wrong during file access.
/// </summary>
public class FileAccessException : Exception
{
    /// <summary>
    /// Initializes a new instance of the <see cref="FileAccessException"/> class.
    /// </summary>
    /// <param name="fileName">The file name of the inaccessible file.</param>
    public FileAccessException(string fileName)
    {
        // This form has no inner exception and keeps the default message of the base class.
        FileName = fileName;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FileAccessException"/> class.
    /// </summary>
    /// <param name="fileName">The file name of the inaccessible file.</param>
    /// <param name="innerException">The exception which leads to this exception.</param>
    public FileAccessException(string fileName, Exception innerException)
        : base(innerException.Message, innerException)
    {
        // innerException must not be null, because its Message is read before this body runs.
        FileName = fileName;
    }

    /// <summary>
    /// Gets the file name.
    /// </summary>
    public string FileName { get; }
}
