/*
 * Exception that records the name of the file whose access failed. The inner-exception form reuses
 * the inner exception's message.
 */
namespace DRATELIO.SybeNo.Class
{
  using System;

  public class FileAccessException : Exception
  {
    public FileAccessException(string fileName) => FileName = fileName;
    public FileAccessException(string fileName, Exception inner) : base(inner.Message, inner) => FileName = fileName;

    public string FileName { get; }
  }
}
