/*
 * Runs code on the thread of the current WPF application's dispatcher. The code runs directly when
 * the caller is already on that thread and is marshalled through Dispatcher.Invoke when it is not,
 * so callers need not know which thread they are on.
 */
using System.Windows;
using System.Windows.Threading;

namespace Bundesliga.Wpf.Infrastructure
{
    public static class DispatcherHelper
    {
        static Dispatcher Dispatcher
        {
            get
            {
                // Application.Current is read on every access, so the dispatcher of whichever
                // application is running at the time is used.
                return Application.Current?.Dispatcher;
            }
        }

        /// <summary>
        /// Executes the action directly on the UI thread or invokes it there.
        /// </summary>
        /// <param name="action">action</param>
        public static void InvokeOrExecuteAction(Action action)
        {
            // CheckAccess is true on the dispatcher's own thread; calling Invoke from that thread
            // would also run the action directly, and this branch avoids the dispatcher round
            // trip.
            if (Dispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                Dispatcher.Invoke(action);
            }
        }

        public static async Task InvokeOrExecuteActionAsync(Action action)
        {
            if (Dispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                await Dispatcher.InvokeAsync(action);
            }
        }

        /// <summary>
        /// Executes the function directly on the UI thread or invokes it there.
        /// </summary>
        /// <typeparam name="T">Return type of action</typeparam>
        /// <param name="action">action</param>
        public static T InvokeOrExecuteAction<T>(Func<T> action)
        {
            if (Dispatcher.CheckAccess())
            {
                return action();
            }

            // Invoke blocks the calling thread until the UI thread has run the function, then
            // returns its value.
            return Dispatcher.Invoke(action);
        }
    }
}
