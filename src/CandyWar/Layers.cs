namespace CandyWar
{
    /// <summary>
    /// The physics layers the scene puts its objects on.
    /// </summary>
    public static class Layers
    {
        public const int Enemy = 8;
        public const int Wall = 9;
        public const int Spell = 10;
        public const int Recycle = 11;
    }
}
