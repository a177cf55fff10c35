namespace Bundesliga.Interfaces.Services;

public interface IUpdateService
{
    EventHandler UpdateStarted { get; set; }

    EventHandler UpdateFinished { get; set; }

    Task Run();
}
