/*
 * Builds the upgrades shop fixture: a ship holder with three ships, three buy items and a
 * confirm-modal builder, then an Upgrades object set up while inactive and then woken. The static
 * ships field is replaced on each build.
 */
using System.Linq;
using UnityEngine;

/// <summary>The upgrades shop as its scene would hold it: three ships, the first free and selected.</summary>
public static class ShopScene
{
	public static PlayerShips ships;

	public static Upgrades build()
	{
		ships = new GameObject("ships").AddComponent<PlayerShips>();
		ships.ships = Enumerable.Range(1, 3).Select(i => new GameObject("ship" + i)).ToArray();
		// Item i costs i*100 coins, so 100, 200, 300; items 2 and 3 are locked.
		GameObject[] items = Enumerable.Range(1, 3).Select(i => item("ship_select_" + i, i * 100, i > 1)).ToArray();
		Application.sceneBuilders["modal_confirm"] = () => GameScene.child(new GameObject("modal"), "holder");
		GameObject shop = new GameObject("shop");
		// Fields are assigned before activation, as a loaded scene would have them.
		shop.SetActive(false);
		Upgrades upgrades = shop.AddComponent<Upgrades>();
		upgrades.buyShips = items;
		upgrades.buyWeapons = upgrades.buyHealth = upgrades.buyBeams = new GameObject[0];
		shop.SetActive(true);
		return upgrades;
	}

	static GameObject item(string name, int price, bool locked)
	{
		GameObject item = new GameObject(name);
		item.AddComponent<BoxCollider>();
		item.AddComponent<OnscreenBuyButton>();
		GameObject coins = GameScene.child(item, "coins");
		GameScene.child(coins, "totalcoins").AddComponent<TextMesh>().text = price.ToString();
		// Price coins show only on locked items.
		coins.SetActive(locked);
		GameScene.child(item, "frame").AddComponent<SpriteRenderer>();
		GameScene.child(item, "frame_selected").AddComponent<SpriteRenderer>().gameObject.SetActive(false);
		GameScene.child(item, "ship");
		return item;
	}
}
