/*
 * Animates a title character. Every 550 frames it takes the next of five textures, resets its
 * pose, and tweens across the screen in two 4-second legs while rocking. Escape quits the
 * application.
 */
using System;
using Holoville.HOTween;
using UnityEngine;


[Serializable]
public class titlePoucet : MonoBehaviour
{
	public int time;
	public int n;

	public titlePoucet()
	{
		// time starts at -1, so the first Update finds -1 % 550 not zero and the first walk starts
		// on the second frame.
		time = -1;
	}

	public virtual void Start()
	{
		n = UnityEngine.Random.Range(0, 5);
	}

	public virtual void Update()
	{
		if (time % 550 == 0)
		{
			n = (n + 1) % 5;
			transform.rotation = Quaternion.EulerAngles(0, 0, -0.1f);
			transform.position = new Vector3(-8, -2.5f, -2);
			gameObject.renderer.material.mainTexture = (Texture)Resources.Load("image/poucet_" + n);
			// Scale follows texture size at 800 pixels per unit, so a 400 by 600 texture gives 0.5
			// by 0.75.
			transform.localScale = new Vector2(renderer.material.mainTexture.width / 800f, renderer.material.mainTexture.height / 800f);
            HOTween.To(transform, 4, new TweenParms().Prop("position", new Vector3(-1, -2.5f, -2)).Ease(EaseType.Linear));
            HOTween.To(transform, 4, new TweenParms().Prop("position", new Vector3(8, -4, -2)).Ease(EaseType.Linear).Delay(4));
            HOTween.To(transform, 0.3f, new TweenParms().Prop("rotation", Quaternion.EulerAngles(0, 0, 0.1f)).Ease(EaseType.EaseInOutQuad).Loops(30, LoopType.Yoyo));
		}
		time++;
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}
	}
}
