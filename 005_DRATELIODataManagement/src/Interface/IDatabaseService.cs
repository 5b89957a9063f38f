/*
 * Factory contract that builds an IModuleDatabase from an argument of type T, either directly or
 * as a Task.
 */
using System;
using System.Threading.Tasks;

namespace DRATELIO.DataManagement.Interface
{
  public interface IDatabaseService<T>
  {
    bool IsAvailable { get; }

    Predicate<T> CreateCriterion { get; }

    IModuleDatabase CreateDatabase(T arg);

    Task<IModuleDatabase> CreateDatabaseAsync(T arg);
  }
}
