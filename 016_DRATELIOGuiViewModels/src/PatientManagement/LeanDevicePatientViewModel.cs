/*
 * Holds the basic identity of a patient for display in a list. It can be built from a device
 * patient model or from separate values. Only the model-based constructor keeps the model and sets
 * IsOnDevice. Both constructors replace a null click command with NullCommand.Instance, so
 * ClickCommand is never null.
 */
using System;
using System.Windows.Input;
using DRATELIO.ViewModelsLib;
using DRATELIO.ViewModelsLib.Commands;
using DRATELIO.ViewModelsLib.Interface;

namespace DRATELIO.GuiViewModels.PatientManagement
{
    public class LeanDevicePatientViewModel : BaseViewModel
    {
        public LeanDevicePatientViewModel(IDevicePatient devicePatient, ICommand clickCommand = null)
        {
            Model = devicePatient;
            
            Id = devicePatient.Id;
            FirstName = devicePatient.FirstName;
            LastName = devicePatient.LastName;
            // A default DateTime on the device is treated as a missing birth date and stored as
            // null.
            BirthDate = devicePatient.BirthDate == default(DateTime) ? (DateTime?)null : devicePatient.BirthDate;
            UniqueId = devicePatient.UniqueId;
            ClickCommand = clickCommand ?? NullCommand.Instance;
            IsOnDevice = true;
        }

        public LeanDevicePatientViewModel(string id, string firstName, string lastName, DateTime? birthDate, Guid uniqueId, ICommand clickCommand)
        {
            Id = id;
            FirstName = firstName;
            LastName = lastName;
            BirthDate = birthDate;
            UniqueId = uniqueId;
            ClickCommand = clickCommand ?? NullCommand.Instance;
        }

        public IDevicePatient Model { get; }

        public string Id { get; protected set; }

        public string FirstName { get; protected set; }
        
        public string LastName { get; protected set; }

        /// <summary>
        /// Shows "Doe, Jane" when both names are present. With only one name it shows that name,
        /// such as "Doe". With neither it shows an empty string.
        /// </summary>
        public string Name => !string.IsNullOrEmpty(LastName) && !string.IsNullOrEmpty(FirstName) ? $"{LastName}, {FirstName}" : $"{LastName}{FirstName}";

        public DateTime? BirthDate { get; protected set; }

        /// <summary>
        /// Uses the short date format of the current culture; returns empty text when no birth date
        /// is known.
        /// </summary>
        public string LocalizedDateOfBirth => BirthDate.HasValue ? BirthDate.Value.ToShortDateString() : string.Empty;

        public Guid UniqueId { get; protected set; }

        public bool IsOnDevice { get; }

        public ICommand ClickCommand { get; }

        public bool WasMoved { get; set; }
    }
}
