// Stand-in for OpenLigaDB's season data (GET .../getmatchdata/bl1/{startYear}) and for a news feed
// (GET .../news, RSS 2.0), on 127.0.0.1. Seasons are made up: a double round robin of 18 clubs that
// VereinsMap knows, always with FC Bayern München (OpenLigaDB id 40), one matchday a week from
// mid-August; matches that have kicked off have a result drawn from a generator seeded with the year.
using System.Net;
using System.Security;
using System.Text;
using System.Text.Json;
using Bundesliga.Infrastructure;

namespace Server;

public static class StubServer
{
    public record Match(int Matchday, DateTime KickOff, int Team1, int Team2, int Goals1, int Goals2)
    {
        /// <summary>
        /// A match counts as finished once its kick-off time has passed, so a match still under way
        /// already carries a final score.
        /// </summary>
        public bool Finished => KickOff < DateTime.Now;
    }

    /// <summary>
    /// Club names by the program's club id (1-58).
    /// </summary>
    public static readonly string[] Names =
    [
        "", "SV Werder Bremen", "Fortuna Düsseldorf", "Borussia Dortmund", "1. FC Kaiserslautern", "VfB Stuttgart",
        "Bayer 05 Uerdingen", "Eintracht Frankfurt", "Karlsruher SC", "FC Bayern München", "Hamburger SV", "1. FC Köln",
        "FC Schalke 04", "FC Hansa Rostock", "Bayer 04 Leverkusen", "FC St. Pauli", "TSV 1860 München",
        "Borussia Mönchengladbach", "SC Freiburg", "Arminia Bielefeld", "VfL Bochum", "MSV Duisburg", "VfL Wolfsburg",
        "Hertha BSC", "1. FC Nürnberg", "SpVgg Unterhaching", "SSV Ulm 1846", "FC Energie Cottbus", "Hannover 96",
        "1. FSV Mainz 05", "Alemannia Aachen", "SC Tasmania 1900 Berlin", "VfB Leipzig", "Blau-Weiß 90 Berlin",
        "Preußen Münster", "SC Fortuna Köln", "Tennis Borussia Berlin", "SV Darmstadt 98", "Stuttgarter Kickers",
        "FC 08 Homburg", "Borussia Neunkirchen", "Wuppertaler SV", "Rot-Weiß Oberhausen", "1. FC Saarbrücken",
        "Dynamo Dresden", "SG Wattenscheid 09", "Rot-Weiss Essen", "Kickers Offenbach", "SV Waldhof Mannheim",
        "Eintracht Braunschweig", "TSG 1899 Hoffenheim", "FC Augsburg", "SpVgg Greuther Fürth", "SC Paderborn 07",
        "FC Ingolstadt 04", "RB Leipzig", "1. FC Union Berlin", "1. FC Heidenheim 1846", "Holstein Kiel"
    ];

    public static HttpListener Start(int port)
    {
        var listener = new HttpListener();
        listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        listener.Start();
        Task.Run(async () =>
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception) when (!listener.IsListening)
                {
                    return;
                }

                Answer(context);
            }
        });
        return listener;
    }

    private static void Answer(HttpListenerContext context)
    {
        var segments = context.Request.Url!.AbsolutePath.Trim('/').Split('/');
        string? body = null;
        // Only the bl1 season lookup and the news path are answered, whatever the HTTP method;
        // every other path gives 404.
        if (segments.Length >= 3 && segments[^3] == "getmatchdata" && segments[^2] == "bl1" && int.TryParse(segments[^1], out var startYear))
        {
            context.Response.ContentType = "application/json; charset=utf-8";
            body = SeasonJson(startYear);
        }
        else if (segments[^1] == "news")
        {
            context.Response.ContentType = "application/rss+xml; charset=utf-8";
            body = News($"http://{context.Request.Url.Authority}");
        }

        context.Response.StatusCode = body is null ? 404 : 200;
        var bytes = Encoding.UTF8.GetBytes(body ?? "not found");
        context.Response.OutputStream.Write(bytes);
        context.Response.Close();
    }

    /// <summary>
    /// The season that starts in August of startYear: 34 matchdays of 9 matches.
    /// </summary>
    public static List<Match> Season(int startYear)
    {
        var random = new Random(startYear);
        var others = VereinsMap.Mapping.Keys.Where(id => id != 40).OrderBy(_ => random.Next()).Take(17);
        var teams = others.Prepend(40).ToList();
        var matches = new List<Match>();

        for (var round = 0; round < 17; round++)
        {
            for (var i = 0; i < 9; i++)
            {
                // circle method: team 0 stays, the others turn one place each round
                var a = i == 0 ? teams[0] : teams[1 + (round + i - 1) % 17];
                var b = teams[1 + (round + 16 - i) % 17];
                var (home, guest) = (round + i) % 2 == 0 ? (a, b) : (b, a);
                matches.Add(new Match(round + 1, Kickoff(startYear, round + 1), home, guest, random.Next(5), random.Next(4)));
                matches.Add(new Match(round + 18, Kickoff(startYear, round + 18), guest, home, random.Next(5), random.Next(4)));
            }
        }

        return matches.OrderBy(m => m.Matchday).ToList();
    }

    private static DateTime Kickoff(int startYear, int matchday) => new DateTime(startYear, 8, 15, 15, 30, 0).AddDays(7 * (matchday - 1));

    private static string SeasonJson(int startYear)
    {
        // Unlike OpenLigaDB, each match here has no MatchID or MatchIsFinished field and at most
        // an Endergebnis result, with no half-time one.
        var matches = Season(startYear).Select(m => new
        {
            Group = new { GroupID = m.Matchday, GroupName = $"{m.Matchday}. Spieltag" },
            MatchDateTime = m.KickOff,
            Team1 = new { TeamId = m.Team1, TeamName = Names[VereinsMap.Mapping[m.Team1]] },
            Team2 = new { TeamId = m.Team2, TeamName = Names[VereinsMap.Mapping[m.Team2]] },
            MatchResults = m.Finished
                ? new[] { new { ResultName = "Endergebnis", PointsTeam1 = m.Goals1, PointsTeam2 = m.Goals2 } }
                : []
        });
        return JsonSerializer.Serialize(matches);
    }

    /// <summary>
    /// RSS 2.0: the latest finished matches of the current season, newest first.
    /// </summary>
    private static string News(string baseUrl)
    {
        var startYear = BundesligaHelper.GetCurrentSaisonEndYear() - 1;
        var items = Season(startYear).Where(m => m.Finished).Reverse().Take(10).Select(m =>
            $"<item><title>{Text(Names[VereinsMap.Mapping[m.Team1]])} {m.Goals1}:{m.Goals2} {Text(Names[VereinsMap.Mapping[m.Team2]])}</title>" +
            $"<link>{baseUrl}/api/getmatchdata/bl1/{startYear}</link>" +
            $"<description>{m.Matchday}. Spieltag, {m.KickOff:dd.MM.yyyy}</description></item>");
        return $"<?xml version=\"1.0\" encoding=\"utf-8\"?><rss version=\"2.0\"><channel><title>Bundesliga</title><link>{baseUrl}/news</link><description>Ergebnisse</description>{string.Concat(items)}</channel></rss>";
    }

    private static string Text(string text) => SecurityElement.Escape(text);
}
