public class Bet
{
    public long MaxBet { get; set; }
}
