using System;
using UnityEngine;

namespace CandyWar
{
    /// <summary>
    /// Pays gems with a flourish: the gems are added to the balance and saved at once, then count
    /// copies of _gemPrefab fly from here to the gem bar's icon; when the last arrives the gem bar
    /// bumps and done is called.
    /// </summary>
    public class CollectGemAnimation : MonoBehaviour
    {
        [SerializeField]
        private GameObject _gemPrefab;

        [SerializeField]
        private float _flyDuration = 0.6f;

        [SerializeField]
        private float _interval = 0.08f;

        [SerializeField]
        private float _spread = 80f;

        public void Play(long gems, Action done, int count)
        {
            PlayData.instance.gemBalance += gems;
            PlayData.instance.Save();

            if (gems <= 0 || count <= 0)
            {
                Arrived(gems, done);
                return;
            }
            Vector3 target = GemBar.instance.GetGemIcon().position;
            int flying = count;
            for (int i = 0; i < count; i++)
            {
                GameObject gem = Instantiate(_gemPrefab, transform);
                gem.SetActive(true);
                gem.transform.localPosition = UnityEngine.Random.insideUnitCircle * _spread;
                Go.to(gem.transform, _flyDuration, new GoTweenConfig()
                    .position(target)
                    .setDelay(i * _interval)
                    .setEaseType(GoEaseType.QuadOut)
                    .onComplete(tween => {
                        Destroy(gem);
                        flying--;
                        if (flying == 0)
                        {
                            Arrived(gems, done);
                        }
                    }));
            }
        }

        private void Arrived(long gems, Action done)
        {
            if (gems > 0 && GemBar.instance != null)
            {
                GemBar.instance.CollectGem(gems);
            }
            if (done != null)
            {
                done();
            }
        }
    }
}
