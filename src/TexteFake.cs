/*
 * Draws one story paragraph built from fixed lines and four variant choices, and changes a choice
 * by name. change advances the matching "N" field through reflection, wrapping from 4 to 0. If a
 * scene object of that name exists, it collapses the object's width and loads texture name plus
 * counter onto its "image" child. It then tweens the scale back to 1 over half a second.
 */
using System;
using Holoville.HOTween;
using UnityEngine;


[Serializable]
public class TexteFake : MonoBehaviour
{
	public GUISkin skin;
	public int Npoucet;
	public int Nmetier;
	public int Ncailloux;
	public int Ndecor;

	public virtual void Start()
	{
		Text.detecteLangue();
        HOTween.Init(false, false, true);
        HOTween.EnableOverwriteManager(true);
	}

	public virtual void OnGUI()
	{
		GUI.skin = skin;
		GUILayout.FlexibleSpace();
		GUILayout.BeginArea(new Rect(Screen.width / 30, Screen.height / 20, Screen.width / 3, Screen.height - Screen.height / 20));
		GUILayout.FlexibleSpace();
		GUILayout.Label(Text.phrase(0));
		GUILayout.Label(string.Empty);
		GUILayout.Label(Text.phrase(1) + Text.phrase(Npoucet + 2, 1) + Text.phrase(Npoucet + 2, 2) + Text.phrase(Npoucet + 2, 3) + Text.phrase(7) + Text.phrase(Nmetier + 8, 1) + Text.phrase(Nmetier + 8, 2) + Text.phrase(Nmetier + 8, 3) + Text.phrase(13) + Text.phrase(14) + Text.phrase(Ncailloux + 15, 1) + Text.phrase(Ncailloux + 15, 2) + Text.phrase(Ncailloux + 15, 3) + Text.phrase(20) + Text.phrase(Ndecor + 21, 1) + Text.phrase(Ndecor + 21, 2) + Text.phrase(Ndecor + 21, 3) + Text.phrase(26));
		GUILayout.FlexibleSpace();
		GUILayout.EndArea();
		GUILayout.FlexibleSpace();
	}

	public virtual void change(string texte)
	{
		int n = (int)this.GetType().GetField("N" + texte).GetValue(this);
		n++;
		if (n > 4)
		{
			n = 0;
		}
		print(n);
		this.GetType().GetField("N" + texte).SetValue(this, n);
		GameObject objet = GameObject.Find(texte);
		if (objet)
		{
			Transform image;
            Vector3 localScale = objet.transform.localScale;
            localScale.x = 0;
            objet.transform.localScale = localScale;
            image = objet.transform.Find("image");
			image.renderer.material.mainTexture = (Texture)Resources.Load(texte + n);
            HOTween.To(objet.transform, 0.5f, "localScale", new Vector3(1, 1, 1));
		}
	}
}
