// Scene 1, Entrance: the advice panel (or the black panel outside Chinese), then the game scene.
using UnityEngine;
using static CandyWar.Host.SceneKit;

namespace CandyWar.Host
{
    public static class EntranceScene
    {
        public const string Advice = "抵制不良游戏，拒绝盗版游戏。注意自我保护，谨防受骗上当。适度游戏益脑，沉迷游戏伤身。合理安排时间，享受健康生活。";

        /// <summary>
        /// Builds a canvas holding the advice panel with its text, a second panel and the black
        /// panel, then hands all three panels to the EntranceController through its named fields.
        /// </summary>
        public static void Build()
        {
            var canvas = UI("Canvas", null);
            canvas.AddComponent<Canvas>();
            var panels = UI("Panels", canvas.transform);
            var advice = UI("AdvicePanel", panels.transform, false);
            Label("AdviceText", advice.transform, Advice);
            var panel4399 = UI("4399Panel", panels.transform, false);
            // The black panel is a direct child of the canvas, not of Panels, so it is not grouped
            // with the other two panels.
            var black = UI("BlackPanel", canvas.transform, false);
            Add<EntranceController>(Obj("EntranceController"))
                .Set("_advicePanel", advice)
                .Set("_4399Panel", panel4399)
                .Set("_blackPanel", black);
        }
    }
}
