/*
 * Stores accepted tones with whether each was heard, and supports undo and clearing.
 */
using System.Threading.Tasks;

namespace DRATELIO.ViewModelsLib.Interface
{
    public interface IToneStorage
    {
        bool CanUndoTone { get; }
        
        Task AcceptTone(bool wasHeard = true);
        Task UndoTone();
        void RemoveAllTones();
    }
}
