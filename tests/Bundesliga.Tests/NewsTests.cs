/*
 * Runs a StandIn, points the news repository at its feed through an environment variable and
 * checks that the items handed to the subscriber are the ten latest finished matches of the season
 * StubServer makes, newest first.
 */
using Bundesliga.Infrastructure;
using Bundesliga.Services.NewsService;
using Server;

namespace Bundesliga.Tests;

public class NewsTests
{
    [Fact]
    public async Task News_are_read_from_the_feed_and_handed_to_the_subscriber()
    {
        using var standIn = new StandIn();
        Environment.SetEnvironmentVariable("BUNDESLIGA_NEWS_URL", standIn.Url + "/news");
        var repository = new NewsRepository();
        List<NewsItem>? news = null;
        repository.NewsUpdateHandler += (s, items) => news = items.ToList();

        await repository.Setup();

        var latest = StubServer.Season(BundesligaHelper.GetCurrentSaisonEndYear() - 1).Where(m => m.Finished).Reverse().Take(10).ToList();
        // The score is the only word with a colon, as no club name in Names contains one.
        Assert.Equal(latest.Select(m => $"{m.Goals1}:{m.Goals2}"), news!.Select(n => n.Title.Split(' ').Single(w => w.Contains(':'))));
        Assert.Equal(latest.Select(m => $"{m.Matchday}. Spieltag, {m.KickOff:dd.MM.yyyy}"), news.Select(n => n.Description));
    }
}
