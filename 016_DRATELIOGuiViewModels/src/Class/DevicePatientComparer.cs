/*
 * Compares device patients by UniqueId, or, only when both UniqueIds are empty, by last name,
 * first name and Id.
 */
using DRATELIO.ViewModelsLib.Interface;
using System;
using System.Collections.Generic;

namespace DRATELIO.GuiViewModels.Class
{
    internal class DevicePatientComparer : IEqualityComparer<IDevicePatient>
    {
        public bool Equals(IDevicePatient p1, IDevicePatient p2)
        {
            if (p1 == null && p2 == null)
            {
                return true;
            }
            if (p1 == null || p2 == null)
            {
                return false;
            }
            return Guid.Empty == p1.UniqueId && Guid.Empty == p2.UniqueId
                ? p1.LastName == p2.LastName && p1.FirstName == p2.FirstName && p1.Id == p2.Id
                : p1.UniqueId == p2.UniqueId;
        }

        /// <summary>
        /// Every patient with an empty UniqueId hashes to 0, so patients matched by name always
        /// share a hash, as Equals requires.
        /// </summary>
        public int GetHashCode(IDevicePatient p) => Guid.Empty == p.UniqueId ? 0 : p.UniqueId.GetHashCode();
    }
}
