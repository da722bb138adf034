// Stand-in for Unity's uGUI (UnityEngine.UI / UnityEngine.EventSystems; the engine is not here): the widgets the
// game's screens read and write. Nothing is drawn; each widget keeps the state a screen sets and a test can read.
namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text = "";
		public Color color = Color.white;

		// As in uGUI: a graphic is active when it is enabled on an active object.
		public bool IsActive() { return isActiveAndEnabled; }
	}

	public class Image : MonoBehaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
		float fill = 1f;

		public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
	}

	public class Button : MonoBehaviour
	{
		public bool interactable = true;
	}

	public class Toggle : MonoBehaviour
	{
		public bool isOn;
	}

	public class InputField : MonoBehaviour
	{
		// The Text that shows the typed string; a new field gets its child "Text" as uGUI's menu item makes it.
		public Text textComponent;
		string value = "";

		public string text
		{
			get { return value; }
			set { this.value = value ?? ""; if (textComponent) textComponent.text = this.value; }
		}

		void Awake()
		{
			if (textComponent) return;
			var child = new GameObject("Text");
			child.transform.SetParent(transform, false);
			textComponent = child.AddComponent<Text>();
		}
	}
}

namespace UnityEngine.EventSystems
{
	// The scene's input dispatcher; the game only names the namespace.
	public class EventSystem : MonoBehaviour
	{
	}
}
