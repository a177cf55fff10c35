/*
 * Defines a user control that shows a list of matches in a single DataGrid named Resultate and
 * exposes ItemsSource so that parents can bind the data. ItemsSource reuses ItemsControl's
 * dependency property through AddOwner, so it gets the same metadata as a normal items control.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace Bundesliga.Wpf.Infrastructure.UI
{
    public partial class SpieleView : UserControl
    {
        #region public Properties

        /// <summary>
        /// ItemsSource property.
        /// </summary>
        public IEnumerable ItemsSource
        {
            get
            {
                // GetValue returns the bound value, which is null when nothing is bound.
                return (IEnumerable)GetValue(ItemsSourceProperty);
            }
            set
            {
                SetValue(ItemsSourceProperty, value);
            }
        }

        #endregion

        #region constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        public SpieleView()
        {
            // InitializeComponent loads the XAML markup, which creates the Resultate grid.
            InitializeComponent();
        }

        #endregion

        #region public Fields

        /// <summary>
        /// Add new property for ItemsSource dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty =
            ItemsControl.ItemsSourceProperty.AddOwner(typeof(SpieleView));

        #endregion
    }
}
