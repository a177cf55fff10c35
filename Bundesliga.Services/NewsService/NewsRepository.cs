using System.Xml.Linq;
using Bundesliga.Infrastructure.Extensions;

namespace Bundesliga.Services.NewsService;

/// <summary>
/// Liest die Nachrichten aus dem RSS-Feed unter BUNDESLIGA_NEWS_URL.
/// </summary>
public class NewsRepository : INewsRepository
{
    private const string DefaultFeedUrl = "https://newsfeed.kicker.de/news/bundesliga";

    public event EventHandler<IEnumerable<NewsItem>>? NewsUpdateHandler;

    public async Task Setup()
    {
        using var client = new HttpClient();
        var feed = XDocument.Parse(await client.GetStringAsync(Environment.GetEnvironmentVariable("BUNDESLIGA_NEWS_URL") ?? DefaultFeedUrl));

        var items = feed.Descendants("item").Select(item =>
        {
            var link = (string?)item.Element("link") ?? string.Empty;
            return new NewsItem((string?)item.Element("title") ?? string.Empty, () => link.OpenUrl(), (string?)item.Element("description") ?? string.Empty);
        }).ToList();

        NewsUpdateHandler?.Invoke(this, items);
    }
}
