/*
 * Runs a menu of MenuScreen objects, showing one at a time, and crossfades a two-layer background
 * image. OpenScreen starts a coroutine that disables the current screen, waits until its
 * GameObject is inactive, then enables the requested screen and records it as current. Named
 * Animation entries pair curves with from/to values that callers look up and sample by progress.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuController : MonoBehaviour {
    [Serializable]
    public class Animation {
        public string name = string.Empty;
        public Wrap wrap = Wrap.Once;
        public Type type;
        public float time = 1f;

        public AnimationCurve offsetCurve;
        public AnimationCurve scaleCurve;
        public AnimationCurve alphaCurve;

        public Vector2 fromOffset = Vector2.zero;
        public Vector2 toOffset = Vector2.zero;
        public Vector2 fromScale = Vector2.one;
        public Vector2 toScale = Vector2.one;
        public float fromAlpha = 1f;
        public float toAlpha = 1f;

        /// <summary>
        /// The curve turns progress into a blend factor for the lerp; with offsets (0,0) to (10,0)
        /// and a curve value of 0.5, the result is (5,0).
        /// </summary>
        public Vector2 EvaluateOffset(float percent) {
            float x = offsetCurve.Evaluate(percent);
            return Vector2.Lerp(fromOffset, toOffset, x);
        }

        public Vector2 EvaluateScale(float percent) {
            float x = scaleCurve.Evaluate(percent);
            return Vector2.Lerp(fromScale, toScale, x);
        }

        public float EvaluateAlpha (float percent) {
            float x = alphaCurve.Evaluate(percent);
            return Mathf.Lerp(fromAlpha, toAlpha, x);
        }

        public enum Type { Alpha, Offset, Scale, AlphaOffset, AlphaScale, OffsetScale, All };
        public enum Wrap { Once, Loop };
    }
	
    private static MenuController _instance;

    public static MenuController instance {
        get {
            if (_instance == null) {
                _instance = (MenuController)FindObjectOfType(typeof(MenuController));
            }
            return _instance;
        }
    }
	
	public MenuScreen[] screens;
	private int currentScreen;

	public Animation[] animations;

	/// <summary>
	/// Returns the first entry whose name matches, or null when none does.
	/// </summary>
	public Animation GetAnimationByName(string name) {
		for(int i = 0; i < animations.Length; i++) {
			if(animations[i].name == name) {
				return animations[i];
			}
		}

		return null;
	}

	public Image background_back;
	public Image background_front;

	void Awake() {
		_instance = this;
	}

	public void SetBackground (Sprite sprite, float time) {
		// The outgoing front sprite moves to the back layer, so the new sprite fades in over it
		// from zero alpha.
		background_back.sprite = background_front.sprite;
		background_front.color = new Color(1f,1f,1f,0f);
		background_front.sprite = sprite;
		StartCoroutine(FadeBackground(time));
	}

	IEnumerator FadeBackground (float time) {
		float alpha = 0f;
		while (alpha < 1f) {
			// Alpha rises by deltaTime/time each frame, so a time of 2 reaches full opacity after
			// about two seconds.
			alpha = Mathf.MoveTowards (alpha, 1f, Time.deltaTime / time);

			Color col = background_front.color;
			col.a = alpha;
			background_front.color = col;
			yield return null;
		}
	}
	
	public void OpenScreen(int id) {
		StartCoroutine(OpenScreenRoutine(id));
	}
	
	IEnumerator OpenScreenRoutine(int id) {
		// currentScreen starts at 0, so the call from Start lands here and only enables screen 0
		// if it is inactive.
		if(id == currentScreen) {
			if(!screens[id].gameObject.activeSelf) {
				screens[id].Enable(true);
			}
			yield break;
		}
		
		if(currentScreen >= 0) {
			screens[currentScreen].Disable(true);
			
			// Polls each frame until the old screen deactivates, so two screens are never enabled
			// together.
			while(screens[currentScreen].gameObject.activeSelf) {
				yield return null;
			}
		}
		
		screens[id].Enable(true);
		currentScreen = id;
	}

	public void RefreshScreen() {
		screens[currentScreen].Refresh();
	}
	
	void Start () {
		OpenScreen(0);
	}
	
	void Update () {
	}
}
