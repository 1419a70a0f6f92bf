// Stand-in for the HOTween tweening plug-in: To, From, IsTweening, Kill, TweenParms, EaseType, LoopType and the
// plug-ins PlugVector3X, PlugVector3Y and PlugColor, in the namespaces their callers import. A tween moves the
// named property of its target over game time (every ease is played as linear).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Plugins.Core;

namespace Holoville.HOTween
{
	public enum EaseType { Linear, EaseInSine, EaseOutSine, EaseInOutSine, EaseInCubic, EaseOutCubic, EaseOutQuint, EaseInCirc, EaseOutCirc, EaseInOutCirc, EaseOutBack, EaseOutBounce, EaseOutExpo }
	public enum LoopType { Restart, Yoyo, YoyoInverse }

	public class TweenParms
	{
		internal readonly List<(string name, object value, bool relative)> props = new List<(string, object, bool)>();
		internal int loops = 1;
		internal LoopType loopType;
		internal float delay;
		internal Action onStart, onComplete;

		public TweenParms Prop(string name, object value) { return Prop(name, value, false); }
		public TweenParms Prop(string name, object value, bool relative) { props.Add((name, value, relative)); return this; }
		public TweenParms Ease(EaseType ease) { return this; }
		public TweenParms Loops(int loops) { this.loops = loops; return this; }
		public TweenParms Loops(int loops, LoopType type) { this.loops = loops; loopType = type; return this; }
		public TweenParms Delay(float delay) { this.delay = delay; return this; }
		public TweenParms OnStart(Action a) { onStart = a; return this; }
		public TweenParms OnComplete(Action a) { onComplete = a; return this; }
	}

	public class Tweener
	{
		internal object target;
		internal TweenParms parms;
		internal float duration, elapsed;
		internal bool started, killed;
		internal List<(PropertyInfo p, object from, object to)> values = new List<(PropertyInfo, object, object)>();
	}

	public static class HOTween
	{
		static readonly List<Tweener> tweens = new List<Tweener>();

		internal static void Clear() { tweens.Clear(); }

		public static Tweener To(object target, float duration, TweenParms parms) { return Add(target, duration, parms, false); }
		public static Tweener From(object target, float duration, TweenParms parms) { return Add(target, duration, parms, true); }

		public static bool IsTweening(object target) { return tweens.Any(t => t.target == target && !t.killed); }

		public static void Kill(object target)
		{
			foreach (Tweener t in tweens.Where(t => t.target == target)) t.killed = true;
			tweens.RemoveAll(t => t.killed);
		}

		static Tweener Add(object target, float duration, TweenParms parms, bool from)
		{
			Tweener t = new Tweener { target = target, parms = parms, duration = Math.Max(duration, 1e-4f) };
			foreach ((string name, object value, bool relative) in parms.props)
			{
				PropertyInfo p = target.GetType().GetProperty(name);
				object current = p.GetValue(target);
				object end = EndValue(current, value, relative);
				t.values.Add(from ? (p, end, current) : (p, current, end));
			}
			if (from) Apply(t, 0f);
			tweens.Add(t);
			return t;
		}

		// A plug-in's relativity is its own (these plug-ins, made from one value, are absolute), not Prop's flag.
		static object EndValue(object current, object value, bool relative)
		{
			if (value is PlugVector3X px)
			{
				Vector3 v = (Vector3)current;
				v.x = px.value;
				return v;
			}
			if (value is PlugVector3Y py)
			{
				Vector3 v = (Vector3)current;
				v.y = py.value;
				return v;
			}
			if (value is PlugColor pc) return pc.value;
			if (current is Quaternion q)
			{
				Vector3 start = q.eulerAngles;
				Vector3 by = value is Quaternion vq ? vq.eulerAngles : (Vector3)value;
				return relative ? start + by : by;
			}
			if (value is Vector3 v3) return relative ? (Vector3)current + v3 : v3;
			// Any other value is taken as absolute, and Prop's relative flag is ignored here.
			// HOTween adds a relative value to the property's current one.
			return value;
		}

		static void Apply(Tweener t, float k)
		{
			foreach ((PropertyInfo p, object from, object to) in t.values)
			{
				object v;
				if (p.PropertyType == typeof(Quaternion))
				{
					Vector3 a = from is Quaternion qa ? qa.eulerAngles : (Vector3)from, b = to is Quaternion qb ? qb.eulerAngles : (Vector3)to;
					v = Quaternion.Euler(a + (b - a) * k);
				}
				else if (from is Vector3 a3) v = a3 + ((Vector3)to - a3) * k;
				else if (from is Color ca)
				{
					Color cb = (Color)to;
					v = new Color(ca.r + (cb.r - ca.r) * k, ca.g + (cb.g - ca.g) * k, ca.b + (cb.b - ca.b) * k, ca.a + (cb.a - ca.a) * k);
				}
				else v = k >= 1f ? to : from;
				p.SetValue(t.target, v);
			}
		}

		internal static void Update(float dt)
		{
			foreach (Tweener t in tweens.ToList())
			{
				if (t.killed || (t.target is UnityEngine.Object o && o.destroyed)) { tweens.Remove(t); continue; }
				t.elapsed += dt;
				float run = t.elapsed - t.parms.delay;
				if (run < 0) continue;
				if (!t.started) { t.started = true; t.parms.onStart?.Invoke(); }
				int loop = (int)(run / t.duration);
				bool done = t.parms.loops >= 0 && loop >= Math.Max(t.parms.loops, 1);
				if (done) loop = Math.Max(t.parms.loops, 1) - 1;
				float k = done ? 1f : (run - loop * t.duration) / t.duration;
				if (t.parms.loopType != LoopType.Restart && loop % 2 == 1) k = 1f - k;
				Apply(t, k);
				if (done)
				{
					tweens.Remove(t);
					t.parms.onComplete?.Invoke();
				}
			}
		}
	}
}

// NormalLevelCheck imports this namespace; nothing in it is called.
namespace Holoville.HOTween.Core { internal class Imported { } }

namespace Holoville.HOTween.Plugins
{
	public class PlugVector3X
	{
		internal float value;
		public PlugVector3X(float value) { this.value = value; }
	}

	public class PlugVector3Y
	{
		internal float value;
		public PlugVector3Y(float value) { this.value = value; }
	}
}

namespace Holoville.HOTween.Plugins.Core
{
	// Placed where CameraTouchOrbit, which imports Holoville.HOTween.Plugins.Core, finds it.
	public class PlugColor
	{
		internal Color value;
		public PlugColor(Color value) { this.value = value; }
	}
}
