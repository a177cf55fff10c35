/*
 * Reads and writes Saison rows through the SQLite context. Every read eagerly loads the season's
 * club links, match days and games, so callers get the whole graph. GetMaxSaison and
 * IsMaxSaisonComplete build on GetSaisonByEndYear to find and inspect the latest season.
 */
using Bundesliga.Interfaces.Domain;
using Bundesliga.Interfaces.Repositories;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Bundesliga.DataServer.Sqlite.Repositories.DbContextSqlite;

public partial class SaisonRepositorySqlite : ISaisonRepository
{
    private readonly BundesligaDbContextSqlite _bundesligaDbContext;

    public SaisonRepositorySqlite(BundesligaDbContextSqlite bundesligaDbContext)
    {
        _bundesligaDbContext = bundesligaDbContext;
    }

    public async Task<IEnumerable<Saison>> GetAll()
    {
        return await _bundesligaDbContext.Saisons
                            .Include(x => x.SaisonVereine)
                            .Include(s => s.Spieltage)
                            .Include(s => s.Spiele)
                            .ToArrayAsync();
    }

    public async Task<Saison> Get(int id)
    {
        return await _bundesligaDbContext.Saisons
                            .Include(x => x.SaisonVereine)
                            .Include(s => s.Spieltage)
                            .Include(s => s.Spiele)
                            .SingleOrDefaultAsync(saison => saison.Id == id);
    }

    /// <summary>
    /// Returns the number of rows SaveChanges wrote, which can exceed one when the item carries new
    /// related entities.
    /// </summary>
    public async Task<int> Add(Saison item)
    {
        await _bundesligaDbContext.AddAsync(item);
        return await _bundesligaDbContext.SaveChangesAsync();
    }

    public async Task<int> Delete(int saisonId)
    {
        // Related rows are loaded so the context tracks them together with the season being
        // removed.
        var saison = await _bundesligaDbContext.Saisons
                            .Include(x => x.SaisonVereine)
                            .Include(s => s.Spieltage)
                            .Include(s => s.Spiele)
                            .SingleOrDefaultAsync(saison => saison.Id == saisonId);

        if (saison == null)
        {
            // 0 means the id was unknown; otherwise the count of written rows is returned.
            return 0;
        }

        _bundesligaDbContext.Remove(saison);
        return _bundesligaDbContext.SaveChanges();
    }

    public Task<Saison> GetSaisonByEndYear(int endYear)
    {
        // Runs synchronously and wraps the result; SingleOrDefault gives null when no season has
        // that end year and throws when two do.
        return Task.FromResult(_bundesligaDbContext.Saisons
                            .Include(x => x.SaisonVereine)
                            .Include(s => s.Spieltage)
                            .Include(spieltag => spieltag.Spiele)
                            .SingleOrDefault(saison => saison.EndYear == endYear));
    }

    public async Task<Saison> GetMaxSaison()
    {
        // MaxAsync throws on an empty table because the end year is a non-nullable int.
        var max = await _bundesligaDbContext.Saisons.MaxAsync(x => x.EndYear);
        return await GetSaisonByEndYear(max);
    }

    public async Task<bool> IsMaxSaisonComplete()
    {
        // Complete means no game's home or away score text contains '-', so "2" and "1" pass while
        // "-" fails; a season with no games counts as complete.
        return (await GetMaxSaison()).Spiele.All(
               spiel => spiel.HeimTore.IndexOf('-') < 0 && spiel.GastTore.IndexOf('-') < 0);
    }
}
