/*
 * Keeps an in-memory copy of all games from the game repository and answers season, club and match
 * queries by filtering that list with LINQ. Update reloads the games and derives the seasons,
 * matchdays, clubs and current season from them, then raises Updated. It runs once in the
 * background on construction and again whenever the update service reports a finished update.
 * Every query reads the shared Spiele and Saisons properties, so they throw until the first Update
 * has completed.
 */
using Bundesliga.Interfaces.Domain;
using Bundesliga.Interfaces.Repositories;
using Bundesliga.Interfaces.Services;
using Bundesliga.Interfaces.Types;
using Bundesliga.Windows.Shared;
using Bundesliga.Windows.Shared.EventArguments;
using log4net;

namespace Data;

internal class Cache : ICache
{
    private readonly ISpielRepository _spielRepository;
    private readonly IUpdateService _updateService;
    private readonly ILog _logger;
    public IEnumerable<Saison>? Saisons { get; set; }
    public IEnumerable<Spieltag>? Spieltage { get; set; }
    public IEnumerable<Verein>? Vereine { get; set; }
    public IEnumerable<Spiel>? Spiele { get; set; }
    public Saison? CurrentSaison { get; set; }
    public EventHandler Updated { get; set; }

    public Cache(ISpielRepository spielRepository, IUpdateService updateService, ILog logger)
    {
        _spielRepository = spielRepository;
        _updateService = updateService;
        _logger = logger;

        // Each finished data update triggers a fresh reload of the cache.
        _updateService.UpdateFinished += async (s, e) => await Update();

        // The first load is not awaited, so the constructor returns before the properties are
        // filled; listeners learn of completion through Updated.
        Task.Run(Update);
    }

    public async Task Update()
    {
        try
        {
            _logger.Debug("Cache Update gestartet");

            // If any step below fails, the error is only logged and Updated is not raised, while
            // properties assigned before the failing step keep their new values.
            Spiele = await _spielRepository.GetAll();
            Spieltage = Spiele.Select(spiel => spiel.SpieltagEntity).Distinct();
            Saisons = Spiele.Select(spiel => spiel.SaisonEntity).Distinct();
            // Clubs come from the home side only, so a club is listed only if it has at least one
            // home game in the list.
            Vereine = Spiele.Select(spiel => spiel.HeimVereinEntity).Distinct();
            CurrentSaison = GetMaxSaison();

            _logger.Debug("Cache Update beendet");
            Updated?.Invoke(this, EventArgs.Empty);
        }
        catch (Exception e)
        {
            _logger.Error(e.ToString());
        }
    }

    public Saison GetMaxSaison()
    {
        // Single throws when no season exists or when two seasons share the highest EndYear.
        return Saisons.Single(s => s.EndYear == Saisons.Max(saison => saison.EndYear));
    }

    public Saison GetFirstSaison()
    {
        return Saisons.Single(s => s.EndYear == Saisons.Min(saison => saison.EndYear));
    }

    public IEnumerable<Saison>? GetSaisonsByClub(Verein verein, bool desc = true)
    {
        // Seasons are found through the club's home games only, then ordered by EndYear, newest
        // first by default.
        var source = Spiele.Where(spiel => spiel.HeimVerein == verein.Id)
            .Select(s => s.SaisonEntity).Distinct();
        return desc ? source.OrderByDescending(x => x.EndYear) : source.OrderBy(x => x.EndYear);
    }

    public IEnumerable<Spiel> GetSaisonSpiele(Saison saison, Verein? verein = null, bool asc = true,
        SpielFilterBaseArgs? spielfilterArgs = null)
    {
        Func<Spiel, bool> filterHome = s => s.HeimVerein == verein.Id;
        Func<Spiel, bool> filterGuest = s => s.GastVerein == verein.Id;
        Func<Spiel, bool> filterAllResults = s => s.HeimVerein == verein.Id || s.GastVerein == verein.Id;
        // With no filter arguments or with ShowAllResults set, games where the club is home or
        // guest are kept; otherwise ShowHomeResults selects home games and its absence selects
        // guest games.
        Func<Spiel, bool> filterResults = spielfilterArgs is null || spielfilterArgs.ShowAllResults
            ? filterAllResults
            : spielfilterArgs.ShowHomeResults
                ? filterHome
                : filterGuest;

        var filter = Spiele.Where(s => s.Saison == saison.Id);

        // Without a club, the season's games are returned unfiltered and unsorted, ignoring asc
        // and the filter arguments.
        if (verein is not null)
        {
            return asc
                ? filter.Where(filterResults).OrderBy(x => x.SpieltagEntity.Datum)
                : filter.Where(filterResults).OrderByDescending(x => x.SpieltagEntity.Datum);
        }
        return filter;
    }

    public IEnumerable<Spiel> GetAllSpieleOfVerein(Verein verein, bool completed = false)
    {
        if (completed is false)
        {
            return Spiele.Where(s => s.HeimVerein == verein.Id || s.GastVerein == verein.Id);
        }

        // The club's own goal string decides: a home game with HeimTore "2" is kept, one with "-"
        // is dropped.
        return Spiele.Where(s => (s.HeimVerein == verein.Id && !s.HeimTore.Contains("-")) ||
                                 (s.GastVerein == verein.Id && !s.GastTore.Contains("-")));
    }

    public IEnumerable<Verein> GetVereineOfSaison(Saison saison)
    {
        // Reads the season's own Spiele list rather than the cached games, and again lists home
        // clubs only.
        return saison.Spiele.Select(spiel => spiel.HeimVereinEntity).Distinct();
    }

    public IEnumerable<Spiel> GetSaisonSpieleCompleted(Saison saison, Verein verein = null, bool asc = true)
    {
        Func<Spiel, bool> completed = spiel => !spiel.HeimTore.Contains("-") || !spiel.GastTore.Contains("-");
        var source = verein is null
            ? saison.Spiele.Where(completed)
            : saison.Spiele.Where(completed).Where(spiel => spiel.HeimVerein == verein.Id || spiel.GastVerein == verein.Id);
        return asc ? source.OrderBy(spiel => spiel.SpieltagEntity.Datum) : source.OrderByDescending(spiel => spiel.SpieltagEntity.Datum);
    }

    public IEnumerable<Spiel> GetSpiele(Verein heimVerein, Verein gastVerein, SpielFokus spielfokus,
        bool finished = true, bool asc = true, bool compareWithGegner = true)
    {
        // For heimVerein A and gastVerein B, SpieleDerHeimpartie1 keeps A at home against B,
        // SpieleDerHeimpartie2 keeps B at home against A, and any other focus keeps both pairings.
        Func<Spiel, bool> filter = spielfokus switch
        {
            SpielFokus.SpieleDerHeimpartie1 => spiel => spiel.HeimVerein == heimVerein.Id && spiel.GastVerein == gastVerein.Id,
            SpielFokus.SpieleDerHeimpartie2 => spiel => spiel.HeimVerein == gastVerein.Id && spiel.GastVerein == heimVerein.Id,
            _ => spiel => (spiel.HeimVerein == heimVerein.Id && spiel.GastVerein == gastVerein.Id) ||
                          (spiel.HeimVerein == gastVerein.Id && spiel.GastVerein == heimVerein.Id)
        };

        var source = Spiele.Where(filter);
        if (finished)
        {
            source = source.Where(spiel => spiel.IsCompleted);
        }

        return asc
            ? source.OrderBy(spiel => spiel.SpieltagEntity.Datum)
            : source.OrderByDescending(spiel => spiel.SpieltagEntity.Datum);
    }

    public bool IsSaisonComplete(Saison saison)
    {
        // A season with no games counts as complete.
        return saison.Spiele.All(s => s.IsCompleted);
    }

    public bool IsMaxSaisonComplete()
    {
        return IsSaisonComplete(GetMaxSaison());
    }

    public IEnumerable<Spiel> GetAllSpieleCompleted()
    {
        return Spiele.Where(s => s.IsCompleted);
    }
}
