namespace Bundesliga.Interfaces.Domain;

public class Spiel
{
    public Spiel()
    {
    }

    public Spiel(Saison saison, Spieltag spieltag, Verein heimVerein, Verein gastVerein, string heimTore, string gastTore)
    {
        SaisonEntity = saison;
        Saison = saison.Id;
        SpieltagEntity = spieltag;
        Spieltag = spieltag.Id;
        HeimVereinEntity = heimVerein;
        HeimVerein = heimVerein.Id;
        GastVereinEntity = gastVerein;
        GastVerein = gastVerein.Id;
        HeimTore = heimTore;
        GastTore = gastTore;
    }

    public int Id { get; set; }
    public int Saison { get; set; }
    public Saison SaisonEntity { get; set; } = null!;
    public int Spieltag { get; set; }
    public Spieltag SpieltagEntity { get; set; } = null!;
    public int HeimVerein { get; set; }
    public Verein HeimVereinEntity { get; set; } = null!;
    public int GastVerein { get; set; }
    public Verein GastVereinEntity { get; set; } = null!;

    /// <summary>
    /// Tore des Heimvereins, "-" solange nicht gespielt
    /// </summary>
    public string HeimTore { get; set; } = "-";

    /// <summary>
    /// Tore des Gastvereins, "-" solange nicht gespielt
    /// </summary>
    public string GastTore { get; set; } = "-";

    public bool IsCompleted => !HeimTore.Contains('-') && !GastTore.Contains('-');

    public override string ToString() => $"{HeimVereinEntity?.Name} - {GastVereinEntity?.Name} {HeimTore}:{GastTore}";
}
