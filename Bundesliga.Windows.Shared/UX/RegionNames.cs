namespace Bundesliga.Windows.Shared.UX
{
  /// <summary>
  /// definiert die Regions / Views page1.xaml
  /// </summary>
  /// <history>
  /// 23.03.20    /RenameRegionName      Aenderung new MainMenuRegion, MenuRegion
  /// </history>
  public class RegionNames
    {
        public RegionNames()
        {
        }
        public static string MainMenuRegion = "MainMenuRegion";
        public static string MenuRegion = "MenuRegion";
        public static string MainContentRegion = "MainContentRegion";
        public static string StatusBarRegion = "StatusBarRegion";
        public static string MainViewSideBarRegion = "MainViewSideBarRegion";
    }
}
