/*
 * Registers the data layer's repositories, services and cache with the Prism container and makes
 * sure the SQLite database file exists before the database context is registered. Singleton
 * registrations such as ICache and IUpdateService are shared across the app, so the cache
 * subscribes to the same update service instance that other code resolves; the other types get a
 * new instance per resolve.
 */
using System.IO;
using Bundesliga.DataServer.Sqlite;
using Bundesliga.DataServer.Sqlite.Repositories.DbContextSqlite;
using Bundesliga.DataServer.Updater;
using Bundesliga.Interfaces.Repositories;
using Bundesliga.Interfaces.Services;
using Bundesliga.Wpf.Infrastructure;
using Bundesliga.Wpf.Infrastructure.Services;
using Data.Services;
using Prism.Ioc;
using Prism.Modularity;
using Bundesliga.Windows.Shared;
using Bundesliga.Windows.Shared.Services;

namespace Data;

public class DataModule : IModule
{
    public void OnInitialized(IContainerProvider containerProvider)
    {
    }

    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
        containerRegistry.Register<ISpielRepository, SpielRepositorySqlite>();

        containerRegistry.RegisterSingleton<ICache, Cache>();

        containerRegistry.Register<IErgebnisService, ErgebnisService>();
        containerRegistry.RegisterSingleton<IUpdateService, UpdateService>();
        containerRegistry.Register<IUpdateFactory, UpdateFactory>();
        containerRegistry.Register<ISpieltagService, SpieltagService>();
        containerRegistry.Register<ISpielSelektorService, SpielSelektorService>();
        containerRegistry.Register<IStreakService, StreakService>();
        containerRegistry.RegisterSingleton<ISaisonRepository, SaisonRepositorySqlite>();
        containerRegistry.RegisterSingleton<IVereinRepository, VereinRepositorySqlite>();
        containerRegistry.RegisterSingleton<IDbUpdateService, DbUpdateService>();

        var dbPath = Path.Combine(Constants.COMMON_APPLICATION_FOLDER_PATH, "Bundesliga.db");
        // The folder has to exist before the copy, or File.Copy throws.
        if (!Directory.Exists(Constants.COMMON_APPLICATION_FOLDER_PATH))
        {
            Directory.CreateDirectory(Constants.COMMON_APPLICATION_FOLDER_PATH);
        }
        
        // On first start the database next to the executable is copied into the common folder; an
        // existing copy is left untouched, so its contents are kept across starts.
        if (!File.Exists(dbPath))
        {
            File.Copy(Path.Combine(AppContext.BaseDirectory, "Bundesliga.db"), dbPath);
        }
        
        // The context is registered as one instance bound to this path.
        containerRegistry.RegisterInstance(new BundesligaDbContextSqlite(dbPath));
    }
}
