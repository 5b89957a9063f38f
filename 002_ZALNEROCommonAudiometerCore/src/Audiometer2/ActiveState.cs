/*
 * Combines a settable active flag with a RunningState. IsActive is true only while both hold.
 * Changed fires when the flag really changes and on every start or stop of the running state.
 */
using System;

namespace ZALNERO.Common.AudiometerCore.Audiometer2
{
   internal class ActiveState
   {
      #region Fields

      private readonly RunningState runningState;
      private bool isActive;

      #endregion

      #region Constructors

      public ActiveState(RunningState runningState)
      {
         this.runningState = runningState;
         runningState.Started += NotifyChanged;
         runningState.Stopped += NotifyChanged;
      }

      #endregion

      #region Properties

      public bool IsActive
      {
         get { return isActive && runningState; }
         set
         {
            if(isActive == value)
            {
               return;
            }

            isActive = value;
            NotifyChanged();
         }
      }

      #endregion

      #region Public events

      /// <summary>
      /// Starts with an empty handler so it can be raised without a null check.
      /// </summary>
      public event Action<bool> Changed = _ => { };

      #endregion

      #region Public methods

      public static implicit operator bool(ActiveState activeState)
      {
         return activeState.IsActive;
      }

      #endregion

      #region Private methods

      private void NotifyChanged()
      {
         // The argument is the stored flag combined with the running state.
         Changed(IsActive);
      }

      #endregion
   }
}
