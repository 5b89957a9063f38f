/*
 * Pause and resume calls that record where they were called from; member name, file path and line
 * number are filled in automatically when the caller omits them.
 */
using System.Runtime.CompilerServices;

namespace DRATELIO.SybeNo.Interface
{
    public interface IStoppable
    {
        void Pause([CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "",
            [CallerLineNumber] int sourceLineNumber = 0);
        void Resume([CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "",
            [CallerLineNumber] int sourceLineNumber = 0);
    }
}
