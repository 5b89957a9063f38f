/*
 * Builds a display line for one converted patient the first time it is requested.
 */
namespace DBConverter.Class {
    using System;
    using DRATELIO.GuiViewModels.Interface;
    using ViewModels;
    internal class PatientResult : IVirtualizingItem<string> {
        public PatientResult(DRATELIOPatientViewModel patientVm, bool isWithName) {
            // The text is the optional first and last name, then either the client-ID-changed note
            // or a single space, then the social security number; without a name and with an
            // unchanged ID, the line starts with a space.
            Data = new Lazy<string>(() => {
                 var clientIdEnding = patientVm.IsSocialSecurityNumberModified
                         ? ", client-ID had to be changed to "
                         : " ";
                return (isWithName ? patientVm.FirstName + " " + patientVm.LastName : string.Empty) + clientIdEnding + patientVm.SocialSecurityNumber;
            });
        }

        // -------------------------- PROPERTIES --------------------------

        public Lazy<string> Data { get; }

        // -------------------------- OVERRIDES --------------------------

        public override string ToString() {
            return Data.Value;
        }
    }
}
