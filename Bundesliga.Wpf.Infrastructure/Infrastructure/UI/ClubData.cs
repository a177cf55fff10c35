/*
 * Bundles a selected club with a list of clubs and an optional season so that they can be passed
 * on as one object; the private setters fix all three at construction.
 */
using Bundesliga.Interfaces.Domain;
using System.Collections.Generic;

namespace Infrastructure.UI
{
    public class ClubData
    {
        public Verein Verein { get; private set; }

        public IEnumerable<Verein> Vereine { get; private set; }

        public Saison? Saison { get; private set; }

        public ClubData(Verein verein, IEnumerable<Verein> vereine, Saison? saison = null)
        {
            Verein = verein;
            Vereine = vereine;
            Saison = saison;
        }
    }
}
