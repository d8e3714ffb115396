/*
 * An asset that holds the gem tiers (value, material, colour). Choose sets one as the static
 * current settings that GemSpawner reads.
 */
using UnityEngine;
using UnityEngine.UI;
using Fancy;

namespace CandyWar
{
    [CreateAssetMenu]
    public class GemSettings : ScriptableObject
    {
        /// <summary>
        /// The default tiers are listed in rising value order, which GemSpawner's tier search
        /// depends on; materials are left to be set in the inspector.
        /// </summary>
        [SerializeField]
        private GemInfo[] gems = new GemInfo[]
        {
            new GemInfo(1, "#FF3434".GetColorFromHex()),
            new GemInfo(2, "#F356CF".GetColorFromHex()),
            new GemInfo(5, "#FFA541".GetColorFromHex()),
            new GemInfo(10, "#FFE151".GetColorFromHex()),
            new GemInfo(50, "#38D341".GetColorFromHex()),
            new GemInfo(100, "#0EC4A3".GetColorFromHex()),
            new GemInfo(250, "#08B1FF".GetColorFromHex()),
            new GemInfo(1000, "#E2E2EA".GetColorFromHex()),
        };

        public static GemSettings current { get; private set; }

        public static void Choose(GemSettings gemSettings)
        {
            current = gemSettings;
        }

        public GemInfo[] GetGemInfos()
        {
            return gems;
        }

        /// <summary>
        /// Only an exact value match counts; any other value gives white.
        /// </summary>
        public Color GetColorForValue(int value)
        {
            for (int i = 0; i < gems.Length; i++)
            {
                if (gems[i].value == value)
                {
                    return gems[i].color;
                }
            }
            return Color.white;
        }
    }
}
