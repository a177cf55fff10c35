/*
 * Adds menu entries to named Prism regions by registering a view factory for the region. One
 * overload builds a styled CustomMenuItem from a header and an action, and the other registers an
 * item that the caller has already built.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Prism.Commands;
using Prism.Navigation.Regions;
using Bundesliga.Wpf.Infrastructure.UI;

namespace Bundesliga.Wpf.Infrastructure
{
    public static class RegionManagerExtensions
    {
        /// <summary>
        /// Register an <see cref="CustomMenuItem"/> instance.
        /// </summary>
        /// <param name="regionManager"></param>
        /// <param name="regionName">Name of the region</param>
        /// <param name="header">Menu item text</param>
        /// <param name="command">Function to execute on click</param>
        public static void AddMenuItem(this IRegionManager regionManager, string regionName, string header, Action command)
        {
            // Each time Prism calls the factory, it builds a new item; DelegateCommand built from
            // an Action alone can always execute.
            IRegionManagerExtensions.RegisterViewWithRegion(regionManager, regionName, () =>
            {
                return new CustomMenuItem()
                {
                    Header = header,
                    Command = new DelegateCommand(command)
                };
            });
        }

        /// <summary>
        /// Register an <see cref="CustomMenuItem" /> instance.
        /// </summary>
        /// <param name="regionManager"></param>
        /// <param name="regionName">Name of the region</param>
        /// <param name="menuItem"><see cref="CustomMenuItem"/>instance</param>
        public static void AddMenuItem(this IRegionManager regionManager, string regionName, CustomMenuItem menuItem)
        {
            IRegionManagerExtensions.RegisterViewWithRegion(regionManager, regionName, () =>
            {
                // The factory hands back the same instance each time; a WPF element can have only
                // one parent, so it can be shown in one place at a time.
                return menuItem;
            });
        }
    }
}
