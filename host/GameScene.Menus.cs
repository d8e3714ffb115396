// Scene 2, the menus between levels.
using UnityEngine;
using static CandyWar.Host.SceneKit;

namespace CandyWar.Host
{
    public static partial class GameScene
    {
        static void BuildMenus()
        {
        }
    }
}
