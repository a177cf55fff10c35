using Bundesliga.DataServer.Sqlite;
using Bundesliga.DataServer.Sqlite.Repositories.DbContextSqlite;
using Bundesliga.DataServer.Updater;
using Bundesliga.Interfaces.Domain;
using Bundesliga.Windows.Shared;
using Data;
using log4net;

namespace Bundesliga.Tests;

/// <summary>
/// Builds seasons from lines such as "3: 1-2 2:1" (matchday 3, club 1 at home to club 2, 2:1; "-:-"
/// for a match not played yet) and small SQLite databases holding them.
/// </summary>
public static class TestData
{
    public static Verein[] Vereine(int count) =>
        Enumerable.Range(1, count).Select(id => new Verein { Id = id, Name = $"Verein {id}" }).ToArray();

    public static Saison Saison(int endYear, Verein[] vereine, params string[] spiele)
    {
        var saison = new Saison { EndYear = endYear };
        foreach (var line in spiele)
        {
            var parts = line.Split(' ');
            var nummer = int.Parse(parts[0].TrimEnd(':'));
            var clubs = parts[1].Split('-').Select(int.Parse).ToArray();
            var tore = parts[2].Split(':');

            var spieltag = saison.Spieltage.FirstOrDefault(s => s.Nummer == nummer);
            if (spieltag is null)
            {
                spieltag = new Interfaces.Domain.Spieltag(saison, new List<Spiel>(), nummer, new DateTime(endYear - 1, 8, 1).AddDays(7 * nummer));
                saison.Spieltage.Add(spieltag);
            }

            var spiel = new Spiel(saison, spieltag, vereine[clubs[0] - 1], vereine[clubs[1] - 1], tore[0], tore[1]);
            saison.Spiele.Add(spiel);
            spieltag.Spiele.Add(spiel);
        }

        return saison;
    }

    /// <summary>
    /// A new SQLite file with the EF schema and the given clubs and seasons; returns its path.
    /// </summary>
    public static string Database(Verein[] vereine, params Saison[] saisons)
    {
        var path = Path.Combine(Path.GetTempPath(), $"bundesliga-{Guid.NewGuid()}.db");
        using var context = new BundesligaDbContextSqlite(path);
        context.Database.EnsureCreated();
        context.AddRange(vereine);
        context.AddRange(saisons);
        context.SaveChanges();
        return path;
    }

    /// <summary>
    /// The cache as DataModule joins it, once its first load has finished.
    /// </summary>
    public static async Task<ICache> Cache(BundesligaDbContextSqlite context, UpdateService? updateService = null)
    {
        var saisonRepository = new SaisonRepositorySqlite(context);
        updateService ??= new UpdateService(new UpdateFactory(saisonRepository, new VereinRepositorySqlite(context)), saisonRepository);
        var cache = new Cache(new SpielRepositorySqlite(context), updateService, LogManager.GetLogger(typeof(TestData)));
        await WaitFor(() => cache.CurrentSaison is not null);
        return cache;
    }

    public static async Task WaitFor(Func<bool> condition)
    {
        for (var i = 0; i < 300 && !condition(); i++)
        {
            await Task.Delay(50);
        }

        Assert.True(condition(), "timed out");
    }
}

/// <summary>
/// The stand-in server on a free loopback port.
/// </summary>
public sealed class StandIn : IDisposable
{
    private readonly System.Net.HttpListener _listener;

    public StandIn()
    {
        var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        probe.Start();
        Port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        _listener = Server.StubServer.Start(Port);
    }

    public int Port { get; }

    public string Url => $"http://127.0.0.1:{Port}";

    public void Dispose() => _listener.Close();
}
