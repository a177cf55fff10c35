using Bundesliga.Interfaces.Domain;
using Bundesliga.Interfaces.Repositories;
using Bundesliga.Interfaces.Types;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Bundesliga.DataServer.Sqlite.Repositories.DbContextSqlite
{
    /// <summary>
    /// spiele repository for sqlite-database
    /// </summary>
    public class SpielRepositorySqlite : ISpielRepository
    {
        private readonly BundesligaDbContextSqlite _bundesligaDbContext;

        /// <summary>
        /// constructor for spiele repository
        /// </summary>
        /// <param name="bundesligaDbContext"></param>
        public SpielRepositorySqlite(BundesligaDbContextSqlite bundesligaDbContext)
        {
            _bundesligaDbContext = bundesligaDbContext;
        }

        /// <summary>
        /// returns all spiele
        /// </summary>
        /// <returns>all spiele</returns>
        public async Task<IEnumerable<Spiel>> GetAll()
        {
            return await _bundesligaDbContext.Spiele
                .Include(hv => hv.HeimVereinEntity)
                .Include(gv => gv.GastVereinEntity)
                .Include(s => s.SaisonEntity)
                .Include(sp => sp.SpieltagEntity)
                .ToArrayAsync();
        }

        /// <summary>
        /// retrieves a specific spiel from data-store
        /// </summary>
        /// <param name="id">id of spiel</param>
        /// <returns>found spiel</returns>
        public async Task<Spiel?> Get(int id)
        {
            return await _bundesligaDbContext.Spiele
                .Include(hv => hv.HeimVereinEntity)
                .Include(gv => gv.GastVereinEntity)
                .Include(s => s.SaisonEntity)
                .Include(sp => sp.SpieltagEntity)
                .SingleOrDefaultAsync(s => s.Id == id);
        }
    }
}
