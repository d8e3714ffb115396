using UnityEngine;

namespace CandyWar
{
    /// <summary>
    /// The main menu rises from below the screen as it fades in.
    /// </summary>
    public class MainMenuAnimationController : BaseAnimationController
    {
        public MainMenuAnimationController()
        {
            _outOffset = new Vector2(0f, -300f);
        }
    }
}
