/*
 * Store catalogue passed to SoomlaStore.Initialize in Game: one lifetime good bought once from the
 * market for 1.99, listed in one category, with no currencies or packs. Its id string must match
 * the id Game checks for ownership.
 */
using System.Collections.Generic;

namespace Soomla.Store
{
	public class TorsabexAssets : IStoreAssets 
	{
		public static VirtualCategory GENERAL_CATEGORY = new VirtualCategory(
			"General", 
			new List<string> (new string[] {"ahmadikids_unlock_01"})
		);
		public static VirtualGood ahmadikids_unlock_01 = new LifetimeVG(
			"Buy Torsabex Kids",
			"Unlock the game and remove the trial period.",
			"ahmadikids_unlock_01", 
			new PurchaseWithMarket("ahmadikids_unlock_01", 1.99)
		);

		public int GetVersion() {
			return 1;
		}

		public VirtualCurrency[] GetCurrencies() {
			return new VirtualCurrency[0];
		}

		public VirtualGood[] GetGoods() {
			return new [] {ahmadikids_unlock_01};
		}

		public VirtualCurrencyPack[] GetCurrencyPacks() {
			return new VirtualCurrencyPack[0];
		}

		public VirtualCategory[] GetCategories() {
			return new [] {GENERAL_CATEGORY};
		}
	}
}
