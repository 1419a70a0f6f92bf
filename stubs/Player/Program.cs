// Stand-in for the Unity player on a phone: loads the first scene, runs frames and takes the player's taps,
// touches, button presses and keys as typed commands, one a line (see README).
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

namespace Player
{
	public static class Game
	{
		static GameObject Named(string name)
		{
			return Engine.Objects.LastOrDefault(o => o.name == name && o.activeInHierarchy);
		}

		static Vector2? ScreenPoint(GameObject go)
		{
			foreach (Camera cam in Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).Where(c => c != null && c.enabled))
			{
				Vector3 p = cam.WorldToScreenPoint(go.transform.position);
				if (p.z > 0 && p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height) return new Vector2(p.x, p.y);
			}
			return null;
		}

		static Vector2 held;

		public static void Start()
		{
			Engine.Reset();
			Scenes.Register();
			Engine.Boot(Scenes.First);
		}

		public static void Wait(float seconds)
		{
			int frames = (int)Math.Round(seconds / Engine.FrameTime);
			// The seconds are rounded to whole frames, so a wait under half a frame runs no frame
			// at all, and a quit ends the loop early.
			for (int i = 0; i < frames && !Engine.QuitRequested; i++) Engine.Frame();
		}

		// Runs one command; false once the game has quit.
		public static bool Run(string line)
		{
			string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) return true;
			GameObject target = w.Length > 1 ? Named(w[1]) : null;
			float F(int i) { return float.Parse(w[i], CultureInfo.InvariantCulture); }
			switch (w[0])
			{
				case "wait":
					Wait(w.Length > 1 ? F(1) : 1f);
					return !Engine.QuitRequested;
				case "press":
					if (target == null || w.Length < 3) { Engine.Print("nothing named " + (w.Length > 1 ? w[1] : "?") + " is on the screen"); return true; }
					// Sends the method to the object by name, with any further words joined into
					// one string argument. No touch or hit test takes place, unlike a press on a
					// phone.
					if (w.Length > 3) target.SendMessage(w[2], string.Join(" ", w.Skip(3)));
					else target.SendMessage(w[2]);
					break;
				case "tap":
					Vector2? tap = target == null ? null : ScreenPoint(target);
					if (tap == null) { Engine.Print("nothing named " + (w.Length > 1 ? w[1] : "?") + " is on the screen"); return true; }
					Gesture.ShortTap(tap.Value);
					break;
				case "touch":
					Vector2? at = w.Length > 2 ? new Vector2(F(1), F(2)) : target == null ? null : ScreenPoint(target);
					if (at == null) { Engine.Print("nothing named " + (w.Length > 1 ? w[1] : "?") + " is on the screen"); return true; }
					held = at.Value;
					Input.SetTouch(held, new Vector2(0, 0));
					break;
				case "drag":
					Vector2 d = new Vector2(F(1), F(2));
					bool holding = Input.touchCount > 0;
					held = holding ? held + d : new Vector2(Screen.width / 2f, Screen.height / 2f) + d;
					Input.SetTouch(held, d);
					Gesture.Dragging(new DragInfo(d));
					Engine.Frame();
					if (!holding) Input.ReleaseTouch();
					return true;
				case "release":
					Input.ReleaseTouch();
					break;
				case "key":
					// Any word after key is ignored and only Escape is pressed, the key Unity
					// reports for the Android back button.
					Input.PressKey(KeyCode.Escape);
					break;
				case "answer":
					if (AndroidDialog.Open == null) { Engine.Print("no dialog is open"); return true; }
					AndroidDialog.Open.Answer(w.Length > 1 && w[1] == "yes" ? AndroidDialogResult.YES : AndroidDialogResult.NO);
					break;
				case "screen":
					PrintScreen();
					return true;
				case "quit":
					return false;
				default:
					Engine.Print("commands: wait S | press OBJECT METHOD [ARG] | tap OBJECT | touch X Y | touch OBJECT | release | drag DX DY | key escape | answer yes|no | screen | quit");
					return true;
			}
			Engine.Frame();
			return !Engine.QuitRequested;
		}

		// What is shown: each active object's name with its sprite, sliced sprite's size, text, light or model, and where it is.
		static void PrintScreen()
		{
			Engine.Print("screen: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
			Engine.Print("  light: ambient " + RenderSettings.ambientIntensity.ToString(CultureInfo.InvariantCulture) + (RenderSettings.fog ? ", fog" : "") + (Camera.main != null ? ", sky " + Camera.main.backgroundColor : ""));
			foreach (GameObject go in Engine.Objects.Where(o => o.activeInHierarchy))
			{
				StringBuilder b = new StringBuilder();
				tk2dSprite s = go.GetComponent<tk2dSprite>();
				if (s != null && s.color.a > 0.02f) b.Append(" [" + s.spriteName + "]" + (s.color.r < 0.99f || s.color.g < 0.99f || s.color.b < 0.99f ? " tinted " + s.color : ""));
				tk2dSlicedSprite ss = go.GetComponent<tk2dSlicedSprite>();
				if (ss != null && ss.color.a > 0.02f) b.Append(" [sliced " + ss.dimensions + "]");
				tk2dTextMesh t = go.GetComponent<tk2dTextMesh>();
				if (t != null && t.color.a > 0.02f) b.Append(" \"" + t.text + "\"");
				Light l = go.GetComponent<Light>();
				if (l != null) b.Append(l.enabled ? " (light on)" : " (light off)");
				if (go.GetComponent<MeshRenderer>() != null) b.Append(" (model)");
				if (go.GetComponent<Camera>() != null) b.Append(" (camera)");
				if (b.Length == 0) continue;
				Vector3 p = go.transform.position, r = go.transform.eulerAngles;
				if (Math.Abs(r.x) + Math.Abs(r.y) + Math.Abs(r.z) > 0.01f) b.Append(" turned " + r);
				Transform parent = go.transform.parent;
				Engine.Print("  " + (parent != null ? parent.gameObject.name + "/" : "") + go.name + b + " at " + p);
			}
		}

		public static void Main()
		{
			Start();
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				if (Console.IsInputRedirected) Engine.Print("> " + line);
				if (!Run(line)) break;
			}
		}
	}
}
