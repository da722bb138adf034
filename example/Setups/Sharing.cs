// The scenes of the Google Play screen and of the share-level screen.
using System.IO;
using UnityEngine;

namespace Example
{
	public static partial class Scenes
	{
		// The sign-in sprite is the sign-in button's own.
		static void Setup_DHGamecenter(GameObject root, DHGamecenter screen)
		{
			Object.Destroy(screen.login_googleplay_sprite.gameObject);
			screen.login_googleplay_sprite = screen.login_googleplay_obj.AddComponent<tk2dSprite>();
			screen.login_googleplay_obj.AddComponent<BoxCollider>();
		}

		// The level chosen in the player's own levels, its file in myLocalScenes/, the upload button, the code
		// inside the share panel and the upload message inside its (hidden) box.
		static void Setup_ui_share_level(GameObject root, ui_share_level screen)
		{
			ServerMapsRequest request = Add<ServerMapsRequest>(new GameObject("ServerMapsRequest"));
			request.local_mapainfo_selected = new mapainfo { description = "ROOFTOP AMBUSH", path = "mylevel_1", iscreatedbyuser = true, difficult = 100 };
			SaveMissions.checkpath();
			Directory.CreateDirectory(SaveMissions.filepath + "myLocalScenes");
			File.WriteAllText(SaveMissions.filepath + "myLocalScenes/mylevel_1.txt", ((TextAsset)Resources.Load("scenes/1/3/mission_1_3_2")).text);
			screen.btn_upload_level.AddComponent<tk2dSlicedSprite>().SetSprite("btn_upload");
			screen.btn_upload_level.AddComponent<BoxCollider>();
			screen.code_uploaded_level_text.transform.SetParent(screen.ui_share.transform, false);
			screen.uploading_text.transform.SetParent(screen.uploading_obj.transform, false);
			screen.uploading_obj.SetActive(false);
		}
	}
}
