// Stand-ins for the plug-ins the game calls, written from its calls: 2D Toolkit (tk2dSprite, tk2dSlicedSprite,
// tk2dTextMesh, tk2dCamera), Anti-Cheat Toolkit's ObscuredPrefs (kept in a plain file in the saved-data folder),
// SmartLocalization's LanguageManager (reads the game's language files), Input.Touches' Gesture and DragInfo,
// and the vehicle physics plug-in's EVP.VehicleController (moves its vehicle from its inputs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
	public string spriteName = "";
	public Color color { get; set; } = Color.white;
	/// <summary>
	/// Only the name is stored; 2D Toolkit's SetSprite looks the name up in the sprite collection
	/// and rebuilds the mesh, which this stub never does.
	/// </summary>
	public void SetSprite(string name) { spriteName = name; }
}

public class tk2dSlicedSprite : MonoBehaviour
{
	public Vector2 dimensions;
	public Color color { get; set; } = Color.white;
}

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
	public Color color { get; set; } = Color.white;
	public Vector3 scale = Vector3.one;
}

public class tk2dCamera : MonoBehaviour
{
	public static tk2dCamera Instance;
	void Awake() { Instance = this; }
}

public class DragInfo
{
	public Vector2 delta;
	public DragInfo(Vector2 delta) { this.delta = delta; }
}

public static class Gesture
{
	public static event Action<Vector2> onShortTapE;
	public static event Action<DragInfo> onDraggingE;
	public static void ShortTap(Vector2 pos) { onShortTapE?.Invoke(pos); }
	public static void Dragging(DragInfo info) { onDraggingE?.Invoke(info); }
}

namespace CodeStage.AntiCheat.ObscuredTypes
{
	public static class ObscuredPrefs
	{
		static Dictionary<string, string> values;
		static string loadedFrom;

		static string File { get { return Path.Combine(Application.persistentDataPath, "prefs.txt"); } }

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null || loadedFrom != File)
				{
					loadedFrom = File;
					values = new Dictionary<string, string>();
					if (System.IO.File.Exists(loadedFrom))
						foreach (string line in System.IO.File.ReadAllLines(loadedFrom))
						{
							int tab = line.IndexOf('\t');
							if (tab > 0) values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
						}
				}
				return values;
			}
		}

		public static void SetInt(string key, int value) { Values[key] = value.ToString(); }
		public static int GetInt(string key) { return Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : 0; }
		public static void SetFloat(string key, float value) { Values[key] = value.ToString(System.Globalization.CultureInfo.InvariantCulture); }
		public static float GetFloat(string key)
		{
			return Values.TryGetValue(key, out string v) && float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float f) ? f : 0f;
		}
		public static void SetString(string key, string value) { Values[key] = value ?? ""; }
		public static string GetString(string key) { return Values.TryGetValue(key, out string v) ? v : ""; }
		public static void DeleteAll() { Values.Clear(); }

		public static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(File));
			System.IO.File.WriteAllLines(File, Values.Select(p => Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value)));
		}
	}
}

namespace SmartLocalization
{
	public class LanguageManager
	{
		static LanguageManager instance;
		public static LanguageManager Instance { get { return instance ?? (instance = new LanguageManager()); } }

		Dictionary<string, string> texts = new Dictionary<string, string>();
		public event Action<LanguageManager> OnChangeLanguage;

		// Reads Resources/Localization/Language.<code>.txt, the language file in its resx form.
		public void ChangeLanguage(string languageCode)
		{
			TextAsset file = Resources.Load<TextAsset>("Localization/Language." + languageCode);
			if (file == null)
			{
				Debug.Log("LanguageManager: no language file for " + languageCode);
				return;
			}
			texts = XDocument.Parse(file.text).Root.Elements("data").ToDictionary(d => (string)d.Attribute("name"), d => (string)d.Element("value"));
			OnChangeLanguage?.Invoke(this);
		}

		public string GetTextValue(string key) { return texts.TryGetValue(key, out string v) ? v : null; }
	}
}

namespace EVP
{
	// Moves its vehicle from steer, throttle and brake input: forward speed up to maxSpeedForward, braking to a
	// stop and then reverse, turning by the steer input as it rolls.
	public class VehicleController : MonoBehaviour
	{
		public float maxSpeedForward = 20f;
		public float steerInput, throttleInput, brakeInput;
		public float speed { get; private set; }

		void FixedUpdate()
		{
			Rigidbody body = GetComponent<Rigidbody>();
			if (body == null || body.isKinematic) { speed = 0f; return; }
			float dt = Time.deltaTime;
			if (throttleInput > 0f) speed = Math.Min(maxSpeedForward, speed + 4f * throttleInput * dt);
			else if (brakeInput > 0f) speed = speed > 0.05f ? Math.Max(0f, speed - 8f * brakeInput * dt) : Math.Max(-maxSpeedForward * 0.3f, speed - 2f * brakeInput * dt);
			else speed = Math.Abs(speed) < 1.5f * dt ? 0f : speed - Math.Sign(speed) * 1.5f * dt;
			transform.rotation = transform.rotation * Quaternion.Euler(0f, Mathf.Clamp(steerInput, -1f, 1f) * 70f * Mathf.Clamp(speed / 5f, -1f, 1f) * dt, 0f);
			// The vehicle moves by setting its transform directly each step, and the Rigidbody is
			// only checked for presence and kinematic state; EVP's controller instead drives the
			// Rigidbody through its wheels.
			transform.position = transform.position + transform.forward * (speed * dt);
		}
	}
}
