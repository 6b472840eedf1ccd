/*
 * Turns a mouse release over this object's child "image" into a variant change. Update casts a ray
 * of up to 100 units from the pointer, and Clic passes the object's own name to the Texte
 * component found on "decor".
 */
using System;
using System.Collections;
using UnityEngine;


[Serializable]
public class Image : MonoBehaviour
{
	public Texte texte;
	private Vector3 touchStart;
	private Vector3 touchEnd;
	private RaycastHit hit;
	private GameObject image;
	public Vector3 baseScale;
	public Vector3 basePosition;
	public Quaternion baseRotation;
	public bool entraindechanger;

	public virtual void Awake()
	{
		texte = (Texte)GameObject.Find("decor").GetComponent(typeof(Texte));
		image = transform.Find("image").gameObject;
		baseScale = transform.localScale;
		basePosition = transform.position;
		baseRotation = transform.rotation;
	}

	public virtual void Update()
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		if (Input.GetMouseButtonUp(0) && Physics.Raycast(ray, out hit, 100) && hit.transform.gameObject == image)
		{
			Clic();
		}
	}

	public virtual void Clic()
	{
		StartCoroutine(Clic(0, false));
	}

	public virtual IEnumerator Clic(int n, bool auto)
	{
		print("clic" + n);
		// The busy flag drops repeat clicks until Texte.change clears it, while auto calls pass
		// regardless. With n = 0 the wait is zero; n = 3 waits 0.3 s.
		if (!entraindechanger || auto)
		{
			entraindechanger = true;
			float delai = n / 10f;
			yield return new WaitForSeconds(delai);
			StartCoroutine(texte.change(gameObject.name, auto, false));
		}
	}
}
