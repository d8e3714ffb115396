namespace CandyWar
{
    /// <summary>
    /// While on the player, its multiplier speeds up the fire rate (PlayerController reads it).
    /// </summary>
    public class PlayerFireRateBuff : BaseBuff
    {
    }
}
