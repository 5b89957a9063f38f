/*
 * Holds one editable value of type T with a CustomValueType tag that is fixed at construction.
 * Setting Value raises a change notification so bound views refresh.
 */
using DRATELIO.Simulation.TestDataGenerator.Enums;
using DRATELIO.ViewModelsLib;

namespace DRATELIO.Simulation.TestDataGenerator.Class.Oae
{
    public class CustomValueViewModel<T> : BaseViewModel
    {
        private T m_value;

        public CustomValueViewModel(CustomValueType type, T value)
        {
            Type = type;
            // The constructor writes the field directly, so no notification fires while the object
            // is built.
            m_value = value;
        }

        public CustomValueType Type { get; }

        public T Value
        {
            get => m_value;
            set
            {
                m_value = value;
                OnPropertyChanged(nameof(Value));
            }
        }
    }
}
