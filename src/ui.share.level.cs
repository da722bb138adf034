/*
 * Runs the share screen for a user-made level. On start it reads the selected map from
 * ServerMapsRequest and enables upload only once a "_tested" PlayerPrefs key exists. If the level
 * was shared before, it shows the saved server code. The UploadLevel coroutine reads the local
 * level text, picks an unused random server name, posts the file, then downloads it again to
 * confirm before storing the local-to-server name pair. UploadTimeOut runs 10 s after the upload
 * starts and stops a still-running upload. Failures go through ErrorAlSubir, which shows the
 * upload button again.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System;

public class ui_share_level : MonoBehaviour {
	
	private string filepath;
	
	public string localfilename;
	public string finalfileName;
	
	private ServerMapsRequest myservermaprequest;
	
	public GameObject btn_check_level;
	public GameObject icon_level_checked_ok;
	public GameObject icon_level_checked_nook;
	
	public GameObject btn_upload_level;
	private tk2dBaseSprite btn_upload_level_sprite;
	
	public GameObject ui_share;
	public tk2dTextMesh mission_description_text;
	public tk2dTextMesh code_uploaded_level_text;
	
	public GameObject uploading_obj;
	public tk2dTextMesh uploading_text;
	
	public bool result_exist_file = false;
	private bool isuploading=false;
	
	private WWW uploadRequest;
	
	// Use this for initialization
	
	void Start () {
		DeadHunter.TestScene = string.Empty;
		// cancel clears this flag when the window is destroyed.
		DeadHunter.is_ui_window_opened = true;
		
		// Invocamos la ventana correspondiente
		myservermaprequest = (ServerMapsRequest)GameObject.FindObjectOfType(typeof(ServerMapsRequest));
		if(myservermaprequest){
			mission_description_text.text = string.Empty + myservermaprequest.local_mapainfo_selected.description ;
			mission_description_text.Commit();
			localfilename = myservermaprequest.local_mapainfo_selected.path;
		}
		
		btn_upload_level_sprite = btn_upload_level.GetComponent<tk2dBaseSprite>();
		
		check_iftested();
		
		
		// CHECK IF LEVEL ALREADY SHARED
		if(PlayerPrefs.HasKey(localfilename)){
			// The key is the local level path and the value is the server name, as saved by
			// UploadLevel.
			finalfileName = PlayerPrefs.GetString(localfilename);
			show_inscreen_codelevelname();
		}else{
			ui_share.SetActive(false);
		}
	}
	
	void action_upload_level () {
		if(myservermaprequest){
			string filename = myservermaprequest.local_mapainfo_selected.path;
			// Started by name so UploadTimeOut can stop it with StopCoroutine("UploadLevel").
			StartCoroutine("UploadLevel", filename);
		}
	}
	
	void test_level () {
		if(myservermaprequest){
			DeadHunter.TestScene = myservermaprequest.local_mapainfo_selected.path;
			myservermaprequest.play_external_mission();
		}
	}
	
	void share_via_mail () {
		
		// Builds an HTML body whose link uses the zhunter scheme with the server code. The
		// recipient is left empty.
		string body = "<h1>"+LoadLanguage.gettext("I just created great level in Z Hunter")+":"+myservermaprequest.local_mapainfo_selected.description+", <a href=\"zhunter://"+finalfileName+"\">"+finalfileName+" </a></h1>";
		body+="<p>"+LoadLanguage.gettext("You need to have Z Hunter installed on your device")+".</p><p>"+LoadLanguage.gettext("Don't have Z Hunter")+"? <a href=\"https://itunes.apple.com/app/z-hunter-war-of-the-dead/id853087449?mt=8\">"+LoadLanguage.gettext("Download it free on the AppStore")+"</a></p>";
		EtceteraAndroid.showEmailComposer("",LoadLanguage.gettext("Can you beat my level in Z Hunter")+"?",body ,true);
	}
	
	void share_via_facebook () {
		
	}
	
	void cancel () {
		DeadHunter.is_ui_window_opened = false;
		Destroy(this.gameObject);
	}
	
	///////////////////////////////////////
	///// FUNCTIONS
	///////////////////////////////////////
	void check_iftested () {
		// An untested level shows the test button and dims the upload button to 0.25 alpha with
		// its collider off.
		if(PlayerPrefs.HasKey(localfilename+"_tested")){
			// YA FUE PROBADO
			icon_level_checked_ok.SetActive(true);
			icon_level_checked_nook.SetActive(false);
			btn_check_level.SetActive(false);
			
			if(btn_upload_level_sprite){
				btn_upload_level_sprite.color = new Color(btn_upload_level_sprite.color.r,btn_upload_level_sprite.color.g,btn_upload_level_sprite.color.b,1);
				btn_upload_level.collider.enabled = true;
			}
			
		}else{
			// SIN PROBAR
			icon_level_checked_ok.SetActive(false);
			icon_level_checked_nook.SetActive(true);
			btn_check_level.SetActive(true);
			
			if(btn_upload_level_sprite){
				btn_upload_level_sprite.color = new Color(btn_upload_level_sprite.color.r,btn_upload_level_sprite.color.g,btn_upload_level_sprite.color.b,0.25f);
				btn_upload_level.collider.enabled = false;
			}
		}
	}
	
	
	void show_inscreen_codelevelname () {
		uploading_obj.SetActive(false);
		code_uploaded_level_text.text = finalfileName+"";
		code_uploaded_level_text.Commit();
		
		ui_share.SetActive(true);
		btn_upload_level.SetActive(false);
	}
	public void checkLocalPath(){
		
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
		{
			filepath = Application.persistentDataPath + "/";
		}
		else if(Application.platform == RuntimePlatform.WindowsPlayer)
		{
			filepath = Application.dataPath + "/";
		}
		else
		{
			filepath = Application.dataPath + "/Resources/";
		}
	}
	
	void ErrorAlSubir () {
		// Cancels the pending timeout so it cannot also fire after this error.
		CancelInvoke("UploadTimeOut");
		uploading_obj.SetActive(true);
		uploading_text.text = LoadLanguage.gettext("NO SE PUEDE SUBIR EN ESTE MOMENTO");
		uploading_text.Commit();
		btn_upload_level.SetActive(true);
	}
	void UploadTimeOut () {
		// Once isuploading is false, a late timeout does nothing.
		if(isuploading){
			Debug.Log("Cancelación por Timeout de la subida!");
			isuploading = false;
			StopCoroutine("UploadLevel");
			if(uploadRequest != null){
				Debug.Log("Dispose www!");
				uploadRequest.Dispose();
				uploadRequest = null;
			}
			uploading_obj.SetActive(true);
			uploading_text.text = LoadLanguage.gettext("NO SE PUEDE SUBIR EN ESTE MOMENTO");
			uploading_text.Commit();
			btn_upload_level.SetActive(true);
		}
	}
	
	public IEnumerator UploadLevel(string  filename){
		isuploading = true;
		// The 10 s limit starts here, so it covers name probing and verification as well as the
		// upload.
		Invoke("UploadTimeOut",10);
		uploading_obj.SetActive(true);
		uploading_text.text = LoadLanguage.gettext("UPLOADING")+"...";
		uploading_text.Commit();
		btn_upload_level.SetActive(false);
		
		checkLocalPath();
		
		string fullnameeditor = filepath+"myLocalScenes/"+filename+".txt";
		StreamReader reader = new StreamReader(fullnameeditor);
		byte[] levelData = System.Text.Encoding.UTF8.GetBytes(reader.ReadToEnd());
		reader.Close();

		bool nameIsFree = false;
		
		// A level that already has a server name reuses it and shows it, then continues and
		// uploads again under that name.
		if(PlayerPrefs.HasKey(filename)){
			finalfileName = PlayerPrefs.GetString(filename);
			Debug.Log("Ya existe la asociacion, asi que el nombre del server es:"+finalfileName);
			show_inscreen_codelevelname();
		}else{
			// Tries up to 5 random names. Once a free one is found, the remaining iterations do
			// nothing.
			for(int i = 0; i < 5; i++){
				if(!nameIsFree){
					finalfileName = GenerateRandomName();
					yield return StartCoroutine(ExistURL(finalfileName));
					// ExistURL treats a request error as "not found", so a failed probe counts the
					// name as free.
					nameIsFree = !result_exist_file;
					if(nameIsFree){
						Debug.Log("Ya tengo el nombre final del fichero en server en intento:" + i + "   -->  " + finalfileName);
					}
				}
			}
			if(!nameIsFree){
				Debug.Log("UploadLevel: No se ha podido subir el fichero por el nombre");
				ErrorAlSubir();
				yield break;
			}
		}
		Debug.Log("Random Filename FINAL:"+finalfileName);
		
		WWWForm form = new WWWForm();		
		print ("form created ");
		form.AddField("action","level upload");
		form.AddField("MAX_FILE_SIZE","5000000");
		form.AddField("file","file");
		form.AddBinaryData("file", levelData, finalfileName+".txt","text/txt");
		print ("binary data added ");
		uploadRequest = new WWW(DeadHunter.ZHunterEditorURL+"uploader_simple.php", form);
		print (uploadRequest.url);
		print ("www created");

		yield return uploadRequest;

		print ("after yield w");
		if(uploadRequest.error != null){
			print ("error");
			print (uploadRequest.error);
			ErrorAlSubir();
		}else{
			if(uploadRequest.uploadProgress==1 || uploadRequest.isDone)
			{
				// Cleared here, so the timeout no longer cancels anything during the verification
				// below.
				isuploading = false;
				// ESPERAMOS UN TROZITO PARA ASEGURARNOS QUE SE HA SUBIDO CORRECTAMENTE
				yield return new WaitForSeconds(2);
				WWW checkRequest = new WWW(DeadHunter.ZHunterEditorURL+"levels/"+finalfileName+".txt");
				
				yield return checkRequest;
				
				if(checkRequest.error != null){
					print ("error 2");
					print (checkRequest.error);
					ErrorAlSubir();
				}else{
					
					// Only a non-empty download confirms the upload. An empty file goes to
					// ErrorAlSubir.
					if(checkRequest.text!=null && checkRequest.text!=string.Empty){
						print ("Level File "+finalfileName+" exist");
						
						// Salvamos en memoria la relacion local/server
						PlayerPrefs.SetString(filename,finalfileName);
						
						show_inscreen_codelevelname();
						
						Metricas.flurry_logShareLevelEditor(finalfileName);
					}else{
						ErrorAlSubir();
						print ("Level File "+finalfileName+" is Empty");
					}
				}
			}
		}
	}
	public string GenerateRandomName(){
		// The alphabet has 35 characters with no zero. Four picks give 35^4 = 1,500,625 possible
		// names.
		string caracteres = "abcdefghijklmnopqrstuvwxyz123456789";
		string filename = string.Empty;
		for(int i = 0; i < 4 ;i++){
			string aleature = caracteres.Substring(UnityEngine.Random.Range(0,caracteres.Length),1);
			filename = filename + string.Empty + aleature;
		}
		return filename;
	}

	/// <summary>
	/// The result goes into result_exist_file because a coroutine cannot return a value, so callers
	/// must yield on it before reading the field.
	/// </summary>
	public IEnumerator ExistURL(string filename){
		result_exist_file = false;
		WWW request = new WWW(DeadHunter.ZHunterEditorURL+"levels/"+filename+".txt");
		
		yield return request;
		
		if(request.error != null){
			print ("error 2");
			print (request.error);
			result_exist_file = false;
		}else{
			
			if(request.text!=null && request.text!=string.Empty){
				result_exist_file = true;
			}else{
				result_exist_file = false;
			}
		}
	}
	// Update is called once per frame
	void Update () {
		
	}
}
