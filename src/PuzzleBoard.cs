/*
 * Runs a drag-and-snap puzzle. Start records each piece's home position and sorting order, then
 * scatters pieces at 0.75 scale over spawnArea. Pressing a piece selects it, restores full scale
 * and draws it on top; while held it eases toward the pointer and snaps home whenever the pointer
 * is within snapDistance of home. Release resets the sorting order, and once every piece lies
 * within snapDistance of home, done is set and endEffect is shown.
 */
using UnityEngine;

public class PuzzleBoard : MonoBehaviour
{
	public Transform[] pieces;
	public Rect spawnArea;
	private Vector3[] positions;
	private int[] sorts;
	private SpriteRenderer[] renderers;
	private int selected = -1;
	public float snapDistance = 1;
	public GameObject endEffect;
	private bool done;
	private float yStep;

	public bool isDone { get { return done; } }

	private Vector3 GetSpawnCoord ()
	{
		Vector2 v0 = new Vector3 (spawnArea.x, spawnArea.y);
		Vector2 v1 = new Vector3 (spawnArea.x + spawnArea.width, spawnArea.y);
		Vector2 v2 = new Vector3 (spawnArea.x, spawnArea.y + spawnArea.height);

		float x = Random.Range (0f, 1f);
		// x is random across the width, while the height fraction grows 0.2 per call and wraps to
		// 0 once above 1; with height 5 the first three pieces land 0, 1 and 2 above the rect's y.
		Vector2 v = Vector2.Lerp (v0, v1, x) + (v2 - v0) * yStep;
		yStep += 0.2f;

		if (yStep > 1) {
			yStep = 0;
		}

		return v;
	}

	private void OnDrawGizmos ()
	{
		Gizmos.color = Color.green;
		Vector2 v0 = new Vector3 (spawnArea.x, spawnArea.y);
		Vector2 v1 = new Vector3 (spawnArea.x + spawnArea.width, spawnArea.y);
		Vector2 v2 = new Vector3 (spawnArea.x + spawnArea.width, spawnArea.y + spawnArea.height);
		Vector2 v3 = new Vector3 (spawnArea.x, spawnArea.y + spawnArea.height);
		Gizmos.DrawLine (v0, v1);
		Gizmos.DrawLine (v1, v2);
		Gizmos.DrawLine (v2, v3);
		Gizmos.DrawLine (v3, v0);
	}

	private void Start ()
	{
		positions = new Vector3[pieces.Length];
		sorts = new int[pieces.Length];
		renderers = new SpriteRenderer[pieces.Length];

		for (int i = 0; i < pieces.Length; i++) {
			positions [i] = pieces [i].position;
			renderers[i] = pieces[i].GetComponent<SpriteRenderer>();
			sorts[i] = renderers[i].sortingOrder;
			pieces [i].position = GetSpawnCoord ();
			pieces[i].localScale = Vector3.one*0.75f;
		}
	}

	private void Update ()
	{
		if (done) {
			return;
		}

		if (selected < 0) {
			if (Input.GetMouseButtonDown (0)) {
				Vector2 screenPos = new Vector2 (Input.mousePosition.x, Input.mousePosition.y);
				RaycastHit2D hit = Physics2D.Raycast (Camera.main.ScreenToWorldPoint (screenPos), Vector2.zero);

				if (hit) {
					for (int i = 0; i < pieces.Length; i++) {
						if (pieces [i] == hit.transform) {
							selected = i;
							pieces[i].localScale = Vector3.one;
							renderers[i].sortingOrder = 10;
							break;
						}
					}
				}
			}
		} else {
			Vector2 screenPos = new Vector2 (Input.mousePosition.x, Input.mousePosition.y);
			Vector3 pos = Camera.main.ScreenToWorldPoint (screenPos);
			// Keeps the piece at the board's depth instead of the camera's.
			pos.z = transform.position.z;
			pieces[selected].position = Vector3.Lerp (pieces[selected].position,pos,Time.deltaTime*10f);
			bool near = false;

			// Tested against the pointer each frame, so the piece stays pinned home while the
			// pointer is near.
			if (Vector3.Distance (pos, positions [selected]) <= snapDistance) {
				near = true;
				pieces [selected].position = positions [selected];
			}

			if (Input.GetMouseButtonUp (0)) {

				// A piece dropped away from home returns to the scattered 0.75 scale.
				if (near) {
					pieces[selected].localScale = Vector3.one;
				} else {
					pieces[selected].localScale = Vector3.one*0.75f;
				}

				renderers[selected].sortingOrder = sorts[selected];
				selected = -1;

				bool final = true;

				for (int i = 0; i < pieces.Length; i++) {
					if (Vector3.Distance (pieces [i].position, positions [i]) > snapDistance) {
						final = false;
						break;
					}
				}

				if (final) {
					done = true;
					endEffect.SetActive (true);
				}
			}
		}
	}
}
