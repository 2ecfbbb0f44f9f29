/*
 * Runs the game's front-end menu as one state machine. Update advances timed fades and, once a
 * loading screen has been painted, copies settings into GameGlobals and loads the main game level.
 * OnGUI draws the screen for the current state, and its buttons set the next state. Start picks
 * whether the menu opens on the main screen or on an end-of-shift summary, using a static
 * first-call flag and GameGlobals.day_result. From the summary the player can continue or save
 * GameGlobals values to a checksummed binary file; the main screen can load such a file, edit the
 * shared Settings, show credits or quit.
 */
using System;
using System.IO;
using UnityEngine;

public class MainMenu : MonoBehaviour {
	
	// - Programmablaufsteuerung -------------------------------------------

	private enum State {
		/// <summary>
		/// Each frame Update and OnGUI both switch on the current value. Update handles only the
		/// timed fades and the final level load or quit; OnGUI draws the screen and lets its
		/// buttons move to the next value. A game start, load or continue runs through three steps:
		/// FadeOut*, then FadeInLoading*, then the plain Game* value. GameQuit goes straight from
		/// FadeOutGameQuit to Application.Quit.
		/// </summary>
		MainFadeIn,
		Main,
		DayChangedFadeIn,
		DayChanged,
		DayChangedConfirmCancel,
		NewGameSkipTutorial,
		Options,
		Credits,
		LoadGame,
		LoadGameError,
		LoadGameConfirm,
		LoadGameConfirmDelete,
		SaveGame,
		SaveGameEnterName,
		SaveGameConfirmOverwrite,
		SaveGameConfirmDelete,
		SaveGameCreateNew,
		SaveGameError,
		FadeOutGameStarted,
		FadeOutGameLoaded,
		FadeOutGameContinued,
		FadeOutGameQuit,
		FadeInLoadingGameStarted,
		FadeInLoadingGameLoaded,
		FadeInLoadingGameContinued,
		GameStarted,
		GameLoaded,
		GameContinued,
		GameQuit,
	}

	// --------------------------------------------------------------------

	public GUISkin guiSkin;
	
	/// <summary>
	/// Backgrounds assigned in the Inspector. The main, load and tutorial screens choose the DE or
	/// EN texture by the language in Settings; the day-changed texture also backs all save dialogs.
	/// </summary>
	public Texture textureBgMainDE;
	public Texture textureBgMainEN;
	public Texture textureBgOptions;
	public Texture textureBgCredits;
	public Texture textureBgDayChanged;

	/// <summary>
	/// Shown full-screen while fading into the main game level, and during the frame in which that
	/// level load is triggered.
	/// </summary>
	public Texture textureBgLoading;
	
	/// <summary>
	/// music is looped on its own AudioSource. sfxButton is played through PlaySfx on every button
	/// press.
	/// </summary>
	public AudioClip music;
	public AudioClip sfxButton;

	// --------------------------------------------------------------------

	private const float GUI_WIDTH  = 1600.0f;
	/// <summary>
	/// Virtual canvas that every rectangle in this class is laid out on. SetGUIMatrix scales it to
	/// the main camera's pixel rect, so positions such as x = 55 stay in place at any resolution.
	/// </summary>
	private const float GUI_HEIGHT =  900.0f;

	/// <summary>
	/// Length in seconds of one fade step. FadeIn and FadeOut switch state once the accumulated
	/// time passes this value.
	/// </summary>
	private const float FADE_TIME = 1.0f;

	// --------------------------------------------------------------------

	private State m_state;
	
	/// <summary>
	/// Both are shared singletons taken in Start. m_settings holds the live options, which the
	/// Options screen edits directly.
	/// </summary>
	private Settings m_settings;
	private TextManager m_textManager;

	/// <summary>
	/// Both are added to this GameObject in Start. Sound effects use PlayOneShot, so they can
	/// overlap; the music source loops a single clip.
	/// </summary>
	private AudioSource audioSourceSfx;
	private AudioSource audioSourceMusic;

	/// <summary>
	/// Snapshot of the save files taken by GetFileList. It is filled only when the load or save
	/// screens are entered or refreshed, and the list screens and CheckIfFilenameExists read it
	/// without rescanning the disk.
	/// </summary>
	private FileInfo[] m_fileList;

	/// <summary>
	/// m_fadeTime accumulates frame time for the running fade and is reset to zero when it
	/// finishes. m_fadeAlpha is the derived 0..1 opacity that OnGUI passes to SetGUIAlpha.
	/// </summary>
	private float m_fadeTime;
	private float m_fadeAlpha;

	/// <summary>
	/// The index is -1 when nothing is selected; on the save screen -1 also means the "new
	/// savegame" row. The list screens rebuild m_selectedFileName from the index on every OnGUI
	/// pass. The name-entry dialog sets it directly to the path it built.
	/// </summary>
	private string m_selectedFileName;
	private int m_selectedFileIndex;

	private Vector2 m_scrollPosition;

	/// <summary>
	/// Text typed in the name-entry dialog. It is cleared each time that dialog is opened from the
	/// save list.
	/// </summary>
	private string m_savegameName;

	/// <summary>
	/// Set after any successful save. It lets Cancel on the day-changed screen return to the main
	/// menu without asking for confirmation.
	/// </summary>
	private bool m_gameSaved;
	/// <summary>
	/// Localized message describing how the last shift ended. It is chosen once in Start and stays
	/// empty when the menu opens on the main screen.
	/// </summary>
	private string m_textDayChanged;

	/// <summary>
	/// Set by OnGUI only after it has drawn the loading texture in a Game* state. Update waits for
	/// it, so the loading screen is on screen at least once before the blocking level load starts.
	/// </summary>
	private bool m_loadingScreenDrawn;

	// --------------------------------------------------------------------

	private float oldSfxVolume;
	/// <summary>
	/// Snapshot of every option, taken when Options is opened from the main menu. Cancel on the
	/// Options screen writes these values back into Settings.
	/// </summary>
	private float oldMusicVolume;
	private Resolution oldVideoMode;
	private QualityLevel oldQualityLevel;
	private int oldObjectDetail;
	private int oldRealtimeReflections;
	private int oldMonitoringCameras;
	private int oldLengthOfDay;

	// --------------------------------------------------------------------

	#region Unity event functions ---------------------------------------------
	
	private static bool s_firstCall = true;

	/// <summary>
	/// s_firstCall is static, so it survives the scene reloads that bring the player back here
	/// after a shift. Only the very first Start opens on the main menu; every later Start reads
	/// GameGlobals.day_result to choose between the main menu (player quit) and the shift summary
	/// with a matching text.
	/// </summary>
	private void Start() {

		// Reset to normal speed in case the previous scene left time scaled or paused; otherwise
		// the fades, which use Time.deltaTime, would stall.
		Time.timeScale = 1.0f;

		// Set up fade stuff
		m_fadeTime = 0.0f;
		m_fadeAlpha = 0.0f;

		// Load game saving system settings
		m_selectedFileName = string.Empty;
		m_selectedFileIndex = -1;
		m_scrollPosition = Vector2.zero;
		m_savegameName = string.Empty;

		// Didn't just save the game
		m_gameSaved = false;

		// Loading screen has not yet been displayed
		m_loadingScreenDrawn = false;

		// Get settings from mother instance
		m_settings = Settings.Instance;

		// Copies the unlock flag into GameGlobals. The Options Reset button later uses it to
		// restore this flag after Settings.Restore.
		GameGlobals.skip_tutorial_enabled = m_settings.CanSkipTutorial;
		
		// Load texts
		m_textManager = TextManager.Instance;
		// Texts must be loaded before the switch below, which looks up the shift-result message.
		m_textManager.LoadTexts("Texts", m_settings.Language);
		
		// Add audio sources
		audioSourceSfx = this.gameObject.AddComponent<AudioSource>();
		audioSourceMusic = this.gameObject.AddComponent<AudioSource>();

		// Play music
		audioSourceMusic.playOnAwake = false;
        audioSourceMusic.clip = music;
		audioSourceMusic.loop = true;
		// Update reapplies this volume every frame, so moving the music slider in Options is heard
		// at once.
		audioSourceMusic.volume = m_settings.MusicVolume;

		if (!s_firstCall)
		{
			// Every shift result except ESCAPE_BY_PLAYER shows the summary screen with its own
			// text key. An unknown value falls back to the main menu and logs an error.
			switch (GameGlobals.day_result)
			{
			case GameGlobals.DAY_RESULT.ESCAPE_BY_PLAYER:
				m_textDayChanged = string.Empty;
				m_state = State.MainFadeIn;
				break;
			case GameGlobals.DAY_RESULT.SCHICHT_BEENDET_GUT_GEMACHT:
				m_textDayChanged = m_textManager.GetText("ID_SCHICHT_BEENDET_GUT_GEMACHT");
				m_state = State.DayChangedFadeIn;
				break;
			case GameGlobals.DAY_RESULT.SCHICHT_BEENDET_ZAUNKONTROLLE_MANGELHAFT:
				m_textDayChanged = m_textManager.GetText("ID_SCHICHT_BEENDET_ZAUNKONTROLLE_MANGELHAFT");
				m_state = State.DayChangedFadeIn;
				break;
			case GameGlobals.DAY_RESULT.SCHICHT_ABGEBROCHEN_FAHRZEUG_BESCHAEDIGT:
				m_textDayChanged = m_textManager.GetText("ID_SCHICHT_ABGEBROCHEN_FAHRZEUG_BESCHAEDIGT");
				m_state = State.DayChangedFadeIn;
				break;
			case GameGlobals.DAY_RESULT.SCHICHT_ABGEBROCHEN_FAHRZEUG_UNFALL:
				m_textDayChanged = m_textManager.GetText("ID_SCHICHT_ABGEBROCHEN_FAHRZEUG_UNFALL");
				m_state = State.DayChangedFadeIn;
				break;
			case GameGlobals.DAY_RESULT.SCHICHT_ABGEBROCHEN_FAHRZEUG_CRASH_FLUGZEUG:
				m_textDayChanged = m_textManager.GetText("ID_SCHICHT_ABGEBROCHEN_FAHRZEUG_CRASH_FLUGZEUG");
				m_state = State.DayChangedFadeIn;
				break;
			case GameGlobals.DAY_RESULT.SCHICHT_ABGEBROCHEN_FEUER_NICHT_GELOESCHT_BEKOMMEN:
				m_textDayChanged = m_textManager.GetText("ID_SCHICHT_ABGEBROCHEN_FEUER_NICHT_GELOESCHT_BEKOMMEN");
				m_state = State.DayChangedFadeIn;
				break;
			case GameGlobals.DAY_RESULT.SCHICHT_ABGEBROCHEN_KRAFTSTOFFMANGEL:
				m_textDayChanged = m_textManager.GetText("ID_SCHICHT_ABGEBROCHEN_KRAFTSTOFFMANGEL");
				m_state = State.DayChangedFadeIn;
				break;
			case GameGlobals.DAY_RESULT.SCHICHT_ABGEBROCHEN_SPIELER_VERLETZT:
				m_textDayChanged = m_textManager.GetText("ID_SCHICHT_ABGEBROCHEN_SPIELER_VERLETZT");
				m_state = State.DayChangedFadeIn;
				break;
			case GameGlobals.DAY_RESULT.SCHICHT_ABGEBROCHEN_SPIELER_VERLETZT_UND_FAHRZEUG_BESCHAEDIGT:
				m_textDayChanged = m_textManager.GetText("ID_SCHICHT_ABGEBROCHEN_SPIELER_VERLETZT_UND_FAHRZEUG_BESCHAEDIGT");
				m_state = State.DayChangedFadeIn;
				break;
			case GameGlobals.DAY_RESULT.SCHICHT_BEENDET_VORGABEZEIT_NICHT_EINGEHALTEN:
				m_textDayChanged = m_textManager.GetText("ID_SCHICHT_BEENDET_VORGABEZEIT_NICHT_EINGEHALTEN");
				m_state = State.DayChangedFadeIn;
				break;
			default:
				m_state = State.MainFadeIn;
				m_textDayChanged = string.Empty;
				Debug.LogError("You should never get here!");
				break;
			}
		}
		else
		{
			m_state = State.MainFadeIn;
			m_textDayChanged = string.Empty;
			s_firstCall = false;
		}
		audioSourceMusic.Play();
	}

	/// <summary>
	/// Called once per frame from Update. It adds the frame time and sets alpha to time /
	/// FADE_TIME, so with a 0.02 s frame the alpha goes 0.02, 0.04, ... Once the total passes 1 s,
	/// the timer resets, alpha is pinned to 1 and the state moves on.
	/// </summary>
	private void FadeIn(State newState)
	{
		m_fadeTime += Time.deltaTime;
		if (m_fadeTime > FADE_TIME)
		{
			m_fadeTime = 0.0f;
			m_fadeAlpha = 1.0f;
			m_state = newState;
		}
		else
		{
			m_fadeAlpha = Mathf.Clamp01(m_fadeTime / FADE_TIME);
		}
	}
	
	/// <summary>
	/// Mirror of FadeIn: alpha is 1 - time / FADE_TIME, so 0.25 s into the fade it is 0.75. When
	/// the time passes FADE_TIME, alpha is set to 0 and newState takes over with the timer back at
	/// zero, ready for the following FadeIn.
	/// </summary>
	private void FadeOut(State newState)
	{
		m_fadeTime += Time.deltaTime;
		if (m_fadeTime > FADE_TIME)
		{
			m_fadeTime = 0.0f;
			m_fadeAlpha = 0.0f;
			m_state = newState;
		}
		else
		{
			m_fadeAlpha = Mathf.Clamp01(1.0f - m_fadeTime / FADE_TIME);
		}
	}

	private void Update()
	{
		audioSourceMusic.volume = m_settings.MusicVolume;

		// States not listed here have no per-frame logic and only wait for button presses handled
		// in OnGUI.
		switch (m_state)
		{
		case State.MainFadeIn:
			FadeIn(State.Main);
			break;
		case State.DayChangedFadeIn:
			FadeIn(State.DayChanged);
			break;

		case State.FadeOutGameStarted:
			FadeOut(State.FadeInLoadingGameStarted);
			break;
		case State.FadeOutGameLoaded:
			FadeOut(State.FadeInLoadingGameLoaded);
			break;
		case State.FadeOutGameContinued:
			FadeOut(State.FadeInLoadingGameContinued);
			break;
		case State.FadeOutGameQuit:
			FadeOut(State.GameQuit);
			break;

		case State.FadeInLoadingGameStarted:
			FadeIn(State.GameStarted);
			break;
		case State.FadeInLoadingGameLoaded:
			FadeIn(State.GameLoaded);
			break;
		case State.FadeInLoadingGameContinued:
			FadeIn(State.GameContinued);
			break;

		case State.GameStarted:
			// The flag is set by OnGUI, which in a Unity frame runs after Update. So the level
			// load happens on the Update after the first frame that painted the loading texture.
			if (m_loadingScreenDrawn)
			{
				// The three Game* branches differ only here and in the score reset. neues_spiel is
				// true only for a fresh start; a load has already filled GameGlobals from the
				// file, and a continue keeps the values from the shift that just ended.
				GameGlobals.neues_spiel = true;
				GameGlobals.object_detail = Settings.Instance.ObjectDetail;
				GameGlobals.realtime_reflections = Settings.Instance.RealtimeReflections;
				GameGlobals.monitor_cameras = Settings.Instance.MonitoringCameras;
				Application.LoadLevel(GameGlobals.application_level_main_game);
			}
			break;
		case State.GameLoaded:
			if (m_loadingScreenDrawn)
			{
				GameGlobals.neues_spiel = false;
				GameGlobals.object_detail = Settings.Instance.ObjectDetail;
				GameGlobals.realtime_reflections = Settings.Instance.RealtimeReflections;
				GameGlobals.monitor_cameras = Settings.Instance.MonitoringCameras;
				Application.LoadLevel(GameGlobals.application_level_main_game);
			}
			break;
		case State.GameContinued:
			if (m_loadingScreenDrawn)
			{
				GameGlobals.neues_spiel = false;
				GameGlobals.object_detail = Settings.Instance.ObjectDetail;
				GameGlobals.realtime_reflections = Settings.Instance.RealtimeReflections;
				GameGlobals.monitor_cameras = Settings.Instance.MonitoringCameras;
				// When the shift ended with a score reset, continuing starts from zero points. The
				// summary and SaveGame use the same rule.
				if (GameGlobals.score_reset)
				{
					GameGlobals.score = 0;
				}
				Application.LoadLevel(GameGlobals.application_level_main_game);
			}
			break;
		case State.GameQuit:
			Debug.Log("About to terminate ...");
			Application.Quit();
			break;
		}
	}
	
	/// <summary>
	/// Runs several times per frame, once per GUI event. Every drawing method here both paints and
	/// handles clicks, so a click can change m_state in the middle of an event and the new screen
	/// appears on the next pass.
	/// </summary>
	private void OnGUI()
	{
		// Scaling
		GUI.skin = guiSkin;
		// Must come before any drawing, because every rectangle below is given in 1600 by 900
		// canvas units.
		SetGUIMatrix();
		
		switch (m_state)
		{
		case State.MainFadeIn:
			// Passing false disables input while fading. SetGUIAlpha then doubles the alpha, so
			// the screen is fully opaque halfway through the fade.
			SetGUIAlpha(false, m_fadeAlpha);
			DrawMenuMain();
			break;
		case State.Main:
			SetGUIAlpha(true, 1.0f);
			DrawMenuMain();
			break;
		case State.DayChangedFadeIn:
			SetGUIAlpha(false, m_fadeAlpha);
			DrawMenuDayChanged();
			break;
		case State.DayChanged:
			SetGUIAlpha(true, 1.0f);
			DrawMenuDayChanged();
			break;
		case State.DayChangedConfirmCancel:
			SetGUIAlpha(true, 1.0f);
			DrawMenuDayChangedConfirmCancel();
			break;
		case State.NewGameSkipTutorial:
			SetGUIAlpha(true, 1.0f);
			DrawMenuNewGameSkipTutorial();
			break;
		case State.LoadGame:
			SetGUIAlpha(true, 1.0f);
			DrawMenuLoadGame();
			break;
		case State.LoadGameError:
			SetGUIAlpha(true, 1.0f);
			DrawMenuLoadGameError();
			break;
		case State.LoadGameConfirm:
			SetGUIAlpha(true, 1.0f);
			DrawMenuLoadGameConfirm();
			break;
		case State.LoadGameConfirmDelete:
			SetGUIAlpha(true, 1.0f);
			DrawMenuLoadGameConfirmDelete();
			break;
		case State.SaveGame:
			SetGUIAlpha(true, 1.0f);
			DrawMenuSaveGame();
			break;
		case State.SaveGameEnterName:
			SetGUIAlpha(true, 1.0f);
			DrawMenuSaveGameEnterName();
			break;
		// Draws nothing. No button in this class sets this state.
		case State.SaveGameCreateNew:
			break;
		case State.SaveGameConfirmOverwrite:
			SetGUIAlpha(true, 1.0f);
			DrawMenuSaveGameConfirmOverwrite();
			break;
		case State.SaveGameConfirmDelete:
			SetGUIAlpha(true, 1.0f);
			DrawMenuSaveGameConfirmDelete();
			break;
		case State.SaveGameError:
			SetGUIAlpha(true, 1.0f);
			DrawMenuSaveGameError();
			break;
		case State.Options:
			SetGUIAlpha(true, 1.0f);
			DrawOptionsMenu();
			break;
		case State.Credits:
			SetGUIAlpha(true, 1.0f);
			DrawCreditsMenu();
			break;

		case State.FadeOutGameStarted:
			SetGUIAlpha(false, m_fadeAlpha);
			// Repeats the screen the player left: the tutorial dialog when skipping is unlocked,
			// otherwise the main menu, so the fade-out shows the same picture.
			if (m_settings.CanSkipTutorial)
			{
				DrawMenuNewGameSkipTutorial();
			}
			else
			{
				DrawMenuMain();
			}
			break;
		case State.FadeOutGameLoaded:
			SetGUIAlpha(false, m_fadeAlpha);
			DrawMenuMain();
			break;
		case State.FadeOutGameContinued:
			SetGUIAlpha(false, m_fadeAlpha);
			DrawMenuDayChanged();
			break;
		case State.FadeOutGameQuit:
			SetGUIAlpha(false, m_fadeAlpha);
			DrawMenuMain();
			break;

		case State.FadeInLoadingGameStarted:
			SetGUIAlpha(false, m_fadeAlpha);
			GUI.DrawTexture(new Rect(0.0f, 0.0f, MainMenu.GUI_WIDTH, MainMenu.GUI_HEIGHT), textureBgLoading, ScaleMode.StretchToFill);
			break;
		case State.FadeInLoadingGameLoaded:
			SetGUIAlpha(false, m_fadeAlpha);
			GUI.DrawTexture(new Rect(0.0f, 0.0f, MainMenu.GUI_WIDTH, MainMenu.GUI_HEIGHT), textureBgLoading, ScaleMode.StretchToFill);
			break;
		case State.FadeInLoadingGameContinued:
			SetGUIAlpha(false, m_fadeAlpha);
			GUI.DrawTexture(new Rect(0.0f, 0.0f, MainMenu.GUI_WIDTH, MainMenu.GUI_HEIGHT), textureBgLoading, ScaleMode.StretchToFill);
			break;
		
		// Drawn at full opacity. Setting the flag here is what allows Update to start the level
		// load on its next call.
		case State.GameStarted:
		case State.GameLoaded:
		case State.GameContinued:
			SetGUIAlpha(true, 1.0f);
			GUI.DrawTexture(new Rect(0.0f, 0.0f, MainMenu.GUI_WIDTH, MainMenu.GUI_HEIGHT), textureBgLoading, ScaleMode.StretchToFill);
			m_loadingScreenDrawn = true;
			break;
		case State.GameQuit:
		default:
			break;
		}
	}
	
	#endregion ----------------------------------------------------------------
	
	#region Private Methods ---------------------------------------------------
	
	/// <summary>
	/// All five buttons share x = 55, width 300 and height 48, spaced 70 units apart from y = 225.
	/// New Game asks about the tutorial only when Settings allows skipping; otherwise it starts the
	/// fade straight away.
	/// </summary>
	private void DrawMenuMain()
	{
		// GUIStyle
		GUIStyle buttonMainMenu = guiSkin.FindStyle("button_main_menu");
		
		// Background
		if (m_settings.Language == TextManager.LANGUAGE_DE)
		{
			GUI.DrawTexture(new Rect(0.0f, 0.0f, MainMenu.GUI_WIDTH, MainMenu.GUI_HEIGHT), textureBgMainDE, ScaleMode.ScaleAndCrop);
		}
		else
		{
			GUI.DrawTexture(new Rect(0.0f, 0.0f, MainMenu.GUI_WIDTH, MainMenu.GUI_HEIGHT), textureBgMainEN, ScaleMode.ScaleAndCrop);
		}

		if (GUI.Button(new Rect(55.0f, 225.0f, 300.0f, 48.0f), m_textManager.GetText("ID_NEW_GAME"), buttonMainMenu)) {
			PlaySfx(sfxButton);
			if (m_settings.CanSkipTutorial)
			{
				m_state = State.NewGameSkipTutorial;
			}
			else
			{
				m_state = State.FadeOutGameStarted;
			}
		}
		if (GUI.Button(new Rect(55.0f, 295.0f, 300.0f, 48.0f), m_textManager.GetText("ID_LOAD_GAME"), buttonMainMenu)) {
			PlaySfx(sfxButton);
			// Rescans the save folder, which also clears any previous selection and scroll offset
			// before the list is shown.
			GetFileList();
			m_scrollPosition = Vector2.zero;
			m_state = State.LoadGame;
		}
		if (GUI.Button(new Rect(55.0f, 365.0f, 300.0f, 48.0f), m_textManager.GetText("ID_OPTIONS"), buttonMainMenu)) {
			PlaySfx(sfxButton);
			// Snapshot of the current options so that Cancel on the Options screen can put them
			// back.
			oldSfxVolume = m_settings.SfxVolume;
			oldMusicVolume = m_settings.MusicVolume;
			oldVideoMode = m_settings.VideoMode;
			oldQualityLevel = m_settings.QualityLevel;
			oldObjectDetail = m_settings.ObjectDetail;
			oldRealtimeReflections = m_settings.RealtimeReflections;
			oldMonitoringCameras = m_settings.MonitoringCameras;
			oldLengthOfDay = m_settings.LengthOfDay;
			m_state = State.Options;
		}
		if (GUI.Button(new Rect(55.0f, 435.0f, 300.0f, 48.0f), m_textManager.GetText("ID_CREDITS"), buttonMainMenu)) {
			PlaySfx(sfxButton);
			m_state = State.Credits;
		}
		if (GUI.Button(new Rect(55.0f, 505.0f, 300.0f, 48.0f), m_textManager.GetText("ID_QUIT"), buttonMainMenu)) {
			PlaySfx(sfxButton);
			m_state = State.FadeOutGameQuit;
		}
	}
	
	/// <summary>
	/// An 800 by 400 dialog centred horizontally at x = 1600 / 2 - 400 = 400. Inside the group the
	/// buttons sit at y = 400 - 48 - 20 = 332. "No" sets skip_tutorial to true, "Yes" sets it to
	/// false, and both start the new-game fade.
	/// </summary>
	private void DrawMenuNewGameSkipTutorial()
	{
		if (m_settings.Language == TextManager.LANGUAGE_DE)
		{
			GUI.DrawTexture(new Rect(0.0f, 0.0f, MainMenu.GUI_WIDTH, MainMenu.GUI_HEIGHT), textureBgMainDE, ScaleMode.ScaleAndCrop);
		}
		else
		{
			GUI.DrawTexture(new Rect(0.0f, 0.0f, MainMenu.GUI_WIDTH, MainMenu.GUI_HEIGHT), textureBgMainEN, ScaleMode.ScaleAndCrop);
		}
		
		Rect rect = new Rect(MainMenu.GUI_WIDTH / 2.0f - 400.0f, 250.0f, 800.0f, 400.0f);
		GUI.Box(rect, m_textManager.GetText("ID_NEW_GAME"));
		
		GUI.BeginGroup(rect);
		
		GUI.Label(new Rect(20.0f, 100.0f, rect.width - 40.0f, 144.0f), m_textManager.GetText("ID_ASK_TUTORIAL"));
		
		if (GUI.Button(new Rect(20.0f, rect.height - 48.0f - 20.0f, 300.0f, 48.0f), m_textManager.GetText("ID_NO")))
		{
			PlaySfx(sfxButton);
			GameGlobals.skip_tutorial = true;
			m_state = State.FadeOutGameStarted;
		}
		if (GUI.Button(new Rect(rect.width - 300.0f - 20.0f, rect.height - 48.0f - 20.0f, 300.0f, 48.0f), m_textManager.GetText("ID_YES")))
		{
			PlaySfx(sfxButton);
			GameGlobals.skip_tutorial = false;
			m_state = State.FadeOutGameStarted;
		}
		
		GUI.EndGroup();
	}

	/// <summary>
	/// Styles are copied with new GUIStyle, so changing the font size or weight does not alter the
	/// shared skin's label style. The 960-wide box is centred at x = (1600 - 960) / 2 = 320, and
	/// each statistic row has its caption at x = 20 and its value at x = 350, 40 units below the
	/// row above.
	/// </summary>
	private void DrawMenuDayChanged()
	{
		// Styles
		GUIStyle labelNormal = new GUIStyle(guiSkin.FindStyle("label"));
		labelNormal.fontSize = 26;

		GUIStyle labelInfoText = new GUIStyle(guiSkin.FindStyle("label"));
		labelInfoText.fontStyle = FontStyle.Bold;

		GUIStyle labelNormalBold = new GUIStyle(guiSkin.FindStyle("label"));
		labelNormalBold.fontSize = 26;
		labelNormalBold.fontStyle = FontStyle.Bold;

		// Background
		GUI.DrawTexture(new Rect(0.0f, 0.0f, MainMenu.GUI_WIDTH, MainMenu.GUI_HEIGHT), textureBgDayChanged, ScaleMode.ScaleAndCrop);
		
		Rect rect = new Rect((MainMenu.GUI_WIDTH-960.0f)/2.0f, 70, 960.0f, 760.0f);
		GUI.Box(rect, m_textManager.GetText("ID_SCHICHT_BEENDET"));

		GUI.BeginGroup(rect);

		GUI.Label(new Rect(20.0f, 100.0f, rect.width - 40.0f, 120.0f), m_textDayChanged, labelNormal);
		
		GUI.Label(new Rect(20.0f, 240.0f, 350.0f, 40.0f), m_textManager.GetText("ID_TAGE_GESPIELT") + ":", labelNormal);
		GUI.Label(new Rect(350.0f, 240.0f, rect.width - 370.0f, 40.0f), GameGlobals.spieltage.ToString(), labelNormalBold);
			
		GUI.Label(new Rect(20.0f, 280.0f, 350.0f, 40.0f), m_textManager.GetText("ID_TAGE_UNFALLFREI") + ":", labelNormal);
		GUI.Label(new Rect(350.0f, 280.0f, rect.width - 370.0f, 40.0f), GameGlobals.unfallfreieTage.ToString(), labelNormalBold);
		
		GUI.Label(new Rect(20.0f, 320.0f, 350.0f, 40.0f), m_textManager.GetText("ID_ERSPIELTE_PUNKTE") + ":", labelNormal);
		GUI.Label(new Rect(350.0f, 320.0f, rect.width - 370.0f, 40.0f), GameGlobals.score.ToString(), labelNormalBold);

		GUI.Label(new Rect(20.0f, 360.0f, 350.0f, 40.0f), m_textManager.GetText("ID_AKTUELLER_RANG") + ":", labelNormal);
		// The rank is zero-based, but the text keys start at 01: rank 0 looks up ID_RANG_01, rank
		// 4 ID_RANG_05.
		GUI.Label(new Rect(350.0f, 360.0f, rect.width - 370.0f, 40.0f), m_textManager.GetText("ID_RANG_" + (GameGlobals.rang + 1).ToString("00")), labelNormalBold);
		GUI.Label(new Rect(20.0f, 400.0f, 350.0f, 40.0f), m_textManager.GetText("ID_ERFOLGREICHE_EINSAETZE") + ":", labelNormal);
		GUI.Label(new Rect(350.0f, 400.0f, rect.width - 370.0f, 40.0f), GameGlobals.erfolgreicheEinsaetze.ToString(), labelNormalBold);
		GUI.Label(new Rect(20.0f, 440.0f, 350.0f, 40.0f), m_textManager.GetText("ID_ERFOLGREICHE_GROSSEINSAETZE") + ":", labelNormal);
		GUI.Label(new Rect(350.0f, 440.0f, rect.width - 370.0f, 40.0f), GameGlobals.erfolgreicheGrosseinsaetze.ToString(), labelNormalBold);
		GUI.Label(new Rect(20.0f, 480.0f, 350.0f, 40.0f), m_textManager.GetText("ID_FEHLALARM_EINSAETZE") + ":", labelNormal);
		GUI.Label(new Rect(350.0f, 480.0f, rect.width - 370.0f, 40.0f), GameGlobals.fehlalarmEinsaetze.ToString(), labelNormalBold);

		// The promotion hint appears only below rank 7, so PUNKTE_RANG[rang + 1] is read only for
		// ranks 0 to 6.
		if (GameGlobals.rang < 7)
		{
			int punkte;
			// With a score reset the player will start again from zero, so the whole threshold is
			// shown. Otherwise only the remainder is shown; for example, a threshold of 500 with
			// 320 points gives 180.
			if (GameGlobals.score_reset)
			{
				punkte = GameGlobals.PUNKTE_RANG[GameGlobals.rang + 1];
			}
			else
			{
				punkte = GameGlobals.PUNKTE_RANG[GameGlobals.rang + 1] - GameGlobals.score;
			}
			// The text's $PUNKTE$ placeholder becomes the number followed by the localized word
			// for points. text2 names the next rank, so rank 2 looks up ID_AUFSTIEG_RANG_04.
			string text1 = m_textManager.GetText("ID_AUFSTIEG").Replace("$PUNKTE$", punkte + " " + m_textManager.GetText("ID_PUNKTE"));
			string text2 = m_textManager.GetText("ID_AUFSTIEG_RANG_" + (GameGlobals.rang + 2).ToString("00"));
			GUI.Label(new Rect(20.0f, 540.0f, rect.width - 40.0f, 120.0f), text1 + " " + text2, labelNormal);
		}

		if (GUI.Button(new Rect((rect.width-300.0f)/2.0f, rect.height - 48.0f - 20.0f, 300.0f, 48.0f), m_textManager.GetText("ID_CANCEL")))
		{
			PlaySfx(sfxButton);
			// A player who has already saved goes straight back to the main menu. Otherwise a
			// confirmation asks before the unsaved progress is left behind.
			if (m_gameSaved)
			{
				m_state = State.Main;
			}
			else
			{
				m_state = State.DayChangedConfirmCancel;
			}
		}
		if (GUI.Button(new Rect(20.0f, rect.height - 48.0f - 20.0f, 300.0f, 48.0f), m_textManager.GetText("ID_CONTINUE")))
		{
			PlaySfx(sfxButton);
			m_state = State.FadeOutGameContinued;
		}
		if (GUI.Button(new Rect(rect.width - 300.0f - 20.0f, rect.height - 48.0f - 20.0f, 300.0f, 48.0f), m_textManager.GetText("ID_SAVE")))
		{
			PlaySfx(sfxButton);
			// Rescans the folder and resets the selection to -1, so the save screen opens with
			// "new savegame" preselected.
			GetFileList();
			m_state = State.SaveGame;
		}

		GUI.EndGroup();
	}
	
	/// <summary>
	/// Background and dialog are the same as the summary screen's. "No" returns to the summary;
	/// "Yes" drops to the main menu without saving.
	/// </summary>
	private void DrawMenuDayChangedConfirmCancel()
	{
		GUI.DrawTexture(new Rect(0.0f, 0.0f, MainMenu.GUI_WIDTH, MainMenu.GUI_HEIGHT), textureBgDayChanged, ScaleMode.ScaleAndCrop);
		
		Rect rect = new Rect(MainMenu.GUI_WIDTH / 2.0f - 400.0f, 250.0f, 800.0f, 400.0f);
		GUI.Box(rect, m_textManager.GetText("ID_CANCEL_GAME"));
		
		GUI.BeginGroup(rect);
		// The label height 400 - 48 - 20 - 20 - 80 = 232 fills the space between the title area
		// and the button row, with a 20 unit gap.
		GUI.Label(new Rect(20.0f, 100.0f, rect.width - 40.0f, rect.height - 48.0f - 20.0f - 20.0f - 80.0f), m_textManager.GetText("ID_CONFIRM_CANCEL"));
		if (GUI.Button(new Rect(20.0f, rect.height - 48.0f - 20.0f, 300.0f, 48.0f), m_textManager.GetText("ID_NO")))
		{
			PlaySfx(sfxButton);
			m_state = State.DayChanged;
		}
		if (GUI.Button(new Rect(rect.width - 300.0f - 20.0f, rect.height - 48.0f - 20.0f, 300.0f, 48.0f), m_textManager.GetText("ID_YES")))
		{
			PlaySfx(sfxButton);
			m_state = State.Main;
		}
		GUI.EndGroup();
	}
	
	/// <summary>
	/// Lists the files from m_fileList as 48-unit rows inside a scroll view. The selected row is
	/// drawn as a plain label and every other row as a clickable button. Delete and Load are real
	/// buttons only while a row is selected; otherwise they are drawn as labels in the disabled
	/// style.
	/// </summary>
	private void DrawMenuLoadGame()
	{
		// Styles
		GUIStyle disabledButton = guiSkin.FindStyle("button_disabled");
		GUIStyle filelistLabelStyle = guiSkin.FindStyle("filelist_label");
		GUIStyle filelistButtonStyle = guiSkin.FindStyle("filelist_button");
		
		// Background
		if (m_settings.Language == TextManager.LANGUAGE_DE)
		{
			GUI.DrawTexture(new Rect(0.0f, 0.0f, MainMenu.GUI_WIDTH, MainMenu.GUI_HEIGHT), textureBgMainDE, ScaleMode.ScaleAndCrop);
		}
		else
		{
			GUI.DrawTexture(new Rect(0.0f, 0.0f, MainMenu.GUI_WIDTH, MainMenu.GUI_HEIGHT), textureBgMainEN, ScaleMode.ScaleAndCrop);
		}
		
		// Group frame
		Rect rect = new Rect((MainMenu.GUI_WIDTH-960.0f)/2.0f, 90, 960.0f, 720.0f);
		GUI.Box(rect, m_textManager.GetText("ID_LOAD_GAME"));
		
		// Begin group
		GUI.BeginGroup(rect);
		
		// Scroll area
		Rect viewRect = new Rect(30.0f, 100.0f, GUI_HEIGHT, 502.0f);
		// Content height grows with the file count, for example 12 files give 576 units. This
		// exceeds the 502-unit view and makes the scroll bar appear.
		Rect contentRect = new Rect(0.0f, 0.0f, viewRect.width - 50f, m_fileList.Length * 48);
		
		m_scrollPosition = GUI.BeginScrollView(viewRect, m_scrollPosition, contentRect);
		// A click is only recorded inside the loop and applied after it. This way every row in
		// this pass is drawn against the same selection.
		int selectedNew = -1;
		if (m_fileList != null)
		{
			for (int i = 0; i < m_fileList.Length; i++)
			{
				if (i == m_selectedFileIndex)
				{
					GUI.Label(new Rect(0.0f, i * 48, contentRect.width, 48.0f), m_fileList[i].Name, filelistLabelStyle);
				}
				else if (GUI.Button(new Rect(0.0f, i * 48, contentRect.width, 48.0f), m_fileList[i].Name, filelistButtonStyle))
				{
					PlaySfx(sfxButton);
					selectedNew = i;
				}
			}
		}
		if (selectedNew != -1)
		{
			m_selectedFileIndex = selectedNew;
		}
		// The path is recomputed from the index on each pass. The confirm dialogs that follow use
		// it without consulting the list again.
		if (m_selectedFileIndex != -1)
		{
			m_selectedFileName = m_fileList[m_selectedFileIndex].FullName;
		}
		else
		{
			m_selectedFileName = string.Empty;
		}
		GUI.EndScrollView();
		
		// Cancel button
		if (GUI.Button(new Rect(20.0f, rect.height - 48.0f - 20.0f, 300.0f, 48.0f), m_textManager.GetText("ID_CANCEL")))
		{
			PlaySfx(sfxButton);
			m_state = State.Main;
		}
		
		// Delete button
		if (m_selectedFileIndex != -1)
		{
			if (GUI.Button(new Rect((rect.width-300.0f)/2.0f, rect.height - 48.0f - 20.0f, 300.0f, 48.0f), m_textManager.GetText("ID_DELETE")))
			{
				PlaySfx(sfxButton);
				m_state = State.LoadGameConfirmDelete;
			}
		}
		else
		{
			GUI.Label(new Rect((rect.width-300.0f)/2.0f, rect.height - 48.0f - 20.0f, 300.0f, 48.0f), m_textManager.GetText("ID_DELETE"), disabledButton);
		}
		
		// Load button
		if (m_selectedFileIndex != -1)
		{
			if (GUI.Button(new Rect(rect.width - 300.0f - 20.0f, rect.height - 48.0f - 20.0f, 300.0f, 48.0f), m_textManager.GetText("ID_LOAD")))
			{
				if (m_selectedFileIndex != -1)
				{
					PlaySfx(sfxButton);
					m_state = State.LoadGameConfirm;
				}
			}
		}
		else
		{
			GUI.Label(new Rect(rect.width - 300.0f - 20.0f, rect.height - 48.0f - 20.0f, 300.0f, 48.0f), m_textManager.GetText("ID_LOAD"), disabledButton);
		}
		
		// End group
		GUI.EndGroup();
	}
	
	/// <summary>
	/// Shown when LoadGame reported failure. Close rescans the folder, so the list and selection
	/// start fresh.
	/// </summary>
	private void DrawMenuLoadGameError()
	{
		if (m_settings.Language == TextManager.LANGUAGE_DE)
		{
			GUI.DrawTexture(new Rect(0.0f, 0.0f, MainMenu.GUI_WIDTH, MainMenu.GUI_HEIGHT), textureBgMainDE, ScaleMode.ScaleAndCrop);
		}
		else
		{
			GUI.DrawTexture(new Rect(0.0f, 0.0f, MainMenu.GUI_WIDTH, MainMenu.GUI_HEIGHT), textureBgMainEN, ScaleMode.ScaleAndCrop);
		}
		
		Rect rect = new Rect(MainMenu.GUI_WIDTH / 2.0f - 400.0f, 250.0f, 800.0f, 400.0f);
		GUI.Box(rect, m_textManager.GetText("ID_ERROR"));
		
		GUI.BeginGroup(rect);
		GUI.Label(new Rect(20.0f, 100.0f, rect.width - 40.0f, rect.height - 48.0f - 20.0f - 20.0f - 80.0f), m_textManager.GetText("ID_ERROR_LOAD"));
		if (GUI.Button(new Rect((rect.width-300.0f)/2.0f, rect.height - 48.0f - 20.0f, 300.0f, 48.0f), m_textManager.GetText("ID_CLOSE")))
		{
			PlaySfx(sfxButton);
			GetFileList();
			m_state = State.LoadGame;
		}
		GUI.EndGroup();
	}
	
	private void DrawMenuLoadGameConfirm()
	{
		if (m_settings.Language == TextManager.LANGUAGE_DE)
		{
			GUI.DrawTexture(new Rect(0.0f, 0.0f, MainMenu.GUI_WIDTH, MainMenu.GUI_HEIGHT), textureBgMainDE, ScaleMode.ScaleAndCrop);
		}
		else
		{
			GUI.DrawTexture(new Rect(0.0f, 0.0f, MainMenu.GUI_WIDTH, MainMenu.GUI_HEIGHT), textureBgMainEN, ScaleMode.ScaleAndCrop);
		}
		
		Rect rect = new Rect(MainMenu.GUI_WIDTH / 2.0f - 400.0f, 250.0f, 800.0f, 400.0f);
		GUI.Box(rect, m_textManager.GetText("ID_LOAD_GAME"));
		
		GUI.BeginGroup(rect);
		
		GUI.Label(new Rect(20.0f, 100.0f, rect.width - 40.0f, rect.height - 48.0f - 20.0f - 20.0f - 80.0f), m_textManager.GetText("ID_CONFIRM_LOAD"));
		
		if (GUI.Button(new Rect(20.0f, rect.height - 48.0f - 20.0f, 300.0f, 48.0f), m_textManager.GetText("ID_NO")))
		{
			PlaySfx(sfxButton);
			GetFileList();
			m_state = State.LoadGame;
		}
		if (GUI.Button(new Rect(rect.width - 300.0f - 20.0f, rect.height - 48.0f - 20.0f, 300.0f, 48.0f), m_textManager.GetText("ID_YES")))
		{
			PlaySfx(sfxButton);
			// On success GameGlobals already holds the loaded values when the fade-out starts, and
			// Update later loads the level with neues_spiel set to false.
			if (LoadGame(m_selectedFileName))
			{
				m_state = State.FadeOutGameLoaded;
			}
			else
			{
				m_state = State.LoadGameError;
			}
		}
		
		GUI.EndGroup();
	}
	
	/// <summary>
	/// "Yes" deletes the selected file only when a path is set. Both answers rescan the folder,
	/// which removes the deleted entry and clears the selection before returning to the list.
	/// </summary>
	private void DrawMenuLoadGameConfirmDelete()
	{
		if (m_settings.Language == TextManager.LANGUAGE_DE)
		{
			GUI.DrawTexture(new Rect(0.0f, 0.0f, MainMenu.GUI_WIDTH, MainMenu.GUI_HEIGHT), textureBgMainDE, ScaleMode.ScaleAndCrop);
		}
		else
		{
			GUI.DrawTexture(new Rect(0.0f, 0.0f, MainMenu.GUI_WIDTH, MainMenu.GUI_HEIGHT), textureBgMainEN, ScaleMode.ScaleAndCrop);
		}
		
		Rect rect = new Rect(MainMenu.GUI_WIDTH / 2.0f - 400.0f, 250.0f, 800.0f, 400.0f);
		GUI.Box(rect, m_textManager.GetText("ID_DELETE_GAME"));
		
		GUI.BeginGroup(rect);
		
		GUI.Label(new Rect(20.0f, 100.0f, rect.width - 40.0f, rect.height - 48.0f - 20.0f - 20.0f - 80.0f), m_textManager.GetText("ID_CONFIRM_DELETE"));
		
		if (GUI.Button(new Rect(20.0f, rect.height - 48.0f - 20.0f, 300.0f, 48.0f), m_textManager.GetText("ID_NO")))
		{
			PlaySfx(sfxButton);
			GetFileList();
			m_state = State.LoadGame;
		}
		if (GUI.Button(new Rect(rect.width - 300.0f - 20.0f, rect.height - 48.0f - 20.0f, 300.0f, 48.0f), m_textManager.GetText("ID_YES")))
		{
			PlaySfx(sfxButton);
			if (m_selectedFileName != string.Empty)
			{
				File.Delete(m_selectedFileName);
			}
			GetFileList();
			m_state = State.LoadGame;
		}
		GUI.EndGroup();
	}
	
	/// <summary>
	/// Same layout as the load list, but row 0 is a fixed "new savegame" entry that stands for
	/// index -1, and file i is drawn one row lower at (i + 1) * 48. Content height is therefore
	/// (count + 1) * 48.
	/// </summary>
	private void DrawMenuSaveGame()
	{
		// Styles
		GUIStyle disabledButton = guiSkin.FindStyle("button_disabled");
		GUIStyle filelistLabelStyle = guiSkin.FindStyle("filelist_label");
		GUIStyle filelistButtonStyle = guiSkin.FindStyle("filelist_button");
		
		// Background
		GUI.DrawTexture(new Rect(0.0f, 0.0f, MainMenu.GUI_WIDTH, MainMenu.GUI_HEIGHT), textureBgDayChanged, ScaleMode.ScaleAndCrop);
		
		// Group frame
		Rect rect = new Rect((MainMenu.GUI_WIDTH-960.0f)/2.0f, 90, 960.0f, 720.0f);
		GUI.Box(rect, m_textManager.GetText("ID_SAVE_GAME"));
		
		// Begin group
		GUI.BeginGroup(rect);
		
		// Scroll area
		Rect viewRect = new Rect(30.0f, 100.0f, GUI_HEIGHT, 502.0f);
		Rect contentRect = new Rect(0.0f , 0.0f, viewRect.width - 50f, (m_fileList.Length + 1) * 48);
		
		m_scrollPosition = GUI.BeginScrollView(viewRect, m_scrollPosition, contentRect);
		
		// New save game
		if (m_selectedFileIndex == -1)
		{
			GUI.Label(new Rect(0.0f, 0.0f, contentRect.width, 48.0f), m_textManager.GetText("ID_NEW_SAVEGAME"), filelistLabelStyle);
		}
		else if (GUI.Button(new Rect(0.0f, 0.0f, contentRect.width, 48.0f), m_textManager.GetText("ID_NEW_SAVEGAME"), filelistButtonStyle))
		{
			PlaySfx(sfxButton);
			m_selectedFileIndex = -1;
		}
		
		int selectedNew = -1;
		if (m_fileList != null)
		{
			for (int i = 0; i < m_fileList.Length; i++)
			{
				if (i == m_selectedFileIndex)
				{
					GUI.Label(new Rect(0.0f, (i + 1) * 48, contentRect.width, 48.0f), m_fileList[i].Name, filelistLabelStyle);
				}
				else if (GUI.Button(new Rect(0.0f, (i + 1) * 48, contentRect.width, 48.0f), m_fileList[i].Name, filelistButtonStyle))
				{
					PlaySfx(sfxButton);
					selectedNew = i;
				}
			}
		}
		if (selectedNew != -1)
		{
			m_selectedFileIndex = selectedNew;
		}
		if (m_selectedFileIndex != -1)
		{
			m_selectedFileName = m_fileList[m_selectedFileIndex].FullName;
		}
		else
		{
			m_selectedFileName = string.Empty;
		}
		GUI.EndScrollView();
		
		// Cancel button
		if (GUI.Button(new Rect(20.0f, rect.height - 48.0f - 20.0f, 300.0f, 48.0f), m_textManager.GetText("ID_CANCEL")))
		{
			PlaySfx(sfxButton);
			m_state = State.DayChanged;
		}
		
		// Delete button
		if (m_selectedFileIndex != -1)
		{
			if (GUI.Button(new Rect((rect.width - 300.0f)/2.0f, rect.height - 48.0f - 20.0f, 300.0f, 48.0f), m_textManager.GetText("ID_DELETE")))
			{
				PlaySfx(sfxButton);
				m_state = State.SaveGameConfirmDelete;
			}
		}
		else
		{
			GUI.Label(new Rect((rect.width - 300.0f)/2.0f, rect.height - 48.0f - 20.0f, 300.0f, 48.0f), m_textManager.GetText("ID_DELETE"), disabledButton);
		}
		
		// Save button
		if (GUI.Button(new Rect(rect.width - 300.0f - 20.0f, rect.height - 48.0f - 20.0f, 300.0f, 48.0f), m_textManager.GetText("ID_SAVE")))
		{
			PlaySfx(sfxButton);
			if (m_selectedFileIndex != -1) {
				m_state = State.SaveGameConfirmOverwrite;
			} else {
				// Create new file
				m_savegameName = string.Empty;
				m_state = State.SaveGameEnterName;
			}
		}
		
		// End group
		GUI.EndGroup();
	}
	
	
	/// <summary>
	/// Keeps keyboard focus on the name field by focusing it on every pass, and limits input to 24
	/// characters. OK appears only once the name is non-empty.
	/// </summary>
	private void DrawMenuSaveGameEnterName()
	{
		GUIStyle disabledButton = guiSkin.FindStyle("button_disabled");

		GUI.DrawTexture(new Rect(0.0f, 0.0f, MainMenu.GUI_WIDTH, MainMenu.GUI_HEIGHT), textureBgDayChanged, ScaleMode.ScaleAndCrop);
		
		#region Savegame name dialog --------------------------------------------

		Rect rect = new Rect(MainMenu.GUI_WIDTH / 2.0f - 400.0f, 250.0f, 800.0f, 400.0f);
		GUI.Box(rect, m_textManager.GetText("ID_SAVE_GAME"));
		
		GUI.BeginGroup(rect);
		GUI.Label(new Rect(20.0f, 100.0f, rect.width - 40.0f, 48.0f), m_textManager.GetText("ID_ENTER_FILENAME"));
		GUI.SetNextControlName("savegame_filename_textfield");
		m_savegameName = GUI.TextField(new Rect(20.0f, 100.0f + 48.0f, rect.width - 40.0f, 48.0f), m_savegameName, 24);
		GUI.FocusControl("savegame_filename_textfield");
		if (GUI.Button(new Rect(20.0f, rect.height - 48.0f - 20.0f, 300.0f, 48.0f), m_textManager.GetText("ID_CANCEL")))
		{
			PlaySfx(sfxButton);
			m_state = State.SaveGame;
		}
		if (m_savegameName != string.Empty)
		{
			if (GUI.Button(new Rect(rect.width - 300.0f - 20.0f, rect.height - 48.0f - 20.0f, 300.0f, 48.0f), m_textManager.GetText("ID_OK")))
			{
				PlaySfx(sfxButton);
				// The typed name is turned into a .sav path in the save folder. If that path
				// matches a listed file, it goes through the overwrite confirmation instead of
				// being written at once.
				m_selectedFileName = MakeFullPath(m_savegameName);
				if (CheckIfFilenameExists(m_selectedFileName)) {
					m_state = State.SaveGameConfirmOverwrite;
				} else {
					// A successful save returns to the summary and marks the game as saved. A
					// failed one shows the save error dialog.
					if (SaveGame(m_selectedFileName)) {
						m_gameSaved = true;
						m_state = State.DayChanged;
					} else {
						m_state = State.SaveGameError;
					}
				}
			}
		}
		else
		{
			GUI.Label(new Rect(rect.width - 300.0f - 20.0f, rect.height - 48.0f - 20.0f, 300.0f, 48.0f), m_textManager.GetText("ID_OK"), disabledButton);
		}
		
		GUI.EndGroup();

		#endregion ----------------------------------------------------------------
	}
	
	/// <summary>
	/// Close rescans the folder, so a file that was written partly before the failure shows up, and
	/// returns to the save list with no selection.
	/// </summary>
	private void DrawMenuSaveGameError()
	{
		GUI.DrawTexture(new Rect(0.0f, 0.0f, MainMenu.GUI_WIDTH, MainMenu.GUI_HEIGHT), textureBgDayChanged, ScaleMode.ScaleAndCrop);
		
		Rect rect = new Rect(MainMenu.GUI_WIDTH / 2.0f - 400.0f, 250.0f, 800.0f, 400.0f);
		GUI.Box(rect, m_textManager.GetText("ID_ERROR"));
		GUI.BeginGroup(rect);
		GUI.Label(new Rect(20.0f, 100.0f, rect.width - 40.0f, rect.height - 48.0f - 20.0f - 20.0f - 80.0f), m_textManager.GetText("ID_ERROR_SAVE"));
		if (GUI.Button(new Rect((rect.width-300.0f)/2.0f, rect.height - 48.0f - 20.0f, 300.0f, 48.0f), m_textManager.GetText("ID_CLOSE")))
		{
			PlaySfx(sfxButton);
			GetFileList();
			m_state = State.SaveGame;
		}
		GUI.EndGroup();
	}
	
	/// <summary>
	/// Writes to m_selectedFileName, which is either a listed file chosen on the save screen or the
	/// path built in the name dialog. "No" rescans and returns to the list.
	/// </summary>
	private void DrawMenuSaveGameConfirmOverwrite()
	{
		GUI.DrawTexture(new Rect(0.0f, 0.0f, MainMenu.GUI_WIDTH, MainMenu.GUI_HEIGHT), textureBgDayChanged, ScaleMode.ScaleAndCrop);
		
		Rect rect = new Rect(MainMenu.GUI_WIDTH / 2.0f - 400.0f, 250.0f, 800.0f, 400.0f);
		GUI.Box(rect, m_textManager.GetText("ID_SAVE_GAME"));
		
		GUI.BeginGroup(rect);
		GUI.Label(new Rect(20.0f, 100.0f, rect.width - 40.0f, rect.height - 48.0f - 20.0f - 20.0f - 80.0f), m_textManager.GetText("ID_CONFIRM_OVERWRITE"));
		if (GUI.Button(new Rect(20.0f, rect.height - 48.0f - 20.0f, 300.0f, 48.0f), m_textManager.GetText("ID_NO")))
		{
			PlaySfx(sfxButton);
			GetFileList();
			m_state = State.SaveGame;
		}
		if (GUI.Button(new Rect(rect.width - 300.0f - 20.0f, rect.height - 48.0f - 20.0f, 300.0f, 48.0f), m_textManager.GetText("ID_YES")))
		{
			PlaySfx(sfxButton);
			if (SaveGame(m_selectedFileName)) {
				m_gameSaved = true;
				m_state = State.DayChanged;
			} else {
				m_state = State.SaveGameError;
			}
		}
		GUI.EndGroup();
	}
	
	/// <summary>
	/// Works like the load screen's delete dialog, but returns to the save list. After the rescan
	/// the selection is back on "new savegame".
	/// </summary>
	private void DrawMenuSaveGameConfirmDelete()
	{
		GUI.DrawTexture(new Rect(0.0f, 0.0f, MainMenu.GUI_WIDTH, MainMenu.GUI_HEIGHT), textureBgDayChanged, ScaleMode.ScaleAndCrop);
		
		Rect rect = new Rect(MainMenu.GUI_WIDTH / 2.0f - 400.0f, 250.0f, 800.0f, 400.0f);
		GUI.Box(rect, m_textManager.GetText("ID_DELETE_GAME"));
		GUI.BeginGroup(rect);
		GUI.Label(new Rect(20.0f, 100.0f, rect.width - 40.0f, rect.height - 48.0f - 20.0f - 20.0f - 80.0f), m_textManager.GetText("ID_CONFIRM_DELETE"));
		if (GUI.Button(new Rect(20.0f, rect.height - 48.0f - 20.0f, 300.0f, 48.0f), m_textManager.GetText("ID_NO")))
		{
			PlaySfx(sfxButton);
			GetFileList();
			m_state = State.SaveGame;
		}
		if (GUI.Button(new Rect(rect.width - 300.0f - 20.0f, rect.height - 48.0f - 20.0f, 300.0f, 48.0f), m_textManager.GetText("ID_YES")))
		{
			PlaySfx(sfxButton);
			if (m_selectedFileName != string.Empty)
			{
				File.Delete(m_selectedFileName);
			}
			GetFileList();
			m_state = State.SaveGame;
		}
		GUI.EndGroup();
	}
	
	/// <summary>
	/// Changes apply to the shared Settings at once while the screen is open. OK saves them, Reset
	/// restores and saves defaults, and Cancel writes the snapshot taken on entry back. Each of
	/// these applies the resolution and quality level only outside the editor.
	/// </summary>
	private void DrawOptionsMenu()
	{
		GUI.DrawTexture(new Rect(0.0f, 0.0f, MainMenu.GUI_WIDTH, MainMenu.GUI_HEIGHT), textureBgOptions, ScaleMode.ScaleAndCrop);
		
		// Styles
		GUIStyle optionsToggleGroup = guiSkin.FindStyle("options_toggle_group");
		GUIStyle buttonLeft = guiSkin.FindStyle("button_left");
		GUIStyle buttonRight = guiSkin.FindStyle("button_right");
		
		GUIStyle labelStyle1 = new GUIStyle(guiSkin.GetStyle("label"));
		labelStyle1.alignment = TextAnchor.MiddleRight;
		
		GUIStyle labelStyle2 = new GUIStyle(guiSkin.GetStyle("label"));
		labelStyle2.alignment = TextAnchor.MiddleCenter;
		
		// Settings
		float sfxVolume = m_settings.SfxVolume;
		float musicVolume = m_settings.MusicVolume;
		
		// Group frame
		Rect rect = new Rect(320.0f, 90, 960.0f, 720.0f);
		GUI.Box(rect, m_textManager.GetText("ID_OPTIONS"));
		
		// Begin group
		GUI.BeginGroup(rect);
		
		// Labels
		GUI.Label(new Rect(30.0f, 100.0f, 330.0f, 48.0f), m_textManager.GetText("ID_MUSIC"), labelStyle1);
		// The SFX row sits 2 * 29 = 58 units below the music row, the same spacing used for the
		// slider.
		GUI.Label(new Rect(30.0f, 100.0f + 2.0f * 29.0f, 330.0f, 48.0f), m_textManager.GetText("ID_SFX"), labelStyle1);
		GUI.Label(new Rect(30.0f, 246.0f, 330.0f, 48.0f), m_textManager.GetText("ID_VIDEOMODE"), labelStyle1);
		GUI.Label(new Rect(30.0f, 304.0f, 330.0f, 48.0f), m_textManager.GetText("ID_QUALITY"), labelStyle1);
		GUI.Label(new Rect(30.0f, 392.0f, 330.0f, 48.0f), m_textManager.GetText("ID_OBJECT_DETAIL"), labelStyle1);
		GUI.Label(new Rect(30.0f, 450.0f, 330.0f, 48.0f), m_textManager.GetText("ID_REALTIME_REFLECTIONS"), labelStyle1);
		GUI.Label(new Rect(30.0f, 508.0f, 330.0f, 48.0f), m_textManager.GetText("ID_MONITORING_CAMERAS"), labelStyle1);
		GUI.Label(new Rect(30.0f, 566.0f, 330.0f, 48.0f), m_textManager.GetText("ID_LENGTH_OF_DAY"), labelStyle1);
		
		// Volumes
		musicVolume = GUI.HorizontalSlider(new Rect(390.0f, 109.0f, 300.0f, 30.0f), m_settings.MusicVolume, 0.0f, 1.0f);
		sfxVolume = GUI.HorizontalSlider(new Rect(390.0f, 109.0f + 2.0f * 29.0f, 300.0f, 30.0f), m_settings.SfxVolume, 0.0f, 1.0f);
		
		// Video mode
		int videoModeIndex;
		// Outside the editor, the left and right arrows move one step through Screen.resolutions,
		// clamped at both ends: index 0 stays 0, and the last index stays last. In the editor they
		// only play the click.
		if (GUI.Button(new Rect(390.0f, 255.0f, 33.0f, 30.0f), string.Empty, buttonLeft))
		{
			PlaySfx(sfxButton);
			if (!Application.isEditor) {
				videoModeIndex = m_settings.GetVideoModeIndex(m_settings.VideoMode);
				if (videoModeIndex > 0)
				{
					videoModeIndex--;
				}
				m_settings.VideoMode = Screen.resolutions[videoModeIndex];
			}
		}
		GUI.Label(new Rect(433.0f, 100.0f + 146.0f, 214.0f, 48.0f), m_settings.GetVideoModeDesc(m_settings.VideoMode), labelStyle2);
		// Placed at x = 390 + 48 + 214 + 5 = 657, right of the 214-wide description label that
		// starts at 433.
		if (GUI.Button(new Rect(390.0f + 48.0f + 214.0f + 5.0f, 255.0f, 33.0f, 30.0f), string.Empty, buttonRight))
		{
			PlaySfx(sfxButton);
			if (!Application.isEditor) {
				videoModeIndex = m_settings.GetVideoModeIndex(m_settings.VideoMode);
				if (videoModeIndex < Screen.resolutions.Length - 1)
				{
					videoModeIndex++;
				}
				m_settings.VideoMode = Screen.resolutions[videoModeIndex];
			}
		}
		
		// Quality mode
		if (GUI.Button(new Rect(390.0f, 313.0f, 33.0f, 30.0f), string.Empty, buttonLeft))
		{
			PlaySfx(sfxButton);
			// Steps down one level and wraps from Fastest around to Fantastic, so the left arrow
			// never gets stuck.
			switch (m_settings.QualityLevel)
			{
			case QualityLevel.Fastest:
				m_settings.QualityLevel = QualityLevel.Fantastic;
				break;
			case QualityLevel.Fast:
				m_settings.QualityLevel = QualityLevel.Fastest;
				break;
			case QualityLevel.Simple:
				m_settings.QualityLevel = QualityLevel.Fast;
				break;
			case QualityLevel.Good:
				m_settings.QualityLevel = QualityLevel.Simple;
				break;
			case QualityLevel.Beautiful:
				m_settings.QualityLevel = QualityLevel.Good;
				break;
			case QualityLevel.Fantastic:
				m_settings.QualityLevel = QualityLevel.Beautiful;
				break;
			}
		}
		
		Rect labelRect = new Rect(433.0f, 304.0f, 214.0f, 48.0f);
		switch (m_settings.QualityLevel)
		{
		case QualityLevel.Fastest:
			GUI.Label(labelRect, m_textManager.GetText("ID_QUALITY_FASTEST"), labelStyle2);
			break;
		case QualityLevel.Fast:
			GUI.Label(labelRect, m_textManager.GetText("ID_QUALITY_FAST"), labelStyle2);
			break;
		case QualityLevel.Simple:
			GUI.Label(labelRect, m_textManager.GetText("ID_QUALITY_SIMPLE"), labelStyle2);
			break;
		case QualityLevel.Good:
			GUI.Label(labelRect, m_textManager.GetText("ID_QUALITY_GOOD"), labelStyle2);
			break;
		case QualityLevel.Beautiful:
			GUI.Label(labelRect, m_textManager.GetText("ID_QUALITY_BEAUTIFUL"), labelStyle2);
			break;
		case QualityLevel.Fantastic:
			GUI.Label(labelRect, m_textManager.GetText("ID_QUALITY_FANTASTIC"), labelStyle2);
			break;
		}
		// Steps up one level and wraps from Fantastic back to Fastest, the mirror of the left
		// arrow.
		if (GUI.Button(new Rect(390.0f + 48.0f + 214.0f + 5.0f, 313.0f, 33.0f, 30.0f), string.Empty, buttonRight))
		{
			PlaySfx(sfxButton);
			switch (m_settings.QualityLevel)
			{
			case QualityLevel.Fastest:
				m_settings.QualityLevel = QualityLevel.Fast;
				break;
			case QualityLevel.Fast:
				m_settings.QualityLevel = QualityLevel.Simple;
				break;
			case QualityLevel.Simple:
				m_settings.QualityLevel = QualityLevel.Good;
				break;
			case QualityLevel.Good:
				m_settings.QualityLevel = QualityLevel.Beautiful;
				break;
			case QualityLevel.Beautiful:
				m_settings.QualityLevel = QualityLevel.Fantastic;
				break;
			case QualityLevel.Fantastic:
				m_settings.QualityLevel = QualityLevel.Fastest;
				break;
			}
		}
		
		// Group buttons
		int objectDetail = m_settings.ObjectDetail;
		int realtimeReflections = m_settings.RealtimeReflections;
		int monitoringCameras = m_settings.MonitoringCameras;
		int lengthOfDay = m_settings.LengthOfDay;
		
		// Three segments, so each option is stored as an index from 0 to 2. The localized captions
		// are drawn as separate labels over the segments at x = 430, 600 and 770.
		string[] strings = new string[3];
		strings[0] = "A";
		strings[1] = "B";
		strings[2] = "C";

		// The chosen index is written straight into Settings on every pass. OK saves it, and
		// GameGlobals receives it only when a game is started, loaded or continued.
		m_settings.ObjectDetail = GUI.Toolbar(new Rect(390.0f, 401.0f, 510.0f, 30.0f), objectDetail, strings, optionsToggleGroup);
		m_settings.RealtimeReflections = GUI.Toolbar(new Rect(390.0f, 459.0f, 510.0f, 30.0f), realtimeReflections, strings, optionsToggleGroup);
		m_settings.MonitoringCameras = GUI.Toolbar(new Rect(390.0f, 517.0f, 510.0f, 30.0f), monitoringCameras, strings, optionsToggleGroup);
		m_settings.LengthOfDay = GUI.Toolbar(new Rect(390.0f, 575.0f, 510.0f, 30.0f), lengthOfDay, strings, optionsToggleGroup);
		
		GUI.Label(new Rect(430.0f, 392.0f, 110.0f, 48.0f), m_textManager.GetText("ID_LOW"));
		GUI.Label(new Rect(600.0f, 392.0f, 110.0f, 48.0f), m_textManager.GetText("ID_MEDIUM"));
		GUI.Label(new Rect(770.0f, 392.0f, 110.0f, 48.0f), m_textManager.GetText("ID_HIGH"));

		GUI.Label(new Rect(430.0f, 450.0f, 110.0f, 48.0f), m_textManager.GetText("ID_OFF"));
		GUI.Label(new Rect(600.0f, 450.0f, 110.0f, 48.0f), m_textManager.GetText("ID_LOW"));
		GUI.Label(new Rect(770.0f, 450.0f, 110.0f, 48.0f), m_textManager.GetText("ID_HIGH"));
		
		GUI.Label(new Rect(430.0f, 508.0f, 110.0f, 48.0f), m_textManager.GetText("ID_LOW"));
		GUI.Label(new Rect(600.0f, 508.0f, 110.0f, 48.0f), m_textManager.GetText("ID_MEDIUM"));
		GUI.Label(new Rect(770.0f, 508.0f, 110.0f, 48.0f), m_textManager.GetText("ID_HIGH"));

		GUI.Label(new Rect(430.0f, 566.0f, 110.0f, 48.0f), m_textManager.GetText("ID_LENGTH_OF_DAY_SHORT"));
		GUI.Label(new Rect(600.0f, 566.0f, 110.0f, 48.0f), m_textManager.GetText("ID_LENGTH_OF_DAY_NORMAL"));
		GUI.Label(new Rect(770.0f, 566.0f, 110.0f, 48.0f), m_textManager.GetText("ID_LENGTH_OF_DAY_LONG"));

		m_settings.SfxVolume = sfxVolume;
		m_settings.MusicVolume = musicVolume;
		
		// Buttons
		if (GUI.Button(new Rect(20.0f, rect.height - 48.0f - 20.0f, 300.0f, 48.0f), m_textManager.GetText("ID_CANCEL")))
		{
			PlaySfx(sfxButton);
			
			// Compares the screen's actual resolution with the mode now in Settings. This is done
			// before the snapshot below overwrites VideoMode.
			int index1 = m_settings.GetVideoModeIndex(Screen.currentResolution);
			int index2 = m_settings.GetVideoModeIndex(m_settings.VideoMode);
			
			bool switchVideoMode = index1 != index2;
			
			// Restores the snapshot taken when Options was opened from the main menu.
			m_settings.SfxVolume = oldSfxVolume;
			m_settings.MusicVolume = oldMusicVolume;
			m_settings.VideoMode = oldVideoMode;
			m_settings.QualityLevel = oldQualityLevel;
			m_settings.ObjectDetail = oldObjectDetail;
			m_settings.RealtimeReflections = oldRealtimeReflections;
			m_settings.MonitoringCameras = oldMonitoringCameras;
			m_settings.LengthOfDay = oldLengthOfDay;

			if (!Application.isEditor) {
				if (switchVideoMode)
				{
					// Always full screen, using the width, height and refresh rate that Settings
					// holds after the values above were written back.
					Screen.SetResolution(m_settings.ScreenWidth, m_settings.ScreenHeight, true, m_settings.RefreshRate);
				}
				QualitySettings.currentLevel = m_settings.QualityLevel;
			}
			
			m_state = State.Main;
		}
		// Restore replaces all settings with defaults and saves them right away. Unlike Cancel and
		// OK, it stays on the Options screen.
		if (GUI.Button(new Rect((rect.width-300.0f)/2.0f, rect.height - 48.0f - 20.0f, 300.0f, 48.0f), m_textManager.GetText("ID_RESET")))
		{
			PlaySfx(sfxButton);
			
			int index1 = m_settings.GetVideoModeIndex(Screen.currentResolution);
			int index2 = m_settings.GetVideoModeIndex(m_settings.VideoMode);
			
			bool switchVideoMode = index1 != index2;

			m_settings.Restore();

			// Restore resets all settings, including CanSkipTutorial. The value captured at Start
			// is put back before saving, so a reset never re-locks or unlocks the skip-tutorial option.
			m_settings.CanSkipTutorial = GameGlobals.skip_tutorial_enabled;
			m_settings.Save();
		
			if (!Application.isEditor) {
				if (switchVideoMode)
				{
					Screen.SetResolution(m_settings.ScreenWidth, m_settings.ScreenHeight, true, m_settings.RefreshRate);
				}
				QualitySettings.currentLevel = m_settings.QualityLevel;
			}
		}
		if (GUI.Button(new Rect(rect.width - 300.0f - 20.0f, rect.height - 48.0f - 20.0f, 300.0f, 48.0f), m_textManager.GetText("ID_OK")))
		{
			PlaySfx(sfxButton);
			
			// Compared before saving. The screen is switched only when the selected mode differs
			// from the one in use, and the quality level is applied in either case.
			int index1 = m_settings.GetVideoModeIndex(Screen.currentResolution);
			int index2 = m_settings.GetVideoModeIndex(m_settings.VideoMode);
			
			bool switchVideoMode = index1 != index2;

			m_settings.Save();

			if (!Application.isEditor) {
				if (switchVideoMode)
				{
					Screen.SetResolution(m_settings.ScreenWidth, m_settings.ScreenHeight, true, m_settings.RefreshRate);
				}
				QualitySettings.currentLevel = m_settings.QualityLevel;
			}
			
			m_state = State.Main;
		}
		
		GUI.EndGroup();
	}
	
	/// <summary>
	/// Credit lines come from the keys ID_CREDITS_01 to ID_CREDITS_10 in three copied styles: large
	/// bold headings, normal entries, and a word-wrapped italic block at the bottom.
	/// </summary>
	private void DrawCreditsMenu()
	{
		GUIStyle textStyle1 = new GUIStyle(guiSkin.FindStyle("label"));
		textStyle1.fontSize = 36;
		textStyle1.fontStyle = FontStyle.Bold;
		textStyle1.alignment = TextAnchor.MiddleCenter;
		
		GUIStyle textStyle2 = new GUIStyle(guiSkin.FindStyle("label"));
		textStyle2.fontSize = 30;
		textStyle2.fontStyle = FontStyle.Normal;
		textStyle2.alignment = TextAnchor.MiddleCenter;
		
		GUIStyle textStyle3 = new GUIStyle(guiSkin.FindStyle("label"));
		textStyle3.fontSize = 26;
		textStyle3.fontStyle = FontStyle.Italic;
		textStyle3.alignment = TextAnchor.MiddleLeft;
		textStyle3.wordWrap = true;
		
		GUI.DrawTexture(new Rect(0.0f, 0.0f, MainMenu.GUI_WIDTH, MainMenu.GUI_HEIGHT), textureBgCredits, ScaleMode.ScaleAndCrop);
		
		float rectWidth = 1200.0f;
		float rectHeight = 840.0f;
		
		float rectStartY = 40.0f;
		// Centres the box horizontally, (1600 - 1200) / 2 = 200.
		float rectStartX = (MainMenu.GUI_WIDTH - rectWidth) / 2.0f;

		GUI.Box(new Rect(rectStartX, rectStartY, rectWidth, rectHeight), string.Empty);
		GUI.BeginGroup(new Rect(rectStartX, rectStartY, rectWidth, rectHeight));
		
		// Section 1
		GUI.Label(new Rect(20.0f, 40.0f, rectWidth - 40.0f, 48.0f), m_textManager.GetText("ID_CREDITS_01"), textStyle1);
		GUI.Label(new Rect(20.0f, 100.0f, rectWidth - 40.0f, 32.0f), m_textManager.GetText("ID_CREDITS_02"), textStyle2);
		GUI.Label(new Rect(20.0f, 150.0f, rectWidth - 40.0f, 32.0f), m_textManager.GetText("ID_CREDITS_03"), textStyle2);

		// Section 2
		GUI.Label(new Rect(20.0f, 250.0f, rectWidth - 40.0f, 48.0f), m_textManager.GetText("ID_CREDITS_04"), textStyle1);
		GUI.Label(new Rect(20.0f, 300.0f, rectWidth - 40.0f, 48.0f), m_textManager.GetText("ID_CREDITS_05"), textStyle2);
		GUI.Label(new Rect(20.0f, 350.0f, rectWidth - 40.0f, 48.0f), m_textManager.GetText("ID_CREDITS_06"), textStyle2);
		GUI.Label(new Rect(20.0f, 400.0f, rectWidth - 40.0f, 48.0f), m_textManager.GetText("ID_CREDITS_07"), textStyle2);
		GUI.Label(new Rect(20.0f, 450.0f, rectWidth - 40.0f, 48.0f), m_textManager.GetText("ID_CREDITS_08"), textStyle2);
		GUI.Label(new Rect(20.0f, 500.0f, rectWidth - 40.0f, 48.0f), m_textManager.GetText("ID_CREDITS_09"), textStyle2);

		// Disclaimer
		GUI.Label(new Rect(40.0f, 580.0f, rectWidth - 80.0f, 140.0f), m_textManager.GetText("ID_CREDITS_10"), textStyle3);

		// Centred in the 1200-wide group at x = (1200 - 300) / 2 = 450, and placed 68 units above
		// the box's bottom edge.
		if (GUI.Button(new Rect((rectWidth-300.0f)/2.0f, rectHeight - 48.0f - 20.0f, 300.0f, 48.0f), m_textManager.GetText("ID_BACK")))
		{
			PlaySfx(sfxButton);
			m_state = State.Main;
		}

		GUI.EndGroup();
	}
	
	/// <summary>
	/// Writes the progress values in a fixed order, then asks Crc32 to append a checksum to the
	/// closed file. It returns false if the write throws or the checksum step fails. LoadGame reads
	/// the same fields in the same order, so any change to one list must be made to the other.
	/// </summary>
	private bool SaveGame(string path)
	{
		bool result = true;
		
		try
		{
			// FileMode.Create creates the file or truncates an existing one, so an overwrite
			// replaces the whole content. The using block closes the stream before the checksum is
			// appended.
			using (BinaryWriter bw = new BinaryWriter(new FileStream(path, FileMode.Create)))
			{
				int score;
				// With a score reset pending the file stores 0 points, matching what continuing
				// would do.
				if (GameGlobals.score_reset)
				{
					score = 0;
				}
				else
				{
					score = GameGlobals.score;
				}
				
				// LoadGame reads back six Int32 values followed by sixteen Single values, 88 bytes
				// in all, before the checksum.
				bw.Write(score);
				bw.Write(GameGlobals.rang);
				bw.Write(GameGlobals.spieltage);
				bw.Write(GameGlobals.unfallfreieTage);
				bw.Write(GameGlobals.erfolgreicheEinsaetze);
				bw.Write(GameGlobals.fehlalarmEinsaetze);
				bw.Write(GameGlobals.florian1_tankstand);
				bw.Write(GameGlobals.florian2_tankstand);
				bw.Write(GameGlobals.florian3_tankstand);
				bw.Write(GameGlobals.florian3_wasserfuellstand);
				bw.Write(GameGlobals.florian4_tankstand);
				bw.Write(GameGlobals.florian4_wasserfuellstand);
				bw.Write(GameGlobals.florian5_tankstand);
				bw.Write(GameGlobals.florian5_wasserfuellstand);
				bw.Write(GameGlobals.florian6_tankstand);
				bw.Write(GameGlobals.florian6_wasserfuellstand);
				bw.Write(GameGlobals.florian9_tankstand);
				bw.Write(GameGlobals.florian9_wasserfuellstand);
				bw.Write(GameGlobals.florian10_tankstand);
				bw.Write(GameGlobals.florian10_wasserfuellstand);
				bw.Write(GameGlobals.florian11_tankstand);
				bw.Write(GameGlobals.florian11_wasserfuellstand);
			}
		}
		catch
		{
			Debug.LogError("Error while creating savegame!");
			result = false;
		}
		
		if (result)
		{
			result = Crc32.CalcAndAppendChecksum(path);
			if (!result)
			{
				Debug.LogError("Error while creating CRC for savegame!");
			}
		}
		
		return result;
	}
	
	/// <summary>
	/// The checksum is verified first. A file that fails leaves GameGlobals untouched and returns
	/// false. After that, values are assigned as they are read, so an exception partway through
	/// leaves the fields read so far changed while the method still returns false.
	/// </summary>
	private bool LoadGame(string path)
	{
		bool result = Crc32.VerifyChecksum(path);
		if (!result)
		{
			Debug.LogError("CRC check failed!");
			return false;
		}

		try
		{
			// FileMode.Open requires an existing file. A missing one throws and is reported as a
			// load failure through the catch.
			using (BinaryReader br = new BinaryReader(new FileStream(path, FileMode.Open)))
			{
				GameGlobals.score = br.ReadInt32();
				GameGlobals.rang = br.ReadInt32();
				GameGlobals.spieltage = br.ReadInt32();
				GameGlobals.unfallfreieTage = br.ReadInt32();
				GameGlobals.erfolgreicheEinsaetze = br.ReadInt32();
				GameGlobals.fehlalarmEinsaetze = br.ReadInt32();
				GameGlobals.florian1_tankstand = br.ReadSingle();
				GameGlobals.florian2_tankstand = br.ReadSingle();
				GameGlobals.florian3_tankstand = br.ReadSingle();
				GameGlobals.florian3_wasserfuellstand = br.ReadSingle();
				GameGlobals.florian4_tankstand = br.ReadSingle();
				GameGlobals.florian4_wasserfuellstand = br.ReadSingle();
				GameGlobals.florian5_tankstand = br.ReadSingle();
				GameGlobals.florian5_wasserfuellstand = br.ReadSingle();
				GameGlobals.florian6_tankstand = br.ReadSingle();
				GameGlobals.florian6_wasserfuellstand = br.ReadSingle();
				GameGlobals.florian9_tankstand = br.ReadSingle();
				GameGlobals.florian9_wasserfuellstand = br.ReadSingle();
				GameGlobals.florian10_tankstand = br.ReadSingle();
				GameGlobals.florian10_wasserfuellstand = br.ReadSingle();
				GameGlobals.florian11_tankstand = br.ReadSingle();
				GameGlobals.florian11_wasserfuellstand = br.ReadSingle();
			}
		}
		catch
		{
			Debug.LogError("Error while loading savegame!");
			result = false;
		}
		
		return result;
	}

	/// <summary>
	/// Maps the 1600 by 900 canvas onto the main camera's pixel rect. For a 1920 by 1080 rect
	/// starting at (0, 0) both scale factors are 1920 / 1600 = 1080 / 900 = 1.2, so a button at x =
	/// 55 lands at pixel 66.
	/// </summary>
	private void SetGUIMatrix()
	{
		// Pixel rect of camera
		float pixelLeft = Camera.main.camera.pixelRect.x;
		float pixelBottom = Camera.main.camera.pixelRect.y;
		float scaleX = Camera.main.camera.pixelRect.width / MainMenu.GUI_WIDTH;
		float scaleY = Camera.main.camera.pixelRect.height / MainMenu.GUI_HEIGHT;

		GUI.matrix = Matrix4x4.TRS(new Vector3(pixelLeft, pixelBottom, 0), Quaternion.identity, new Vector3(scaleX, scaleY, 1));
	}
	
	/// <summary>
	/// While disabled, which is used during fades, the passed alpha is doubled. A fade value of
	/// 0.25 gives 0.5, and anything from 0.5 upward is fully opaque.
	/// </summary>
	private void SetGUIAlpha(bool enabled, float alpha)
	{
		GUI.enabled = enabled;
		if (enabled)
		{
			GUI.color = new Color(1.0f, 1.0f, 1.0f, alpha);
		}
		else
		{
			GUI.color = new Color(1.0f, 1.0f, 1.0f, 2.0f * alpha);
		}
	}
	
	private void PlaySfx(AudioClip clip)
	{
		// Uses the current SFX volume from Settings. Slider changes therefore affect the next
		// click.
		audioSourceSfx.PlayOneShot(clip, m_settings.SfxVolume);
	}
	
	/// <summary>
	/// Looks only at the top level of the persistent data folder. The pattern "*.sav*" matches any
	/// name whose extension begins with .sav. Every call also clears the selection and scroll
	/// position, so the screens that call it always start with nothing selected.
	/// </summary>
	private void GetFileList()
	{
		DirectoryInfo di = new DirectoryInfo(Application.persistentDataPath);
		m_fileList = di.GetFiles("*.sav*");
		m_selectedFileName = string.Empty;
		m_selectedFileIndex = -1;
		m_scrollPosition = Vector2.zero;
	}
	
	/// <summary>
	/// Checks only the list from the last GetFileList, not the disk. Listed paths have backslashes
	/// turned into forward slashes to match the "/" that MakeFullPath uses. The comparison ignores
	/// case, so "Save1.sav" matches "save1.sav".
	/// </summary>
	private bool CheckIfFilenameExists(string filename)
	{
		bool result = false;
		for (int i = 0; i < m_fileList.Length; i++) {
			string fn = m_fileList[i].FullName.Replace("\\", "/");
			if (String.Compare(filename, fn, true) == 0) {
				result = true;
				break;
			}
		}
		return result;
	}
	
	/// <summary>
	/// Puts the name in the persistent data folder and forces a .sav extension. "run" becomes
	/// ".../run.sav", and "run.txt" loses ".txt" and also becomes ".../run.sav". Only the last
	/// extension is removed, so "a.b.c" gives "a.b.sav".
	/// </summary>
	private string MakeFullPath(string filename)
	{
		// Path
		string path = Application.persistentDataPath + "/" + filename;
		
		// Remove extension, if provided any
		string ext = Path.GetExtension(path);
		if (ext.Length > 0) {
			path = path.Substring(0, path.Length - ext.Length);
		}
		// Add .sav extension
		path += ".sav";
		
		return path;
	}
	
	#endregion ----------------------------------------------------------------
}
