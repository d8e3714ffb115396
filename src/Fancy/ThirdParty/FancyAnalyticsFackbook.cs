/*
 * IFancyAnalytics implementation whose methods each write one labelled line with their arguments
 * to the Unity console and do nothing else.
 */
using UnityEngine;

namespace Fancy.ThirdParty {
    /// 假装的统计分析....
    public sealed class FancyAnalyticsFackbook : IFancyAnalytics {
        public void Init() {
            Debug.Log("统计分析-{假装}初始化");
        }

        public void CustomEvent(string eventId, string info) {
            Debug.LogFormat("统计分析-自定义事件：{0}; ({1})", eventId, info);
        }

        public void StartLevel(string level) {
            Debug.Log("统计分析-开始关卡：" + level);
        }

        public void FailLevel(string level) {
            Debug.Log("统计分析-关卡失败：" + level);
        }

        public void FinishLevel(string level) {
            Debug.Log("统计分析-关卡胜利：" + level);
        }
    }
}
