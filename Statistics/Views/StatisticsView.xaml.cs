/*
 * Code-behind for the statistics view; it only loads its XAML markup.
 */
using System.Windows.Controls;

namespace Statistics.Views
{
	public partial class StatisticsView : UserControl
	{
		public StatisticsView()
		{
			InitializeComponent();
		}
	}
}
