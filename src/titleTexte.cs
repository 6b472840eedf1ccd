/*
 * Draws the title screen's description box on the right half of the screen, using the assigned
 * skin each GUI pass. The box holds a green introduction field, a black spacer and the
 * instructions.
 */
using System;
using UnityEngine;


[Serializable]
public class titleTexte : MonoBehaviour
{
	public GUISkin skin;

	public virtual void OnGUI()
	{
		GUI.skin = skin;
		GUILayout.BeginArea(new Rect(Screen.width / 1.85f, Screen.height / 10, Screen.width / 3, Screen.height / 2), string.Empty, "Box");
		GUI.color = new Color(0.7f, 0.8f, 0.4f);
		// The returned TextField values are discarded, so anything the reader types is replaced by
		// the fixed text on the next GUI pass.
		GUILayout.TextField("Ce livre numérique regroupe 5 histoires adaptées du célèbre «petit poucet» de Charles Perrault. On y retrouvera le petit héros dans sa version originale, puis déplacé dans un conte africain, une histoire de vampire, une ville contemporaine et enfin une légende asiatique. Chaque histoire écrite et illustrée séparément par des groupes de 3 ou 4 collégiens vont maintenant se mélanger ! ");
		GUI.color = Color.black;
		GUILayout.TextField("\n\n\n");
		GUILayout.TextField("A chaque page, tu pourras mélanger les personnages et les décors en cliquant sur un mot coloré du texte ou sur un élément de l’illustration. Tes choix se répercuteront sur la suite de l’histoire.");
		GUILayout.EndArea();
	}

	public virtual void Update()
	{
	}
}
