/*
 * Treats two results as equal when both their home goals and their away goals match, whatever
 * other data they carry, for use in LINQ operations such as Distinct.
 */
using System.Diagnostics.CodeAnalysis;

using Domain = Bundesliga.Wpf.Infrastructure.Domain;

namespace Bundesliga.Wpf.Infrastructure
{

    /// <summary>
    /// Compares results by their goals.
    /// </summary>
    public class ResultEqualityComparer : IEqualityComparer<Domain.Result>
    {
        /// <inheritdoc/>
        public bool Equals(Domain.Result? x, Domain.Result? y)
        {
            return x.HeimTore == y.HeimTore && x.GastTore == y.GastTore;
        }

        /// <inheritdoc/>
        [SuppressMessage("Style", "RCS1168:Parameter name differs from base name.", Justification = "<Pending>")]
        public int GetHashCode(Domain.Result obj)
        {
            // The same hash for every result stays consistent with Equals, since equal goals give
            // equal hashes, but hash-based operations then compare every pair through Equals.
            return 0;
        }
    }
}
