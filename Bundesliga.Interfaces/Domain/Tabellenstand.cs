using Bundesliga.Interfaces.Types;

namespace Bundesliga.Interfaces.Domain;

/// <summary>
/// Tabellenzeile eines Vereins, aus seinen Heim- und Gastspielen ermittelt
/// </summary>
public class Tabellenstand
{
    /// <summary>
    /// erste Saison mit 3 Punkten je Sieg (1995/96)
    /// </summary>
    private const int DreiPunkteAbEndYear = 1996;

    public Verein Verein { get; set; } = null!;
    public SpielFokus SpielFokus { get; set; }
    public HistorienFokus HistorienFokus { get; set; }
    public List<Spiel> HeimSpiele { get; } = new();
    public List<Spiel> GastSpiele { get; } = new();

    public string Rang { get; set; } = string.Empty;
    public int Spiele { get; private set; }
    public int Siege { get; private set; }
    public int Unentschieden { get; private set; }
    public int Niederlagen { get; private set; }
    public int ToreErzielt { get; private set; }
    public int Gegentore { get; private set; }
    public int TorDifferenz => ToreErzielt - Gegentore;
    public int Punkte { get; private set; }

    public void ErmittleTabellenstandWerte()
    {
        Spiele = Siege = Unentschieden = Niederlagen = ToreErzielt = Gegentore = Punkte = 0;

        var heim = SpielFokus is not (SpielFokus.Gast or SpielFokus.Auswaerts or SpielFokus.GastStats);
        var gast = SpielFokus is not (SpielFokus.Heim or SpielFokus.HeimStats);

        if (heim)
        {
            foreach (var spiel in HeimSpiele.Where(s => s.IsCompleted))
            {
                Werte(spiel, int.Parse(spiel.HeimTore), int.Parse(spiel.GastTore));
            }
        }

        if (gast)
        {
            foreach (var spiel in GastSpiele.Where(s => s.IsCompleted))
            {
                Werte(spiel, int.Parse(spiel.GastTore), int.Parse(spiel.HeimTore));
            }
        }
    }

    private void Werte(Spiel spiel, int tore, int gegentore)
    {
        Spiele++;
        ToreErzielt += tore;
        Gegentore += gegentore;

        if (tore > gegentore)
        {
            Siege++;
            Punkte += HistorienFokus == HistorienFokus.Heutigen || spiel.SaisonEntity.EndYear >= DreiPunkteAbEndYear ? 3 : 2;
        }
        else if (tore == gegentore)
        {
            Unentschieden++;
            Punkte += 1;
        }
        else
        {
            Niederlagen++;
        }
    }
}
