namespace Bundesliga.Services.NewsService;

public interface INewsRepository
{
    /// <summary>
    /// gemeldet, sobald Setup die Nachrichten gelesen hat
    /// </summary>
    event EventHandler<IEnumerable<NewsItem>> NewsUpdateHandler;

    Task Setup();
}
