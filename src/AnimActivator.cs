/*
 * Every frame forces the referenced object's active flag to state.
 */
using UnityEngine;

public class AnimActivator : MonoBehaviour
{
	public bool state;
	public GameObject gameObject;

	private void Start ()
	{
	}

	private void Update ()
	{
		gameObject.SetActive (state);
	}
}
