/*
 * A clickable card that, when the shared FlashGame.canClick flag allows, replays its UIAnimator
 * and after 0.3 seconds asks the game to open it.
 */
using UnityEngine;
using System.Collections;

public class FlashCard : MonoBehaviour
{
    public FlashGame game;
    
    public GameObject scene;

    public Sprite background;

    public static GameObject currentScene;

    private UIAnimator anim;

	// Use this for initialization
	void Start ()
    {
        anim = GetComponent<UIAnimator>();
	}

    void Update()
    {
       
    }

    void OnEnable()
    {
        RectTransform r = GetComponent<RectTransform>();

        r.sizeDelta = Vector2.zero;
        r.localScale = Vector3.one;
    }

    public void Click()
    {
        if (!FlashGame.canClick)
            return;

        // The flag is static, so clearing it blocks clicks on every card until it is set true
        // again.
        FlashGame.canClick = false;

        StartCoroutine(ClickRoutine());
    }

    IEnumerator ClickRoutine()
    {
        // Stopping first restarts the animation from its beginning.
        anim.Stop();
        anim.Play();
        yield return new WaitForSeconds(0.3f);
        game.OpenScene(this);
    }
	
}
