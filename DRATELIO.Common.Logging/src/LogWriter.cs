/*
 * Base of the destinations an ObservableLogger writes its entries to.
 */
using System.Threading.Tasks;
using DRATELIO.Common.Logging.Interface;

namespace DRATELIO.Common.Logging
{
    public abstract class LogWriter
    {
        public abstract void Write(ILogEventArgs args);

        public virtual Task ShutdownAsync() => Task.CompletedTask;
    }
}
