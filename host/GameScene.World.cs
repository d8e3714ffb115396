// Scene 2, the play field and the level's panels.
using UnityEngine;
using static CandyWar.Host.SceneKit;

namespace CandyWar.Host
{
    public static partial class GameScene
    {
        static void BuildWorld()
        {
            gameManager = Add<GameManager>(Obj("GameManager"));
            Listen(restartEvent, gameManager, "Reset");
            Listen(secondChanceEvent, gameManager, "StartSecondChance");
        }

        /// <summary>Wiring from the play field and the level's panels to the menus, which are
        /// built after them.</summary>
        static void WireWorldToMenus()
        {
        }
    }
}
