/*
 * Reads and writes Verein rows through the injected SQLite DbContext using Entity Framework Core.
 * Each write method first stages its change on the context, then calls SaveChangesAsync and
 * returns the number of affected rows that EF reports. Reads load no related entities. Because the
 * context is shared, any other changes already tracked on it are saved along with the current one.
 */
using Bundesliga.Interfaces.Domain;
using Bundesliga.Interfaces.Repositories;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Bundesliga.DataServer.Sqlite.Repositories.DbContextSqlite
{
    /// <summary>
    /// vereine repository for sqlite-database
    /// </summary>
    public class VereinRepositorySqlite : IVereinRepository
    {
        private readonly BundesligaDbContextSqlite _bundesligaDbContext;

        /// <summary>
        /// constructor for vereine repository
        /// </summary>
        /// <param name="bundesligaDbContext"></param>
        public VereinRepositorySqlite(BundesligaDbContextSqlite bundesligaDbContext)
        {
            _bundesligaDbContext = bundesligaDbContext;
        }

        /// <summary>
        /// returns all vereine
        /// </summary>
        /// <returns>all vereine</returns>
        public async Task<IEnumerable<Verein>> GetAll()
        {
            return await _bundesligaDbContext.Vereine.ToArrayAsync();
        }

        /// <summary>
        /// retrieves a specific verein from data-store
        /// </summary>
        /// <param name="id">id of verein</param>
        /// <returns>found verein</returns>
        public async Task<Verein?> Get(int id)
        {
            // FindAsync checks entities the context already tracks before querying the database,
            // and yields null when no row has that key.
            return await _bundesligaDbContext.Vereine.FindAsync(id);
        }

        public async Task<int> Add(Verein item)
        {
            await _bundesligaDbContext.AddAsync(item);
            return await _bundesligaDbContext.SaveChangesAsync();
        }

        public async Task<int> AddRange(IEnumerable<Verein> items)
        {
            await _bundesligaDbContext.Vereine.AddRangeAsync(items);
            return await _bundesligaDbContext.SaveChangesAsync();
        }

        public async Task<int> Save(Verein item)
        {
            // Update attaches the entity and marks it modified, so every mapped column is written,
            // not only the ones that changed.
            _bundesligaDbContext.Vereine.Update(item);
            return await _bundesligaDbContext.SaveChangesAsync();
        }

        public async Task<int> SaveRange(IEnumerable<Verein> items)
        {
            _bundesligaDbContext.Vereine.UpdateRange(items);
            return await _bundesligaDbContext.SaveChangesAsync();
        }

        public async Task<int> Delete(int id)
        {
            // The entity is loaded first so that Remove has a tracked instance to delete.
            var item = await _bundesligaDbContext.Vereine.FindAsync(id);

            // An unknown id returns 0 without saving, the same count as a save that changed
            // nothing.
            if (item == null)
            {
                return 0;
            }

            _bundesligaDbContext.Remove(item);
            return await _bundesligaDbContext.SaveChangesAsync();
        }
    }
}
