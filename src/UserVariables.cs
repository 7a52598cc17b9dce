/// <summary>
/// What a player box shows of a player: the ids, level, achievements and coins.
/// </summary>
public class UserVariables
{
    public int PlayerId;
    public long TalsavikId;
    public int Level;
    public int AchievementsWon;
    public long Coins;

    public UserVariables(int playerId)
    {
        PlayerId = playerId;
    }

    public override string ToString()
    {
        return string.Format("PlayerId: {0}, TalsavikId: {1}, Level: {2}, AchievementsWon: {3}, Coins: {4}", PlayerId, TalsavikId, Level, AchievementsWon, Coins);
    }
}
