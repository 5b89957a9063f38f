/*
 * Groups the basic, tone, speech and service settings behind one read-only entry point.
 */
namespace Dratelio.Paris
{
  public interface ISettings
  {
    IBasicSettings Basic  { get; }
    IToneSettings Tone    { get; }
    ISpeechSettings Speech{ get; }

    IServiceSettings Service{ get; }
  }
}
