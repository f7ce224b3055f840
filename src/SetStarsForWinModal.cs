/*
 * On creation, reads the HUD score total, converts it to a percentage of the stage target, and
 * lights one to three star children accordingly.
 */
using UnityEngine;
public class SetStarsForWinModal : MonoBehaviour
{
	private void Awake()
	{
		// int.Parse throws if the HUD text is not a plain integer.
		int score = int.Parse(GameObject.Find("ingameHud").transform.FindChild("score").FindChild("total").GetComponent<TextMesh>().text);
		float percentage = (float)score / Game.GAME_CURRENT_STAGE_TARGET_SCORE * 100f;
		int amount = this.getAmountOfStars(percentage);
		this.setStarsPerStage(amount);
	}
	private void setStarsPerStage(int amount)
	{
		if (amount == 1)
		{
			this.setStarHighlight(1);
		}
		else if (amount == 2)
		{
			this.setStarHighlight(1);
			this.setStarHighlight(2);
		}
		else if (amount == 3)
		{
			this.setStarHighlight(1);
			this.setStarHighlight(2);
			this.setStarHighlight(3);
		}
	}
	private void setStarHighlight(int star)
	{
		base.transform.FindChild("star" + star).FindChild("0").gameObject.SetActive(false);
		base.transform.FindChild("star" + star).FindChild("1").gameObject.SetActive(true);
	}
	private int getAmountOfStars(float percentage)
	{
		// Example: 1200 of a 1500 target is exactly 80%, not above 80, so it earns two stars;
		// anything at or below 55% still gets one.
		if (percentage > 80f)
		{
			return 3;
		}
		if (percentage > 55f)
		{
			return 2;
		}
		return 1;
	}
}
