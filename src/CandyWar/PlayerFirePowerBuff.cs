namespace CandyWar
{
    /// <summary>
    /// While on the player, its multiplier raises the fire power (PlayerController reads it).
    /// </summary>
    public class PlayerFirePowerBuff : BaseBuff
    {
    }
}
