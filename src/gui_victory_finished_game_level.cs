/*
 * Ends the game with a slideshow that cross-fades through screen_textures, followed by buttons
 * that load the main menu, restart at a higher difficulty or open web pages. Awake prepares
 * textures, music, ads and a GUIMy helper, and starts the slideshow coroutine, which owns
 * m_texture_ix, m_prev_texture_ix and m_fade_in. OnGUI draws from those fields and records button
 * presses in m_load_main_menu and m_load_next_level, which its next pass acts on. The static
 * s_from_main_menu selects the credits-style variant.
 */
using System;
using System.Collections;
using UnityEngine;
[Serializable]
public class gui_victory_finished_game_level : MonoBehaviour{
public GUISkin mySkin;
public Texture[] screen_textures;
public Texture ipad_texture;
public Texture ipad_texture_selected;
public Texture iphone_texture;
public Texture iphone_texture_selected;
[NonSerialized]
public static  bool s_from_main_menu;
private  int m_texture_ix;
/// <summary>
/// -1 means no slide change has happened yet, so OnGUI draws only the current texture with no
/// cross-fade.
/// </summary>
private  int m_prev_texture_ix=-1;
private  bool m_load_main_menu;
private  bool m_load_next_level;
/// <summary>
/// Weight of the previous slide during a cross-fade; it falls from 1 to 0 while the current slide
/// is drawn at 1 minus this.
/// </summary>
private  float m_fade_in=1f;
private  GUIMy m_gui_my;
private  bool m_rate_this_app_done= true;
private  bool m_was_shown;
private  bool m_mac_iphone_link_clicked;
private  bool m_mac_ipad_link_clicked;
static gui_victory_finished_game_level(){s_from_main_menu= false;}
public virtual void  Awake (){
		m_gui_my= (gameObject.AddComponent(typeof(GUIMy)) as GUIMy);
		Time.timeScale= 1f;
		var f= 1f;
		// Stored music volume, 1 when none is saved; it multiplies the Music object's own volume
		// below.
		if(PlayerPrefs.HasKey("music_volume"))f= PlayerPrefs.GetFloat("music_volume");
		if(PlayerPrefs.HasKey("rate_this_app_done")||(Application.internetReachability==NetworkReachability.NotReachable&& !PlatformUtils.IsAndroid())||(PlatformUtils.IsStandalone()&&Screen.fullScreen))m_rate_this_app_done= true;
		if(PlayerPrefs.HasKey("finished_game_was_shown"))m_was_shown= true;
		if(globals.s_chinese_version||PlatformUtils.IsLandscape()){
			for(var i= 0;i<screen_textures.Length;i++){
				// Loads a replacement by the same name and keeps the serialized texture when the
				// load yields nothing; unused originals are freed afterwards.
				var t= GUIMy.LoadGUITexture(screen_textures[i].name);
				if((t))screen_textures[i]= t;
			}
			Resources.UnloadUnusedAssets();
		}
		var music_go= GameObject.Find("Music");
		var music= (!(music_go)? null : music_go.audio);
		if((music)){
			// Ignoring listener volume leaves the stored preference as the only scale, and min and
			// max distances of 20000 keep full level anywhere within 20000 units.
			music.ignoreListenerVolume= true;
			music.volume*= f;
			music.minDistance= 20000;
			music.maxDistance= 20000;
			music.Play();
		}
		if(screen_textures.Length>1){
			// In credits mode from the main menu, slide 0 is skipped both here and on wrap-around.
			if(globals.s_credits_in_mainmenu && s_from_main_menu)m_texture_ix++;
			StartCoroutine_Auto(ChangeTextureIxCR());
		}
		GUIMy.ShowCursor();
		if(PlatformUtils.IsLandscape()){
			PlatformUtils.SetWideGui(true);
			if(!m_rate_this_app_done)m_gui_my.InitFocus(1);
		}else if(globals.s_ads_enabled){
			AdsUtils.ShowAds();
			AdsUtils.RequestFreshAd();
		}
		InputMy.ClearState();
	}
public virtual IEnumerator  ChangeTextureIxCR (){
		while(true){
			yield return new WaitForSeconds(4.2f);
			m_prev_texture_ix= m_texture_ix;
			m_texture_ix++;
			// Example with three textures: from the main menu in credits mode the order is 1, 2,
			// 1, 2; otherwise it is 0, 1, 2, 0.
			if(m_texture_ix>=screen_textures.Length)m_texture_ix= (globals.s_credits_in_mainmenu && s_from_main_menu? 1 : 0);
			m_fade_in= 1f;
			// Fading at 2 per second makes each cross-fade last about 0.5 s; the new slide then
			// holds until the next 4.2 s wait ends.
			while(m_fade_in>0){
				m_fade_in-= 2f*Time.deltaTime;
				yield return null;
			}
			m_fade_in= 0;
		}
	}
public virtual void  Update (){InputMy.UpdateState();}
public virtual void  OnGUI (){
		GUI.skin= mySkin;
		GUI.Label(PlatformUtils.GuiRect(160,240,20,20)," ");
		if(m_prev_texture_ix!=-1){
			// The previous slide is drawn first at m_fade_in alpha, then GUI.color is left at the
			// complementary alpha for the current slide drawn below.
			GUI.color= new Color(1,1,1,m_fade_in);
			if(PlatformUtils.IsLandscape()){
				GUIMy.Rectangle(PlatformUtils.GuiRectWide(-4,-3,860,486));
				GUI.DrawTexture(PlatformUtils.GuiRectWide(0,0,854,480),screen_textures[m_prev_texture_ix],ScaleMode.StretchToFill,false);
				if(m_prev_texture_ix<2)DrawiPadiPhoneTextures();
			}else GUI.DrawTexture(PlatformUtils.GuiRectFull(globals.s_ads_enabled),screen_textures[m_prev_texture_ix],(m_prev_texture_ix<=1? ScaleMode.StretchToFill : ScaleMode.ScaleAndCrop),false,(m_prev_texture_ix<=1?0 : 0.75f));
			GUI.color= new Color(1,1,1,1-m_fade_in);
		}
		if(PlatformUtils.IsLandscape()){
			GUIMy.Rectangle(PlatformUtils.GuiRectWide(-4,-3,860,486));
			GUI.DrawTexture(PlatformUtils.GuiRectWide(0,0,854,480),screen_textures[m_texture_ix],ScaleMode.StretchToFill,false);
			if(m_texture_ix<2){
				// On a change from slide 0 to slide 1, the device images are drawn opaque instead
				// of fading in, since both slides show them.
				if(m_prev_texture_ix==0)GUI.color= new Color(1,1,1,1);
				DrawiPadiPhoneTextures();
			}
		}else GUI.DrawTexture(PlatformUtils.GuiRectFull(globals.s_ads_enabled),screen_textures[m_texture_ix],(m_texture_ix<=1? ScaleMode.StretchToFill : ScaleMode.ScaleAndCrop),false,(m_texture_ix<=1?0 : 0.75f));
		GUI.color= new Color(1,1,1,1);
		// These flags were set by a button on an earlier pass, so the level load happens on the
		// pass after the press.
		if(m_load_main_menu){
			AdsUtils.HideAds();
			if(!s_from_main_menu)gui_main_menu.s_game_over= true;
			globals.LoadLevelMy(globals.s_mainmenu_level_ix,false);
		}else if(m_load_next_level){
			globals.s_difficulty= PlayerPrefs.GetInt("difficulty"+globals.GetGMSufix(),0);
			globals.LoadCheckpointAndLevel();
		}else if(!m_was_shown && !s_from_main_menu ){
			GUI.Box(PlatformUtils.GuiRect(17,137,286,206),string.Empty,new GUIStyle("box_2_dark"));
			GUI.Box(PlatformUtils.GuiRect(17,137,286,206),string.Empty,new GUIStyle("box_2_dark"));
			GUI.Label(PlatformUtils.GuiRect(50,150,220,70),"Survival mode\nunlocked");
			if(m_gui_my.ButtonAccept(PlatformUtils.GuiRect(100,270,120,50),"OK")|| m_gui_my.GetCancelKeyDown()){
				PlayerPrefs.SetInt("finished_game_was_shown",1);
				m_was_shown= true;
			}
			GUIMy.RenderCursor();
		}else{
			// Demo from the main menu: store buttons plus Back, split by Android; demo otherwise:
			// the same buttons plus Continue; non-demo: the credits layout with Back, or the full
			// layout with rate, continue and main menu.
			if(globals.s_demo)if(s_from_main_menu)if(PlatformUtils.IsAndroid()){
				if(GUI.Button(PlatformUtils.GuiRect(0,360,320,40),"Buy Full (Part 1 + Part 2)",new GUIStyle("button_small"))){
					Application.OpenURL("market://details?id=YOUR_FULL_APP_ID");
					// Returning right after opening a page skips RenderCursor for this pass.
					return;
				}if(GUI.Button(PlatformUtils.GuiRect(0,400,320,40),"Buy Part 2 (Samsung users)",new GUIStyle("button_small"))){
					Application.OpenURL("market://details?id=YOUR_PART2_APP_ID");
					return;
				}if(m_gui_my.ButtonCancel(PlatformUtils.GuiRect(0,440,320,40),"Back","button_small"))m_load_main_menu= true;
			}else{
				if(GUI.Button(PlatformUtils.GuiRect(165,420,150,62),"Get\nFull Version",new GUIStyle("button_small"))){
					Application.OpenURL("http://www.gamestudio.example/airattacklite.html");
					return;
				}if(GUI.Button(PlatformUtils.GuiRect(5,420,150,62),"Back",new GUIStyle("button_small")))m_load_main_menu= true;
			}else if(PlatformUtils.IsAndroid()){
				if(GUI.Button(PlatformUtils.GuiRect(0,360,320,40),"Buy Full (Part 1 + Part 2)",new GUIStyle("button_small"))){
					Application.OpenURL("market://details?id=YOUR_FULL_APP_ID");
					return;
				}if(GUI.Button(PlatformUtils.GuiRect(0,400,320,40),"Buy Part 2 (Samsung users)",new GUIStyle("button_small"))){
					Application.OpenURL("market://details?id=YOUR_PART2_APP_ID");
					return;
				}if(GUI.Button(PlatformUtils.GuiRect(0,440,320,40),"Continue on higher difficulty",new GUIStyle("button_small")))m_load_next_level= true;
			}else{
				if(GUI.Button(PlatformUtils.GuiRect(165,406,150,81),"Get\nFull Version",new GUIStyle("button_small"))){
					Application.OpenURL("http://www.gamestudio.example/airattacklite.html");
					return;
				}if(GUI.Button(PlatformUtils.GuiRect(5,406,150,81),"Continue\non higher\ndifficulty",new GUIStyle("button_small")))m_load_next_level= true;
			}else if(globals.s_credits_in_mainmenu && s_from_main_menu){
				m_gui_my.BeginKeys();
				if(!m_rate_this_app_done && gui_main_menu.s_mission_unlocked_ix>4)if(m_gui_my.Button((!PlatformUtils.IsLandscape()?PlatformUtils.GuiRectFullY(60,395,200,40) : PlatformUtils.GuiRect(60,395,200,40)),"Rate this app","button_small"))RateThisApp();
				if(m_gui_my.Button((!PlatformUtils.IsLandscape()?PlatformUtils.GuiRectFullY(60,435,200,40) : PlatformUtils.GuiRect(60,435,200,40)),"Back","button_small")||m_gui_my.GetCancelKeyDown())m_load_main_menu= true;
				m_gui_my.EndKeys();
			}else{
				m_gui_my.BeginKeys();
				if(!m_rate_this_app_done)if(m_gui_my.Button((!PlatformUtils.IsLandscape()?PlatformUtils.GuiRectFullY(10,370,300,40) : PlatformUtils.GuiRect(-40,370,400,40)),"Rate this app","button_small"))RateThisApp();
				if(m_gui_my.Button((!PlatformUtils.IsLandscape()?PlatformUtils.GuiRectFullY(10,405,300,40) : PlatformUtils.GuiRect(-40,405,400,40)),"Continue on higher difficulty","button_small"))m_load_next_level= true;
				if(m_gui_my.Button((!PlatformUtils.IsLandscape()?PlatformUtils.GuiRectFullY(10,440,300,40) : PlatformUtils.GuiRect(-40,440,400,40)),"Return to Main Menu","button_small"))m_load_main_menu= true;
				m_gui_my.EndKeys();
			}
			GUIMy.RenderCursor();
		}
	}
public virtual void  DrawiPadiPhoneTextures (){
		// All four textures must be assigned; otherwise nothing is drawn and no clicks are
		// handled.
		if(ipad_texture && ipad_texture_selected && iphone_texture && iphone_texture_selected ){
			var iphone_highlight= false;
			var ipad_highlight= false;
			var mat= GUI.matrix;
			// Each device image has its lower-right corner at a fixed wide-GUI point and its pivot
			// at the image centre, so the rotation turns it in place.
			var piv_ipad= PlatformUtils.GuiRectWide(864-ipad_texture.width*0.5f,485-ipad_texture.height*0.5f,10,10);
			GUIUtility.RotateAroundPivot(10,new Vector2(piv_ipad.x,piv_ipad.y));
			var rect_ipad= PlatformUtils.GuiRectWide(864-ipad_texture.width,485-ipad_texture.height,ipad_texture.width,ipad_texture.height);
			// ScreenToGUIPoint maps the mouse through the rotated matrix, so Contains tests
			// against the turned image; GUI.matrix is restored after each test.
			var mouse_pos= GUIUtility.ScreenToGUIPoint(Event.current.mousePosition);
			if(rect_ipad.Contains(mouse_pos))ipad_highlight= true;
			GUI.matrix= mat;
			var piv_iphone= PlatformUtils.GuiRectWide(750-iphone_texture.width*0.5f,495-iphone_texture.height*0.5f,10,10);
			GUIUtility.RotateAroundPivot(-20,new Vector2(piv_iphone.x,piv_iphone.y));
			var rect_iphone= PlatformUtils.GuiRectWide(750-iphone_texture.width,495-iphone_texture.height,iphone_texture.width,iphone_texture.height);
			mouse_pos= GUIUtility.ScreenToGUIPoint(Event.current.mousePosition);
			if(rect_iphone.Contains(mouse_pos)){
				iphone_highlight= true;
				// Where both images overlap, the iphone image takes the hover.
				ipad_highlight= false;
			}
			GUI.matrix= mat;
			GUIUtility.RotateAroundPivot(10,new Vector2(piv_ipad.x,piv_ipad.y));
			GUI.DrawTexture(rect_ipad,(!ipad_highlight? ipad_texture : ipad_texture_selected));
			GUI.matrix= mat;
			GUIUtility.RotateAroundPivot(-20,new Vector2(piv_iphone.x,piv_iphone.y));
			GUI.DrawTexture(rect_iphone,(!iphone_highlight? iphone_texture : iphone_texture_selected));
			GUI.matrix= mat;
			// Clicks are ignored while slide 2 is current, as during a fade from slide 1 to 2, and
			// each link opens at most once per visit to this screen.
			if(Input.GetMouseButtonUp(0)&& m_texture_ix!=2)if(iphone_highlight && ! m_mac_iphone_link_clicked ){
				m_mac_iphone_link_clicked= true;
				Application.OpenURL("http://itunes.apple.com/us/app/airattack/idYOUR_IPHONE_APP_ID?mt=8");
			}else if(ipad_highlight && ! m_mac_ipad_link_clicked ){
				m_mac_ipad_link_clicked= true;
				Application.OpenURL("http://itunes.apple.com/us/app/airattack-hd/idYOUR_IPAD_APP_ID?mt=8");
			}
		}
	}
public virtual void  RateThisApp (){
		// The saved key makes Awake keep the rate button hidden on later loads.
		m_rate_this_app_done= true;
		PlayerPrefs.SetInt("rate_this_app_done",1);
	}
}
