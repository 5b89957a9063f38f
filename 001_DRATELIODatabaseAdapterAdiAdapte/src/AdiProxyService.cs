/*
 * Creates AdiProxy instances on request. An optional predicate on the caller's argument can veto
 * creation, and availability is reported as whether the backing service is installed. Null is
 * returned both when the predicate rejects the argument and when construction throws, so callers
 * must check for null.
 */
namespace DRATELIO.Database.Adapter.AdiAdapter
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using DataManagement.Enums;
    using DataManagement.Interface;
    using DRATELIO.Common.Logging.Enums;
    using DRATELIO.SybeNo.Class;

    public class AdiProxyService<T> : IDatabaseService<T>
    {
        public AdiProxyService(string applicationGuid, IEnumerable<KeyValuePair<Guid, MeasurementCategory>> supportedModules, Predicate<T> createCriterion)
        {
            this.ApplicationGuid = applicationGuid;
            this.CreateCriterion = createCriterion;
            this.SupportedModules = supportedModules;
        }

        public bool IsAvailable => AdiProxy.IsInstalled;

        public Predicate<T> CreateCriterion { get; }

        public IEnumerable<KeyValuePair<Guid, MeasurementCategory>> SupportedModules { get; }

        protected string ApplicationGuid { get; }

        public IModuleDatabase CreateDatabase(T arg)
        {
            // A null criterion accepts every argument.
            if (this.CreateCriterion != null && !this.CreateCriterion(arg))
            {
                return null;
            }

            try
            {
                return new AdiProxy(this.ApplicationGuid, this.SupportedModules);
            }
            catch (Exception error)
            {
                // The exception is logged and swallowed here, so the caller only sees null.
                MessageLogger.Log(LogLevel.Error, GetType(), "Cannot connect to ADI database!", error);
                return null;
            }
        }

        public Task<IModuleDatabase> CreateDatabaseAsync(T arg)
        {
            // Runs the synchronous CreateDatabase on the thread pool; the task result follows the
            // same null rules.
            return Task.Run(() => this.CreateDatabase(arg));
        }
    }
}
