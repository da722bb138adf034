// The start screens: StoryControl (notice, loading tips, login, story pictures, avatar) and the avatar and name screens.
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	public static partial class Scenes
	{
		/// <summary>
		/// Fills the screen's lists and hides each of its groups. The three load steps add 0.5 +
		/// 0.3 + 0.2 = 1.0, so a full run fills the bar exactly.
		/// </summary>
		static void Setup_StoryControl(GameObject root, StoryControl screen)
		{
			screen.loadingTips = new List<string> { "Aim for the head.", "Zombies hear every shot.", "Never hit a survivor." };
			// Per tip: progress 50%, pause, 30%, pause, 20%.
			screen.loadProcessList = new List<RandomLoad> { Load(0.5f, 0.3f, "textures"), Load(0.3f, 0.2f, "sounds"), Load(0.2f, 0.2f, "missions") };
			// Two pauses that add no progress and last 0.1 seconds each.
			screen.delayTimeList = new List<RandomLoad> { Load(0f, 0.1f, ""), Load(0f, 0.1f, "") };
			screen.Ease = Ease.Linear;
			screen.shouldShowLoginUI = true;
			screen.StorySprites = new List<Sprite> { new Sprite { name = "story_1" }, new Sprite { name = "story_2" }, new Sprite { name = "story_3" } };
			screen.StorySprite.gameObject.AddComponent<Button>();
			// Alpha 0 makes the story picture start fully transparent.
			screen.StorySprite.color = new Color(1f, 1f, 1f, 0f);
			screen.loading_Image.fillAmount = 0f;
			screen.popup.position = new Vector3(0f, -10f, 0f);
			Parent(screen.storyObj, screen.StorySprite.gameObject, screen.nextObj);
			Parent(screen.loadingTipsObj, screen.loadingProcessBg, screen.loading_Image.gameObject, screen.loadingTips_Text.gameObject,
				screen.loadingProcessNum_Text.gameObject, screen.loadingRes_Text.gameObject, screen.startBtn);
			Parent(screen.loginObj, screen.popup.gameObject, screen.PopupTips, screen.SureToggle.gameObject);
			// All eight groups start inactive.
			foreach (GameObject off in new[] { screen.loginObj, screen.PopupTips, screen.startBtn, screen.loadingTipsObj, screen.storyObj,
				screen.avatarUI, screen.loadToStoryObj, screen.loadToGameObj })
				off.SetActive(false);
			// This is the same toggle parented under loginObj above, so TapToggle flips the terms
			// toggle the login popup shows.
			root.AddComponent<StoryTouch>().toggle = screen.SureToggle;
		}

		static void Setup_AvatarSelect(GameObject root, AvatarSelect screen)
		{
			// Each avatar gets a sprite named by its index: avatar_0, avatar_1 and so on.
			for (int i = 0; i < screen.avatars.Length; i++) screen.avatars[i].sprite = new Sprite { name = "avatar_" + i };
			screen.nextBtn.interactable = false;
			root.AddComponent<StoryTouch>().field = screen.inputHeroNameField;
		}

		static void Setup_SelectHeadIcon(GameObject root, SelectHeadIcon screen)
		{
			foreach (GameObject sign in screen.SelectedSignsObj) sign.SetActive(false);
			root.AddComponent<StoryTouch>().icons = screen.SelectedSignsObj;
		}

		static void Setup_SelectNameCtrl(GameObject root, SelectNameCtrl screen)
		{
			root.AddComponent<StoryTouch>().text = screen.inputedText;
		}

		static RandomLoad Load(float addProcess, float duration, string tips) => new RandomLoad { addProcess = addProcess, duration = duration, tips = tips };

		static void Parent(GameObject parent, params GameObject[] children)
		{
			// Passing false keeps each child's local position, rotation and scale rather than its
			// world placement.
			foreach (GameObject child in children) child.transform.SetParent(parent.transform, false);
		}

		// The player's finger on the uGUI widgets, which the example cannot press: steps TapToggle (flips the terms
		// toggle and calls the handler wired to it), Type:TEXT (types into the field), TapIcon:N (the head icon's button).
		class StoryTouch : MonoBehaviour
		{
			public Toggle toggle;
			public InputField field;
			public Text text;
			public GameObject[] icons;

			void TapToggle()
			{
				toggle.isOn = !toggle.isOn;
				// The toggle is flipped first, so the handler reads the new value. SendMessage
				// reaches only scripts on this same GameObject (the root).
				SendMessage("ClickToggle");
			}

			void Type(string typed)
			{
				// Each setup fills only one of these fields, and Unity's bool test on components
				// skips the one left unset.
				if (field) field.text = typed;
				if (text) text.text = typed;
			}

			void TapIcon(int index)
			{
				// The index picks the sign GameObject from SelectedSignsObj. An index outside that
				// array throws.
				SendMessage("OnClickHeadIcon", icons[index]);
			}
		}
	}
}
