// The player: the host's part that Unity plays, and no more. It builds the book's three scenes in
// code (no engine scene files), loads the one named on the command line and runs frames for the
// reader's typed commands, printing what the GUI drew whenever it changes.
using System;
using System.Globalization;
using System.Linq;
using StandIn;
using UnityEngine;

public static class Scenes
{
	static readonly string[][] pictures =
	{
		new[] { "poucet", "parent", "cailloux", "maison" }, new[] { "pains", "animal" }, new[] { "ogre", "ogresse" },
		new[] { "filles", "couronnes" }, new[] { "bottes" }, new string[0]
	};

	/// <summary>Only the objects that the scripts look up or that carry them.</summary>
	public static void Register()
	{
		Engine.scenes["title"] = () =>
		{
			New("poucet", null, true).AddComponent<titlePoucet>();
			GameObject texte = New("texte", null, false);
			texte.AddComponent<titleTexte>();
			texte.AddComponent<TextResponsive>();
			New("livre", null, false).AddComponent<clicTitre>().sceneACharger = "histoire";
		};
		Engine.scenes["histoire"] = () =>
		{
			GameObject decor = New("decor", null, true);
			decor.AddComponent<Texte>();
			decor.AddComponent<Image>();
			New("image", decor, true);
			for (int i = 0; i < 6; i++)
			{
				GameObject groupe = New("image-" + (i + 1), null, false);
				foreach (string name in pictures[i])
				{
					GameObject picture = New(name, groupe, true);
					picture.AddComponent<Image>();
					New("image", picture, true);
				}
			}
		};
		Engine.scenes["fake"] = () =>
		{
			foreach (string name in new[] { "decor", "poucet", "metier", "cailloux" })
			{
				New("image", New(name, null, true), true);
			}
			New("texte", null, false).AddComponent<TexteFake>();
		};
	}

	static GameObject New(string name, GameObject parent, bool renderer)
	{
		GameObject o = new GameObject(name);
		if (parent)
		{
			o.transform.parent = parent.transform;
		}
		if (renderer)
		{
			o.AddComponent<Renderer>();
		}
		return o;
	}
}

public static class Program
{
	public static void Main(string[] args)
	{
		Scenes.Register();
		Engine.Load(args.Length > 0 ? args[0] : "title");
		string shown = null, line;
		while (!Engine.quit && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(' ', 2);
			string arg = words.Length > 1 ? words[1].Trim() : "";
			// Enough frames for a press or a click to have shown its change.
			float seconds = 0.05f;
			switch (words[0])
			{
				case "wait":
					float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds);
					break;
				case "button":
					Engine.button = arg;
					break;
				case "click":
					Engine.clicked = GameObject.Find(arg);
					break;
				case "key":
					Engine.key = Enum.TryParse(arg, true, out KeyCode key) ? key : null;
					break;
				case "look":
					foreach (GameObject o in Engine.objects.Where(o => o.activeInHierarchy && o.renderer))
					{
						Console.WriteLine(Engine.Path(o) + " " + (o.renderer.material.mainTexture ? o.renderer.material.mainTexture.name : "-") + " " + o.transform.position + " " + o.transform.localScale);
					}
					break;
				default:
					Console.WriteLine("commands: wait S, button LABEL, click PATH, key escape, look");
					break;
			}
			Engine.Wait(seconds);
			string drawn = string.Join("\n", Engine.drawn);
			if (drawn != shown)
			{
				Console.WriteLine(shown = drawn);
			}
		}
	}
}
