using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A clickable menu item. Its animations are MenuController's presets "Show", "Click" and "Hide",
/// played by the UIAnimator beside it.
/// </summary>
public class MenuItemBehaviour : MonoBehaviour
{
	public Image thumbnail;
	public Image lockImage;
	public Text title;
	protected AudioSource source;

	protected virtual void Start ()
	{
		source = GetComponent<AudioSource> ();
	}

	public virtual void Enable (bool animated)
	{
		if (animated)
			Animate (MenuController.instance.GetAnimationByName ("Show"));
	}

	public virtual void Click ()
	{
		Animate (MenuController.instance.GetAnimationByName ("Click"));
	}

	public virtual void Action ()
	{
	}

	public void Animate (MenuController.Animation animation)
	{
		UIAnimator animator = GetComponent<UIAnimator> ();
		animator.animation = animation;
		animator.Play ();
	}
}
