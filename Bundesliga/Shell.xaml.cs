using System.Windows;

namespace Bundesliga;

public partial class Shell : Window
{
    public Shell()
    {
        InitializeComponent();
    }
}
