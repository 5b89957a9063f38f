/*
 * A patient as stored on a device, with the test data converted from the device's records for him.
 * Devices that keep no patient (a single last result) use the empty constructor.
 */
using System;
using System.Collections.Generic;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.ViewModelsLib.Interface;

namespace DRATELIO.Hardware.DeviceManagement.Class
{
    public class DevicePatient : IDevicePatient
    {
        public DevicePatient()
        {
        }

        public DevicePatient(string firstName, string lastName, DateTime birthDate, Guid uniqueId)
            : this(firstName, lastName, birthDate, uniqueId, null)
        {
        }

        public DevicePatient(string firstName, string lastName, DateTime birthDate, Guid uniqueId, string id)
        {
            FirstName = firstName;
            LastName = lastName;
            BirthDate = birthDate;
            UniqueId = uniqueId;
            Id = id;
        }

        public DateTime BirthDate { get; }
        public string Id { get; }
        public string FirstName { get; }
        public string LastName { get; }
        public IReadOnlyList<ITestData> TestDataList { get; set; } = Array.Empty<ITestData>();
        public Guid UniqueId { get; }
    }
}
