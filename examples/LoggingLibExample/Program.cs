/*
 * Example: writes log entries through 019's MessageLogger and FileLogger and prints the log file.
 * The file goes to %ProgramData%\DRATELIO\Log, or to <DRATELIO_DATA_DIR>/Log when that variable
 * holds an absolute folder.
 */
using System;
using System.IO;
using System.Threading;
using DRATELIO.LoggingLib;
using DirectoryNames = DRATELIO.SybeNo.Class.DirectoryNames;

FileLogger.ThresholdLevel = ThresholdLevelEnum.Medium;
FileLogger.Config("LoggingLibExample.log");

MessageLogger.Log(LevelEnum.Debug, typeof(Program), "not written at Medium");
MessageLogger.Instance.LogInfo(typeof(Program), "example started");
MessageLogger.Instance.LogWarning(typeof(Program), "a warning");
MessageLogger.Log(typeof(Program), ErrorEnum.FS01, "copy failed");

// The entries are written on FileLogger's background loop; give it time before closing the file.
Thread.Sleep(500);
FileLogger.Shutdown();

var file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
    DirectoryNames.Dratelio, DirectoryNames.Log, "LoggingLibExample.log");
Console.WriteLine(file);
Console.WriteLine(File.ReadAllText(file));
