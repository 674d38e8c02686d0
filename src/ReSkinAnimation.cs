/*
 * Runs a character skin shop. The "Skin" preference picks which Resources/Characters folder
 * supplies sprites, and every late update swaps each child SpriteRenderer's sprite for the
 * same-named one in that folder. Buttons named Player2 to Player8 are bought with the "Candy"
 * preference and marked owned through a "PlayerN" flag. CharacterMenu opens the menu and disables
 * buttons for skins already owned, and CloseMenu hides the menu off screen.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class ReSkinAnimation : MonoBehaviour {

	public GameObject reSkinMenu;
	int currentSkin;
	public UILabel candys;
	SoundsManager setSound;

	void Start()
	{
		// A GameObject named "Sounds" with a SoundsManager must exist at start, because every
		// button handler plays its click sound.
		setSound = GameObject.Find("Sounds").GetComponent<SoundsManager>();
		// On first run skin 1 is selected and flagged as owned, so LateUpdate has a folder to load
		// from.
		if (!PlayerPrefs.HasKey("Skin"))
		{
			PlayerPrefs.SetInt("Skin", 1);
			PlayerPrefs.SetInt("Player1", 1);
		}
		currentSkin = PlayerPrefs.GetInt("Skin");
	}

	void LateUpdate()
	{	
		// For example, a Skin value of 3 loads every sprite under Characters/Player3, and this
		// runs every frame.
		Sprite[] allSprites = Resources.LoadAll<Sprite>("Characters/Player" + PlayerPrefs.GetInt("Skin"));
		foreach (SpriteRenderer _sprite in this.GetComponentsInChildren<SpriteRenderer>()) {
			string _spriteName = _sprite.sprite.name;
			// Sprites are matched by name, so a sprite missing from the selected folder leaves the
			// current one in place.
			Sprite targetSprite = Array.Find(allSprites, item => item.name == _spriteName);
			if (targetSprite) {
				_sprite.sprite = targetSprite;
			}
		}
	}

	public void ChangeSkin(GameObject button)
	{
		setSound.ClickSound();
		int candysCurrent = PlayerPrefs.GetInt("Candy");
		// The button's name sets the price: 5, 10, 25, 50, 100, 150 or 200 candies for Player2
		// through Player8. With too few candies the method returns before any UI change. For
		// example, 30 candies buys Player4 and leaves 5.
		switch(button.name)
		{
			case "Player2":	if(candysCurrent >= 5)
						{
							PlayerPrefs.SetInt("Player2", 1);
							PlayerPrefs.SetInt("Skin", 2);
							PlayerPrefs.SetInt("Candy", candysCurrent-5);
							currentSkin = 2;
						}
						else
							return;
						break;
			case "Player3":	if(candysCurrent >= 10)
						{
							PlayerPrefs.SetInt("Player3", 1);
							PlayerPrefs.SetInt("Skin", 3);
							PlayerPrefs.SetInt("Candy", candysCurrent-10);
							currentSkin = 3;
						}
						else
							return;
						break;
			case "Player4":	if(candysCurrent >= 25)
						{
							PlayerPrefs.SetInt("Player4", 1);
							PlayerPrefs.SetInt("Skin", 4);
							PlayerPrefs.SetInt("Candy", candysCurrent-25);
							currentSkin = 4;
						}
						else
							return;
						break;
			case "Player5":	if(candysCurrent >= 50)
						{
							PlayerPrefs.SetInt("Player5", 1);
							PlayerPrefs.SetInt("Skin", 5);
							PlayerPrefs.SetInt("Candy", candysCurrent-50);
							currentSkin = 5;
						}
						else
							return;
						break;
			case "Player6":	if(candysCurrent >= 100)
						{
							PlayerPrefs.SetInt("Player6", 1);
							PlayerPrefs.SetInt("Skin", 6);
							PlayerPrefs.SetInt("Candy", candysCurrent-100);
							currentSkin = 6;
						}
						else
							return;
						break;
			case "Player7":	if(candysCurrent >= 150)
						{
							PlayerPrefs.SetInt("Player7", 1);
							PlayerPrefs.SetInt("Skin", 7);
							PlayerPrefs.SetInt("Candy", candysCurrent-150);
							currentSkin = 7;
						}
						else
							return;
						break;
			case "Player8":	if(candysCurrent >= 200)
						{
							PlayerPrefs.SetInt("Player8", 1);
							PlayerPrefs.SetInt("Skin", 8);
							PlayerPrefs.SetInt("Candy", candysCurrent-200);
							currentSkin = 8;
						}
						else
							return;
						break;
		}
		// Shows the new balance and gives the button its owned look: child 0 hidden, children 1
		// and 2 shown, clicks disabled. CharacterMenu applies the same look when the menu opens.
		candys.text = PlayerPrefs.GetInt("Candy").ToString("0");
		button.transform.GetChild(0).gameObject.SetActive(false);
		button.transform.GetChild(1).gameObject.SetActive(true);
		button.transform.GetChild(2).gameObject.SetActive(true);
		button.GetComponent<UIButton>().isEnabled = false;
	}

	public void CloseReSkinMenu()
	{
		setSound.ClickSound();
		CloseMenu();
	}

	/// <summary>
	/// Selects a skin at no cost and closes the menu, and LateUpdate shows the change on the next
	/// frame.
	/// </summary>
	public void SetSkin(string nameSkin)
	{
		setSound.ClickSound();
		switch(nameSkin)
		{
			case "Player1": PlayerPrefs.SetInt("Skin", 1);
							currentSkin = 1;
							break;
			case "Player2": PlayerPrefs.SetInt("Skin", 2);
							currentSkin = 2;
							break;
			case "Player3": PlayerPrefs.SetInt("Skin", 3);
							break;
			case "Player4": PlayerPrefs.SetInt("Skin", 4);
							break;
			case "Player5": PlayerPrefs.SetInt("Skin", 5);
							break;
			case "Player6": PlayerPrefs.SetInt("Skin", 6);
							break;
			case "Player7": PlayerPrefs.SetInt("Skin", 7);
							break;
			case "Player8": PlayerPrefs.SetInt("Skin", 8);
							break;

		}
		CloseMenu();
	}

	public void CharacterMenu()
	{
		setSound.ClickSound();
		if(!reSkinMenu.activeSelf)
		{
			reSkinMenu.SetActive(true);
			for (int i = 2; i < 9; i++) {
				reSkinMenu.transform.DOLocalMove(Vector3.zero, 0.5f);
				// GameObject.Find only finds active objects, so the buttons can be found because
				// the menu was activated above.
				if (PlayerPrefs.GetInt("Player" + i) == 1)
				{
					GameObject player = GameObject.Find("Player" + i);
					Debug.Log(player.name);
					player.transform.GetChild(0).gameObject.SetActive(false);
					player.transform.GetChild(1).gameObject.SetActive(true);
					player.transform.GetChild(2).gameObject.SetActive(true);
					player.GetComponent<UIButton>().isEnabled = false;
				}
			} 
				
		}
		else
			CloseMenu();
	}
	
	void CloseMenu()
	{
		reSkinMenu.SetActive(false);
		// Parks the menu 900 units below centre, and CharacterMenu tweens it back to zero over
		// half a second.
		reSkinMenu.transform.localPosition = new Vector3(0,-900,0);
	}
}
