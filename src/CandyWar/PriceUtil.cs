/*
 * Computes shop prices. Characters and themes cost 100, doubled once for each one already
 * unlocked, up to 10000. Upgrade prices pass the matching level to a geometric formula driven by
 * the price settings in Gameplay.current.
 */
using System;

namespace CandyWar {
	public static class PriceUtil {

		public static long CalculateCharacterPrice () {
			long startPrice = 100;
			int numberOfCharsUnlocked = CharacterProfile.instance.GetUnlockedCount();

			for (int i = 0; i < numberOfCharsUnlocked; i++) {
				startPrice *= 2;
			}
			// For example, 3 unlocked gives 800; from 7 unlocked on, 12800 or more is capped to
			// 10000.
			return Math.Min(startPrice, 10000);
		}

		public static long CalculateThemePrice () {
			long startPrice = 100;
			int numberOfThemesUnlocked = ThemeProfile.instance.GetUnlockedCount();
			for (int i = 0; i < numberOfThemesUnlocked; i++) {
				startPrice *= 2;
			}
			return Math.Min(startPrice, 10000);
		}

		public static long CalculateFireRatePrice () {
			return CalculatePrice (WeaponProfile.instance.fireRateLevel);
		}

		public static long CalculateFirePowerPrice () {
			return CalculatePrice (WeaponProfile.instance.firePowerLevel);
		}

		public static long CalculateGemPrice () {
			return CalculatePrice (IncomeProfile.instance.gemLevel);
		}

		public static long CalculateOfflineIncomePrice () {
			return CalculatePrice (IncomeProfile.instance.offlineIncomeLevel);
		}

		public static long CalculatePetPrice1 (string id) {
			return CalculatePrice (PetProfile.instance.GetPetInfoById(id).abilityUpgradeValue1);
		}

		public static long CalculatePetPrice2 (string id) {
			return CalculatePrice (PetProfile.instance.GetPetInfoById(id).abilityUpgradeValue2);
		}

		public static long CalculatePrice (int level) {
			Gameplay gameplay = Gameplay.current;
			return PriceUtil.CalculatePrice (level,
				gameplay.startPrice,
				gameplay.priceStartMultiplier,
				gameplay.priceEndMultiplier,
				gameplay.priceMultiplierDecline);
		}


		static long CalculatePrice (int level,
			double startPrice,
			double multiplierStart,
			double multiplierEnd,
			double multiplierDecline) {

			// Levels 0 and 1 have fixed prices of 1 and 3 and skip the formula.
			if (level == 0) {
				return 1;
			};
			if (level == 1) {
				return 3;
			};

			double cost = startPrice;
			double multiplier = multiplierStart;
			// At the defaults, level 2 costs 5 × 1.2 × 1.19 = 7.14, truncated to 7.
			for (int i = 0; i < level; i++) {
				cost *= multiplier;
				multiplier -= multiplierDecline;
				multiplier = Math.Max (multiplier, multiplierEnd);
			}
			return (long)cost;
		}

	}
}
