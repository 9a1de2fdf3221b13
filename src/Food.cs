/*
 * Pickable food item: each frame it follows the mouse while held, eases back to its anchor
 * otherwise, and on a click either starts a drag or, when not draggable, asks its basket to take
 * it. Physics rotation is pulled toward a set angle.
 */
using UnityEngine;

public class Food : MonoBehaviour {

	public bool draggable;
	public float lerpSpeed = 20f;
	public Basket basket;
	public int index;

	Vector3 takenOffset = Vector3.zero;

	Rigidbody2D rb;

	public float idealRotation;
	public float spring;

	bool taken = false;

	public Vector3 anchor;
	Camera mainCam;

	// Use this for initialization
	void Start () {
		mainCam = Camera.main;
		rb = GetComponent<Rigidbody2D>();
		rb.isKinematic = true;
		anchor = transform.position;
	}

	private void OnEnable()
	{
		// Clears the hold so a re-enabled item does not resume following the mouse.
		taken = false;
	}

	// Update is called once per frame
	void Update ()
	{
		// The mouse point is projected at the item's depth from the camera so the drag stays on
		// its plane.
		Vector3 mousePosition = mainCam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, (transform.position - mainCam.transform.position).z));

		if (taken && draggable)
		{
			transform.position = Vector3.Lerp(transform.position, mousePosition - takenOffset, Time.deltaTime * lerpSpeed);
			if (Input.GetMouseButtonUp(0))
			{
				taken = false;
			}
		}
		else
		{
			if (draggable) transform.position = Vector3.Lerp(transform.position, anchor, Time.deltaTime * 20f);

			if (Input.GetMouseButtonDown(0))
			{
				Vector2 mousePos2D = new Vector2(Input.mousePosition.x, Input.mousePosition.y);

				RaycastHit2D hitInformation = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(mousePos2D), Vector2.zero);
				if (hitInformation)
				{
					if (hitInformation.transform == transform)
					{
						if (draggable)
						{
							taken = true;
							rb.velocity = Vector2.zero;
							rb.angularVelocity = 0f;
							// Keeps the grab offset so the item does not jump to center on the
							// cursor.
							takenOffset = mousePosition - transform.position;
						}
						else
						{
							basket.AddFood(index);
						}
					}
				}
			}
		}
	}

	private void FixedUpdate()
	{
		rb.rotation = Mathf.Lerp(rb.rotation, idealRotation, Time.deltaTime * spring);

		rb.angularVelocity = Mathf.MoveTowards(rb.angularVelocity, 0f, Time.deltaTime * spring);
	}


}
