// Scenes of the plane title's screens: the start-up and loading scenes, the splash, the main menu,
// the victory and the finished-game scenes (their build indices are in PlaneScenes.cs).
using UnityEngine;

public static partial class Scenes
{
	static void RegisterPlaneMenuScenes()
	{
		Engine.RegisterScene("plane_boot", () => PlaneLoading(false));
		Engine.RegisterScene("plane_splash", PlaneSplash);
		Engine.RegisterScene("plane_menu_loading", () => PlaneLoading(false));
		for (int i = 1; i <= s_plane_worlds.Length; i++)
			Engine.RegisterScene("plane_loading_" + i, () => PlaneLoading(true));
		Engine.RegisterScene("plane_main_menu", PlaneMainMenu);
		Engine.RegisterScene("plane_victory", PlaneVictory);
		Engine.RegisterScene("plane_finished", PlaneFinished);
	}

	/// <summary>Blank pictures named name_0, name_1, ... (missing art).</summary>
	static Texture[] PlaneTextures(string name, int count)
	{
		Texture[] textures = new Texture[count];
		for (int i = 0; i < count; i++) textures[i] = new Texture2D(2, 2) { name = name + "_" + i };
		return textures;
	}

	/// <summary>A loading scene: its picture, and for a mission the mission's name and mode.</summary>
	static void PlaneLoading(bool mission)
	{
		MainCamera("Main Camera");
		gui_loading_screen loading = Make("gui_loading_screen", null, typeof(gui_loading_screen)).GetComponent<gui_loading_screen>();
		loading.show_loading_text = mission;
		Engine.FillBlanks(loading);
	}

	/// <summary>The splash: the studio's picture for 2 s on black, then the title's for 3 s.</summary>
	static void PlaneSplash()
	{
		MainCamera("Main Camera");
		gui_splash_screen splash = Make("gui_splash_screen", null, typeof(gui_splash_screen)).GetComponent<gui_splash_screen>();
		Texture[] pictures = PlaneTextures("splash", 2);
		splash.splash_textures = new SplashTextureInfo[]
		{
			new SplashTextureInfo { splash_texture = pictures[0], show_time = 2f, background_color = Color.black },
			new SplashTextureInfo { splash_texture = pictures[1], show_time = 3f, background_color = Color.white },
		};
		Engine.FillBlanks(splash);
	}

	/// <summary>The settings screen's inspector values.</summary>
	static gui_settings PlaneSettings(gui_settings settings, bool in_game)
	{
		settings.in_game = in_game;
		Engine.FillBlanks(settings);
		return settings;
	}

	/// <summary>The main menu: the menu object (fonts, settings screen, menu), its music and the
	/// achievements keeper.</summary>
	static void PlaneMainMenu()
	{
		MainCamera("Main Camera");
		Make("Music", null, typeof(AudioSource));
		Engine.FillBlanks(Make("Achievements", null, typeof(Achievements)).GetComponent<Achievements>());
		GameObject menu = Make("gui_main_menu", null, typeof(FontSet), typeof(gui_settings), typeof(gui_main_menu));
		menu.GetComponent<FontSet>().fonts = new FontInfo[] { new FontInfo { description = "normal", gui_optimal_size_x = 320, button_overflow = 2 } };
		PlaneSettings(menu.GetComponent<gui_settings>(), false);
		gui_main_menu main = menu.GetComponent<gui_main_menu>();
		main.green_textures = PlaneTextures("mission_green", 2);
		main.siberia_textures = PlaneTextures("mission_siberia", 2);
		main.egypt_textures = PlaneTextures("mission_egypt", 2);
		main.sea_textures = PlaneTextures("mission_sea", 4);
		main.help_screen_textures = PlaneTextures("help", 3);
		Engine.FillBlanks(main);
		main.debug_texture.transform.localScale = Vector3.zero;
	}

	/// <summary>The mission-completed scene, with an enemy icon for each kind of each world.</summary>
	static void PlaneVictory()
	{
		MainCamera("Main Camera");
		Make("Music", null, typeof(AudioSource));
		gui_victory_level victory = Make("gui_victory_level", null, typeof(gui_victory_level)).GetComponent<gui_victory_level>();
		victory.enemy_textures = PlaneTextures("enemy_green", 26);
		victory.enemy_textures_siberia = PlaneTextures("enemy_siberia", 26);
		victory.enemy_textures_egypt = PlaneTextures("enemy_egypt", 26);
		victory.enemy_textures_sea = PlaneTextures("enemy_sea", 26);
		victory.enemy_textures_normandy = PlaneTextures("enemy_normandy", 26);
		Engine.FillBlanks(victory);
	}

	/// <summary>The finished-game (and About) scene: its slides.</summary>
	static void PlaneFinished()
	{
		MainCamera("Main Camera");
		Make("Music", null, typeof(AudioSource));
		gui_victory_finished_game_level finished = Make("gui_victory_finished_game_level", null, typeof(gui_victory_finished_game_level)).GetComponent<gui_victory_finished_game_level>();
		finished.screen_textures = PlaneTextures("finished", 3);
		Engine.FillBlanks(finished);
	}
}
