// The scenes in the build, in build order, as the host registers them with the engine.
using UnityEngine;

namespace CandyWar.Host
{
    public static class Scenes
    {
        public const int First = 0;

        public static void Register()
        {
            Engine.RegisterScene(0, "Splash", SplashScene.Build);
            Engine.RegisterScene(1, "Entrance", EntranceScene.Build);
            Engine.RegisterScene(2, "Game", GameScene.Build);
        }
    }
}
