/*
 * Runs the post-mission result screen: Start waits a frame step, Start01 makes sure an upper menu
 * exists, and Start02 works out the outcome, fills the panels and computes totalmoney from the
 * static DeadHunter and LoadMission fields. Timed Invoke calls then chain paso1, paso2, paso4,
 * paso5 and paso6, 0.2 s apart, to reveal each figure, apply the restart state, pick a promotion,
 * offer the video bonus and finally enable the next button. contarmoney credits totalmoney through
 * moneycontrol, and extra_coins from paso6 is what the reward callbacks add. The class also
 * handles replay with hearts, scene navigation, a random pack popup and granting purchased
 * weapons.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ui_resultado : MonoBehaviour
{
	/// <summary>
	/// -1 means no offer; Start02 sets it from OffersManager.checkifShowOffers, and any value above
	/// -1 makes the lent-weapon branch compare against the current offer's weapon.
	/// </summary>
	private int offertoshow = -1;

	private string fyber_credentialsToken = string.Empty;
	
	public GameObject uiFINAL;

	public tk2dTextMesh final_text;

	public tk2dTextMesh description_mission_text;

	public tk2dTextMesh objetivo_text;

	public tk2dTextMesh zombiesdied_text;

	public tk2dTextMesh headshots_text;

	public tk2dTextMesh safehumans_text;

	public tk2dTextMesh total_text;

	public moneycontrol mymoneycontrol;

	public HeartsControl heartscontrol;

	private goldcontrol mygoldcontrol;
	private rankcontrol myrankcontrol;

	/// <summary>
	/// Decided in Start02 but only applied in paso4, so the restart button becomes usable after the
	/// totals are shown; false after a win or when the weapon was lent.
	/// </summary>
	private bool activara_btn_reiniciar;

	public tk2dSlicedSprite btn_reiniciar;

	public tk2dTextMesh txt_reiniciar;

	public tk2dSlicedSprite btn_siguiente;

	public tk2dTextMesh txt_siguiente;

	/// <summary>
	/// Guards the outcome setup in Start02 so it runs at most once per instance.
	/// </summary>
	private bool unavez;

	/// <summary>
	/// Coins earned this round: set in Start02 from the mission figures, or from the local map
	/// difficulty, then credited by contarmoney, shown by paso4 and used as the base for the
	/// doubled-coins text and extra_coins.
	/// </summary>
	private int totalmoney;

	public GameObject uiuppermenu_prefab;

	public GameObject panel_newmissiontypeunlocked_template;

	public GameObject panel_newregionunlocked_template;

	public GameObject ui_arma_cedida_prefab;

	/// <summary>
	/// Lent weapon id copied from LoadMission in Start02; go_to_weapon_shop hands it to the shop.
	/// </summary>
	private int id_weapon;

	public GameObject ui_doble_coins;

	public GameObject secretbox_obj;

	public tk2dTextMesh secretbox_text;

	private bool isperfect;

	public GameObject ui_resultado_perfect;

	public tk2dTextMesh ui_resultado_perfect_zombies;

	public tk2dTextMesh ui_resultado_perfect_total;

	public GameObject ui_resultado_normal;

	public GameObject ui_resultado_localmission;

	public tk2dTextMesh ui_levelname_txt;

	public tk2dTextMesh ui_zombies_txt;

	public tk2dTextMesh ui_dinerolocal_txt;

	public GameObject ui_dinerolocal_obj;

	public GameObject ui_result_icon_ok;

	public GameObject ui_result_icon_nook;

	public GameObject btn_comparte_fb;

	public GameObject replayvideo_obj;

	public GameObject ui_result_main_icon_ok;

	public GameObject ui_result_main_icon_nook;

	public tk2dTextMesh doble_coins_text;

	public GameObject promo_doblecoins_obj;

	public GameObject ui_weaponspack;

	public GameObject extra_premio_obj;

	public tk2dTextMesh extra_premio_text;

	public tk2dTextMesh extra_premio_title_text;

	/// <summary>
	/// Video bonus, computed in paso6 from totalmoney and added by the reward callbacks.
	/// </summary>
	public int extra_coins;

	/// <summary>
	/// OnMBEResultReceived only credits a reward while this is true, and clears it on the first
	/// result.
	/// </summary>
	private bool requestingvideo;

	/// <summary>
	/// Stops OnMBEResultReceived from crediting the bonus a second time.
	/// </summary>
	private bool extra_premio_unavez;

	/// <summary>
	/// Set when the player asks for a video; the error handler only changes the offer's text when
	/// this is set.
	/// </summary>
	private bool pressRequestVideo;

	private bool istartfyber;
	public GameObject blackBack;
	public GameObject popupObj;
	public tk2dTextMesh price;

	/// <summary>
	/// Default product; OnClickPack overwrites it by tier before each purchase.
	/// </summary>
	private string productId = "com.sniper.zombie.standoff.starterpack01";

	private void Awake()
	{
		// OnDestroy removes the same handler, so a destroyed screen is not called on later
		// purchases.
		IAPManager.OnPackPurchased += new Action<string>(this.HandleOnPackPurchased);
	}

	/// <summary>
	/// Hides both promotions after any pack purchase, whatever packId is.
	/// </summary>
	private void HandleOnPackPurchased(string packId)
	{
		if (this.ui_weaponspack && this.ui_weaponspack.activeSelf)
		{
			this.ui_weaponspack.SetActive(false);
		}
		if (this.promo_doblecoins_obj && this.promo_doblecoins_obj.activeSelf)
		{
			this.promo_doblecoins_obj.SetActive(false);
		}
	}

	private void go_double_pack()
	{
		// The popup sets this flag, so the store cannot open on top of it.
		if (!DeadHunter.is_ui_window_opened)
		{
			GameObject storeWindow = Instantiate(Resources.Load("Prefabs/uiIAPurchases"), new Vector3(-412.6f, 14.27f, 86.14f), Quaternion.identity) as GameObject;
			DHStorekit store = storeWindow.GetComponent<DHStorekit>();
			if (store)
			{
				store.pre_load_store(4, null);
			}
		}
	}

	private void go_video_reward()
	{
		if (!DeadHunter.is_ui_window_opened)
		{
			this.startFYBERSDK();
			// show_video runs 0.1 s later; pressRequestVideo marks the request so a later error
			// can report no video.
			base.Invoke("show_video", 0.1f);
			this.pressRequestVideo = true;
		}
	}

	private void startFYBERSDK()
	{
		Debug.Log("The Function is Deleted");
	}

	public void show_video()
	{
		Debug.Log("+++ ui_resultdao.show_video");
		// DoubleRewardCallback is passed as the completion callback for the reward.
		AdTool.Instance.ShowAdAndVideo(AdTool.AdShowType.OverDoubleVideo, 999, DoubleRewardCallback);
	}
	
	public void DoubleRewardCallback()
	{
		// Adds extra_coins on top of the totalmoney that contarmoney already credited, then hides
		// the offer so it cannot be claimed again.
		mymoneycontrol.sumacoins(extra_coins, false);
		AdTool.Instance.showRewardMessage("YOU GOT " + extra_coins*2 + " TOTALLY THIS LEVEL");
		extra_premio_title_text.text = LoadLanguage.gettext("EXTRA REWARD!");
		extra_premio_title_text.Commit();
		extra_premio_obj.SetActive(false);
	}


	public void OnNativeExceptionReceivedFromSDK(string message)
	{
		Debug.Log("ERROR EN FYBER:" + message);
		// Only a player-made request changes the title and disables the collider so the offer
		// can't be tapped again; the next button is enabled either way so the player is not stuck.
		if (this.pressRequestVideo)
		{
			this.extra_premio_title_text.text = LoadLanguage.gettext("NO VIDEO AVAILABLE");
			this.extra_premio_title_text.Commit();
			if (this.extra_premio_obj.collider)
			{
				this.extra_premio_obj.collider.enabled = false;
			}
		}
		this.pressRequestVideo = false;
		this.activar_boton_siguiente();
	}

	public void OnMBEResultReceived(string message)
	{
		// Results arrive only for a pending request; any message other than CLOSE_ABORTED counts
		// as watched, and extra_premio_unavez blocks a second credit.
		if (this.requestingvideo)
		{
			this.requestingvideo = false;
			Debug.Log("OFERTA VISTA!:" + message);
			if (message != "CLOSE_ABORTED" && !this.extra_premio_unavez)
			{
				this.extra_premio_unavez = true;
				if (this.mymoneycontrol)
				{
					this.mymoneycontrol.sumacoins(this.extra_coins, false);
				}
				this.extra_premio_title_text.text = LoadLanguage.gettext("EXTRA REWARD!");
				this.extra_premio_title_text.Commit();
				this.extra_premio_obj.SetActive(false);
			}
		}
		this.activar_boton_siguiente();
	}

	public void OnSPBrandEngageResponseReceived(bool offersAvailable)
	{
		Debug.Log("The Function is Deleted");
	}

	public void OnSPBrandEngageErrorReceived(string message)
	{
		Debug.Log("The Function is Deleted");
	}

	private void Start()
	{
		// Promotion panels start hidden; paso5 and paso6 decide which to show.
		this.ui_weaponspack.SetActive(false);
		this.promo_doblecoins_obj.SetActive(false);
		this.extra_premio_obj.SetActive(false);
		// Start01 and then Start02 each run 0.1 s after the previous step.
		base.Invoke("Start01", 0.1f);
	}

	private void OnDisable()
	{
	}
	
	private void Start01()
	{
		// The upper menu is created only when none exists in the scene, so it is never duplicated.
		GameObject upperMenu = GameObject.Find("UIUpperMenu");
		if (!upperMenu)
		{
			Debug.Log("create menu upper");
			UnityEngine.Object.Instantiate(this.uiuppermenu_prefab);
		}
		base.Invoke("Start02", 0.1f);
	}

	private void Start02()
	{
		Debug.Log("+++ui_resultdao.Start2");
		AdTool.Instance.commitTimeAfterEnd("YouXiJieMian", "JieSuanJieMian");
		// The pack popup is scheduled 2 s out, independent of the reveal chain.
		base.Invoke("ShowX5Popup", 2f);
		AdTool.Instance.isFromGameUI = true;
		if (!this.unavez)
		{
			this.unavez = true;
			this.uiFINAL.SetActive(true);
			if (DeadHunter.MODE_CUTSCENE && DeadHunter.iscompleted)
			{
				DeadHunter.MODE_CUTSCENE = false;
			}
			// Local-map branch: shows its own panel with zombies as died/objective, such as
			// "7/10", and enables next at once.
			if (DeadHunter.MODE_TEST_LOCALMISSION)
			{
				this.ui_resultado_normal.SetActive(false);
				this.ui_resultado_localmission.SetActive(true);
				// Reset so the only reward here comes from the map difficulty below.
				DeadHunter.money_objetivo = 0;
				this.ui_dinerolocal_obj.SetActive(false);
				this.ui_levelname_txt.text = LoadMission.mission_description;
				this.ui_levelname_txt.Commit();
				this.ui_zombies_txt.text = DeadHunter.zombies_died.ToString() + "/" + LoadMission.mission_zombies_objetive.ToString();
				this.ui_zombies_txt.Commit();
				this.activar_boton_siguiente();
				this.final_text.text = LoadMission.mission_description;
				if (DeadHunter.iscompleted)
				{
					if (!ServerMaps.local_map_selected.iscreatedbyuser)
					{
						this.btn_comparte_fb.SetActive(true);
					}
					else
					{
						this.btn_comparte_fb.SetActive(false);
					}
					Debug.Log("isTested?" + LoadMission.localfilename);
					if (LoadMission.localfilename != string.Empty)
					{
						PlayerPrefs.SetInt(LoadMission.localfilename + "_tested", 1);
					}
					this.ui_result_icon_ok.SetActive(true);
					this.ui_result_icon_nook.SetActive(false);
					this.final_text.text = LoadLanguage.gettext("MISION COMPLETADA");
					this.desactivar_boton_reiniciar();
					// Coins are paid only when the map is not flagged istestedOK and was not made
					// by the user.
					if (!ServerMaps.local_map_selected.istestedOK && !ServerMaps.local_map_selected.iscreatedbyuser)
					{
						this.ui_dinerolocal_obj.SetActive(true);
						if (!this.mymoneycontrol)
						{
							this.mymoneycontrol = UnityEngine.Object.FindObjectOfType<moneycontrol>();
						}
						// The difficulty itself becomes the reward when it is 50, 100, 150 or 200;
						// for example 150 pays 150 coins, and any other value leaves 0.
						switch (ServerMaps.local_map_selected.difficult)
						{
						case 50:
						case 100:
						case 150:
						case 200:
							DeadHunter.money_objetivo = ServerMaps.local_map_selected.difficult;
							break;
						}
						if (this.mymoneycontrol)
						{
							this.ui_dinerolocal_obj.SetActive(true);
							this.ui_dinerolocal_txt.text = DeadHunter.money_objetivo.ToString() + string.Empty;
							this.ui_dinerolocal_txt.Commit();
							this.totalmoney = DeadHunter.money_objetivo;
							// This is the only crediting in this branch, because the return below
							// skips the Invoke calls at the end of Start02.
							base.Invoke("contarmoney", 0.25f);
						}
					}
					else
					{
						this.ui_dinerolocal_obj.SetActive(false);
					}
				}
				else if (DeadHunter.has_disparado_humano)
				{
					this.btn_comparte_fb.SetActive(false);
					this.final_text.text = LoadLanguage.gettext("HAS DISPARADO A UN HUMANO");
					this.activar_boton_reiniciar();
					this.ui_result_icon_ok.SetActive(false);
					this.ui_result_icon_nook.SetActive(true);
				}
				else
				{
					this.btn_comparte_fb.SetActive(false);
					this.final_text.text = LoadLanguage.gettext("MISION FALLIDA");
					this.activar_boton_reiniciar();
					this.ui_result_icon_ok.SetActive(false);
					this.ui_result_icon_nook.SetActive(true);
				}
				this.final_text.Commit();
				// Returning here also skips the paso chain and the final contarmoney call.
				return;
			}
			else
			{
				this.ui_resultado_normal.SetActive(true);
				// Controls not assigned in the inspector are looked up in the scene; contarmoney
				// and paso1 need them.
				if (!this.mymoneycontrol)
				{
					this.mymoneycontrol = UnityEngine.Object.FindObjectOfType<moneycontrol>();
				}
				if (!this.mygoldcontrol)
				{
					this.mygoldcontrol = UnityEngine.Object.FindObjectOfType<goldcontrol>();
				}
				if (!this.myrankcontrol)
				{
					this.myrankcontrol = UnityEngine.Object.FindObjectOfType<rankcontrol>();
				}
				if (!this.heartscontrol)
				{
					this.heartscontrol = UnityEngine.Object.FindObjectOfType<HeartsControl>();
				}
				Metricas.played_tiempo_final = Time.time;
				// Time played is the current time minus the recorded start time.
				Metricas.played_tiempousado = Metricas.played_tiempo_final - Metricas.played_tiempo_inicial;
				this.desactivar_boton_siguiente();
				this.desactivar_boton_reiniciar();
				// Bumps the global play counter and the counter for this map.
				int gamesPlayed = SaveLoadData.loadInt("partidasjugadas", 0);
				SaveLoadData.saveInt("partidasjugadas", gamesPlayed + 1, false);
				int gamesPlayedOnMap = SaveLoadData.loadInt("partidasjugadas_" + LoadMission.mission_map, 0);
				SaveLoadData.saveInt("partidasjugadas_" + LoadMission.mission_map, gamesPlayedOnMap + 1, false);
				if (!OffersManager.OffersLoaded)
				{
					OffersManager.Load_Offers();
				}
				// Checked again after loading, so offertoshow stays -1 if offers still failed to
				// load.
				if (OffersManager.OffersLoaded)
				{
					this.offertoshow = OffersManager.checkifShowOffers();
				}
				{
					this.ui_resultado_localmission.SetActive(false);
				}
				if (DeadHunter.iscompleted)
				{
					DeadHunter.money_objetivo = LoadMission.mission_reward;
					this.final_text.text = LoadLanguage.gettext("MISION COMPLETADA");
					if (this.ui_result_main_icon_ok)
					{
						this.ui_result_main_icon_ok.SetActive(true);
						iTween.ScaleFrom(this.ui_result_main_icon_ok, iTween.Hash(new object[]
						{
							"x",
							1.2f,
							"y",
							1.2f,
							"time",
							0.45f,
							"delay",
							0.05f,
							"easetype",
							"spring"
						}));
					}
					// No restart after a win.
					this.activara_btn_reiniciar = false;
					Metricas.played_mission_completada = 1;
					LoadMission.last_mission_completado_played = 1;
					// For a lent weapon, a current offer for that same weapon shows the timed
					// offer panel; otherwise the standard lent-weapon panel appears. The failure
					// branch repeats this.
					if (DeadHunter.es_arma_cedida)
					{
						this.id_weapon = LoadMission.temporal_arma_cedida_id;
						if (this.offertoshow > -1)
						{
							IOffer offer = OffersManager.GetOfferToShow();
							if (offer.WeaponID == this.id_weapon)
							{
								Instantiate(Resources.Load("Prefabs/ui_ontimeoffer"));
							}
							else
							{
								Instantiate(this.ui_arma_cedida_prefab);
							}
						}
						else
						{
							Instantiate(this.ui_arma_cedida_prefab);
						}
					}
				}
				else
				{
					this.activara_btn_reiniciar = true;
					DeadHunter.money_objetivo = 0;
					if (this.ui_result_main_icon_nook)
					{
						this.ui_result_main_icon_nook.SetActive(true);
						iTween.ScaleFrom(this.ui_result_main_icon_nook, iTween.Hash(new object[]
						{
							"x",
							1.2f,
							"y",
							1.2f,
							"time",
							0.45f,
							"delay",
							0.05f,
							"easetype",
							"spring"
						}));
					}
					// A lent weapon also blocks restart after a failure.
					if (DeadHunter.es_arma_cedida)
					{
						this.activara_btn_reiniciar = false;
					}
					// Outcome codes: 1 completed, 2 shot a human, 3 any other failure; stored in
					// the metrics and LoadMission.
					if (DeadHunter.has_disparado_humano)
					{
						this.final_text.text = LoadLanguage.gettext("HAS DISPARADO A UN HUMANO");
						Metricas.played_mission_completada = 2;
						LoadMission.last_mission_completado_played = 2;
					}
					else
					{
						this.final_text.text = LoadLanguage.gettext("MISION FALLIDA");
						Metricas.played_mission_completada = 3;
						LoadMission.last_mission_completado_played = 3;
					}
					if (DeadHunter.es_arma_cedida)
					{
						this.id_weapon = LoadMission.temporal_arma_cedida_id;
						if (this.offertoshow > -1)
						{
							IOffer offer = OffersManager.GetOfferToShow();
							if (offer.WeaponID == this.id_weapon)
							{
								Instantiate(Resources.Load("Prefabs/ui_ontimeoffer"));
							}
							else
							{
								Instantiate(this.ui_arma_cedida_prefab);
							}
						}
						else
						{
							Instantiate(this.ui_arma_cedida_prefab);
						}
					}
				}
				this.final_text.Commit();
				this.description_mission_text.text = LoadLanguage.gettext(LoadMission.mission_description);
				this.description_mission_text.Commit();
				this.objetivo_text.text = DeadHunter.money_objetivo.ToString() + string.Empty;
				this.objetivo_text.Commit();
				// Figures start blank so the paso steps can reveal them one by one.
				this.zombiesdied_text.text = string.Empty;
				this.zombiesdied_text.Commit();
				this.headshots_text.text = string.Empty;
				this.headshots_text.Commit();
				this.safehumans_text.text = string.Empty;
				this.safehumans_text.Commit();
				// Example: reward 100 plus 10 zombies at 5 plus 3 headshots at 10 gives 180; a
				// multiplier of 2 makes 360, and a perfect run gives (int)(360 × 1.2) = 432.
				this.totalmoney = DeadHunter.money_objetivo + DeadHunter.zombies_died * DeadHunter.money_for_each_extra + DeadHunter.headshots * DeadHunter.money_for_headshot;
				this.totalmoney *= DeadHunter.multiplier_coins;
				// A perfect run means a completed mission with shots no more than the zombie
				// objective.
				if (DeadHunter.disparos <= LoadMission.mission_zombies_objetive && DeadHunter.iscompleted)
				{
					this.isperfect = true;
					this.totalmoney = (int)(this.totalmoney * 1.2f);
					this.ui_resultado_perfect.SetActive(true);
					this.ui_resultado_perfect_zombies.text = string.Concat(new object[]
					{
						LoadMission.mission_zombies_objetive,
						" ",
						LoadLanguage.gettext("zombies"),
						" ",
						DeadHunter.disparos,
						" ",
						LoadLanguage.gettext("shots"),
						"!"
					});
					this.ui_resultado_perfect_zombies.Commit();
					this.ui_resultado_perfect_total.text = this.totalmoney.ToString() + string.Empty;
					this.ui_resultado_perfect_total.Commit();
				}
				this.total_text.text = string.Empty;
				this.total_text.Commit();
				// Secret box money is shown and added to the displayed total in paso4, but it is
				// not part of totalmoney, so contarmoney does not credit it.
				if (DeadHunter.secretbox_dinero_conseguido != 0)
				{
					if (this.secretbox_obj)
					{
						this.secretbox_obj.SetActive(true);
					}
					this.secretbox_text.text = DeadHunter.secretbox_dinero_conseguido.ToString() + string.Empty;
					this.secretbox_text.Commit();
				}
				// Metrics record totalmoney including multiplier and perfect bonus but not the
				// secret box.
				Metricas.played_monedas_ganadas = this.totalmoney;
				Metricas.sendMissionToFlurry();
				Metricas.add_datos_to_file();
				string missionCode = Metricas.formatMission(Metricas.played_region, Metricas.played_type_mission, Metricas.played_mission_number);
				if (DeadHunter.ALLOW_LOGGER)
				{
					if (DeadHunter.iscompleted)
					{
						ScreenCapture.logger_add_line("MISION COMPLETADA " + missionCode);
					}
					else if (DeadHunter.has_disparado_humano)
					{
						ScreenCapture.logger_add_line("MISION NO COMPLETADA HUMANO DISPARADO " + missionCode);
					}
					else
					{
						// Any failure other than shooting a human is logged as a bitten human.
						ScreenCapture.logger_add_line("MISION NO COMPLETADA HUMANO MORDIDO " + missionCode);
					}
				}
				if (this.heartscontrol)
				{
					this.heartscontrol.check_energy_flurry();
				}
			}
		}
		// The reveal chain starts at 0.2 s and coins are credited at 0.25 s, independent of it.
		base.Invoke("paso1", 0.2f);
		base.Invoke("contarmoney", 0.25f);
	}

	private void paso1()
	{
		{
			// Rank rises only for completed missions outside local-map mode.
			if (DeadHunter.iscompleted && !DeadHunter.MODE_TEST_LOCALMISSION)
			{
				this.myrankcontrol.suma(LoadMission.aumento_rank, 0.5f, false);
			}
		}
		// Shows the coins for kills, not the count: 10 zombies at 5 shows "50".
		this.zombiesdied_text.text = (DeadHunter.zombies_died * DeadHunter.money_for_each_extra).ToString() + string.Empty;
		this.zombiesdied_text.Commit();
		base.Invoke("paso2", 0.2f);
	}

	private void paso2()
	{
		this.headshots_text.text = (DeadHunter.headshots * DeadHunter.money_for_headshot).ToString() + string.Empty;
		this.headshots_text.Commit();
		base.Invoke("paso4", 0.2f);
	}

	private void paso3()
	{
		this.safehumans_text.text = (DeadHunter.safehumans * DeadHunter.money_for_each_extra).ToString() + string.Empty;
		this.safehumans_text.Commit();
		base.Invoke("paso4", 0.2f);
	}

	private void paso4()
	{
		// The displayed total adds secret box money to totalmoney.
		this.total_text.text = (this.totalmoney + DeadHunter.secretbox_dinero_conseguido).ToString() + string.Empty;
		this.total_text.Commit();
		if (DeadHunter.multiplier_coins > 1)
		{
			this.ui_doble_coins.SetActive(true);
		}
		Metricas.estadisticas_save_to_file();
		// Restart is enabled here, only after the total is shown.
		if (this.activara_btn_reiniciar)
		{
			this.activar_boton_reiniciar();
		}
		// A nonzero unblock_next_map logs a completed region; unblock_next_type 99 logs the
		// extreme mode scene.
		if (LoadMission.unblock_next_map != 0)
		{
			Metricas.flurry_logRegionCompletada(LoadMission.mission_map.ToString());
		}
		if (LoadMission.unblock_next_type == 99)
		{
			Metricas.flurry_logScene("ModoExtreme");
		}
		base.Invoke("paso5", 0.2f);
	}

	private void paso5()
	{
		bool showPromos = true;
		// No promotions on region 1, type 1 missions numbered 4 or below.
		if (LoadMission.mission_map == 1 && LoadMission.mission_type == 1 && LoadMission.number_mission <= 4)
		{
			showPromos = false;
		}
		if (!IAPManager.IAPlist_PRE_loaded)
		{
			IAPManager.Load_IAPs();
		}
		int noRegionPack = 1;
		List<Pack> weaponPacks = IAPManager.ObtainWeaponsPack();
		int currentRegion = this.GetCurrentRegion();
		// noRegionPack becomes 0 when any weapons pack belongs to the highest unlocked region. That pack is
		// then shown in place of the double coins promotion.
		for (int i = 0; i < weaponPacks.Count; i++)
		{
			if (weaponPacks[i].Region == currentRegion)
			{
				noRegionPack = 0;
			}
		}
		// A region weapons pack wins; double coins is offered only when no coin multiplier is
		// already active.
		if (showPromos)
		{
			if (noRegionPack == 0)
			{
				this.ui_weaponspack.SetActive(true);
			}
			else if (DeadHunter.multiplier_coins <= 1)
			{
				this.promo_doblecoins_obj.SetActive(true);
			}
		}
		if (this.promo_doblecoins_obj.activeSelf)
		{
			// Shows what a doubled total would be: 432 shows "(864)".
			this.doble_coins_text.text = "(" + this.totalmoney * 2 + ")";
			this.doble_coins_text.Commit();
		}
		base.Invoke("paso6", 0.2f);
	}

	public int GetCurrentRegion()
	{
		// Returns the highest i from 1 to 5 whose flag is 1, or 0 if none; with regions 1 and 3
		// flagged it returns 3 even when 2 is not.
		int result = 0;
		for (int i = 1; i <= 5; i++)
		{
			if (SaveLoadData.loadInt("region_unlocked_" + i, 0) == 1)
			{
				result = i;
			}
		}
		return result;
	}

	private void paso6()
	{
		// Video bonus only when online, on mission type 1 or 3, after a win.
		if (Application.internetReachability != NetworkReachability.NotReachable && (LoadMission.mission_type == 1 || LoadMission.mission_type == 3) && DeadHunter.iscompleted)
		{
			this.extra_premio_obj.SetActive(true);
		}
		if (this.extra_premio_obj.activeSelf)
		{
			this.extra_coins = (int)(this.totalmoney * 2f);
			// The bonus equals totalmoney when the nArm preference is 1; otherwise it is half,
			// truncated, so 432 gives 216.
			if (PlayerPrefs.GetInt("nArm", 0) == 1)
			{
				this.extra_coins = this.totalmoney;
			}
			else
			{
				this.extra_coins = (int)(this.totalmoney * 0.5f);
			}
			this.extra_premio_title_text.text = LoadLanguage.gettext("SEE VIDEO AND GET");
			this.extra_premio_title_text.Commit();
			this.extra_premio_text.text = "+" + this.extra_coins + string.Empty;
			this.extra_premio_text.Commit();
		}
		// Next is enabled last, at the end of the chain.
		this.activar_boton_siguiente();
	}

	private void contarmoney()
	{
		// Needs mymoneycontrol; Start02 or the local branch looks it up before this runs.
		this.mymoneycontrol.sumacoins(this.totalmoney, false);
	}

	public void desactivar_boton_reiniciar()
	{
		// The disabled look is alpha 60 of 255 with the collider off so taps are ignored; the
		// activate methods restore full alpha and the collider.
		this.btn_reiniciar.color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, 60);
		this.txt_reiniciar.color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, 60);
		BoxCollider boxCollider = this.btn_reiniciar.GetComponent<BoxCollider>();
		if (boxCollider)
		{
			boxCollider.enabled = false;
		}
	}

	public void activar_boton_reiniciar()
	{
		this.btn_reiniciar.color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);
		this.txt_reiniciar.color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);
		BoxCollider boxCollider = this.btn_reiniciar.GetComponent<BoxCollider>();
		if (boxCollider)
		{
			boxCollider.enabled = true;
		}
	}

	public void desactivar_boton_siguiente()
	{
		this.btn_siguiente.color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, 60);
		this.txt_siguiente.color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, 60);
		BoxCollider boxCollider = this.btn_siguiente.GetComponent<BoxCollider>();
		if (boxCollider)
		{
			boxCollider.enabled = false;
		}
	}

	public void activar_boton_siguiente()
	{
		this.btn_siguiente.color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);
		this.txt_siguiente.color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);
		BoxCollider boxCollider = this.btn_siguiente.GetComponent<BoxCollider>();
		if (boxCollider)
		{
			boxCollider.enabled = true;
		}
	}

	private void Update()
	{
	}

	private void comparte_en_facebook()
	{
	}

	private void go_to_main_menu()
	{
		// The ad request comes before any scene change.
		AdTool.Instance.ShowAdAndVideo(AdTool.AdShowType.MissionOver, -1);
		if (DeadHunter.MODE_TEST_LOCALMISSION)
		{
			DeadHunter.MODE_TEST_LOCALMISSION = false;
			Application.LoadLevel("ServerMaps");
		}

		// Level test mode returns to the editor scene with editor mode on; otherwise the main
		// scene loads after 0.3 s.
		if (!DeadHunter.MODE_LEVEL_TEST)
		{
			base.Invoke("go_to_main_menu2", 0.3f);
		}
		else
		{
			DeadHunter.MODE_LEVEL_TEST = false;
			DeadHunter.MODE_LEVEL_EDITOR = true;
			Application.LoadLevel(LoadMission.scenename);
		}
	}

	private void go_to_main_menu2()
	{
		Application.LoadLevel("main");
	}

	private void go_to_weapon_shop()
	{
		// The shop reads this static value to preselect the lent weapon.
		DeadHunter.shop_show_id_weapon = this.id_weapon;
		base.Invoke("go_to_weapon_shop2", 0.3f);
	}

	private void go_to_weapon_shop2()
	{
		Application.LoadLevel("tienda");
	}

	private void go_to_improve_weapon()
	{
		Application.LoadLevel("improveweapon");
	}

	public void reiniciar()
	{
		// The counter cycles 1, 2, then back to 0.
		DeadHunter.counter_show_offer_powerups++;
		if (DeadHunter.counter_show_offer_powerups > 2)
		{
			DeadHunter.counter_show_offer_powerups = 0;
		}
		if (!this.heartscontrol)
		{
			this.heartscontrol = UnityEngine.Object.FindObjectOfType<HeartsControl>().GetComponent<HeartsControl>();
		}
		// presstoplay stops repeated taps from spending more than one heart; with no hearts left,
		// the energy window opens and both buttons are re-enabled.
		if (!this.heartscontrol.presstoplay)
		{
			if (this.heartscontrol.actual_hearts > 0)
			{
				this.heartscontrol.presstoplay = true;
				this.heartscontrol.delete_heart();
				base.Invoke("load_game_scene", 0.5f);
			}
			else
			{
				this.heartscontrol.show_more_energy();
				this.activar_boton_reiniciar();
				this.activar_boton_siguiente();
			}
		}
	}

	private void load_game_scene()
	{
		string sceneName = "room";
		// Falls back to the "room" scene when scenename is null or empty.
		if (LoadMission.scenename != string.Empty && LoadMission.scenename != null)
		{
			sceneName = LoadMission.scenename;
		}
		Application.LoadLevel(sceneName);
	}

	private void replay_video()
	{
	}

	private void share_video()
	{
	}

	private void OnDestroy()
	{
		IAPManager.OnPackPurchased -= new Action<string>(this.HandleOnPackPurchased);
	}

	private void ShowX5Popup()
	{
		// The popup is skipped once the highest owned weapon level reaches the level
		// getLevelByWeaponID returns for id 25.
		if (AdTool.Instance.MaxOwnWeaponLevel >= AdTool.Instance.getLevelByWeaponID(25))
		{
			return;
		}

		bool passedLevel3 = PlayerPrefs.GetInt("HAS_PASS_LEVEL_3", 0) == 1;
		// Random.Range with ints excludes 10, so r < 4 covers 4 of 10 values, a 40% chance, and
		// HAS_PASS_LEVEL_3 must also be 1.
		int r = UnityEngine.Random.Range(0, 10);
		if (r < 4 && passedLevel3)
		{
			Debug.Log("+++ Show X5,rad== " + r);
			this.popupObj.SetActive(true);
			this.blackBack.SetActive(true);
			// While set, go_double_pack and go_video_reward do nothing; HideX5PopUp clears it.
			DeadHunter.is_ui_window_opened = true;
			// The tier picks price and sprite; OnClickPack uses the same tier for the product, so
			// they match while owned levels are unchanged.
			switch (this.GetCurrentRegion02())
			{
				case 1:
					this.price.text = "USD 2.99";
					this.popupObj.GetComponent<tk2dSlicedSprite>().SetSprite("libao01");
					break;
				case 2:
					this.price.text = "USD 9.99";
					this.popupObj.GetComponent<tk2dSlicedSprite>().SetSprite("libao02");
					break;
				case 3:
					this.price.text = "USD 19.99";
					this.popupObj.GetComponent<tk2dSlicedSprite>().SetSprite("libao03");
					break;
				case 4:
					this.price.text = "USD 29.99";
					this.popupObj.GetComponent<tk2dSlicedSprite>().SetSprite("libao04");
					break;
			}
		}
		else
		{
			Debug.Log("+++ Shouldn't show X5,rad== " + r + " ,flag== " + passedLevel3);
		}
	}


	public void HideX5PopUp()
	{
		this.popupObj.SetActive(false);
		this.blackBack.SetActive(false);
		DeadHunter.is_ui_window_opened = false;
	}

	public int GetCurrentRegion02()
	{
		// Checks run in order and each passing one overrides, so a level meeting the id 9
		// threshold gives 4 even if the id 19 check fails.
		int result = 1;
		if (AdTool.Instance.MaxOwnWeaponLevel >= AdTool.Instance.getLevelByWeaponID(6))
		{
			result = 2;
		}
		
		if (AdTool.Instance.MaxOwnWeaponLevel >= AdTool.Instance.getLevelByWeaponID(19))
		{
			result = 3;
		}
		
		if (AdTool.Instance.MaxOwnWeaponLevel >= AdTool.Instance.getLevelByWeaponID(9))
		{
			result = 4;
		}
		return result;
	}
	
	private void watchVideoX5()
	{
		this.OnClickPack();
	}
	
	private void OnClickPack()
	{
		switch (GetCurrentRegion02())
		{
			case 1:
				this.productId = "com.sniper.zombie.standoff.starterpack01";
				break;
			case 2:
				this.productId = "com.sniper.zombie.standoff.regionpack0201";
				break;
			case 3:
				this.productId = "com.sniper.zombie.standoff.regionpack0301";
				break;
			case 4:
				this.productId = "com.sniper.zombie.standoff.extremepack01";
				break;
		}
		// payCallbackStarterPack receives the product id once the purchase goes through.
		PaymentTool.PurchaseProduct(this.productId, -1, 999, this.payCallbackStarterPack);
	}

	private void payCallbackStarterPack(string proID)
	{
		string text = string.Empty;
		// The starter pack grants two weapons plus three more ids with quantity 10 before any nIAP
		// key exists and 5 after; quantity only matters for ids whose is_primary entry is 2.
		if (proID == "com.sniper.zombie.standoff.starterpack01")
		{
			this.purchase_Weapon(6, 0, 0);
			this.purchase_Weapon(29, 0, 0);
			
			if (!PlayerPrefs.HasKey("nIAP"))
			{
				this.purchase_Weapon(12, 10, 0);
				this.purchase_Weapon(13, 10, 0);
				this.purchase_Weapon(16, 10, 0);
			}
			else
			{
				this.purchase_Weapon(12, 5, 0);
				this.purchase_Weapon(13, 5, 0);
				this.purchase_Weapon(16, 5, 0);
			}
			AdTool.Instance.showPopupMessage(LoadLanguage.gettext("STARTER PACK PURCHASED!"));
			PlayerPrefs.SetInt("starterlastoffer", 1);
		}
		else
		{
			// Other products grant the pack's weapons, where a negative id means none; an unknown
			// pack leaves the message empty.
			Pack pack = IAPManager.ObtainPackById(proID);
			if (pack != null)
			{
				if (pack.WeaponId >= 0)
				{
					this.purchase_Weapon(pack.WeaponId, 0, 0);
				}
				if (pack.Weapon2Id >= 0)
				{
					this.purchase_Weapon(pack.Weapon2Id, 0, 0);
				}
				text = LoadLanguage.gettext(pack.Name) + " Purchased";
			}
			AdTool.Instance.showPopupMessage(text);
		}

		// Bookkeeping shared by every product follows.
		PlayerPrefs.SetInt("extraHearts", 1);
		IAPManager.NotifyPurchase(proID);
		PlayerPrefs.Save();
		SaveLoadData.saveInt("usuarioPago", 1, false);
		
		// num is the count before this purchase and is what the log line shows.
		int num = PlayerPrefs.GetInt("comprasIAP", 0);
		PlayerPrefs.SetInt("comprasIAP", num + 1);
		Metricas.flurry_logCompraIAP(proID, DeadHunter.ultima_pantalla_visitada);
		DeadHunter.lastIAPPurchased = proID;
		PlayerPrefs.SetString("consumopendiente", proID);
		if (DeadHunter.ALLOW_LOGGER && PlayerPrefs.GetInt("pirate", 0) != 1)
		{
			ScreenCapture.logger_add_line(string.Concat(new object[]
			{
				"COMPRA SU ",
				num,
				" IAP:",
				proID
			}));
			ScreenCapture.activaEnvioLogger(proID);
		}
		this.HideX5PopUp();
	}

	private void purchase_Weapon(int ID_WEAPON, int cantidad, int level)
	{
		Debug.Log("+++ purchasing weapon: " + ID_WEAPON);
		// The index is looked up in the parallel lists id_arma and is_primary, while
		// arma_prefab_name is indexed by the weapon id itself.
		int index = WeaponsManager.id_arma.IndexOf(ID_WEAPON);
		int num = WeaponsManager.is_primary[index];
		// 0 equips and unlocks a secondary, 1 equips and unlocks a primary, and 2 adds the
		// quantity to the count stored under the prefab name: 3 owned plus 10 gives 13.
		switch (num)
		{
			case 0:
				WeaponsManager.id_arma_secundaria = ID_WEAPON;
				SaveLoadData.saveInt("id_arma_secundaria", ID_WEAPON, false);
				SaveLoadData.saveInt("id_arma_selected", ID_WEAPON, false);
				SaveLoadData.saveInt("weapon_" + ID_WEAPON + "_unlocked", 1, false);
				break;
			case 1:
				WeaponsManager.id_arma_primaria = ID_WEAPON;
				SaveLoadData.saveInt("id_arma_primaria", ID_WEAPON, false);
				SaveLoadData.saveInt("id_arma_selected", ID_WEAPON, false);
				WeaponsManager.id_arma_selected = ID_WEAPON;
				SaveLoadData.saveInt("weapon_" + ID_WEAPON + "_unlocked", 1, false);
				break;
			case 2:
			{
				int num2 = SaveLoadData.loadInt(WeaponsManager.arma_prefab_name[ID_WEAPON], 0);
				num2 += cantidad;
				SaveLoadData.saveInt(WeaponsManager.arma_prefab_name[ID_WEAPON], num2, false);
				break;
			}
		}
		// A level above 0 sets all four stats for non-stack ids; every call in this class passes
		// 0.
		if (num != 2 && level > 0)
		{
			string key = "status_weapon_" + ID_WEAPON + "_power";
			SaveLoadData.saveInt(key, level, false);
			string key2 = "status_weapon_" + ID_WEAPON + "_stability";
			SaveLoadData.saveInt(key2, level, false);
			string key3 = "status_weapon_" + ID_WEAPON + "_zoom";
			SaveLoadData.saveInt(key3, level, false);
			string key4 = "status_weapon_" + ID_WEAPON + "_capacity";
			SaveLoadData.saveInt(key4, level, false);
		}
		Debug.Log(string.Concat(new object[]
		{
			"purchased weapon: ",
			ID_WEAPON,
			" level:",
			level
		}));
	}
	
	/// <summary>
	/// Closes the popup and adds four times extra_coins.
	/// </summary>
	public void X5RewardCallback()
	{
		this.HideX5PopUp();
		mymoneycontrol.sumacoins(extra_coins * 4, false);
		AdTool.Instance.showRewardMessage("YOU GOT " + extra_coins * 5 + " TOTAL THIS LEVEL");
		extra_premio_title_text.text = LoadLanguage.gettext("EXTRA REWARD!");
		extra_premio_title_text.Commit();
	}
}
