using System.Collections.Generic;

namespace TaldaRio
{
    /// <summary>
    /// The game as the server reported it: the players' nicknames and whether it is played in
    /// rounds.
    /// </summary>
    public class GameClient : PersistentSingleton<GameClient, ShowInHierarchyNoSpawn>
    {
        private readonly Dictionary<int, string> nicknames = new Dictionary<int, string>();
        private bool roundsGame;

        public void SetNickname(int playerId, string nickname)
        {
            nicknames[playerId] = nickname;
        }

        /// <summary>
        /// The nickname reported for the player, or an empty string for one not reported.
        /// </summary>
        public string GetNickname(int playerId)
        {
            string nickname;
            return nicknames.TryGetValue(playerId, out nickname) ? nickname : string.Empty;
        }

        public void SetRoundsGame(bool rounds)
        {
            roundsGame = rounds;
        }

        public bool IsRoundsGame()
        {
            return roundsGame;
        }
    }
}
