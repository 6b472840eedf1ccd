/*
 * Each GUI pass loads the menu skin from Resources and makes it active. It swaps in a button font
 * for Chinese or Japanese, then sizes fonts, margins and padding from the screen width.
 */
using System;
using UnityEngine;


[Serializable]
public class TextResponsive : MonoBehaviour
{
	public GUISkin customSkin;
	int minTextSize = 12;
	public int margeScale = 15;
	public int textScale = 25;
	public float textFieldScale = 1;
	public int textFieldMargeScale = 1;
	public float buttonBottomMargin = 1;

	public virtual void OnGUI()
	{
		GUI.skin = Resources.Load("skinMenu") as GUISkin;
		customSkin = GUI.skin;
		if (PlayerPrefs.GetString("lang") == "Chinese")
		{
			customSkin.button.font = Resources.Load("Chinese") as Font;
		}
		else if (PlayerPrefs.GetString("lang") == "Japanese")
		{
			customSkin.button.font = Resources.Load("Japanese2") as Font;
		}
		int marge = Screen.width / margeScale;
		if (marge < 0)
		{
			marge = 0;
		}
		// On a 1280-pixel-wide screen with the defaults, text size is 1280 / 25 = 51 and the
		// margin is 1280 / 15 = 85. Below 300 pixels wide, the size is held at 12.
		int textSize = Screen.width / textScale;
		if (textSize < minTextSize)
		{
			textSize = minTextSize;
		}
		customSkin.textField.fontSize = (int)(textSize * textFieldScale);
		customSkin.label.fontSize = (int)(textSize * 1.2f);
		customSkin.button.fontSize = textSize;
		customSkin.button.margin = new RectOffset(0, 0, marge / 2, 0);
		customSkin.button.padding = new RectOffset(marge / 4, marge / 4, marge / 8, marge / 8);
		customSkin.textField.margin = new RectOffset(0, 0, (int)(marge * textFieldScale * textFieldMargeScale * 2), 0);
		customSkin.label.margin = new RectOffset(0, 0, (int)(marge / 1.8f), (int)(marge / 2.2f));
	}
}
