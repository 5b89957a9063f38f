/*
 * Creates volatile databases on demand, gated by an optional predicate over the caller's argument;
 * the synchronous and task-based paths share one check.
 */
using SELDAVEX.Common.DatabaseInterface;
using DRATELIO.DataManagement.Interface;
using System;
using System.Threading.Tasks;

namespace DRATELIO.Database.Adapter.VolatileAdapter
{
    public class VolatileDatabaseService<T> :
        IDatabaseService<T>
    {
        public VolatileDatabaseService(Predicate<T> createCriterion)
        {
            CreateCriterion = createCriterion;
        }

        public bool IsAvailable => true;

        public Predicate<T> CreateCriterion { get; }

        public IModuleDatabase CreateDatabase(T arg)
        {
            // A null criterion makes ?.Invoke yield null, and null == false is false, so creation
            // goes ahead. Only a criterion that returns false makes this return null.
            if (CreateCriterion?.Invoke(arg) == false)
                return null;

            return new VolatileDatabase();
        }

        public Task<IModuleDatabase> CreateDatabaseAsync(T arg)
        {
            // The task is already complete, because creation runs synchronously on the calling
            // thread.
            return Task.FromResult(CreateDatabase(arg));
        }
    }
}
