using System.Windows.Controls;

namespace Club.Views;

/// <summary>
/// Interaction logic for ClubView.xaml
/// </summary>
public partial class ClubView : UserControl
{
    public ClubView()
    {
        InitializeComponent();
    }
}
