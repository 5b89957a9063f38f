/*
 * Wraps another IDatabaseService<T>, passing IsAvailable and CreateCriterion straight through.
 * After each create call, it attaches GDT data parsed from the creation argument to the returned
 * database.
 */
using DRATELIO.DataManagement.Interface;
using DRATELIO.Integration.Gdt;
using System;
using System.Threading.Tasks;

namespace DRATELIO.ViewModelsLib.Class
{
	public class GdtDecorator<T> : IDatabaseService<T>
	{
		public GdtDecorator(IDatabaseService<T> databaseService, Func<T, string> gdtDataExtractor)
		{
			DatabaseService = databaseService;
			GdtDataExtractor = gdtDataExtractor;
		}

		private IDatabaseService<T> DatabaseService { get; }

		public bool IsAvailable => DatabaseService.IsAvailable;
		public async Task<IModuleDatabase> CreateDatabaseAsync(T arg)
		{
			var database = await DatabaseService.CreateDatabaseAsync(arg);
			// ExtraData is set only on a non-null database. A null GdtDataExtractor does not skip
			// the parse: GdtParser receives null instead.
			if (database != null)
			{
				database.ExtraData = GdtParser.GetXGdtDataFromGdtFile(GdtDataExtractor?.Invoke(arg));
			}

			return database;
		}

		public Predicate<T> CreateCriterion => DatabaseService.CreateCriterion;
		private Func<T, string> GdtDataExtractor { get; }
		public IModuleDatabase CreateDatabase(T arg)
		{
			var database = DatabaseService.CreateDatabase(arg);
			if (database != null)
			{
				database.ExtraData = GdtParser.GetXGdtDataFromGdtFile(GdtDataExtractor?.Invoke(arg));
				return database;
			}

			return null;
		}
	}
}
