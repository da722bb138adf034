// Scene setups of the in-game pieces: the dog, the warning marker, the pulsing button, the sway, the sensitivity bars.
using UnityEngine;

namespace Example
{
	public static partial class Scenes
	{
		// The dog on a ground box (top at y 0.5, on layer 8, the layer its probe casts against), running from
		// (-6, 1.5, 0) past two waypoints to the person at (3, 0.5, 0); clips run, bite and idle.
		static void Setup_dogControl(GameObject root, dogControl screen)
		{
			var ground = new GameObject("ground");
			ground.layer = 8;
			ground.AddComponent<BoxCollider>().size = new Vector3(40f, 1f, 40f);
			screen.onlyRaycast = 1 << 8;
			foreach (string clip in new[] { "run", "bite", "idle" })
				screen.doganimation.AddClip(new AnimationClip { wrapMode = WrapMode.Loop }, clip);
			root.transform.position = new Vector3(-6f, 1.5f, 0f);
			screen.isActive = true;
			Place(screen.targetOfthePerson, "person", new Vector3(3f, 0.5f, 0f));
			Place(screen.waypoints_intermedios[0], "waypoint_0", new Vector3(-3f, 0.5f, 2f));
			Place(screen.waypoints_intermedios[1], "waypoint_1", new Vector3(0f, 0.5f, -2f));
			Object.DestroyImmediate(screen.waypoints_intermedios[2].gameObject);
			screen.waypoints_intermedios.RemoveAt(2);
		}

		static void Place(Transform t, string name, Vector3 position)
		{
			t.SetParent(null);
			t.name = name;
			t.position = position;
		}

		// The marker's sprite is drawn by a renderer of its own, like the other parts.
		static void Setup_warning(GameObject root, warning screen)
		{
			screen.alert.gameObject.AddComponent<MeshRenderer>();
		}

		// The button's sprite, both effects, a yellow glow; the up tweens last 0.5 s, the delay before the way back.
		static void Setup_tk2dButtonParpadeo(GameObject root, tk2dButtonParpadeo screen)
		{
			root.AddComponent<tk2dSprite>();
			screen.effect_scale = true;
			screen.effect_glow = true;
			screen.GlowColor = new Color(1f, 1f, 0f, 1f);
			screen.animationtime = 0.5f;
		}

		static void Setup_wintermove(GameObject root, wintermove screen)
		{
			root.transform.position = new Vector3(10f, 2f, -4f);
		}

		// Ten bars, each with its renderer, and the player's aiming control that takes the value.
		static void Setup_ui_sensiblidad_desp(GameObject root, ui_sensiblidad_desp screen)
		{
			for (int i = 0; i < 10; i++)
				Child(screen.sensibilidad_container.gameObject, "bar_" + i).AddComponent<MeshRenderer>();
			Add<AutoFireCS>(new GameObject("AutoFireCS"));
		}
	}
}
