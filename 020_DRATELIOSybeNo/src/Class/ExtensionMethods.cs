/*
 * Extension helpers for strings, paths, assemblies, special folders, tasks and date offsets. The
 * path regexes are built once from the platform's invalid file-name characters. IsValidFilePath
 * uses IsRootedFilePath to drop a two-character root, then searches the rest for invalid
 * characters, with both separators allowed. IsValidFilePathStart accepts only a bare drive such as
 * "C:" or a bare pair of separators. FireAndForgetSafeAsync awaits a task no caller waits on and
 * passes any exception to the optional logger.
 */
namespace DRATELIO.SybeNo.Class
{
  using System;
  using System.Diagnostics;
  using System.IO;
  using System.Linq;
  using System.Reflection;
  using System.Text.RegularExpressions;
  using System.Threading.Tasks;
  using Common.Logging.Interface;

  public static class ExtensionMethods
  {
    public static string GetProductVersion(this Assembly executingAssembly)
    {
      // A null assembly or a null location gives an empty string instead of an exception.
      if (executingAssembly?.Location == null) return System.String.Empty;
      var fileVersionInfo = FileVersionInfo.GetVersionInfo(executingAssembly.Location);
      return fileVersionInfo.ProductVersion;
    }
    public static bool IsValidFileName(this string fileName)
    {
      // All invalid characters are escaped into one character class, so a single match anywhere in
      // the name makes it invalid.
      var regex = new Regex($"[{Regex.Escape(new string(Path.GetInvalidFileNameChars()))}]");
      return !regex.IsMatch(fileName);
    }
    /// <summary>
    /// Separators are taken out of the invalid set so that folder paths pass while every other
    /// invalid file-name character still fails.
    /// </summary>
    private static readonly char[] m_invalidPathChars
      = Path.GetInvalidFileNameChars().Except(new[] { '\\', '/' }).ToArray();

    private static readonly Regex m_pathRegex
      = new Regex($"[{Regex.Escape(new string(m_invalidPathChars))}]");

    private static readonly string m_pathSeparatorPattern
      = $"[{Regex.Escape(Path.DirectorySeparatorChar.ToString())}{Regex.Escape(Path.AltDirectorySeparatorChar.ToString())}]";

    private static readonly Regex m_uncRegex
      = new Regex($"^{m_pathSeparatorPattern}{m_pathSeparatorPattern}");

    /// <summary>
    /// Matches a letter, a colon and one separator, e.g. "C:\".
    /// </summary>
    private static readonly Regex m_driveRegex
      = new Regex($"^[A-Z|a-z]:{m_pathSeparatorPattern}");

    private static readonly Regex m_pathStartRegex
      = new Regex($"^[A-Z|a-z]:$|^{m_pathSeparatorPattern}{m_pathSeparatorPattern}$");

    public static bool IsValidFilePath(this string filePath)
    {
      // For a rooted path only the first two characters are dropped. For "C:\a" this removes the
      // drive colon from the test, and for "\\srv\x" it removes the leading separator pair.
      return !m_pathRegex.IsMatch(IsRootedFilePath(filePath) ? filePath.Substring(2) : filePath);
    }

    public static bool IsRootedFilePath(this string filePath)
    {
      // Anything shorter than three characters, such as "C:" or "\\", is never counted as rooted.
      if (filePath.Length < 3) return false;
      if (m_uncRegex.IsMatch(filePath)) return true;
      return m_driveRegex.IsMatch(filePath);
    }

    public static bool IsValidFilePathStart(this string filePath)
    {
      return m_pathStartRegex.IsMatch(filePath);
    }

    public static bool StartsWith(this string value, string part)
    {
      // The leading characters are compared case-sensitively, and null on either side gives false.
      if (value == null || part == null || value.Length < part.Length) return false;
      return value.Substring(0, part.Length).Equals(part);
    }

    public static string GetFolderPath(this Environment.SpecialFolder specialFolder)
    {
      // MyComputer has no file-system folder, so a fixed shell path string is returned for it
      // instead of asking Environment.
      return Environment.SpecialFolder.MyComputer == specialFolder
        ? @"::{20D04FE0-3AEA-1069-A2D8-08002B30309D}"
        : Environment.GetFolderPath(specialFolder);
    }

    public static string ToPathFriendly(this string value)
    {
      // Every invalid file-name character is replaced by '-', so "a:b?c" becomes "a-b-c".
      return Path.GetInvalidFileNameChars()
        .Aggregate(value, (current, invalidChar) => current.Replace(invalidChar, '-'));
    }

    public static async void FireAndForgetSafeAsync(this Task task, ILogger logger = null)
    {
      try
      {
        // The exception is caught here and never reaches the caller. Without a logger it is
        // dropped.
        await task;
      }
      catch (Exception ex)
      {
        logger?.LogError(typeof(ExtensionMethods), "An error occured during FireAndForgetSafeAsync", ex, nameof(FireAndForgetSafeAsync));
      }
    }

    public static string ToShortDateString(this DateTimeOffset dateTimeOffset)
    {
      // Uses the DateTime part as it stands, ignoring the offset, and formats it with the current
      // culture.
      return dateTimeOffset.DateTime.ToShortDateString();
    }

    public static string ToShortTimeString(this DateTimeOffset dateTimeOffset)
    {
      return dateTimeOffset.DateTime.ToShortTimeString();
    }
  }
}
