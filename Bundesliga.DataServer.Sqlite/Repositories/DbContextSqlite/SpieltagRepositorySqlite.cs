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
    /// spieltage repository for sqlite-database
    /// </summary>
    public class SpieltagRepositorySqlite : ISpieltagRepository
    {
        private readonly BundesligaDbContextSqlite _bundesligaDbContext;

        /// <summary>
        /// constructor for spieltage repository
        /// </summary>
        /// <param name="bundesligaDbContext"></param>
        public SpieltagRepositorySqlite(BundesligaDbContextSqlite bundesligaDbContext)
        {
            _bundesligaDbContext = bundesligaDbContext;
        }

        /// <summary>
        /// returns all spieltage
        /// </summary>
        /// <returns>all spieltage</returns>
        public async Task<IEnumerable<Spieltag>> GetAll()
        {
            return await _bundesligaDbContext.Spieltage
                .Include(s => s.SaisonEntity)
                .Include(sp => sp.Spiele)
                .ToArrayAsync();
        }

        /// <summary>
        /// retrieves a specific spieltag from data-store
        /// </summary>
        /// <param name="id">id of spieltag</param>
        /// <returns>found spieltag</returns>
        public async Task<Spieltag?> Get(int id)
        {
            return await _bundesligaDbContext.Spieltage
                .Include(a => a.SaisonEntity)
                .Include(b => b.Spiele)
                .SingleOrDefaultAsync(x => x.Id == id);
        }

        public async Task<Spieltag?> GetMaxSpieltag()
        {
            var id = _bundesligaDbContext.Spieltage
                .Max(spieltag => (int?)spieltag.Id);

            return await _bundesligaDbContext.Spieltage.FindAsync(id);
        }
    }
}
