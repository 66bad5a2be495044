public class TournamentManager : Singleton<TournamentManager>
{
    public bool isTournamentMatch;
}
