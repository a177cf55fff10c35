namespace Bundesliga.Interfaces.Types;

[Flags]
public enum Resultat
{
    Unbekannt = 0,
    Unentschieden = 3,
    Sieg = 12,
    Niederlage = 48,
    Positiv = 64,
    Negativ = 128,
    Remis = 256,
    Ausstehend = 512,

    Heimsieg_H = Negativ,
    Auswärtssieg_H = Positiv,
    HeimpartieUnentschieden_H = Unentschieden,
    Heimsieg_A = Niederlage,
    Auswärtssieg_A = Sieg,
    HeimpartieUnentschieden_A = Remis
}
