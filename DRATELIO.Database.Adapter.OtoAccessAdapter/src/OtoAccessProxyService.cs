/*
 * Opens the clinic database host's database (DatabaseType Atlas) for a module. The host is reached
 * through the same SDK as the ADI adapter, so the service is the ADI proxy service: it creates an
 * AdiProxy when the creation criterion holds, and is available when the host's service is
 * installed.
 */
using System;
using System.Collections.Generic;
using DRATELIO.Database.Adapter.AdiAdapter;
using DRATELIO.DataManagement.Enums;

namespace DRATELIO.Database.Adapter.OtoAccessAdapter
{
    public class OtoAccessProxyService<T> : AdiProxyService<T>
    {
        public OtoAccessProxyService(string applicationGuid, IEnumerable<KeyValuePair<Guid, MeasurementCategory>> supportedModules, Predicate<T> createCriterion)
            : base(applicationGuid, supportedModules, createCriterion)
        {
        }
    }
}
