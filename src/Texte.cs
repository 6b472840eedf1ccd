/*
 * Drives the story pages. It keeps one variant counter per story element, draws the current
 * chapter's text in a box where some words are colored buttons, and swaps matching pictures.
 * Clicking a word or picture runs change, which advances that counter, resets the picture's pose
 * and reloads its texture. Through testImageLie, change also moves a paired element in chapters 1,
 * 3 and 4. chapitreSuivant turns pages, reloading the backdrop and showing only that chapter's
 * picture group.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;


[Serializable]
public partial class Texte : MonoBehaviour
{
	public GUISkin skin;
	/// <summary>
	/// The N fields are read and written by name through reflection in change, so each must stay
	/// "N" plus the element name. Each holds 0 to 4, which also indexes the five colors.
	/// </summary>
	[NonSerialized]
	public int Npoucet;
	[NonSerialized]
	public int Nfreres;
	[NonSerialized]
	public int Nparent;
	[NonSerialized]
	public int Ncailloux;
	[NonSerialized]
	public int Ndecor;
	[NonSerialized]
	public int Npains;
	[NonSerialized]
	public int Nanimal;
	[NonSerialized]
	public int Nmaison;
	[NonSerialized]
	public int Nogre;
	[NonSerialized]
	public int Nogresse;
	[NonSerialized]
	public int Nfilles;
	[NonSerialized]
	public int Nbottes;
	[NonSerialized]
	public int Nbonnets;
	[NonSerialized]
	public int Ncouronnes;
	public int chapitre;
    public List<Color> couleurs = new List<Color>();
	public Font fontlight;
	private GameObject[] groupes;

	public virtual void Start()
	{
		Text.detecteLangue();
        HOTween.Init(false, false, true);
        HOTween.EnableOverwriteManager(true);
        couleurs.Add(new Color(0.7f, 0.8f, 0.4f));
        couleurs.Add(new Color(1, 0.75f, 0.15f));
        couleurs.Add(new Color(0.8f, 0, 0));
        couleurs.Add(new Color(0.45f, 0.5f, 0.75f));
        couleurs.Add(new Color(0.31f, 0.72f, 0.75f));
		chapitre = 0;
		chapitreSuivant(1);
		fontlight = Resources.Load("TriplaxSans-Light") as Font;
	}

	public virtual void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Application.LoadLevel("title");
		}
	}

	public virtual void OnGUI()
	{
		GUI.skin = skin;
		GUILayout.BeginArea(new Rect(Screen.width / 30, Screen.height / 100, Screen.width / 3, Screen.height / 1.5f), string.Empty, "Box");
		switch (chapitre)
		{
			case 1:
				GUILayout.Label(string.Empty);
				ligne(Npoucet, "poucet", 3);
				ligne(Nparent, "parent", 8);
				ligneSansBouton(13);
				ligneSansBouton(14);
				ligneSansBouton(15);
				ligne(Ncailloux, "cailloux", 17);
				ligne(Nmaison, "maison", 22);
				ligneSansBouton(27);
				ligneSansBouton(28);
				ligneSansBouton(29);
				ligneSansBouton(30);
				ligneSansBouton(31);
				ligneSansBouton(32);
				break;
			case 2:
				GUILayout.Label(string.Empty);
				ligneSansBouton(35);
				ligneSansBouton(36);
				ligneSansBouton(37);
				ligneSansBouton(38);
				ligneSansBouton(39);
				ligne(Npains, "pains", 40);
				ligneSansBouton(45);
				ligneSansBouton(46);
				ligneSansBouton(47);
				ligneSansBouton(48);
				ligneSansBouton(49);
				ligneSansBouton(50);
				ligne(Nanimal, "animal", 51);
				ligneSansBouton(56);
				break;
			case 3:
				GUILayout.Label(string.Empty);
				ligne(Ndecor, "decor", 59);
				ligne(Nogresse, "ogresse", 64);
				ligneSansBouton(69);
				break;
			case 4:
				GUILayout.Label(string.Empty);
				ligne(Nfilles, "filles", 72);
				ligneSansBouton(77);
				ligneSansBouton(78);
				break;
			case 5:
				GUILayout.Label(string.Empty);
				ligneSansBouton(81);
				ligneSansBouton(82);
				ligne(Nbottes, "bottes", 83);
				ligne(Ndecor, "decor", 88);
				ligneSansBouton(93);
				break;
			case 6:
				GUILayout.Label(string.Empty);
				ligneSansBouton(96);
				ligneSansBouton(97);
				ligneSansBouton(98);
				break;
		}
		GUIStyle small = new GUIStyle(GUI.skin.label);
		small.font = fontlight;
		GUILayout.Label(" ");
		small.fontSize = 30;
		// Chapter 6 is the last page: before it the big button advances, on it the button returns
		// to the title scene, and from chapter 2 on a small button goes back one page.
		if (chapitre < 6)
		{
			if (GUILayout.Button("SUITE", small))
			{
				chapitreSuivant(1);
			}
		}
		else if (chapitre == 6)
		{
			if (GUILayout.Button("FIN", small))
			{
				Application.LoadLevel("title");
			}
		}
		if (chapitre > 1)
		{
			GUILayout.Label(" ");
			small.fontSize = 15;
			if (GUILayout.Button("retour", small))
			{
				chapitreSuivant(-1);
			}
		}
		GUILayout.EndArea();
	}

	public virtual void chapitreSuivant(int plus)
	{
		chapitre += plus;
		print("==> chapitre : " + chapitre);
		// Passing auto as true leaves every counter as it is and loads the backdrop texture for
		// the new chapter.
		StartCoroutine(change("decor", true, false));
		effaceObjets();
	}

	/// <summary>
	/// Only the current chapter's pictures ("image-" + chapitre) show and take clicks. GameObject.Find
	/// sees active objects only, so the six groups are kept from the first call.
	/// </summary>
	public virtual void effaceObjets()
	{
		if (groupes == null)
		{
			groupes = new GameObject[6];
			for (int i = 0; i < 6; i++)
			{
				groupes[i] = GameObject.Find("image-" + (i + 1));
			}
		}
		for (int i = 0; i < 6; i++)
		{
			groupes[i].SetActive(i + 1 == chapitre);
		}
	}

	public virtual void ligne(int Nobjet, string Sobjet, int n)
	{
		if (Nobjet > -1)
		{
			GUI.color = Color.black;
			GUILayout.BeginHorizontal();
			// Parts 1 and 3 of the variant line surround a button holding part 2. A negative
			// counter skips the whole line, and otherwise the counter picks the button's color.
			sautDeLigne(Text.phrase(Nobjet + (n - 1), 1), true);
			GUI.color = couleurs[Nobjet];
			if (GUILayout.Button(Text.phrase(Nobjet + (n - 1), 2)))
			{
				StartCoroutine(change(Sobjet, false, false));
			}
			GUI.color = Color.black;
			sautDeLigne(Text.phrase(Nobjet + (n - 1), 3), false);
			GUILayout.EndHorizontal();
		}
	}

	public virtual void ligneSansBouton(int n)
	{
		GUI.color = Color.black;
		GUILayout.BeginHorizontal();
		sautDeLigne(Text.phrase(n - 1), false);
		GUILayout.EndHorizontal();
	}

	public virtual void sautDeLigne(string ligne, bool horizontal)
	{
		// A "+" ends the current row and opens a new one, recursing until none is left. Callers
		// open and close the outer row, so Begin and End calls stay balanced.
		if (ligne.IndexOf("+") > -1)
		{
			string avant = ligne.Substring(0, ligne.IndexOf("+"));
			string apres = ligne.Substring(ligne.IndexOf("+") + 1);
			GUILayout.Label(avant);
			GUILayout.EndHorizontal();
			GUILayout.BeginHorizontal();
			sautDeLigne(apres, horizontal);
		}
		else
		{
			GUILayout.Label(ligne);
		}
	}

	public virtual IEnumerator change(string texte, bool auto, bool combo)
	{
		// A reader's click, and the partner that it hands on, move the element to its next variant
		// (4 wraps to 0) before anything reads it; a page turn moves none.
		if (!auto)
		{
			int n = (int)this.GetType().GetField("N" + texte).GetValue(this);
			this.GetType().GetField("N" + texte).SetValue(this, n < 4 ? n + 1 : 0);
		}
		GameObject objet = findObjet(texte, chapitre);
		// combo calls only move the paired element, without touching its transform or texture, and
		// follow no further link.
		if (!combo)
		{
			// In chapter 2, pictures other than the backdrop wait Nbonnets tenths of a second. An
			// animal picture also collapses to zero width, takes the texture "animal" plus its
			// counter, and grows back over half a second.
			float delay = 0;
			if (chapitre == 2)
			{
				if (texte != "decor")
				{
					delay = Nbonnets / 10f;
					if (texte == "animal")
					{
                        Vector3 localScale = objet.transform.localScale;
                        localScale.x = 0;
                        objet.transform.localScale = localScale;
						objet.transform.Find("image").renderer.material.mainTexture = (Texture)Resources.Load(texte + Nanimal);
						HOTween.To(objet.transform, 0.5f, "localScale", new Vector3(1, 1, 1));
					}
				}
			}
			yield return new WaitForSeconds(delay);
			// The object snaps back to the pose its Image stored in Awake, so each change starts
			// from the same position, rotation and scale.
			Image scriptImage = (Image)objet.GetComponent(typeof(Image));
			objet.transform.position = scriptImage.basePosition;
			objet.transform.rotation = scriptImage.baseRotation;
			objet.transform.localScale = scriptImage.baseScale;
			// A page turn gives the backdrop its own fixed pose instead, and the tween below then
			// brings it back to base scale over half a second.
			if (auto && objet == GameObject.Find("decor"))
			{
				objet.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
				objet.transform.rotation = Quaternion.Euler(0, 0, 0.6f);
				objet.transform.position = new Vector3(3, 4, -3);
			}
			Debug.Log(auto);
			testImageLie(texte);
			if (objet == GameObject.Find("decor"))
			{
				// The backdrop texture comes from "decor/" plus element and chapter, e.g.
				// decor/decor3. Other textures come from the chapter folder by element name, e.g.
				// image-3/ogre.
				objet.renderer.material.mainTexture = (Texture)Resources.Load("decor/" + texte + chapitre);
			}
			else
			{
				objet.renderer.material.mainTexture = (Texture)Resources.Load("image-" + chapitre + "/" + texte);
			}
			HOTween.To(objet.transform, 0.5f, "localScale", scriptImage.baseScale);
			scriptImage.entraindechanger = false;
		}
	}

	public virtual GameObject findObjet(string texte, int c)
	{
		if (texte == "decor")
		{
			return GameObject.Find("decor");
		}
		else
		{
			// Pictures are children of the group "image-" plus the chapter, and GameObject.Find
			// sees that group only while it is active.
			return GameObject.Find("image-" + c).transform.Find(texte).gameObject;
		}
	}

	public virtual void testImageLie(string texte)
	{
		// In chapter 1 maison also moves decor. In chapter 3 ogresse and ogre move each other, and
		// in chapter 4 filles and couronnes do. Partners run with combo set, which skips this
		// step, so a pair moves once per click.
		switch (chapitre)
		{
			case 1:
				if (texte == "maison")
				{
					StartCoroutine(change("decor", false, true));
				}
				break;
			case 3:
				if (texte == "ogresse")
				{
					StartCoroutine(change("ogre", false, true));
				}
				else if (texte == "ogre")
				{
					StartCoroutine(change("ogresse", false, true));
				}
				break;
			case 4:
				if (texte == "filles")
				{
					StartCoroutine(change("couronnes", false, true));
				}
				else if (texte == "couronnes")
				{
					StartCoroutine(change("filles", false, true));
				}
				break;
		}
	}
}
