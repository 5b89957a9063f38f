/*
 * Two read-only flags, for external connections and for session caching.
 */
namespace Dratelio.Paris
{
  public interface IResearchSettings
  {
    bool AllowExternalConnections { get; }
    bool CacheSession             { get; }
  }
}
