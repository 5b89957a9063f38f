/*
 * Queue drained on its own thread, which callers start and stop explicitly.
 */
namespace ZALNERO.Common.CommonTools.EventTools
{
    public interface IThreadedQueue<T>
    {
        void Enqueue(T value);
        void WaitForEmpty();
        void StartThread();
        void StopThread();
    }
}
