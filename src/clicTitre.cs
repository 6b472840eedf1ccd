/*
 * Loads the scene named in sceneACharger when a mouse click on this object's collider is released.
 */
using System;
using UnityEngine;


[Serializable]
public class clicTitre : MonoBehaviour
{
	public string sceneACharger;

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void OnMouseUp()
	{
		Application.LoadLevel(sceneACharger);
	}
}
