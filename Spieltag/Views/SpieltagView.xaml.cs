using System.Windows.Controls;

namespace Spieltag.Views;

public partial class SpieltagView : UserControl
{
    public SpieltagView()
    {
        InitializeComponent();
    }
}
