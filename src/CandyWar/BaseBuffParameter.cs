namespace CandyWar
{
    /// <summary>
    /// What a buff is given when attached: how long it lasts, its multiplier and its elapsed time.
    /// </summary>
    public class BaseBuffParameter
    {
        public float duration;
        public float multipler = 1f;
        public float runTime;
        // The buff counts its own time and ends itself when the duration is over.
        public bool updateSelf = true;
    }
}
