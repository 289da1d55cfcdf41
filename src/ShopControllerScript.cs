/*
 * Drives a character shop carousel on a menu panel. OnEnable loads localized names and specials,
 * picks the starting index from the saved RandomCharacter flag or AppSettings.ActualPlayerSkin,
 * then RefreshShop redraws everything for that index. Holding an arrow is timed in Update, which
 * keeps calling RightButton or LeftButton at a rising rate until release or the end of the range.
 * Each redraw reads ObscuredPrefs keys per index (the bare index for unlocked, isUpgraded plus
 * index, played_as_ plus index) to choose badges, buttons, material and spotlight. Select, buy and
 * upgrade actions write prefs or hand off to PlayerSpawnerScript and MDIAP, and an upgrade ends in
 * a delayed RefreshShop.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Carousel shop over character indices -1..lastCharacter, where -1 is the random pick shown
/// left of character 0. LeftButton and RightButton each redraw the whole carousel for the new
/// index.
/// </summary>
public class ShopControllerScript : MonoBehaviour 
{
	/// <summary>
	/// Receives the chosen skin index from SelectButton and RandomizeCharacter.
	/// </summary>
	public PlayerSpawnerScript playerSpawnerScript;
    /// <summary>
    /// Receives the store product id built in GetNowButton.
    /// </summary>
    public MDIAP mdIAP;

    /// <summary>
    /// left and right are the arrow buttons; each is hidden when no step is possible in its
    /// direction.
    /// </summary>
    public GameObject left;
    public GameObject right;
    /// <summary>
    /// select and getNow swap: select shows for unlocked characters and the random card, getNow for
    /// locked ones.
    /// </summary>
    public GameObject select;
    public GameObject getNow;
    /// <summary>
    /// Shown when a character is unlocked but its played_as_ count is still 0; StartGameScript
    /// raises that count on each run.
    /// </summary>
    public GameObject newBadge;

    public Text nameText;
    public Text specialText;
    public Animator characterAnimator;

    public Image characterImageCenter;
    public Image characterImageLeft;
    public Image characterImageRight;
    public Image characterImageLeftLeft;
    public Image characterImageRightRight;
    /// <summary>
    /// Front sprites indexed by character index; the random card uses randomSprite instead because
    /// index -1 has no array entry.
    /// </summary>
    public Sprite[] charactersFront;
    public Sprite randomSprite;

	/// <summary>
	/// Both super move labels move down 49 units for locked or upgraded characters (-565 to -614,
	/// -612 to -661) and are hidden on the random card.
	/// </summary>
	public GameObject superMove;
	public GameObject superMoveVariable;
	public GameObject upgradedBadge;
	public GameObject upgradeSuperMove;

	public GameObject charactersUnlockedInfo;

	public GameObject upgradePopUp;
	public Text upgradePopUpName;
	public GameObject upgradeSuperMovePopUp;

	/// <summary>
	/// Normal colour for unlocked or random, Upgraded for upgraded, Transparent for locked.
	/// </summary>
	public Image spotlight;
	public Color spotlightColorNormal;
	public Color spotlightColorUpgraded;
	public Color spotlightColorTransparent;

	public Color characterColorNormal;
	public Color characterColorLocked;

	/// <summary>
	/// Applied to the center image of a locked character and cleared for unlocked, upgraded or
	/// random ones.
	/// </summary>
	public Material grayScaleMaterial;

	public Sprite buttonNormal;
	public Sprite buttonLocked;

	/// <summary>
	/// Turned on by UpgradeHero and off again by RefreshShop.
	/// </summary>
	public GameObject upgradedParticles;

	public Animator upgradeAnimator;

	/// <summary>
	/// Index shown in the center: -1 for the random card, otherwise 0..lastCharacter; every draw
	/// indexes the sprite and text arrays with it.
	/// </summary>
	private int currentCharacter = 0;

	private bool leftButtonDown = false; //Is button currently pressed?
	private bool rightButtonDown = false; //Is button currently pressed?
	/// <summary>
	/// Time held since the last auto-step; compared against 0.5 / scrollSpeed.
	/// </summary>
	private float buttonDownTimer = 0.0f;
	/// <summary>
	/// Highest index reachable with RightButton.
	/// </summary>
	private int lastCharacter = AppSettings.CharactersAmount - 1;
	/// <summary>
	/// Divisor of the hold delay, raised by 1 per auto-step up to 4; starts at 1, but the Up
	/// handlers reset it to 2.
	/// </summary>
	private float scrollSpeed = 1.0f;

	/// <summary>
	/// True during RefreshShop so its internal button calls redraw without a click sound.
	/// </summary>
	private bool isRefreshing;

	//CHARACTERS NAMES
	private string character0;
	private string character1;
	private string character2;
	private string character3;
	private string character4;
	private string character5;
	private string character6;
	private string character7;
	private string character8;
	private string character9;
	private string character10;
	private string character11;
	private string character12;
	private string character13;
	private string character14;
	private string character15;
	private string character16;
	private string character17;
	private string character18;
	private string character19;
	private string character20;
	private string character21;
	private string character22;
	private string character23;
	private string character24;
	private string character25;
	private string character26;
	private string character27;
	private string character28;
	private string character29;
	private string character30;
	private string character31;
	private string character32;

	//CHARACTERS SPECIALS
	private string special0;
	private string special1;
	private string special2;
	private string special3;
	private string special4;
	private string special5;
	private string special6;
	private string special7;
	private string special8;
	private string special9;
	private string special10;
	private string special11;
	private string special12;
	private string special13;
	private string special14;
	private string special15;
	private string special16;
	private string special17;
	private string special18;
	private string special19;
	private string special20;
	private string special21;
	private string special22;
	private string special23;
	private string special24;
	private string special25;
	private string special26;
	private string special27;
	private string special28;
	private string special29;
	private string special30;
	private string special31;
	private string special32;

	/// <summary>
	/// Built by LocalizeCharacters with 31 entries, position i holding the text for character i.
	/// </summary>
	private string[] names; 
	private string[] specials; 

	/// <summary>
	/// Fallback text; LocalizeCharacters replaces it with the translated term.
	/// </summary>
	private string randomName = "RANDOM\nCHARACTER";
	private string randomSpecial = string.Empty;

	/// <summary>
	/// Runs each time the shop is enabled, so names are re-read and the carousel is redrawn from
	/// the saved selection.
	/// </summary>
	void OnEnable()
	{
		LocalizeCharacters();

		// Rewrites the two labels 0.1 s later straight from the localization terms.
		Invoke("UpdateStrings", 0.1f);

        //Last selected character:
        if (ObscuredPrefs.GetBool("RandomCharacter") == true)
        {
            currentCharacter = -1;
        }
        else
        {
            currentCharacter = AppSettings.ActualPlayerSkin;
        }


		RefreshShop();
	}

	void UpdateStrings()
	{
		// Terms are keyed CHARACTER or SPECIAL plus the index, e.g. index 4 gives CHARACTER4 and
		// SPECIAL4.
		nameText.text = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER" + currentCharacter.ToString());
		specialText.text = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL" + currentCharacter.ToString());

		// For -1 the name is replaced by the random label.
		if (currentCharacter == -1)
		{
			nameText.text = randomName;
		}
	}

	/// <summary>
	/// Polls the shared AppSettings.RefreshShop flag, then handles hold-to-scroll; the right arrow
	/// wins if both hold flags are set.
	/// </summary>
	void Update()
	{
		if (AppSettings.RefreshShop == true)
		{
			RefreshShop();
		}

        //Move to next character when button is held down:
		if (rightButtonDown == true)
		{
			buttonDownTimer += Time.deltaTime;

			// Worked example after a release (scrollSpeed 2): steps come at 0.25 s, then 0.167 s
			// (speed 3), then every 0.125 s (speed 4). On first use scrollSpeed is 1, so the first
			// step waits 0.5 s.
			if (buttonDownTimer >= (0.5f/scrollSpeed))
			{
				// Guards the end of the range; the timer is still reset.
				if (currentCharacter < lastCharacter)
				{
					RightButton();
				}

				buttonDownTimer = 0;
				if (scrollSpeed < 4.0f)
				{
					scrollSpeed = scrollSpeed + 1;
				}
			}

		}
		else if (leftButtonDown == true)
		{
			buttonDownTimer += Time.deltaTime;

			if (buttonDownTimer >= (0.5f/scrollSpeed))
			{
				// Stops at the random card, index -1.
				if (currentCharacter > -1)
				{
					LeftButton();
				}

				buttonDownTimer = 0;
				if (scrollSpeed < 4.0f)
				{
					scrollSpeed = scrollSpeed + 1;
				}
			}

		}
	}

	/// <summary>
	/// Redraws the current index without moving it by stepping one way and back. For index 0 or -1
	/// it steps right first, since LeftButton from -1 would reach -2 and index the sprite array
	/// below zero; for higher indices it steps left first, so at lastCharacter it never steps past
	/// the end. Example: at 0, RightButton draws 1, then LeftButton draws 0 again.
	/// </summary>
	void RefreshShop()
	{
		isRefreshing = true;

		// Cleared here so the poll in Update fires once per request.
		AppSettings.RefreshShop = false;

		if (currentCharacter > 0)
		{
			LeftButton();
			RightButton();
		}
		else
		{
			RightButton();
			LeftButton();
		}

		// Hides particles turned on by UpgradeHero, so after an upgrade they last only until the
		// delayed refresh about 0.2 s later.
		upgradedParticles.SetActive(false);
		isRefreshing = false;
	}

	/// <summary>
	/// Steps one index back toward -1 and redraws every slot, label, badge and button for the new
	/// index. LeftLeft shows index-2, Left index-1, Right index+1 and RightRight index+2, and the
	/// random sprite fills whichever slot lands on -1. It must not be called at -1.
	/// </summary>
	public void LeftButton() //MOVE RIGHT (BACK)
	{
		currentCharacter --;
		if (isRefreshing == false)
		{
			SoundManagerScript.GetInstance().PlayButtonClick();
		}


		if (currentCharacter > 1)
		{
			characterImageLeftLeft.enabled = true;
			characterImageLeftLeft.sprite = charactersFront[currentCharacter - 2];
		}
		else
		{
			characterImageLeftLeft.enabled = false;
		}

		// At index 1, two to the left is the random card.
		if (currentCharacter == 1)
		{
			characterImageLeftLeft.enabled = true;
			characterImageLeftLeft.sprite = randomSprite;
		}


		if (currentCharacter > 0)
		{
			characterImageLeft.enabled = true;
			characterImageLeft.sprite = charactersFront[currentCharacter - 1];
		}
		else
		{
			characterImageLeft.enabled = false;
			left.SetActive(false);
		}

		// At 0 the left neighbour is the random card.
		if (currentCharacter == 0)
		{
			characterImageLeft.enabled = true;
			characterImageLeft.sprite = randomSprite;
		}
			
		if (currentCharacter != -1)
		{
			// Unlocked and never played: the character jumps and shows the new badge; otherwise it
			// breathes. Jump and Breathe are set and reset as a pair so only one trigger stays
			// pending.
			if (ObscuredPrefs.GetInt("played_as_" + currentCharacter.ToString()) == 0 && ObscuredPrefs.GetBool(currentCharacter.ToString()) == true)
			{
				characterAnimator.SetTrigger("Jump");
				characterAnimator.ResetTrigger("Breathe");
				newBadge.SetActive(true);
			}
			else
			{
				characterAnimator.ResetTrigger("Jump");
				characterAnimator.SetTrigger("Breathe");
				newBadge.SetActive(false);
			}

			characterImageCenter.sprite = charactersFront[currentCharacter];

			nameText.text = names[currentCharacter];
			specialText.text = specials[currentCharacter];
		}
		else
		{
			characterImageCenter.sprite = randomSprite;

			nameText.text = randomName;
			specialText.text = randomSpecial;
		}

		// Reaching -1 hides the left arrow and ends any hold, so Update stops stepping left.
		if (currentCharacter > -1)
		{
			left.SetActive(true);
		}
		else
		{
			left.SetActive(false);
			LeftButtonUp();
		}

		// Reaching lastCharacter likewise ends a right-arrow hold.
		if (currentCharacter < lastCharacter)
		{
			characterImageRight.enabled = true;
			characterImageRight.sprite = charactersFront[currentCharacter + 1];
			right.SetActive(true);
		}
		else
		{
			characterImageRight.enabled = false;
			right.SetActive(false);
			RightButtonUp();
		}

		// Two slots to the right exist only while currentCharacter + 2 is at most
		// lastCharacter.
		if (currentCharacter + 1 < lastCharacter)
		{
			characterImageRightRight.enabled = true;
			characterImageRightRight.sprite = charactersFront[currentCharacter + 2];
		}
		else
		{
			characterImageRightRight.enabled = false;
		}

		// Unlocked state is the bool stored under the bare index, e.g. key "5" for character 5.
		if (ObscuredPrefs.GetBool(currentCharacter.ToString()) == true)
		{
			select.SetActive(true);
			getNow.SetActive(false);

			upgradeSuperMove.SetActive(true);
			upgradedBadge.SetActive(false);

			superMove.transform.localPosition = new Vector3 (0.0f, -565.0f, 0.0f);
			superMoveVariable.transform.localPosition = new Vector3 (0.0f, -612.0f, 0.0f);

			characterImageCenter.material = null;

			spotlight.color = spotlightColorNormal;
		}
		else
		{
			select.SetActive(false);
			getNow.SetActive(true);

			upgradeSuperMove.SetActive(false);
			upgradedBadge.SetActive(false);

			superMove.transform.localPosition = new Vector3 (0.0f, -614.0f, 0.0f);
			superMoveVariable.transform.localPosition = new Vector3 (0.0f, -661.0f, 0.0f);

			spotlight.color = spotlightColorTransparent;

			characterImageCenter.material = grayScaleMaterial;

		}

		// Upgraded overrides the unlocked styling: the badge replaces the upgrade button, the
		// labels drop to the lower positions and the spotlight uses the upgraded colour.
		if (ObscuredPrefs.GetBool("isUpgraded" + currentCharacter.ToString()) == true)
		{
			upgradeSuperMove.SetActive(false);
			upgradedBadge.SetActive(true);

			superMove.transform.localPosition = new Vector3 (0.0f, -614.0f, 0.0f);
			superMoveVariable.transform.localPosition = new Vector3 (0.0f, -661.0f, 0.0f);


			spotlight.color = spotlightColorUpgraded;

			characterImageCenter.material = null;
		}

		// The random card overrides everything above: it is always selectable, has no super move
		// and shows the unlock info instead.
		if (currentCharacter == -1)
		{
			select.SetActive(true);
			getNow.SetActive(false);
			superMove.SetActive(false);
			spotlight.color = spotlightColorNormal;

			characterImageCenter.material = null;

			charactersUnlockedInfo.SetActive(true);
		}
		else
		{
			superMove.SetActive(true);
			charactersUnlockedInfo.SetActive(false);
		}

	}

	/// <summary>
	/// Steps one index forward and redraws the same state as LeftButton; the two must be kept in
	/// step when either changes. It indexes charactersFront and names at the new index without a
	/// random-card case, so it expects to land on 0 or higher.
	/// </summary>
	public void RightButton() //MOVE LEFT (FORWARD)
	{
		currentCharacter++;
		if (isRefreshing == false)
		{
			SoundManagerScript.GetInstance().PlayButtonClick();
		}

		if (currentCharacter > 1)
		{
			characterImageLeftLeft.enabled = true;
			characterImageLeftLeft.sprite = charactersFront[currentCharacter - 2];
		}
		else
		{
			characterImageLeftLeft.enabled = false;
		}

		if (currentCharacter == 1)
		{
			characterImageLeftLeft.enabled = true;
			characterImageLeftLeft.sprite = randomSprite;
		}

		if (currentCharacter > 0)
		{
			characterImageLeft.enabled = true;
			characterImageLeft.sprite = charactersFront[currentCharacter - 1];
			left.SetActive(true);
		}
		else
		{
			characterImageLeft.enabled = false;
			left.SetActive(false);
			LeftButtonUp();
		}

		// At 0 the left neighbour is the random card and the left arrow stays visible.
		if (currentCharacter == 0)
		{
			characterImageLeft.enabled = true;
			characterImageLeft.sprite = randomSprite;
			left.SetActive(true);
		}

		characterImageCenter.sprite = charactersFront[currentCharacter];

		if (ObscuredPrefs.GetInt("played_as_" + currentCharacter.ToString()) == 0 && ObscuredPrefs.GetBool(currentCharacter.ToString()) == true)
		{
			characterAnimator.SetTrigger("Jump");
			characterAnimator.ResetTrigger("Breathe");
			newBadge.SetActive(true);
		}
		else
		{
			characterAnimator.ResetTrigger("Jump");
			characterAnimator.SetTrigger("Breathe");
			newBadge.SetActive(false);
		}

		if (currentCharacter < lastCharacter)
		{
			characterImageRight.enabled = true;
			characterImageRight.sprite = charactersFront[currentCharacter + 1];
			right.SetActive(true);
		}
		else
		{
			characterImageRight.enabled = false;
			right.SetActive(false);
			RightButtonUp();
		}

		if (currentCharacter + 1 < lastCharacter)
		{
			characterImageRightRight.enabled = true;
			characterImageRightRight.sprite = charactersFront[currentCharacter + 2];
		}
		else
		{
			characterImageRightRight.enabled = false;
		}

		// Labels come from the arrays built by LocalizeCharacters.
		nameText.text = names[currentCharacter];
		specialText.text = specials[currentCharacter];

		if (ObscuredPrefs.GetBool(currentCharacter.ToString()) == true)
		{
			select.SetActive(true);
			getNow.SetActive(false);
			upgradeSuperMove.SetActive(true);
			upgradedBadge.SetActive(false);

			superMove.transform.localPosition = new Vector3 (0.0f, -565.0f, 0.0f);
			superMoveVariable.transform.localPosition = new Vector3 (0.0f, -612.0f, 0.0f);
			spotlight.color = spotlightColorNormal;

			characterImageCenter.material = null;
		}
		else
		{
			select.SetActive(false);
			getNow.SetActive(true);
			upgradeSuperMove.SetActive(false);
			upgradedBadge.SetActive(false);

			superMove.transform.localPosition = new Vector3 (0.0f, -614.0f, 0.0f);
			superMoveVariable.transform.localPosition = new Vector3 (0.0f, -661.0f, 0.0f);
			spotlight.color = spotlightColorTransparent;

			characterImageCenter.material = grayScaleMaterial;
		}

		if (ObscuredPrefs.GetBool("isUpgraded" + currentCharacter.ToString()) == true)
		{
			upgradeSuperMove.SetActive(false);
			upgradedBadge.SetActive(true);

			superMove.transform.localPosition = new Vector3 (0.0f, -614.0f, 0.0f);
			superMoveVariable.transform.localPosition = new Vector3 (0.0f, -661.0f, 0.0f);
			spotlight.color = spotlightColorUpgraded;

			characterImageCenter.material = null;
		}

		if (currentCharacter == -1)
		{
			select.SetActive(true);
			getNow.SetActive(false);
			spotlight.color = spotlightColorNormal;

			characterImageCenter.material = null;

			superMove.SetActive(false);

			charactersUnlockedInfo.SetActive(true);
		}
		else
		{
			superMove.SetActive(true);
			charactersUnlockedInfo.SetActive(false);
		}


	}

	/// <summary>
	/// Pressed handlers only set flags; the stepping happens in Update.
	/// </summary>
	public void RightButtonDown()
	{
		rightButtonDown = true;
	}

	public void LeftButtonDown()
	{
		leftButtonDown = true;
	}

	/// <summary>
	/// Release resets the timer and sets scrollSpeed to 2, so the next hold's first step waits 0.25
	/// s.
	/// </summary>
	public void RightButtonUp() //Mouse click released:
	{
		rightButtonDown = false;
		buttonDownTimer = 0.0f;
		scrollSpeed = 2.0f;
	}

	public void LeftButtonUp() //Mouse click released:
	{
		leftButtonDown = false;
		buttonDownTimer = 0.0f;
		scrollSpeed = 2.0f;
	}

	/// <summary>
	/// Stores whether the random card was chosen, which OnEnable reads to reopen on it. A real
	/// index is applied at once; the random card picks an unlocked character now through
	/// RandomizeCharacter.
	/// </summary>
	public void SelectButton()
	{
		if (currentCharacter >= 0)
		{
			ObscuredPrefs.SetBool("RandomCharacter",false);
			playerSpawnerScript.SelectSkin (currentCharacter);
			SoundManagerScript.GetInstance().PlayCharacterSelect();
		}
		else
		{
			ObscuredPrefs.SetBool("RandomCharacter",true);
			RandomizeCharacter();
		}
	}

	public void GetNowButton()
	{
		// The id is a fixed prefix followed by the index; the log shows this computed id, before
		// the three index-specific replacements below.
		string productId = "com.ixbedor.mustdeliver.character" + currentCharacter.ToString();
		Debug.Log("buying character id: " + productId);

		//MISSAVE CHARACTER BUG FIX:
		if (currentCharacter == 1)
		{
			productId = "om.ixbedor.mustdeliver.character1";
		}

		if (currentCharacter == 2)
		{
			productId = "om.ixbedor.mustdeliver.character2";
		}

		if (currentCharacter == 15)
		{
			productId = "om.ixbedor.mustdeliver.character15";
		}
		//END OF Bugfix

		mdIAP.BuyCharacter(productId);

	}

	/// <summary>
	/// Picks uniformly among unlocked indices 0..CharactersAmount-1 and applies it, while the shop
	/// stays on the random card. An empty list makes the indexing below throw.
	/// </summary>
	public void RandomizeCharacter()
	{
		Debug.Log("randomizing character!");

		List<int> unlockedCharacters = new List<int>();

		for (int i = 0; i < AppSettings.CharactersAmount; i++)
		{
			if (ObscuredPrefs.GetBool(i.ToString()) == true)
			{
				unlockedCharacters.Add(i);
			}
		}

		// Random.Range with ints excludes the upper bound, so with 3 unlocked characters the list
		// slot is 0, 1 or 2.
		int randomizedCharacter = unlockedCharacters[UnityEngine.Random.Range(0, unlockedCharacters.Count)];

		playerSpawnerScript.SelectSkin(randomizedCharacter);
		Debug.Log("randomized character = " + randomizedCharacter + " " + names[randomizedCharacter]);
	}

	/// <summary>
	/// Opens the upgrade dialog and enables its buy button only at 4000 coins or more, the same
	/// cost UpgradeHero charges.
	/// </summary>
	public void ShowUpgradePopUp()
	{
		upgradePopUp.SetActive(true);


		UpgradeIntro();

		if (ObscuredPrefs.GetInt("coins") >= 4000)
		{
			upgradeSuperMovePopUp.GetComponent<Image>().sprite = buttonNormal;
			upgradeSuperMovePopUp.GetComponent<Button>().interactable = true;
		}
		else
		{
			upgradeSuperMovePopUp.GetComponent<Image>().sprite = buttonLocked;
			upgradeSuperMovePopUp.GetComponent<Button>().interactable = false;
		}

		// The name label is written 0.02 s later rather than here.
		Invoke ("UpgradeNameFix",0.02f);
	}

	void UpgradeNameFix()
	{
		upgradePopUpName.text = names[currentCharacter];
	}

	public void UpgradeIntro()
	{
		upgradeAnimator.SetTrigger("Intro");
	}

	/// <summary>
	/// Closes the dialog: the Outro animation plays, then 0.2 s later the panel hides and
	/// RefreshShop redraws so the upgraded styling shows.
	/// </summary>
	public void UpgradeOutro()
	{
		upgradeAnimator.ResetTrigger("Intro");
		upgradeAnimator.SetTrigger("Outro");
		Invoke("UpgradeOutroDelay",0.2f);
	}

	void UpgradeOutroDelay()
	{
		upgradePopUp.SetActive(false);
		RefreshShop();
	}

	/// <summary>
	/// Charges 4000 coins and marks the current index as upgraded, then closes the dialog and sends
	/// an analytics event. With fewer than 4000 coins it does nothing.
	/// </summary>
	public void UpgradeHero()
	{
		if (ObscuredPrefs.GetInt("coins") >= 4000)
		{
			ObscuredPrefs.SetInt("coins",ObscuredPrefs.GetInt("coins") - 4000);
			ObscuredPrefs.SetBool("isUpgraded" + currentCharacter.ToString(), true); //ENABLE SUPERMOVE OF CURRENT SELECTED HERO

			//Analytics:
			// Difference against the count saved at the end of the previous upgrade; 0 baseline on
			// first upgrade.
			int gamesSinceLastUpgrade = ObscuredPrefs.GetInt("gamesplayed") - ObscuredPrefs.GetInt("lastUpgradeGamesPlayed");
			int unlockedCharacters = 0;
			int upgradedCharacters = 0;

			// Counts over keys 0 through 38, independent of AppSettings.CharactersAmount.
			for (int i=0; i < 39; i++)
			{
				if(ObscuredPrefs.GetBool(i.ToString()))
				{	
					unlockedCharacters++;
				}
			}

			for (int i=0; i < 39; i++)
			{
				if(ObscuredPrefs.GetBool("isUpgraded" + i.ToString()))
				{	
					upgradedCharacters++;
				}
			}

			// Hides the popup's buy button before the outro.
			upgradeSuperMovePopUp.SetActive(false);
			UpgradeOutro();
			upgradedParticles.SetActive(true);

			SoundManagerScript.GetInstance().PlayUpgradeCharacter();
			Debug.Log("SENDING EVENT UPGRADE");
			var eventParams = new Dictionary<string,object>();
			eventParams.Add("games_played", ObscuredPrefs.GetInt("gamesplayed"));
			eventParams.Add("games_since_last_upgrade", gamesSinceLastUpgrade);
			eventParams.Add("unlocked_characters", unlockedCharacters);
			eventParams.Add("upgraded_characters", upgradedCharacters);

			// The event carries the totals computed above, with the current index already counted
			// as upgraded.
			UnityEngine.Cloud.Analytics.UnityAnalytics.CustomEvent("Upgrading_Hero", eventParams);

			// Saved after the event is sent, so the next upgrade measures from here; e.g.
			// upgrading at 25 games and again at 40 reports 15.
			ObscuredPrefs.SetInt("lastUpgradeGamesPlayed", ObscuredPrefs.GetInt("gamesplayed"));
		}
	}

	/// <summary>
	/// Reads the random label and the terms CHARACTER0..30 and SPECIAL0..30, then packs them into
	/// names and specials so position i holds term i. Called from OnEnable, so a language change
	/// shows after the shop is re-enabled.
	/// </summary>
	void LocalizeCharacters()
	{
		randomName = I2.Loc.LocalizationManager.GetTermTranslation("RANDOM CHARACTER");

		character0 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER0");
		character1 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER1");
		character2 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER2");
		character3 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER3");
		character4 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER4");
		character5 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER5");
		character6 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER6");
		character7 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER7");
		character8 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER8");
		character9 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER9");
		character10 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER10");
		character11 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER11");
		character12 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER12");
		character13 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER13");
		character14 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER14");
		character15 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER15");
		character16 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER16");
		character17 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER17");
		character18 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER18");
		character19 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER19");
		character20 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER20");


		character21 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER21");
		character22 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER22");
		character23 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER23");
		character24 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER24");
		character25 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER25");
		character26 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER26");
		character27 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER27");
		character28 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER28");
		character29 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER29");
		character30 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER30");

		special0 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL0");
		special1 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL1");
		special2 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL2");
		special3 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL3");
		special4 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL4");
		special5 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL5");
		special6 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL6");
		special7 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL7");
		special8 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL8");
		special9 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL9");
		special10 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL10");
		special11 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL11");
		special12 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL12");
		special13 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL13");
		special14 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL14");
		special15 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL15");
		special16 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL16");
		special17 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL17");
		special18 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL18");
		special19 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL19");
		special20 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL20");


		special21 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL21");
		special22 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL22");
		special23 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL23");
		special24 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL24");
		special25 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL25");
		special26 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL26");
		special27 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL27");
		special28 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL28");
		special29 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL29");
		special30 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL30");
		names = new string[]{	character0, character1, character2, character3, character4, character5, character6, character7, character8, character9, character10,
							character11, character12, character13, character14, character15, character16, character17, character18, character19, character20,
							character21, character22, character23, character24, character25, character26, character27, character28, character29, character30};

		specials = new string[]{	special0, special1, special2, special3, special4, special5, special6, special7, special8, special9, special10,
							special11, special12, special13, special14, special15, special16, special17, special18, special19, special20,
							special21, special22, special23, special24, special25, special26, special27, special28, special29, special30};
	}
}
