// Stand-in for the Unity editor's scenes and prefabs: helpers that make the blank placeholder objects.
using System;
using UnityEngine;

namespace Player
{
	static class Build
	{
		public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, bool active = true)
		{
			GameObject go = new GameObject(name);
			if (parent != null) go.transform.SetParent(parent.transform, false);
			go.transform.localPosition = new Vector3(x, y, z);
			go.SetActive(active);
			return go;
		}

		public static T Add<T>(GameObject go) where T : Component, new() { return go.AddComponent<T>(); }

		public static tk2dSprite Sprite(string name, GameObject parent, string sprite, float x = 0, float y = 0, bool active = true)
		{
			tk2dSprite s = Add<tk2dSprite>(Obj(name, parent, x, y, 0, active));
			s.SetSprite(sprite);
			return s;
		}

		public static tk2dTextMesh Text(string name, GameObject parent, string text = "", float x = 0, float y = 0, bool active = true)
		{
			tk2dTextMesh t = Add<tk2dTextMesh>(Obj(name, parent, x, y, 0, active));
			t.text = text;
			return t;
		}

		public static GameObject Popup(string name, GameObject parent, bool active = false)
		{
			return Sprite(name, parent, "Popup", 0, 0, active).gameObject;
		}

		public static tk2dSlicedSprite Sliced(string name, GameObject parent, bool active = false)
		{
			return Add<tk2dSlicedSprite>(Obj(name, parent, 0, 0, 0, active));
		}

		public static BoxCollider Box(GameObject go, float sx, float sy, float sz, bool trigger = false)
		{
			BoxCollider b = Add<BoxCollider>(go);
			b.size = new Vector3(sx, sy, sz);
			b.isTrigger = trigger;
			return b;
		}

		public static Camera Cam(string name, GameObject parent = null, float x = 0, float y = 0, float z = -10, string tag = "Untagged")
		{
			GameObject go = Obj(name, parent, x, y, z);
			go.tag = tag;
			return Add<Camera>(go);
		}

		public static T[] Many<T>(int count, Func<int, T> make)
		{
			T[] all = new T[count];
			for (int i = 0; i < count; i++) all[i] = make(i);
			return all;
		}

		/// <summary>
		/// Each clip is made with new and holds no sound; Unity's AudioClip has no public
		/// constructor and comes from an asset or from AudioClip.Create.
		/// </summary>
		public static AudioClip[] Clips(int count) { return Many(count, i => new AudioClip()); }

		// Objects made here are prefabs: not in the scene until instantiated.
		public static GameObject Prefab(Func<GameObject> make)
		{
			bool was = Engine.BuildingPrefab;
			Engine.BuildingPrefab = true;
			try { return make(); }
			finally { Engine.BuildingPrefab = was; }
		}
	}
}
