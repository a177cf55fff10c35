/*
 * Constant string keys in pairs, one for club 1 and one for club 2, covering comparison, match
 * history and table history.
 */
namespace Bundesliga.Windows.Shared.UX
{
    public static class ViewModelNames
    {
        /// <summary>
        /// Being const, each value is compiled into the code that uses it.
        /// </summary>
        public const string COMPARISON_VEREIN_1 = "ComparisonVerein1";
        public const string COMPARISON_VEREIN_2 = "ComparisonVerein2";
        public const string VERLAUF_SPIELE_VEREIN_1 = "VerlaufSpieleVerein1";
        public const string VERLAUF_SPIELE_VEREIN_2 = "VerlaufSpieleVerein2";
        public const string VERLAUF_TABELLE_VEREIN_1 = "VerlaufTabelleVerein1";
        public const string VERLAUF_TABELLE_VEREIN_2 = "VerlaufTabelleVerein2";
    }
}
