// The scenes in the build, in build order, as the host registers them with the engine.
using UnityEngine;

namespace CandyWar.Host
{
    public static class Scenes
    {
        public const int First = 1;

        public static void Register()
        {
            Engine.RegisterScene(1, "Entrance", EntranceScene.Build);
            Engine.RegisterScene(2, "Game", GameScene.Build);
        }
    }
}
