namespace Bundesliga.Services.NewsService;

/// <summary>
/// Eine Nachricht: Titel, Beschreibung und was ein Klick auf sie tut.
/// </summary>
public class NewsItem(string title, Action actionLink, string description)
{
    public string Title { get; } = title;

    public Action ActionLink { get; } = actionLink;

    public string Description { get; } = description;
}
