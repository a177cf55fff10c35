namespace Bundesliga.Interfaces.Domain.OpenLigaDb;

/// <summary>
/// Ein Spiel, wie OpenLigaDB es liefert (nur die gelesenen Felder)
/// </summary>
public class Match
{
    public Group Group { get; set; } = new();
    public DateTime MatchDateTime { get; set; }
    public Team Team1 { get; set; } = new();
    public Team Team2 { get; set; } = new();
    public List<MatchResult> MatchResults { get; set; } = new();
}

public class Group
{
    public int GroupID { get; set; }
    public string GroupName { get; set; } = string.Empty;
}

public class Team
{
    public int TeamId { get; set; }
}

public class MatchResult
{
    public string ResultName { get; set; } = string.Empty;
    public int PointsTeam1 { get; set; }
    public int PointsTeam2 { get; set; }
}
