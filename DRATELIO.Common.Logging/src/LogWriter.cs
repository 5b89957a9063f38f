/*
 * Base of the destinations an ObservableLogger writes its entries to.
 */
namespace DRATELIO.Common.Logging
{
  using System.Threading.Tasks;
  using Interface;

  public abstract class LogWriter
  {
    public abstract void Write(ILogEventArgs args);

    public virtual Task ShutdownAsync() => Task.CompletedTask;
  }
}
