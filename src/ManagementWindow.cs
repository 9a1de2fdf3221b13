/*
 * Builds the lock list at 122 units per app (5 apps give 610), cloning the template row for
 * indexes from 1, so the template itself is the first row.
 */
using UnityEngine;
using UnityEngine.UI;

public class ManagementWindow : UIWindow 
{
	public RectTransform scrollContent;
	public GameObject row;

	protected override void Start ()
	{
		base.Start ();
		scrollContent.sizeDelta = new Vector2 (scrollContent.sizeDelta.x, 122 * Game.instance.apps.Length);

		for (int i = 1; i < Game.instance.apps.Length; i++)
		{
			GameObject g = (GameObject) Instantiate (row, row.transform.position, row.transform.rotation);
			g.transform.SetParent (row.transform.parent);
			ManageAppRow manage = g.GetComponent<ManageAppRow> ();
			manage.index = i;
		}
	}
}
