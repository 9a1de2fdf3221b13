/*
 * Scrolls child sprites left at speed and moves any sprite that has fully passed the left edge of
 * container to just right of the rightmost one, giving an endless strip.
 */
using UnityEngine;

public class SpriteScroller : MonoBehaviour
{
	public Rect container;
	public float speed;
	private SpriteRenderer[] renderers;
	private Bounds bounds;

	private void Start ()
	{
		renderers = GetComponentsInChildren<SpriteRenderer>();
		bounds = renderers[0].bounds;
	}

	private void Update ()
	{
		float largestX = renderers[0].transform.position.x;
		int largestSlot = 0, containerIndex = -1;

		for (int i = renderers.Length-1; i >= 0; i--) {
			// Every child is measured with the first renderer's bounds, and at most one sprite is
			// moved per frame.
			if (renderers[i].transform.position.x + bounds.extents.x < container.x) {
				containerIndex = i;
				continue;
			}

			renderers[i].transform.position -= Vector3.right*speed*Time.deltaTime;

			if (largestX < renderers[i].transform.position.x) {
				largestX = renderers[i].transform.position.x;
				largestSlot = i;
			}
		}

		if (containerIndex >= 0) {
			renderers[containerIndex].transform.position = renderers[largestSlot].transform.position + Vector3.right*bounds.size.x;
		}
	}
}
