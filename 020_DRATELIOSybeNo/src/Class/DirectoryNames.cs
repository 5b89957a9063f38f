/*
 * Folder names under the common and the user's application-data folders. The environment
 * variable DRATELIO_DATA_DIR replaces the company folder; an absolute path there moves all data
 * and log folders to it (tests point it at a temporary folder).
 */
namespace DRATELIO.SybeNo.Class
{
  using System;

  public static class DirectoryNames
  {
    public static string Dratelio
      => Environment.GetEnvironmentVariable("DRATELIO_DATA_DIR") is { Length: > 0 } directory ? directory : "DRATELIO";

    public static readonly string Log = "Log";
    public static readonly string Export = "Export";
    public static readonly string Import = "Import";
  }
}
