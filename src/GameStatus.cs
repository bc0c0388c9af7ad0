/// <summary>
/// Snapshot of one finished game's statistics, built by the controller at timeout and passed to
/// GameEventTrigger.GameTimeout. isNewHighscore is a strict comparison with Player's stored best at
/// construction time, so a tie reports false, and a status built after the best score already
/// equals this score also reports false.
/// </summary>
[System.Serializable]
public struct GameStatus
{
    public int score;
    public int shoots;
    public int fireShoots;
    public int buzzerShoots;
    public int swishShoots;
    public int dribbles;
    public int straightFireShoots;
    public double elapsedTime;
    public bool isNewHighscore;
    public bool hasUsedSecondChance;

    public GameStatus(int score, int shoots, int fireShoots, int buzzerShoots, int swishShoots, int dribbles, int straightFireShoots, double elapsedTime, bool hasUsedSecondChance)
    {
        this.score = score;
        this.shoots = shoots;
        this.fireShoots = fireShoots;
        this.buzzerShoots = buzzerShoots;
        this.swishShoots = swishShoots;
        this.dribbles = dribbles;
        this.straightFireShoots = straightFireShoots;
        this.elapsedTime = elapsedTime;
        this.isNewHighscore = score > Player.Instance.GetBestScore();
        this.hasUsedSecondChance = hasUsedSecondChance;
    }
}
