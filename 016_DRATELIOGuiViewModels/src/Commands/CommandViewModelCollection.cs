/*
 * Enum-keyed command view models whose indexers never hand out null: missing keys, or any key
 * while processing is stopped, return the shared NullCommandViewModel. Hide and Show move entries
 * between this dictionary and a private hidden one.
 */
using DRATELIO.TranslationLib;
using System;
using System.Collections.Generic;

namespace DRATELIO.GuiViewModels.Commands
{
    public class CommandViewModelCollection<T> : Dictionary<T, CommandViewModel>
        where T : struct, Enum
    {
        private readonly Dictionary<T, CommandViewModel> m_hiddenCommandViewModels = new Dictionary<T, CommandViewModel>();

        public CommandViewModelCollection()
        {
            VerifyKeyType();
        }

        /// <summary>
        /// Declared with new, so code holding the object as a Dictionary uses the base indexer,
        /// which throws KeyNotFoundException for missing keys.
        /// </summary>
        public new CommandViewModel this[T key]
        {
            get => ContainsKey(key) && !IsStopped ? base[key] : NullCommandViewModel.Instance;
            set => base[key] = value;
        }

        /// <summary>
        /// Enum.TryParse accepts names and numeric strings and is case-sensitive; text that fails
        /// to parse gives the null command.
        /// </summary>
        public new CommandViewModel this[string key] =>
            Enum.TryParse(key, out T actionKey) ? this[actionKey] : NullCommandViewModel.Instance;

        public bool IsStopped { get; private set; }

        public void StopProcessing() => IsStopped = true;
        public void RestartProccessing() => IsStopped = false;

        private static void VerifyKeyType()
        {
            if (!typeof(T).IsEnum) { throw new ArgumentException("T must be an enumerated type"); }
        }

        public void Show(T key)
        {
            if(m_hiddenCommandViewModels.TryGetValue(key, out var commandViewModel))
            {
                // Add throws ArgumentException if the key was set again through the indexer while
                // it was hidden.
                this.Add(key, commandViewModel);
                m_hiddenCommandViewModels.Remove(key);
            }
        }

        public void Hide(T key)
        {
            if (TryGetValue(key, out var commandViewModel))
            {
                m_hiddenCommandViewModels.Add(key, commandViewModel);
                this.Remove(key);
            }
        }

        public CommandViewModel Seek(T command)
        {
            // Hidden keys give the null command; other keys go through the indexer, which also
            // covers the stopped state.
            return m_hiddenCommandViewModels.ContainsKey(command) ? NullCommandViewModel.Instance : this[command];
        }
    }
}
