using UnityEngine;

public class PlayerShips : MonoBehaviour
{
	// Ships 1 to 4, in the order of Game's UPGRADES_SELECTED_SHIP flags.
	public GameObject[] ships;

	public void SetShips()
	{
		bool[] selected = { Game.UPGRADES_SELECTED_SHIP_1, Game.UPGRADES_SELECTED_SHIP_2, Game.UPGRADES_SELECTED_SHIP_3, Game.UPGRADES_SELECTED_SHIP_4 };
		for (int i = 0; i < ships.Length; i++)
		{
			ships[i].SetActive(selected[i]);
		}
	}
}
