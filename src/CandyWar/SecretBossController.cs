/*
 * A boss variant that, on fury, swaps the texture on one material slot of its renderer before
 * running the base fury.
 */
using UnityEngine;

namespace CandyWar {
    public class SecretBossController : BossController
    {
        [SerializeField] private Texture2D _furyTexs;
        [SerializeField] private Renderer _bossRenderer;

        [SerializeField] private int _expressionMaterialIndex = 2;

        protected override void Start()
        {
            base.Start();
        }

        protected override void Update()
        {
            base.Update();
        }

        protected override void StartFury()
        {
            // Renderer.materials gives this renderer its own material copies, so the shared asset
            // stays unchanged; the index must exist.
            _bossRenderer.materials[_expressionMaterialIndex].mainTexture = _furyTexs;

            base.StartFury();
        }
    }
}
