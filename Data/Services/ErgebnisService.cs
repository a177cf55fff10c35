/*
 * Computes match outcomes from one club's point of view, orders results by margin and builds
 * league tables from a list of games, each on a thread-pool task whose continuation resumes on the
 * caller's context. GetTabelle groups games per club, lets each Tabellenstand compute its own
 * figures, sorts by points, goal difference and goals scored, then writes the rank strings. Goals
 * are strings in which "-" marks a game not yet played, and parsing such a string as a number
 * throws.
 */
using Bundesliga.Interfaces.Domain;
using Bundesliga.Interfaces.Services;
using Bundesliga.Interfaces.Types;

namespace Data.Services;

class ErgebnisService : IErgebnisService
{
    public async Task<Resultat> GetResultat(Verein verein, Spiel spiel)
    {
        return await Task<Resultat>.Run(() =>
        {
            // Only both goals being "-" counts as pending; if just one side is "-", int.Parse
            // below throws a FormatException.
            if (spiel.HeimTore == "-" && spiel.GastTore == "-")
            {
                return Resultat.Ausstehend;
            }

            if (verein.Id == spiel.HeimVerein)
            {
                // A draw is found by comparing the strings, so "1" and "1" match without parsing.
                if (spiel.HeimTore == spiel.GastTore)
                {
                    return Resultat.HeimpartieUnentschieden_H;
                }

                return int.Parse(spiel.HeimTore) > int.Parse(spiel.GastTore)
                    ? Resultat.Heimsieg_H
                    : Resultat.Auswärtssieg_H;
            }

            if (verein.Id == spiel.GastVerein)
            {
                if (spiel.HeimTore == spiel.GastTore)
                {
                    return Resultat.HeimpartieUnentschieden_A;
                }

                // The guest case mirrors the home one: for HeimTore "1" and GastTore "3" this
                // returns Heimsieg_A.
                return int.Parse(spiel.GastTore) > int.Parse(spiel.HeimTore)
                    ? Resultat.Heimsieg_A
                    : Resultat.Auswärtssieg_A;
            }

            // Reached when the club played neither side of the game.
            throw new InvalidOperationException();
        }).ConfigureAwait(true);
    }

    public async Task<IEnumerable<Spiel>> GetSortedResults(IEnumerable<Spiel> spiele, SpielFokus spielFokus)
    {
        return await Task<List<Spiel>>.Run(() =>
        {
            // Sorting a copy leaves the caller's sequence unchanged; SpieleDerHeimpartie1 uses the
            // home ordering and every other focus the guest ordering.
            var list = new List<Spiel>(spiele);
            list.Sort(spielFokus == SpielFokus.SpieleDerHeimpartie1 ? _maxResultSortierungHeim : _maxResultSortierungGast);
            return list;
        }).ConfigureAwait(true);
    }

    /// <summary>
    /// Gibt die Tabelle der übergebenen Spiele zurück.
    /// Bei übergebene Spielen des HeimVerein wird die Heim-Tabelle zurückgegeben,
    /// analog bei den übergebenen Spielen des GastVerein, es wird die Gast-Tabelle zurückgegeben.
    /// </summary>
    public async Task<List<Tabellenstand>> GetTabelle(IEnumerable<Spiel> spiele, SpielFokus spielFokus, HistorienFokus historienFokus)
    {
        return await Task<List<Tabellenstand>>.Run(() =>
        {
            var tabelle = new Dictionary<int, Tabellenstand>();

            // Population has to come first, because BerechneTabelle computes each entry from the
            // games gathered here.
            PopulateTabelle(spiele, tabelle, spielFokus, historienFokus);
            BerechneTabelle(tabelle);

            var liste = tabelle.Values.ToList();

            liste.Sort(_tabellenSortierung);

            SetRank(liste);

            return liste;
        }).ConfigureAwait(true);
    }

    private void SetRank(List<Tabellenstand> tabelle)
    {
        foreach (var stand in tabelle)
        {
            // Ranks follow list position, so the third entry gets "3.".
            stand.Rang = $"{tabelle.IndexOf(stand) + 1}.";
        }
    }

    private void BerechneTabelle(Dictionary<int, Tabellenstand> tabelle)
    {
        foreach (var stand in tabelle)
        {
            stand.Value.ErmittleTabellenstandWerte();
        }
    }

    private void PopulateTabelle(IEnumerable<Spiel> spiele, Dictionary<int, Tabellenstand> tabelle, SpielFokus spielFokus, HistorienFokus historienFokus = HistorienFokus.SaisonFokus)
    {
        foreach (var spiel in spiele)
        {
            // Each game is recorded twice, in the home club's HeimSpiele and the guest club's
            // GastSpiele; a club's entry is created on its first appearance with the given focus
            // values.
            if (tabelle.ContainsKey(spiel.HeimVerein) is false)
            {
                tabelle.Add(spiel.HeimVerein, new Tabellenstand()
                {
                    Verein = spiel.HeimVereinEntity,
                    SpielFokus = spielFokus,
                    HistorienFokus = historienFokus
                });
            }

            tabelle[spiel.HeimVerein].HeimSpiele.Add(spiel);

            if (tabelle.ContainsKey(spiel.GastVerein) is false)
            {
                tabelle.Add(spiel.GastVerein, new Tabellenstand()
                {
                    Verein = spiel.GastVereinEntity,
                    SpielFokus = spielFokus,
                    HistorienFokus = historienFokus
                });
            }

            tabelle[spiel.GastVerein].GastSpiele.Add(spiel);
        }
    }

    private readonly Comparison<Tabellenstand> _tabellenSortierung = (x, y) =>
    {
        // Sorts descending: more points first, then larger goal difference, then more goals
        // scored, and returns 0 only when all three match; 50 points against 48 returns -1,
        // putting x first.
        if (x.Punkte < y.Punkte) return 1;
        else if (x.Punkte == y.Punkte)
        {
            if (x.TorDifferenz < y.TorDifferenz) return 1;
            else if (x.TorDifferenz == y.TorDifferenz)
            {
                if (x.ToreErzielt < y.ToreErzielt) return 1;
                else if (x.ToreErzielt == y.ToreErzielt) return 0;

                return -1;
            }

            return -1;
        }

        return -1;
    };

    /// <summary>
    /// Vergleich für maximale Ergebnise
    /// </summary>
    private readonly Comparison<Spiel> _maxResultSortierungHeim = (x, y) =>
    {
        // Puts the largest home margin first: 5:0 (difference 5) precedes 4:1 (difference 3); on
        // equal margins more home goals come first, so 3:1 precedes 2:0, and after that the higher
        // matchday number.
        int xgoals = int.Parse(x.HeimTore);
        int xdiff = xgoals - int.Parse(x.GastTore);

        int ygoals = int.Parse(y.HeimTore);
        int ydiff = ygoals - int.Parse(y.GastTore);

        if (xdiff < ydiff) return 1;
        else if (xdiff == ydiff)
        {
            if (xgoals < ygoals) return 1;
            else if (xgoals > ygoals) return -1;
            else if (x.SpieltagEntity.Nummer > y.SpieltagEntity.Nummer) return -1;
            else if (x.SpieltagEntity.Nummer == y.SpieltagEntity.Nummer) return 0;

            return 1;
        }

        return -1;
    };

    private readonly Comparison<Spiel> _maxResultSortierungGast = (x, y) =>
    {
        int xgoals = int.Parse(x.HeimTore);
        int xdiff = xgoals - int.Parse(x.GastTore);

        int ygoals = int.Parse(y.HeimTore);
        int ydiff = ygoals - int.Parse(y.GastTore);


        // Puts the smallest home-minus-guest difference first: 0:4 (-4) precedes 1:2 (-1); on
        // equal differences more home goals come first, so 1:3 precedes 0:2, and after that the
        // higher matchday number.
        if (xdiff < ydiff) return -1;
        else if (xdiff == ydiff)
        {
            if (xgoals > ygoals) return -1;
            else if (xgoals < ygoals) return 1;
            else if (x.SpieltagEntity.Nummer > y.SpieltagEntity.Nummer) return -1;
            else if (x.SpieltagEntity.Nummer == y.SpieltagEntity.Nummer) return 0;

            return 1;
        }

        return 1;
    };
}
