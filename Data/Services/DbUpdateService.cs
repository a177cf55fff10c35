/*
 * Asks the user to confirm, then runs the shared update service and logs the start and end of the
 * database update.
 */
using System.Windows;
using Bundesliga.Interfaces.Services;
using Bundesliga.Windows.Shared.Services;
using log4net;

namespace Data.Services;

public class DbUpdateService(IUpdateService updateService, ILog logger) : IDbUpdateService
{
    private object _lock = new();
    
    public void Update()
    {
        if (MessageBox.Show("Daten aktualisieren ?", "Aktualisierung", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
        {
            lock (_lock)
            {
                // Removing before adding keeps exactly one subscription of this handler, however
                // often Update is called.
                updateService.UpdateFinished -= OnUpdateFinished;
                updateService.UpdateFinished += OnUpdateFinished;
                logger.Info("Datenbank Update gestartet");
                updateService.Run();
            }
        }
    }

    private void OnUpdateFinished(object? s, EventArgs args) => logger.Info("Datenbank Update beendet");
}
