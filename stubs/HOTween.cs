// Stand-in for HOTween, which no registry serves: a small tween engine written from the scripts'
// calls. Each frame (StandIn.Engine.Step) it sets the named property or field of each target
// between its value when the tween starts and the end value, eased.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
	/// <summary>
	/// EaseType
	/// </summary>
	public enum EaseType
	{
		Linear, EaseInOutQuad, EaseOutExpo
	}

	public enum LoopType
	{
		Yoyo
	}

	public class TweenParms
	{
		internal List<(string name, object end)> props = new List<(string, object)>();
		internal EaseType ease = EaseType.EaseOutExpo;
		internal float delay;
		internal int loops = 1;

		public TweenParms Prop(string propertyName, object endValue) { props.Add((propertyName, endValue)); return this; }
		public TweenParms Ease(EaseType easeType) { ease = easeType; return this; }
		public TweenParms Delay(float seconds) { delay = seconds; return this; }
		/// <summary>Yoyo: each leg runs back the way the last came.</summary>
		public TweenParms Loops(int count, LoopType loopType) { loops = count; return this; }
	}

	public static class HOTween
	{
		class Tween
		{
			internal object target, start, end;
			internal MemberInfo member;
			internal TweenParms parms;
			internal float duration;
			internal double elapsed;
			internal bool running;

			internal object Value
			{
				get => member is PropertyInfo p ? p.GetValue(target) : ((FieldInfo)member).GetValue(target);
				set { if (member is PropertyInfo p) p.SetValue(target, value); else ((FieldInfo)member).SetValue(target, value); }
			}
		}

		static List<Tween> tweens = new List<Tween>();
		static bool overwrite;

		/// <summary>
		/// Empty in this stub, and its arguments are ignored; HOTween's Init sets up the object
		/// that runs its tweens, which here Engine.Step drives by calling Update each frame.
		/// </summary>
		public static void Init(bool permanentInstance, bool renameInstance, bool allowDebug)
		{
		}

		/// <summary>On: a tween that starts replaces a running one of the same property on the same target.</summary>
		public static void EnableOverwriteManager(bool enable) => overwrite = enable;

		public static void To(object target, float duration, string propertyName, object endValue) => To(target, duration, new TweenParms().Prop(propertyName, endValue));

		/// <summary>
		/// Returns nothing here, whereas HOTween's To returns the tween it creates.
		/// </summary>
		public static void To(object target, float duration, TweenParms parms)
		{
			foreach (var (name, end) in parms.props)
			{
				MemberInfo member = (MemberInfo)target.GetType().GetProperty(name) ?? target.GetType().GetField(name);
				tweens.Add(new Tween { target = target, member = member, end = end, parms = parms, duration = duration });
			}
		}

		internal static void Update(float seconds)
		{
			foreach (Tween t in tweens.ToList())
			{
				if (t.target is UnityEngine.Object o && !o)
				{
					tweens.Remove(t);
					continue;
				}
				t.elapsed += seconds;
				double run = t.elapsed - t.parms.delay, total = t.duration * t.parms.loops;
				if (run < 0)
				{
					continue;
				}
				if (!t.running)
				{
					t.running = true;
					t.start = t.Value;
					if (overwrite)
					{
						tweens.RemoveAll(other => other != t && other.running && other.target == t.target && other.member == t.member);
					}
				}
				bool done = run >= total - 1e-6;
				run = Math.Min(run, total);
				int leg = Math.Min((int)(run / t.duration), t.parms.loops - 1);
				float f = (float)(run / t.duration - leg);
				t.Value = Lerp(t.start, t.end, Ease(t.parms.ease, leg % 2 == 1 ? 1 - f : f));
				if (done)
				{
					tweens.Remove(t);
				}
			}
		}

		static float Ease(EaseType ease, float f) => ease switch
		{
			EaseType.Linear => f,
			EaseType.EaseInOutQuad => f < 0.5f ? 2 * f * f : 1 - 2 * (1 - f) * (1 - f),
			_ => f >= 1 ? 1 : 1 - MathF.Pow(2, -10 * f)
		};

		/// <summary>
		/// Only Vector3 and Quaternion values are tweened here; any other type fails the Quaternion
		/// cast, while HOTween also tweens floats, colours and other types.
		/// </summary>
		static object Lerp(object a, object b, float f)
		{
			if (a is Vector3 u && b is Vector3 v)
			{
				return new Vector3(u.x + (v.x - u.x) * f, u.y + (v.y - u.y) * f, u.z + (v.z - u.z) * f);
			}
			Quaternion q = (Quaternion)a, r = (Quaternion)b;
			Quaternion m = new Quaternion(q.x + (r.x - q.x) * f, q.y + (r.y - q.y) * f, q.z + (r.z - q.z) * f, q.w + (r.w - q.w) * f);
			float n = MathF.Sqrt(m.x * m.x + m.y * m.y + m.z * m.z + m.w * m.w);
			return new Quaternion(m.x / n, m.y / n, m.z / n, m.w / n);
		}
	}
}
