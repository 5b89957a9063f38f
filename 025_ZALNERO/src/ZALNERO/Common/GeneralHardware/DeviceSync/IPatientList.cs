/*
 * Loads and saves the patient list, creates patients, removes patients, swaps them by index, and
 * deletes sessions across the list.
 */
namespace ZALNERO.Common.GeneralHardware.DeviceSync
{
    using System;
    using System.Collections.Generic;

    public interface IPatientList
    {
        void Load();

        void Save();

        /// <summary>
        /// The two NewPatient overloads differ only by the trailing bool? isFemale argument.
        /// </summary>
        IPatient NewPatient(Guid guid, string firstName, string lastName, string address, string zip, DateTime birthDate, string phone, string id, bool? isFemale);

        IPatient NewPatient(Guid guid, string firstName, string lastName, string address, string zip, DateTime birthDate, string phone, string id);

        void RemovePatient(IPatient patient);

        void Swap(int patient1Index, int patient2Index);

        IPatient this[int index] { get; }

        /// <summary>
        /// ListChanged is settable as well as readable, so callers can reset it.
        /// </summary>
        bool ListChanged { get; set; }

        void DeleteSessions();

        IEnumerable<IPatient> Clients { get; }
    }
}
