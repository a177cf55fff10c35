/*
 * Constant string names for seven views.
 */
namespace Bundesliga.Windows.Shared.UX
{
    /// <summary>
    /// The class is not static, but it holds only const members, so callers read them through the
    /// type name, not an instance.
    /// </summary>
    public class ViewNames
    {
        public const string SPIELTAG_VIEW = "SpieltagView";
        public const string MENU_VIEW = "MenuView";
        public const string STATUSBAR_VIEW = "StatusBarView";
        public const string HISTORY_VIEW = "HistoryView";
        public const string CLUB_VIEW = "ClubView";
        public const string COMPARISON_VIEW = "ComparisonView";
        public const string STATISTICS_VIEW = "StatisticsView";
    }
}
