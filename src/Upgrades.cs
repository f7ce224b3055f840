/*
 * Runs the upgrades shop screen. Each item's GameObject is marked owned or selected from static
 * flags on Game, and a tap either selects an owned item or opens a purchase modal. Start first
 * hides the "coins" child of every owned item, then swaps "frame" for "frame_selected" on selected
 * ones. A tap goes through the setSelected coroutine: a locked item priced within
 * Game.PLAYER_COINS loads the "modal_confirm" scene additively and places a preview copy of the
 * item under "modal/holder"; a locked item above that price loads "modal_invalid"; an owned item
 * rewrites the selection flags, saves them and refreshes every PlayerShips. Items are matched by
 * their lowercased GameObject name, so a renamed item drops out of every switch.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Upgrades : MonoBehaviour {


	/// <summary>
	/// Set in Awake so other scripts can reach the live shop; a second Upgrades in the scene
	/// overwrites it.
	/// </summary>
	public static Upgrades instance;

	/// <summary>
	/// The setSelected* methods index these arrays 1-based, so element order must match the numbers
	/// the buttons pass, and element names must match the switch cases below.
	/// </summary>
	public GameObject[] buyWeapons;
	public GameObject[] buyHealth;
	public GameObject[] buyBeams;
	public GameObject[] buyShips;

	/// <summary>
	/// Found after each modal scene loads; showItem parents its preview under it, so it must be
	/// found first.
	/// </summary>
	private GameObject _modalHolder;
	private GameObject _modalHolderContent;

	// Confirm Buy Modal.
	AsyncOperation loadLevel;

	/// <summary>
	/// Sharing one field means a second load started before the first finishes overwrites it.
	/// </summary>
	void Awake() {
		instance = this;
	}

	// Use this for initialization
	void Start () {
		getAndSetUnlocked();
		getAndSetSelected();
	}

	public void getAndSetUnlocked(){
		setUnlocked(buyWeapons);
		setUnlocked(buyHealth);
		setUnlocked(buyBeams);
		setUnlocked(buyShips);
	}

	public void getAndSetSelected(){
		setSelectedStates(buyWeapons);
		setSelectedStates(buyHealth);
		setSelectedStates(buyBeams);
		setSelectedStates(buyShips);
	}

	/// <summary>
	/// Only level 2 and higher items have a purchase flag here, so level 1 items and unknown names
	/// keep their price showing; every ship case and buy_guns_2 refresh all PlayerShips whether or
	/// not the flag is set.
	/// </summary>
	private void setUnlocked(GameObject[] gos){
		foreach(GameObject go in gos){
			switch(go.name.ToLower()){
				case "ship_select_2":
					if(Game.UPGRADES_SHIP_2) setUnlocked(go);
					setAllShipVisuals();
					break;
				case "ship_select_3":
					if(Game.UPGRADES_SHIP_3) setUnlocked(go);
					setAllShipVisuals();
					break;
				case "ship_select_4":
					if(Game.UPGRADES_SHIP_4) setUnlocked(go);
					setAllShipVisuals();
					break;
				case "buy_guns_2":
					if(Game.UPGRADES_GUNS_2) setUnlocked(go);
					setAllShipVisuals();
					break;
				case "buy_guns_3":
					if(Game.UPGRADES_GUNS_3) setUnlocked(go);
					break;
				case "buy_guns_4":
					if(Game.UPGRADES_GUNS_4) setUnlocked(go);
					break;
				case "buy_health_2":
					if(Game.UPGRADES_HEALTH_2) setUnlocked(go);
					break;
				case "buy_health_3":
					if(Game.UPGRADES_HEALTH_3) setUnlocked(go);
					break;
				case "buy_beam_2":
					if(Game.UPGRADES_BEAM_2) setUnlocked(go);
					break;
			}
		}
	}

	private void setAllShipVisuals(){
		foreach (PlayerShips player in FindObjectsOfType(typeof(PlayerShips))) {
			player.SetShips();
		}
	}

	/// <summary>
	/// Hiding "coins" is what marks an item owned, because setSelected reads this child's
	/// activeSelf to decide whether the item is locked.
	/// </summary>
	private void setUnlocked(GameObject go){
		go.transform.FindChild("coins").gameObject.SetActive(false);
	}

	/// <summary>
	/// Only turns frames on for flagged items and never turns a frame off.
	/// </summary>
	private void setSelectedStates(GameObject[] gos){
		foreach(GameObject go in gos){
			switch(go.name.ToLower()){
				case "ship_select_1":
					if(Game.UPGRADES_SELECTED_SHIP_1) setUpgradeSelected(go);
					setAllShipVisuals();
					break;
				case "ship_select_2":
					if(Game.UPGRADES_SELECTED_SHIP_2) setUpgradeSelected(go);
					setAllShipVisuals();
					break;
				case "ship_select_3":
					if(Game.UPGRADES_SELECTED_SHIP_3) setUpgradeSelected(go);
					setAllShipVisuals();
					break;
				case "ship_select_4":
					if(Game.UPGRADES_SELECTED_SHIP_4) setUpgradeSelected(go);
					setAllShipVisuals();
					break;
				case "buy_guns_1":
					if(Game.UPGRADES_SELECTED_GUNS_1) setUpgradeSelected(go);
					break;
				case "buy_guns_2":
					if(Game.UPGRADES_SELECTED_GUNS_2) setUpgradeSelected(go);
					break;
				case "buy_guns_3":
					if(Game.UPGRADES_SELECTED_GUNS_3) setUpgradeSelected(go);
					break;
				case "buy_guns_4":
					if(Game.UPGRADES_SELECTED_GUNS_4) setUpgradeSelected(go);
					break;
				case "buy_health_1":
					if(Game.UPGRADES_SELECTED_HEALTH_1) setUpgradeSelected(go);
					break;
				case "buy_health_2":
					if(Game.UPGRADES_SELECTED_HEALTH_2) setUpgradeSelected(go);
					break;
				case "buy_health_3":
					if(Game.UPGRADES_SELECTED_HEALTH_3) setUpgradeSelected(go);
					break;
				case "buy_beam_1":
					if(Game.UPGRADES_SELECTED_BEAM_1) setUpgradeSelected(go);
					break;
				case "buy_beam_2":
					if(Game.UPGRADES_SELECTED_BEAM_2) setUpgradeSelected(go);
					break;
			}
		}
	}

	/// <summary>
	/// Sets the tapped item's flag and clears its siblings, so each group has at most one true
	/// flag; for example ship_select_3 leaves SHIP_3 true and SHIP_1, 2 and 4 false. An unmatched
	/// name changes no flags but is still framed, saved and refreshed.
	/// </summary>
	public void setSaveUpgradeSelected(GameObject go){
		switch(go.name.ToLower()){
			case "ship_select_1":
				Game.UPGRADES_SELECTED_SHIP_1 = true;
				Game.UPGRADES_SELECTED_SHIP_2 = false;
				Game.UPGRADES_SELECTED_SHIP_3 = false;
				Game.UPGRADES_SELECTED_SHIP_4 = false;
				break;
			case "ship_select_2":
				Game.UPGRADES_SELECTED_SHIP_1 = false;
				Game.UPGRADES_SELECTED_SHIP_2 = true;
				Game.UPGRADES_SELECTED_SHIP_3 = false;
				Game.UPGRADES_SELECTED_SHIP_4 = false;
				break;
			case "ship_select_3":
				Game.UPGRADES_SELECTED_SHIP_1 = false;
				Game.UPGRADES_SELECTED_SHIP_2 = false;
				Game.UPGRADES_SELECTED_SHIP_3 = true;
				Game.UPGRADES_SELECTED_SHIP_4 = false;
				break;
			case "ship_select_4":
				Game.UPGRADES_SELECTED_SHIP_1 = false;
				Game.UPGRADES_SELECTED_SHIP_2 = false;
				Game.UPGRADES_SELECTED_SHIP_3 = false;
				Game.UPGRADES_SELECTED_SHIP_4 = true;
				break;
			case "buy_guns_1":
				Game.UPGRADES_SELECTED_GUNS_1 = true;
				Game.UPGRADES_SELECTED_GUNS_2 = false;
				Game.UPGRADES_SELECTED_GUNS_3 = false;
				Game.UPGRADES_SELECTED_GUNS_4 = false;
				break;
			case "buy_guns_2":
				Game.UPGRADES_SELECTED_GUNS_1 = false;
				Game.UPGRADES_SELECTED_GUNS_2 = true;
				Game.UPGRADES_SELECTED_GUNS_3 = false;
				Game.UPGRADES_SELECTED_GUNS_4 = false;
				break;
			case "buy_guns_3":
				Game.UPGRADES_SELECTED_GUNS_1 = false;
				Game.UPGRADES_SELECTED_GUNS_2 = false;
				Game.UPGRADES_SELECTED_GUNS_3 = true;
				Game.UPGRADES_SELECTED_GUNS_4 = false;
				break;
			case "buy_guns_4":
				Game.UPGRADES_SELECTED_GUNS_1 = false;
				Game.UPGRADES_SELECTED_GUNS_2 = false;
				Game.UPGRADES_SELECTED_GUNS_3 = false;
				Game.UPGRADES_SELECTED_GUNS_4 = true;
				break;
			case "buy_health_1":
				Game.UPGRADES_SELECTED_HEALTH_1 = true;
				Game.UPGRADES_SELECTED_HEALTH_2 = false;
				Game.UPGRADES_SELECTED_HEALTH_3 = false;
				break;
			case "buy_health_2":
				Game.UPGRADES_SELECTED_HEALTH_1 = false;
				Game.UPGRADES_SELECTED_HEALTH_2 = true;
				Game.UPGRADES_SELECTED_HEALTH_3 = false;
				break;
			case "buy_health_3":
				Game.UPGRADES_SELECTED_HEALTH_1 = false;
				Game.UPGRADES_SELECTED_HEALTH_2 = false;
				Game.UPGRADES_SELECTED_HEALTH_3 = true;
				break;
			case "buy_beam_1":
				Game.UPGRADES_SELECTED_BEAM_1 = true;
				Game.UPGRADES_SELECTED_BEAM_2 = false;
				break;
			case "buy_beam_2":
				Game.UPGRADES_SELECTED_BEAM_1 = false;
				Game.UPGRADES_SELECTED_BEAM_2 = true;
				break;
		}
		setUpgradeSelected(go);
		Game.saveUpgradeSelectedData();
		setAllShipVisuals();
	}

	public void setUpgradeSelected(GameObject go){
		go.transform.FindChild("frame_selected").gameObject.SetActive(true);
		go.transform.FindChild("frame").gameObject.SetActive(false);
	}

	/// <summary>
	/// The number is 1-based: 1 picks buyWeapons[0], while 0 or any value above the array length
	/// throws. The type string is passed on to showItem, which treats only "weapons" differently.
	/// </summary>
	public void setSelectedWeapons (int number) {
		StartCoroutine(setSelected(buyWeapons, buyWeapons[number-1], "weapons"));
	}

	public void setSelectedHealth (int number) {
		StartCoroutine(setSelected(buyHealth, buyHealth[number-1], "health"));
	}

	public void setSelectedBeam (int number) {
		StartCoroutine(setSelected(buyBeams, buyBeams[number-1], "beam"));
	}

	public void setSelectedShip (int number) {
		StartCoroutine(setSelected(buyShips, buyShips[number-1], "ship"));
	}
	
	IEnumerator setSelected(GameObject[] gos, GameObject selected, string type){
		// A zero-second wait still moves the rest of the body to a later frame.
		yield return new WaitForSeconds(.0f);
		bool validSelection = false;
		foreach(GameObject go in gos){
			if(go.name == selected.name){
				Transform coins = go.transform.FindChild("coins");
				bool isLocked = coins.gameObject.activeSelf;
				// The price is parsed before the lock check, so non-numeric totalcoins text throws
				// a FormatException even for an owned item.
				int coinValue = int.Parse(coins.FindChild("totalcoins").GetComponent<TextMesh>().text);
				if(isLocked){
					// CHECK TO SEE IF YOU HAVE ENOUGH COINS.
					if(checkCoins(coinValue)){
						StartCoroutine(LoadLevelAdditiveAsyncAndShowItem("modal_confirm", go, type));
						yield return new WaitForSeconds(.2f);
					}else{
						StartCoroutine(LoadLevelAdditiveAsync("modal_invalid"));
					}
				}else{
					validSelection = true;
				}
			}
		}
		// Only owned items reach this point: the tapped item is saved and framed, and every other
		// item in the same array gets its plain frame back, so one frame_selected shows per group.
		if(validSelection){
			foreach(GameObject go in gos){
				if(go.name == selected.name){
					setSaveUpgradeSelected(go);
				}else{
					go.transform.FindChild("frame_selected").gameObject.SetActive(false);
					go.transform.FindChild("frame").gameObject.SetActive(true);
				}
			}
		}
	}

	/// <summary>
	/// A balance equal to the price counts as affordable.
	/// </summary>
	private bool checkCoins(int coinValue){
		return Game.PLAYER_COINS >= coinValue;
	}

	// ---------------------------------------
	// CONFIRM BUY MODAL
	// ---------------------------------------

	IEnumerator LoadLevelAdditiveAsync(string sceneToLoad){
		yield return new WaitForSeconds(0.0f);
		loadLevel = Application.LoadLevelAdditiveAsync(sceneToLoad);
		
		// With activation held, progress stops at 0.9 and isDone stays false, so the break at 0.9
		// is what ends the loop before activation is released.
		loadLevel.allowSceneActivation = false;
		while( !loadLevel.isDone ){
			if (loadLevel.progress >= 0.9f){
				yield return new WaitForSeconds(0.0f);
				break;
			}
			yield return null;
		}
		loadLevel.allowSceneActivation = true;
		
		// The 0.1 s wait gives the activated scene's objects time to exist before the Find; if
		// they do not exist yet, _modalHolder is left null.
		yield return new WaitForSeconds(.1f);
		
		_modalHolder = GameObject.Find("modal/holder");
		
	}

	IEnumerator LoadLevelAdditiveAsyncAndShowItem(string sceneToLoad, GameObject go, string type){
		yield return new WaitForSeconds(0.0f);
		loadLevel = Application.LoadLevelAdditiveAsync(sceneToLoad);
		
		loadLevel.allowSceneActivation = false;
		// This is the same hold-then-release load as LoadLevelAdditiveAsync.
		while( !loadLevel.isDone ){
			if (loadLevel.progress >= 0.9f){
				yield return new WaitForSeconds(0.0f);
				break;
			}
			yield return null;
		}
		loadLevel.allowSceneActivation = true;
		
		yield return new WaitForSeconds(.1f);
		
		_modalHolder = GameObject.Find("modal/holder");

		// This is true whenever setSelected starts the load; the guard matters only if another
		// scene name is passed.
		if(sceneToLoad == "modal_confirm"){ 
			showItem(go, type);
		}
	}

	/// <summary>
	/// The preview copy is moved onto layer 16 with all of its active descendants.
	/// </summary>
	private void showItem(GameObject go, string type){
		
		_modalHolderContent = (GameObject) Instantiate(go, Vector3.zero, new Quaternion());
		foreach (Transform t in _modalHolderContent.GetComponentsInChildren<Transform>()) {
			t.gameObject.layer = 16;
		}
		_modalHolderContent.layer = 16;
		if(type == "weapons"){
			// GetComponentsInChildren includes "ship" itself, so the next line re-enables only
			// that root and leaves its descendants hidden.
			foreach(Transform tt in _modalHolderContent.transform.FindChild("ship").gameObject.GetComponentsInChildren<Transform>()) {
				tt.gameObject.SetActive(false);
			}
			_modalHolderContent.transform.FindChild("ship").gameObject.SetActive(true);
		}
		_modalHolderContent.name = "purchaseItem";
		_modalHolderContent.transform.FindChild("frame").GetComponent<SpriteRenderer>().enabled = false;
		_modalHolderContent.transform.FindChild("frame_selected").GetComponent<SpriteRenderer>().enabled = false;
		// The clone's root is renamed "purchaseItem", while its first child takes the tapped
		// item's name.
		_modalHolderContent.transform.GetChild(0).name = go.name;
		// The button and the collider are disabled so the preview cannot be tapped as a shop item.
		_modalHolderContent.GetComponent<OnscreenBuyButton>().enabled = false;
		_modalHolderContent.GetComponent<Collider>().enabled = false;
		// Once parented under the modal holder, the preview is centered and drawn at three times
		// scale.
		_modalHolderContent.transform.parent = _modalHolder.transform;
		_modalHolderContent.transform.localScale = new Vector3(3f, 3f, 3f);
		_modalHolderContent.transform.localPosition = new Vector3(0f, 0f, 0f);
	}
}
