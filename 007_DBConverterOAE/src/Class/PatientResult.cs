/*
 * Wraps one converted patient as a list entry whose text is built lazily, the first time
 * Data.Value or ToString is read.
 */
using DBConverterOAE.ViewModels;
using DRATELIO.GuiViewModels.Interface;
using System;

namespace DBConverterOAE.Class
{
    /// <summary>
    /// Represents the result of a patient conversion.
    /// </summary>
    internal class PatientResult : IVirtualizingItem<string>
    {
        /// <summary>
        /// Initializes a new instance of <see cref="PatientResult"/> class.
        /// </summary>
        /// <param name="patientVm">The source patient view model.</param>
        /// <param name="isWithName">
        /// <see langword="true"/>,   if patient ToString() should contain FirstName and LastName, 
        /// <see langword="false"/>,  otherwise.
        /// </param>
        public PatientResult(PatientBaseViewModel patientVm, bool isWithName)
        {
            // The view model is captured, so the text reflects its values at the first read rather
            // than at construction, and Lazy then caches that text.
            Data = new Lazy<string>(() =>
            {
                var socialSecurityNumberResult = patientVm.IsSocialSecurityNumberModified
                    ? ", client-ID had to be changed to "
                    : " ";

                // Example: with first name A, last name B and number 123, the text is a newline
                // followed by "A B 123". If the number was modified, it is a newline followed by
                // "A B, client-ID had to be changed to 123". Without a name, the text starts with
                // the newline and then the separator.
                return "\n"
                    + (isWithName
                        ? $"{patientVm.FirstName} {patientVm.LastName}"
                        : string.Empty)
                    + socialSecurityNumberResult
                    + $"{patientVm.SocialSecurityNumber}";
            });
        }

        /// <summary>
        /// Gets the data in string form.
        /// </summary>
        public Lazy<string> Data { get; }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            return Data.Value;
        }
    }
}
