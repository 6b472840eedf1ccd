/*
 * Drives the player's three scenes through StandIn.Engine and checks what the scripts draw, which
 * pictures they show and where they move things. Each test opens a scene with Open, then feeds
 * input a frame at a time with Press, Click, Step and Wait, and reads Engine.drawn, textures and
 * transforms. The engine, PlayerPrefs and Screen are static, so the assembly attribute turns off
 * parallel runs, and each test starts by loading a fresh scene.
 */
using System.Globalization;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class BookTests
{
	/// <summary>
	/// Runs once before any test, because Engine.Load looks each scene up by name in the static
	/// Engine.scenes.
	/// </summary>
	static BookTests() => Scenes.Register();

	/// <summary>
	/// The language goes into PlayerPrefs before the load. Quit is cleared because a test that
	/// presses Escape leaves it true, and Wait stops stepping while it is set.
	/// </summary>
	static void Open(string scene, string lang = "English")
	{
		PlayerPrefs.SetString("lang", lang);
		Engine.quit = false;
		Engine.Load(scene);
		// This first frame runs Start and OnGUI, so Engine.drawn already holds the first page when
		// the test reads it.
		Engine.Step();
	}

	/// <summary>
	/// GameObject.Find matches only active objects, so a hidden path gives null here and the call
	/// throws.
	/// </summary>
	static T Script<T>(string path) where T : Component => (T)GameObject.Find(path).GetComponent(typeof(T));
	static string Picture(string path) => GameObject.Find(path).renderer.material.mainTexture.name;

	/// <summary>
	/// Wait(0.05) runs Math.Round(0.05 * 60) = 3 frames. Step clears the button after the first
	/// frame's OnGUI, so only that frame sees the press; the other two let its result be drawn.
	/// </summary>
	static void Press(string label)
	{
		Engine.button = label;
		Engine.Wait(0.05f);
	}

	/// <summary>
	/// One frame: OnMouseUp runs on the clicked object's scripts and Physics.Raycast reports it.
	/// Step then clears Engine.clicked.
	/// </summary>
	static void Click(string path)
	{
		Engine.clicked = GameObject.Find(path);
		Engine.Step();
	}

	/// <summary>
	/// Only x and y are checked, each to within 0.05.
	/// </summary>
	static void HeroAt(float x, float y)
	{
		Vector3 p = GameObject.Find("poucet").transform.position;
		Assert.Equal(x, p.x, 0.05);
		Assert.Equal(y, p.y, 0.05);
	}

	[Fact]
	public void TitleHeroWalksAcrossAgainAndAgain()
	{
		Open("title");
		titlePoucet hero = Script<titlePoucet>("poucet");
		int n = hero.n;
		Engine.Step();
		Assert.Equal("poucet_" + (n + 1) % 5, Picture("poucet"));
		Assert.Equal("(1.0, 1.0, 0.0)", hero.transform.localScale.ToString());
		// Wait(4) is 240 frames, and 70/60 s is 70 frames, so the three positions are checked at
		// 4, 8 and about 9.17 seconds after the first frame.
		Engine.Wait(4);
		HeroAt(-1, -2.5f);
		Engine.Wait(4);
		HeroAt(8, -4);
		Engine.Wait(70 / 60f);
		HeroAt(-8, -2.5f);
		Assert.Equal("poucet_" + (n + 2) % 5, Picture("poucet"));
		Engine.key = KeyCode.Escape;
		Engine.Step();
		Assert.True(Engine.quit);
	}

	[Fact]
	public void TitleShowsTheIntroduction()
	{
		Open("title");
		Assert.StartsWith("Ce livre numérique", Engine.drawn[0]);
		Assert.StartsWith("A chaque page", Engine.drawn[2]);
	}

	[Fact]
	public void TitleBookOpensTheStory()
	{
		Open("title");
		// The click's frame ends with the pending load, which runs only Awake; this extra Step
		// runs the story's Start and OnGUI before drawn is read.
		Click("livre");
		Engine.Step();
		Assert.Equal(1, Script<Texte>("decor").chapitre);
		Assert.Contains("Meet [Little Thumb] the boy.", Engine.drawn);
	}

	[Fact]
	public void LanguageComesFromTheSystemThenTheReader()
	{
		// An empty lang makes the language come from Application.systemLanguage, which this stub
		// reads from CurrentCulture: fr-FR gives French, and de-DE gives English as asserted.
		CultureInfo.CurrentCulture = new CultureInfo("fr-FR");
		Open("histoire", "");
		Assert.Equal("Français", Text.getLangue());
		Assert.Equal("Le Petit Poucet", Text.phrase(0));
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		PlayerPrefs.SetString("lang", "");
		Text.detecteLangue();
		Assert.Equal("English", Text.getLangue());
		Assert.Equal("Little Thumb", Text.phrase(0));
		Text.changeLangue(2);
		Assert.Equal("Japanese*", Text.getLangue());
		Assert.Equal("親指小僧", Text.phrase(0));
	}

	[Fact]
	public void PagesTurnWithTheirBackgroundAndPictures()
	{
		Open("histoire");
		Assert.Contains("Little Thumb led them home by the white pebbles.", Engine.drawn);
		Press("SUITE");
		Assert.Equal("decor2", Picture("decor"));
		// The first page's group is hidden now, so Find, which skips inactive objects, gives null.
		Assert.Null(GameObject.Find("image-1"));
		Assert.NotNull(GameObject.Find("image-2/animal"));
		Press("retour");
		Assert.Equal("decor1", Picture("decor"));
		Assert.NotNull(GameObject.Find("image-1/maison"));
		for (int i = 0; i < 5; i++)
		{
			Press("SUITE");
		}
		Assert.Contains("The end.", Engine.drawn);
		// Finding livre shows the title scene is back, here after FIN and below after Escape on
		// the story.
		Press("FIN");
		Assert.NotNull(GameObject.Find("livre"));
		Open("histoire");
		Engine.key = KeyCode.Escape;
		Engine.Step();
		Assert.NotNull(GameObject.Find("livre"));
	}

	[Fact]
	public void PrototypePageChangesItsElements()
	{
		Open("fake");
		Assert.Equal("Little Thumb", Engine.drawn[0]);
		Assert.StartsWith("Here is a tale. Meet Little Thumb the boy.", Engine.drawn[2]);
		TexteFake fake = Script<TexteFake>("texte");
		fake.change("poucet");
		Assert.Equal(0, GameObject.Find("poucet").transform.localScale.x);
		Assert.Equal("poucet1", Picture("poucet/image"));
		Engine.Wait(0.5f);
		Assert.Equal(1, GameObject.Find("poucet").transform.localScale.x, 3);
		Assert.StartsWith("Here is a tale. Meet Kofi the", Engine.drawn[2]);
		fake.Nmetier = 4;
		fake.change("metier");
		Assert.Equal("metier0", Picture("metier/image"));
	}

	[Fact]
	public void PhraseSplitsALineAndFillsItsPlaceholders()
	{
		// Text.lines is filled by hand with 189 entries, so phrase reads only the lines set here.
		Text.lines = Enumerable.Repeat("", 189).ToArray();
		Text.lines[0] = "-Il était*petit Poucet*qui";
		Text.lines[1] = "[poucet] =rançon= [ogre]";
		Text.lines[101] = "Kofi";
		Text.lines[180] = "[bottes]";
		Text.lines[138] = "comte";
		Text.lines[173] = "sandales";
		Text.texteScript = new Texte { Npoucet = 1, Nogre = 2, Nbottes = 1 };
		Assert.Equal("Il était| petit Poucet|qui", Text.phrase(0, 1) + "|" + Text.phrase(0, 2) + "|" + Text.phrase(0, 3));
		Assert.Equal("Kofi sandales comte", Text.phrase(1));
	}

	[Fact]
	public void WordsMoveTheirElementAndItsPlaceholders()
	{
		Open("histoire");
		// Pressing the shown hero's name moves on to the next one; after five presses the list
		// wraps back to Little Thumb.
		string[] heroes = { "Little Thumb", "Kofi", "little Vlad", "Tommy", "Issun", "Little Thumb" };
		Press(heroes[0]);
		Assert.Contains("Kofi led them home by the white pebbles.", Engine.drawn);
		foreach (string hero in heroes.Skip(1).Take(4))
		{
			Assert.Contains("Meet [" + hero + "] the boy.", Engine.drawn);
			Press(hero);
		}
		Assert.Contains("Meet [Little Thumb] the boy.", Engine.drawn);
		Press("cottage");
		Assert.Contains("He left the [hut] with them.", Engine.drawn);
		Assert.Contains("Later they went to a wilder savanna.", Engine.drawn);
		Press("SUITE");
		Press("wolf");
		Assert.Equal("animal1", Picture("image-2/animal/image"));
	}

	[Fact]
	public void PictureClicksMoveTheirElementOnceTheChangeHasRun()
	{
		Open("histoire");
		Texte texte = Script<Texte>("decor");
		Click("image-1/poucet/image");
		Engine.Wait(0.05f);
		Assert.Equal(1, texte.Npoucet);
		// Two clicks in successive frames raise Npoucet by only one, so a click made before the
		// last change has run is not counted.
		Click("image-1/poucet/image");
		Click("image-1/poucet/image");
		Engine.Wait(0.05f);
		Assert.Equal(2, texte.Npoucet);
		Press("SUITE");
		Press("SUITE");
		Click("image-3/ogre/image");
		Engine.Wait(0.05f);
		Assert.Equal(1, texte.Nogresse);
	}

	[Fact]
	public void MenuSizesFollowTheScreenAndTheLanguage()
	{
		Screen.width = 1500;
		Open("title", "Chinese");
		GUISkin skin = Script<TextResponsive>("texte").customSkin;
		RectOffset padding = skin.button.padding;
		Assert.Equal(new[] { 72, 60, 60, 25, 25, 12, 12, 50 }, new[] { skin.label.fontSize, skin.button.fontSize, skin.textField.fontSize, padding.left, padding.right, padding.top, padding.bottom, skin.button.margin.top });
		Assert.Equal("Chinese", skin.button.font.name);
		Screen.width = 200;
		PlayerPrefs.SetString("lang", "Japanese");
		// One frame applies the new width and language to the same skin object read above.
		Engine.Step();
		Assert.Equal(12, skin.button.fontSize);
		Assert.Equal("Japanese2", skin.button.font.name);
		// Put back so later tests see the default width.
		Screen.width = 1024;
	}
}
