using UnityEngine;

namespace CandyWar
{
    /// <summary>
    /// The level's information bar drops in from above the screen and leaves upwards.
    /// </summary>
    public class LevelInfoAnimationController : BaseAnimationController
    {
        public LevelInfoAnimationController()
        {
            _outOffset = new Vector2(0f, 300f);
        }
    }
}
