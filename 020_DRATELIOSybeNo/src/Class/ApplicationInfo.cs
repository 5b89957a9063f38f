/*
 * Names and versions of the running program, read from the entry assembly's attributes.
 * PathFriendlyName is the friendly name made safe for a folder name. ProductVersion leaves out
 * any "+build" suffix, so it parses as a Version.
 */
namespace DRATELIO.SybeNo.Class
{
  using System.Reflection;

  public static class ApplicationInfo
  {
    private static Assembly Assembly => Assembly.GetEntryAssembly() ?? typeof(ApplicationInfo).Assembly;

    public static string CompanyName => Assembly.GetCustomAttribute<AssemblyCompanyAttribute>()?.Company ?? string.Empty;

    public static string ShortCompanyName => CompanyName.Split(' ')[0];

    public static string ProductName => Assembly.GetCustomAttribute<AssemblyProductAttribute>()?.Product ?? FriendlyName;

    public static string FriendlyName => Assembly.GetCustomAttribute<AssemblyTitleAttribute>()?.Title ?? Assembly.GetName().Name;

    public static string PathFriendlyName => FriendlyName.ToPathFriendly();

    public static string BuildVersion => Assembly.GetName().Version?.ToString();

    public static string SoftwareVersion => Assembly.GetName().Version?.ToString(3);

    public static string ProductVersion => Assembly.GetProductVersion()?.Split('+')[0];
  }
}
