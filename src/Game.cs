/*
 * Persistent singleton that runs the app shell: it loads the trial clock and per-app records,
 * opens Home after half a second, and swaps scenes behind a tint fade using an additive load. Each
 * frame it counts unpurchased play toward a ten-minute trial, updates the trial bar and overlay,
 * and saves periodically; store events mark the unlock as owned.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Soomla.Store;

/// <summary>
/// Saved record for one app; its pref keys are built from title, so apps that share a title share
/// saved state.
/// </summary>
[System.Serializable]
public class GameApp
{
	public string title = string.Empty;
	public string sceneName = string.Empty;
	public bool locked;
	public float totalPlayTime;
	public Sprite thumbnail;
	public Sprite splashScreen;
	public string lastPlayed = "N/A";

	public void Save()
	{
		PlayerPrefs.SetInt ("APP_" + this.title + "_locked", this.locked ? 1 : 0);
		PlayerPrefs.SetFloat ("APP_" + this.title + "_totalPlayTime", this.totalPlayTime);
		PlayerPrefs.SetString("APP_" + this.title + "_lastPlayed", this.lastPlayed);
	}

	public void Load()
	{
		// Fields change only when their key exists, so a first run keeps the inspector defaults.
		if(PlayerPrefs.HasKey("APP_" + this.title + "_locked"))
			this.locked = PlayerPrefs.GetInt("APP_" + this.title + "_locked") == 1;

		if(PlayerPrefs.HasKey("APP_" + this.title + "_totalPlayTime"))
			this.totalPlayTime = PlayerPrefs.GetFloat("APP_" + this.title + "_totalPlayTime");

		if(PlayerPrefs.HasKey("APP_" + this.title + "_lastPlayed"))
			this.lastPlayed = PlayerPrefs.GetString("APP_" + this.title + "_lastPlayed");
	}
}

public class Game : MonoBehaviour 
{
	public bool debug;
	public enum State {Run, Pause, Wait, Menu}
	public State state;
	public string pin {get { return _pin;}}
	private string _pin = string.Empty;

	public static Game instance = null;
	public Image tintImage;
	public Sprite tintSprite;
	public GameApp[] apps;
	private bool lastConnectivity;
	public static bool connectivity;
	private float trialTime;
	private bool purchased;

	private bool fadingScreen;
	private Coroutine fade;

	public GameObject trialOverlay;
	public GameObject trialBar;
	public Image trialFill;
	public Text trialText;
	private float lastTrialSave;

	void Awake()
	{
		// The keys must be set before Load reads the encrypted trial value.
		EncryptedPlayerPrefs.keys = new string[5];
		EncryptedPlayerPrefs.keys [0] = "KEY_PLACEHOLDER_0";
		EncryptedPlayerPrefs.keys [1] = "KEY_PLACEHOLDER_1";
		EncryptedPlayerPrefs.keys [2] = "KEY_PLACEHOLDER_2";
		EncryptedPlayerPrefs.keys [3] = "KEY_PLACEHOLDER_3";
		EncryptedPlayerPrefs.keys [4] = "KEY_PLACEHOLDER_4";

		Load ();
		DontDestroyOnLoad (gameObject);
		instance = this;

		StartCoroutine (InitRoutine ());
	}

	void Start()
	{
		StoreEvents.OnSoomlaStoreInitialized += OnSoomlaStoreInitialized;
		StoreEvents.OnItemPurchased += OnItemPurchased;
		SoomlaStore.Initialize (new TorsabexAssets ());

		// Debug starts the trial at 590 of 600 seconds.
		if (debug)
			trialTime = 590f;
	}

	private void OnSoomlaStoreInitialized()
	{
		// Debug strips any owned unlock first, so purchased ends up false.
		if(debug)
			StoreInventory.TakeItem ("ahmadikids_unlock_01", StoreInventory.GetItemBalance("ahmadikids_unlock_01"));
		
		purchased = StoreInventory.GetItemBalance ("ahmadikids_unlock_01") > 0;
	}

	private void OnItemPurchased(PurchasableVirtualItem item, string payload)
	{
		if (item.ID == "ahmadikids_unlock_01")
			purchased = true;
	}

	void OnApplicationQuit()
	{
		Save ();
		// Runs after Save, so a debug session leaves the stored trial at zero.
		if (debug)
			EncryptedPlayerPrefs.SetFloat ("trial", 0);
	}

	void OnApplicationPause(bool pauseState)
	{
		Save ();
	}

	public void Save()
	{
		EncryptedPlayerPrefs.SetFloat ("trial", trialTime);
		for (int i = 0; i < apps.Length; i++)
		{
			apps [i].Save();
		}
	}

	public void Load()
	{
		if (EncryptedPlayerPrefs.HasKey ("trial"))
			trialTime = EncryptedPlayerPrefs.GetFloat ("trial");

		for (int i = 0; i < apps.Length; i++)
		{
			apps [i].Load();
		}
	}

	public void BuyFullGame()
	{
		// Skipped once the unlock is owned; purchased is set by the store callbacks.
		if(!purchased)
			StoreInventory.BuyItem ("ahmadikids_unlock_01");
	}

	public void RestorePurchases()
	{
		if (!purchased)
			SoomlaStore.RestoreTransactions ();
	}
		
	private IEnumerator InitRoutine()
	{
		yield return new WaitForSeconds (.5f);
		LoadScene ("Home");
	}

	public void OpenParentalControl()
	{
		StartCoroutine (ParentControlRoutine ());
	}

	private IEnumerator ParentControlRoutine()
	{
		SecurityQuestion.Open ();
		while (SecurityQuestion.IsOpen())
			yield return null;

		if (SecurityQuestion.IsAnswered ())
		{
			ParentalControl.Open ();
		}
	}

	public void FadeScreen(Color fromColor, Color toColor, float time, bool fadeIn, Sprite sprite = null)
	{
		// A running fade is stopped rather than queued, and the new one restarts its alpha.
		if(fadingScreen)
			StopCoroutine (fade);

		if(sprite == null)
			sprite = tintSprite;
		
		fade = StartCoroutine (FadeRoutine (fromColor, toColor, time, fadeIn, sprite));
	}

	private IEnumerator FadeRoutine(Color fromColor, Color toColor, float time, bool fadeIn, Sprite sprite)
	{
		fadingScreen = true;
		tintImage.sprite = sprite;
		Color col = tintImage.color;
		tintImage.enabled = true;
		col = fromColor;
		float alpha = fadeIn ? 0f : 1f;

		while ((fadeIn && alpha < 1f) || (!fadeIn && alpha > 0f))
		{
			// Unscaled time keeps the fade going as timeScale drops; a time of 0.5 moves alpha by
			// 2 per second.
			alpha = Mathf.MoveTowards (alpha, fadeIn ? 1f : 0f, Time.unscaledDeltaTime / time);
			// Black to white at alpha 0.5 gives a half-opaque mid grey.
			col = Color.Lerp (fromColor, toColor, alpha);
			col.a = alpha;
			tintImage.color = col;
			// Game time reaches 0 when the screen is fully covered.
			Time.timeScale = 1f - alpha;
			yield return null;
		}

		// A fade-out ends at alpha 0, which already leaves timeScale at 1; a fade-in ends at 0, so
		// it has to be restored here.
		if (!fadeIn)
		{
			tintImage.enabled = false;
		}
		else
			Time.timeScale = 1f;
		fadingScreen = false;
	}

	public void LoadApp(int index)
	{
		// Ignored mid-fade, so two loads cannot overlap.
		if (fadingScreen)
			return;
		StartCoroutine (LoadSceneRoutine (apps[index].sceneName, Color.black, Color.white, apps[index].splashScreen));
	}
	
	public void LoadScene(string name)
	{
		if (fadingScreen)
			return;
		StartCoroutine (LoadSceneRoutine (name, Color.black, Color.black));
	}

	private IEnumerator LoadSceneRoutine(string name, Color fromColor, Color toColor, Sprite sprite = null)
	{
		if (SecurityQuestion.IsOpen ())
			SecurityQuestion.Close ();
		if(ParentalControl.IsOpen())
			ParentalControl.Close();
		
		// FadeRoutine sets fadingScreen before its first yield, so this wait sees it straight
		// away.
		FadeScreen (fromColor, toColor, .5f, true, sprite);
		while (fadingScreen)
			yield return null;


		string currentScene = SceneManager.GetActiveScene ().name;
		// The old active scene is unloaded only after the new one has finished loading.
		AsyncOperation async = SceneManager.LoadSceneAsync (name, LoadSceneMode.Additive);
		yield return async;
		SceneManager.UnloadScene (currentScene);
		this.state = State.Run;

		FadeScreen (fromColor, toColor, .5f, false, sprite);
	}

	void Update()
	{
		// Carrier data or local network counts as online, and OnNetworkConnect fires only on the
		// change to online.
		connectivity = (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork ||
			Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork);
		
		if (connectivity != lastConnectivity)
		{
			lastConnectivity = connectivity;
			if(connectivity)
				OnNetworkConnect();
		}

		if (!purchased)
		{
			// Uses scaled time, so the trial stops while timeScale is 0.
			trialTime += Time.deltaTime;
			if (!trialBar.activeSelf)
				trialBar.SetActive (true);

			float length = 10 * 60f;
			// At 90 s used, the fill is 0.85 and the text reads ceil(510/60) = 9 minutes.
			trialFill.fillAmount = 1f - (trialTime / (length));
			trialText.text = "Trial: " + Mathf.CeilToInt((length - trialTime) / 60f) + " minutes";

			if (trialTime >= length)
			{
				// Clamped at the limit; the overlay is shown and the value saved once, on the
				// first frame over.
				trialTime = length;
				if (!trialOverlay.activeSelf)
				{
					trialOverlay.SetActive (true);
					EncryptedPlayerPrefs.SetFloat ("trial", trialTime);
				}
			}
			else
			{
				// Otherwise the trial is saved at most once every 2 counted seconds.
				if (trialTime - lastTrialSave >= 2f)
				{
					lastTrialSave = trialTime;
					EncryptedPlayerPrefs.SetFloat ("trial", trialTime);
				}
			}
		}
		else
		{
			if(trialBar.activeSelf)
				trialBar.SetActive (false);
			
			if(trialOverlay.activeSelf)
				trialOverlay.SetActive (false);
		}
	}

	private void OnNetworkConnect()
	{
	}
}
