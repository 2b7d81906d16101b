/*
 * Runs the whole game as static state and methods. Main drives the frame loop, and Init and
 * LoadContent create the shared systems and enter the splash state. Each frame, Update filters the
 * accelerometer, and Render turns touches into taps or drags, dispatches them by the integer
 * _state and draws that state's screen. Screens are built from OnEnter, Render, Input and OnLeave
 * methods that share the Textures table, the ButtonSystem and one fade; the fade's FadeFinished
 * flag tells Render methods when to act on the chosen PressedMenu. Play runs from a cut scene
 * through StartGame, CreateLevel and RenderInGame to a landing that opens the store, completes the
 * level or, after the last life, fails it, with EndLevel saving each outcome. Progress, purchases
 * and statistics live in MyShip and static fields and pass through a fixed-order binary record in
 * SaveGame and LoadGame, while options use a separate file.
 */
using System;
using System.IO;
using System.Diagnostics;

using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Audio;

namespace BlueSkies {
	/// <summary>
	/// Every method of this class is static, so screens share state only through the static fields
	/// below; the nested classes are plain data holders for levels and cut scenes.
	/// </summary>
	public class BlueSkiesGame {
// Data Strucctures

		public class LevelDesc {
			/// <summary>
			/// Per-level spawn settings. NumEnemies seeds NumEnemiesLeft in story mode. EnemyFlags
			/// is a mask of the TANK1..TANKTARGET bits, and CreateLevel tests it against 1 &lt;&lt;
			/// type for each randomly drawn enemy type.
			/// </summary>
			public int NumEnemies;
			public int EnemyFlags;
		 
			public LevelDesc(int ne, int ef) {
				NumEnemies = ne;
				EnemyFlags = ef;
			}
		}
				
		/// <summary>
		/// One text row of a page. FontNumber 0 marks a header row, which RenderCutScene follows
		/// with an extra 52-pixel gap; any other value gets normal single spacing.
		/// </summary>
		public class CutSceneLine {
			public string Text;
			public int FontNumber;
		}
		
		/// <summary>
		/// A page holds five line slots but only the first NumLines are typed, drawn or read. Slots
		/// past NumLines may hold null text, but every slot below NumLines needs non-null text,
		/// because RenderCutScene and InputCutScene read its Length.
		/// </summary>
		public class CutScenePage {
			public int NumLines;
			public CutSceneLine[] Lines;
		
			/// <summary>
			/// AvatarNum -1 shows no portrait. Values 0 through 3 are replaced by PlayerAvatar when
			/// the page starts and is drawn, and 4 and up select that AvatarList entry directly.
			/// </summary>
			public int AvatarNum;
			/// <summary>
			/// AvatarPosition 0 puts the portrait at x 80 and the text at x 520; any other value
			/// puts the portrait at x 880 and the text at x 480.
			/// </summary>
			public int AvatarPosition;
			public int SoundEffect;
		
			/// <summary>
			/// Always allocates five CutSceneLine objects, so every Lines index below 5 is
			/// non-null, then copies the five text/font pairs into them in order. nl is stored as
			/// given, without checking it against how many texts are non-null.
			/// </summary>
			public CutScenePage (int nl, string line1, int font1, string line2, int font2,
				string line3, int font3, string line4, int font4, string line5, int font5, int anum, int apos, int se)
			{
				Lines = new CutSceneLine[5];
				
				for(int i = 0; i<5; i++)
					Lines[i] = new CutSceneLine();
				
				NumLines = nl;
					
				AvatarNum = anum;
				AvatarPosition = apos;
				SoundEffect = se;
						
				Lines[0].Text = line1;
				Lines[1].Text = line2;
				Lines[2].Text = line3;
				Lines[3].Text = line4;
				Lines[4].Text = line5;
									
				Lines[0].FontNumber = font1;
				Lines[1].FontNumber = font2;
				Lines[2].FontNumber = font3;
				Lines[3].FontNumber = font4;
				Lines[4].FontNumber = font5;					
			}
		}
		
		/// <summary>
		/// A fixed array of 20 page slots. The scene's length is the number of pages before the
		/// first null, as GetCutSceneLength counts, so pages must be packed at the front with nulls
		/// after them.
		/// </summary>
		public class CutScene {
			public CutScenePage[] PageList;
			
			/// <summary>
			/// Stores p1 to p20 into slots 0 to 19 in order; callers pass null for every unused
			/// trailing slot.
			/// </summary>
			public CutScene(CutScenePage p1, CutScenePage p2, CutScenePage p3, CutScenePage p4, 
				CutScenePage p5, CutScenePage p6, CutScenePage p7, CutScenePage p8, 
				CutScenePage p9, CutScenePage p10, CutScenePage p11, CutScenePage p12, 
				CutScenePage p13, CutScenePage p14, CutScenePage p15, CutScenePage p16, 
				CutScenePage p17, CutScenePage p18, CutScenePage p19, CutScenePage p20)
			{			
				PageList = new CutScenePage[20];
				
				PageList[0] = p1;
				PageList[1] = p2;
				PageList[2] = p3;
				PageList[3] = p4;
				PageList[4] = p5;
				PageList[5] = p6;
				PageList[6] = p7;
				PageList[7] = p8;
				PageList[8] = p9;
				PageList[9] = p10;
				PageList[10] = p11;
				PageList[11] = p12;
				PageList[12] = p13;
				PageList[13] = p14;
				PageList[14] = p15;
				PageList[15] = p16;
				PageList[16] = p17;
				PageList[17] = p18;
				PageList[18] = p19;
				PageList[19] = p20;
			}
		}
		
// Constants

		private const string OPTIONS_SAVE_FILE = "/Documents/BlueSkiesOptions4.dat";
		private const string OPTIONS_SAVETMP_FILE = "/Documents/BlueSkiesOptions4TMP.dat";
		/// <summary>
		/// Story progress file. SaveGame writes through SAVETMP_FILE and then moves that file here,
		/// and SaveExist checks this path when the main menu decides whether to offer Continue.
		/// </summary>
		private const string SAVE_FILE = "/Documents/Game.sav";
		private const string SAVETMP_FILE = "/Documents/GameTMP.sav";



		/// <summary>
		/// Values of _state. Render and handleTap switch on them, so a screen only draws or takes
		/// taps when it has a case in the matching switch.
		/// </summary>
		public const int kState_StandBy = 0;
		public const int kState_InGame = 1;
		public const int kState_MainMenu = 2;
		public const int kState_OptionsMenu = 3;
		public const int kState_ControllerLayout = 4;
		public const int kState_CreditsMenu = 5;
		public const int kState_QuickHelpMenu = 6;
		public const int kState_ChooseAvatar = 7;
		public const int kState_CutScene = 8;
		public const int kState_Store = 9;
		public const int kState_SplashMenu = 10;
		public const int kState_LevelComplete = 11;
		public const int kState_LevelFailed = 12;
		public const int kState_WinGame = 13;
		public const int kState_ControlsMenu = 14;
		public const int kState_CalibrateMenu = 15;
		
// Bullet types

		public enum BulletType {
			/// <summary>
			/// Indices into RadiusModifier, BulletPower, BulletSpeed and BulletLife, mirrored by
			/// the kBullet int constants below. The five airgun entries line up with CurrentMissile
			/// 0-4, and bombs start at 5, so FireBomb gets a bomb's type by adding CurrentBomb to
			/// kBulletBomb1.
			/// </summary>
			kBulletAirgun1,
			kBulletAirgun2,
			kBulletAirgun3,
			kBulletAirgun4,
			kBulletAirgun5,
			kBulletBomb1,
			kBulletBomb2,
			kBulletBomb3,
			kBulletBomb4,
			kBulletBomb5,
			kBulletCannon
		};
		
		/// <summary>
		/// Same values as BulletType, for code that wants plain ints. Both lists must stay in step
		/// with the four per-bullet tables, which each have 11 entries.
		/// </summary>
		public const int kBulletAirgun1 = 0;
		public const int kBulletAirgun2 = 1;
		public const int kBulletAirgun3 = 2;
		public const int kBulletAirgun4 = 3;
		public const int kBulletAirgun5 = 4;
		public const int kBulletBomb1 = 5;
		public const int kBulletBomb2 = 6;
		public const int kBulletBomb3 = 7;
		public const int kBulletBomb4 = 8;
		public const int kBulletBomb5 = 9;
		public const int kBulletCannon = 10;
		
		/// <summary>
		/// Per bullet type, in BulletType order: bombs scale from 2 up to 6, while the airguns and
		/// the cannon stay at 1.
		/// </summary>
		public static float[] RadiusModifier =
		{
			1.0f,
			1.0f,
			1.0f,
			1.0f,
			1.0f,
			2.0f,
			3.0f,
			4.0f,
			5.0f,
			6.0f,
			1.0f
		};
		
		/// <summary>
		/// Power value per bullet type, in BulletType order; bomb 5 has 100, four times bomb 1's
		/// 25.
		/// </summary>
		public static float[] BulletPower =
		{
			10.0f,
			15.0f,
			20.0f,
			25.0f,
			30.0f,
			25.0f,
			30.0f,
			40.0f,
			50.0f,
			100.0f,
			25.0f
		};
		
		/// <summary>
		/// Passed as the speed argument of MyShip.Fire by FireGun and FireBomb. Airguns rise from
		/// 200 to 280 in steps of 20, and all five bombs share 150.
		/// </summary>
		public static float[] BulletSpeed =
		{
			200.0f,
			220.0f,
			240.0f,
			260.0f,
			280.0f,
			150.0f,
			150.0f,
			150.0f,
			150.0f,
			150.0f,
			200.0f
		};
		
		/// <summary>
		/// Life value per bullet type, in BulletType order; the bombs use 0.8 against 1.0 for the
		/// rest.
		/// </summary>
		public static float[] BulletLife =
		{
			1.0f,
			1.0f,
			1.0f,
			1.0f,
			1.0f,
			0.8f,
			0.8f,
			0.8f,
			0.8f,
			0.8f,
			1.0f
		};
		
// Target/Enemy Flags
		public const int BULLET_ENEMY = 0;
		/// <summary>
		/// Together with BULLET_ENEMY above, tags a bullet's owner: 1 for the player's shots and 0
		/// for enemies'.
		/// </summary>
		public const int BULLET_YOURS = 1;

		/// <summary>
		/// One bit per enemy type, in the same order as the switch cases in CreateLevel: bit n is 1
		/// &lt;&lt; n, so TANK1 is type 0, BLIMP type 7 and TANKTARGET type 15. Moving a bit
		/// without moving its case changes what a level spawns.
		/// </summary>
		public const int TANK1 = 	0x0000001;
		public const int TANK2 = 	0x0000002;
		public const int TANK3 = 	0x0000004;
		public const int TANK4 = 	0x0000008;
		public const int HELI1 = 	0x0000010;
		public const int HELI2 = 	0x0000020;
		public const int HELI3 = 	0x0000040;
		public const int BLIMP = 	0x0000080;
		public const int PLANE1 =	0x0000100;
		public const int PLANE2 =	0x0000200;
		public const int PLANE3 =	0x0000400;
		public const int PLANE4 =	0x0000800;
		public const int PLANE5 =	0x0001000;
		public const int PLANE6 =	0x0002000;
		public const int MINES =	0x0004000;
		public const int TANKTARGET =	0x0008000;
		public const int kFuelBarX = 230;
		public const int kFuelBarY = -13;
		public const int kHealthBarX = -230;
		public const int kHealthBarY = -13;
		
		// Craft controls

		public const int kInitialVelocity = 100;
		/// <summary>
		/// Fuel the ship starts and respawns with. The HUD and the store divide Fuel by a literal
		/// 400, so changing only this value leaves the bars scaled to 400.
		/// </summary>
		public const int kInitialFuel = 400;
		public const int kLateralThrustThreshold = 0;
		public const int kMainThrust = 200;
		public const int kRotationSpeed = 200;
		
		/// <summary>
		/// StartGame starts the ship at three times this value, 30, the same height that takeoff in
		/// RenderInGame climbs to.
		/// </summary>
		public const int kMaxAltitude = 10;
		
		public const int kBlimpSpeed = 20;
		
		// Plane Speeds
		
		public const int kPlane1Speed = 70;
		public const int kPlane2Speed = 80;
		public const int kPlane3Speed = 90;
		public const int kPlane4Speed = 100;
		public const int kPlane5Speed = 110;
		public const int kPlane6Speed = 120;

		public const int kTankRotation = 25;
		
		
// Enemy types

		public const int kEnemyTank = 0;
		public const int kEnemyHelicopter = 1;
		
// Avatar Numbers

		public const int kAvatar_Kyle		= 0;
		/// <summary>
		/// Indices into AvatarList, with kAvatar_Kyle above as 0. Indices 0 to 3 are the selectable
		/// pilots, and cut-scene pages use any value below kAvatar_Harris to mean the chosen pilot.
		/// </summary>
		public const int kAvatar_Jake		= 1;
		public const int kAvatar_Wendy		= 2;
		public const int kAvatar_Sarah		= 3;
		public const int kAvatar_Harris		= 4;
		public const int kAvatar_Hans		= 5;
		public const int kAvatar_Rachel		= 6;
		public const int kAvatar_Takeshi	= 7;
		public const int kAvatar_Bruno		= 8;
		
		/// <summary>
		/// Face ids passed to Avatar.SetFace. Smile and Frustrated are used on the result screens,
		/// and Speak alternates with Normal while cut-scene text types.
		/// </summary>
		public const int kFace_Normal 		= 0;
		public const int kFace_Blink		= 1;
		public const int kFace_Speak		= 2;
		public const int kFace_Frustrated	= 3;
		public const int kFace_Smile		= 4;
		public const int kFace_Gasp			= 5;
		
		/// <summary>
		/// States passed to Avatar.SetState. RenderCutScene switches the speaker to Holding while
		/// letters appear and back to Idle when the page ends.
		/// </summary>
		public const int kAvatarState_Idle		= 0;
		public const int kAvatarState_Speak		= 1;
		public const int kAvatarState_Holding	= 2;
		
// Sound Names

		public enum AvatarSoundNames {
			/// <summary>
			/// Speech-sound ids stored in Avatar.SpeechSound by LoadAvatars, numbered in groups of
			/// five.
			/// </summary>
			kSound_Male1 = 0,
			kSound_Male2 = 1,
			kSound_Male3 = 2,
			kSound_Male4 = 3,
			kSound_Male5 = 4,
			
			kSound_Female1 = 5,
			kSound_Female2 = 6,		
			kSound_Female3 = 7,
			kSound_Female4 = 8,
			kSound_Female5 = 9,
			
			kSound_Mike1 = 10,
			kSound_Mike2 = 11,		
			kSound_Mike3 = 12,
			kSound_Mike4 = 13,
			kSound_Mike5 = 14,
			
			kSound_Bad1 = 15,
			kSound_Bad2 = 16,		
			kSound_Bad3 = 17,
			kSound_Bad4 = 18,
			kSound_Bad5 = 19
		};
		
		/// <summary>
		/// Indices into sounds and soundPlayer. After kSound_Laser = 12, the unnumbered names
		/// continue from 13 to 17, and kNumSounds = 18 sizes both arrays, so a new sound needs a
		/// name placed before kNumSounds and a larger count.
		/// </summary>
		public enum SoundNames {
			kSound_Menu = 0,
			kSound_Click = 1,
			kSound_CashPickup = 2,
			kSound_ChangeBomb = 3,
			kSound_ChangeMissile = 4,
			kSound_ChopperLoop = 5,
			kSound_ExplosionLarge = 6,
			kSound_ExplosionEnormous = 7,
			kSound_Fire = 8,
			kSound_Fireball = 9,
			kSound_GasPickup = 10,
			kSound_HealthPickup = 11,
			kSound_Laser = 12,
			kSound_Menu1,
			kSound_Missile,
			kSound_Missile2,
			kSound_Purchase,
			kSound_SmallEx,
			
			kNumSounds = 18
		};
		
// AI PROFILES

		public const int kAI_Blimp = 0;
		/// <summary>
		/// AI profile ids, with kAI_Blimp above as 0; the same order is used for the rows of
		/// FireDelayAI.
		/// </summary>
		public const int kAI_Tank = 1;
		public const int kAI_Heli1 = 2;
		public const int kAI_Heli2 = 3;
		public const int kAI_Heli3 = 4;
		public const int kAI_Mine = 5;
		public const int kAI_Plane1 = 6;
		public const int kAI_Plane2 = 7;
		public const int kAI_Plane3 = 8;
		public const int kAI_Plane4 = 9;
		public const int kAI_Plane5 = 10;
		public const int kAI_Plane6 = 11;
		public const int kAI_TankTarget = 12;
		
// Texture Names

		public enum TextureNames {
			/// <summary>
			/// Indices into Textures; kNumTextures at the end sizes that array. Some groups are
			/// addressed by offset, so their members must stay adjacent and in order:
			/// Missile1..Missile5 plus CurrentMissile, Bomb1..Bomb5 plus CurrentBomb, and
			/// Rain1..Rain5 plus RainImage / 2.
			/// </summary>
			kTexture_BackButton,
			kTexture_BackButtonHi,
			kTexture_FloatingLogo,
			kTexture_Fade,
			kTexture_Title,
			kTexture_NewStory,
			kTexture_NewStoryHi,
			kTexture_ContinueStory,
			kTexture_ContinueStoryHi,
			kTexture_ArcadeMode,
			kTexture_ArcadeModeHi,
			kTexture_Options,
			kTexture_OptionsHi,
			kTexture_TitleLogo,
			kTexture_OptionsBack,
			kTexture_Slider,
			kTexture_CreditsScreen,
			kTexture_Back,
			kTexture_BackHi,
			kTexture_CreditsButton,
			kTexture_CreditsButtonHi,
			kTexture_QuickHelpButton,
			kTexture_QuickHelpButtonHi,
			kTexture_Abort,
			kTexture_AbortHi,
			kTexture_Purchase,
			kTexture_PurchaseHi,
			kTexture_StorePrev,
			kTexture_StorePrevHi,
			kTexture_StoreNext,
			kTexture_StoreNextHi,
			kTexture_Background,
			kTexture_Copter,
			kTexture_CopterBlade,
			kTexture_CopterShadow,
			kTexture_CopterBladeShadow,
			kTexture_CopterBlack,
			kTexture_CopterDarkGreen,
			kTexture_CopterGold,
			/// <summary>
			/// These five must stay consecutive, because FireGun and the HUD icon add
			/// CurrentMissile (0-4) to kTexture_Missile1.
			/// </summary>
			kTexture_Missile1,
			kTexture_Missile2,
			kTexture_Missile3,
			kTexture_Missile4,
			kTexture_Missile5,
			/// <summary>
			/// These five must stay consecutive, because FireBomb and the HUD icon add CurrentBomb
			/// (0-4) to kTexture_Bomb1.
			/// </summary>
			kTexture_Bomb1,
			kTexture_Bomb2,
			kTexture_Bomb3,
			kTexture_Bomb4,
			kTexture_Bomb5,
			kTexture_Cannon,
			kTexture_Copter2,
			kTexture_Copter3,
			kTexture_Copter4,

			kTexture_AirMine,
			kTexture_AirMineShadow,
			kTexture_Tank1,
			kTexture_Tank1Shadow,
			kTexture_Tank2,
			kTexture_Tank3,
			kTexture_Tank4,
			kTexture_TankTarget,
			kTexture_Plane1,
			kTexture_Plane1Shadow,
			kTexture_Plane2,
			kTexture_Plane2Shadow,
			kTexture_Plane3,
			kTexture_Plane3Shadow,
			kTexture_Plane4,
			kTexture_Plane4Shadow,
			kTexture_Plane5,
			kTexture_Plane5Shadow,
			kTexture_Plane6,
			kTexture_Plane6Shadow,
			kTexture_Blimp1,
			kTexture_Blimp1Shadow,
			kTexture_Cash,
			kTexture_Health,
			kTexture_GasCan,
			kTexture_Explosion,
			kTexture_Crosshair,
			kTexture_GreenMarker,
			kTexture_RedMarker,
			kTexture_LandButton,
			kTexture_LabelDebug,
			kTexture_FuelBar,
			kTexture_FuelBarBoost,
			kTexture_FuelLevel,
			kTexture_HealthLevel,
			kTexture_Line,
			kFont_Chapter,
			kFont_Regular,			
			kTexture_CopterIcon,
			kTexture_Store,
			kTexture_BuyMissile,
			kTexture_BuyBomb,
			kTexture_BuyHeli,
			kTexture_Stats,
			kTexture_Purchased,
			kTexture_WinGame,
			
			kTexture_Easy,
			kTexture_EasyHi,
			kTexture_Normal,
			kTexture_NormalHi,
			kTexture_Hard,
			kTexture_HardHi,
			
			kTexture_Yes,
			kTexture_YesHi,
			kTexture_No,
			kTexture_NoHi,
			kTexture_ProgressLost,

			/// <summary>
			/// RenderInGame picks Rain1 + RainImage / 2 with RainImage from 0 to 8, so these five
			/// must stay consecutive.
			/// </summary>
			kTexture_Rain1,
			kTexture_Rain2,
			kTexture_Rain3,
			kTexture_Rain4,
			kTexture_Rain5,

			kTexture_Cloud1,
			kTexture_Cloud2,
			
			kTexture_HudTop,
			kTexture_CutBack,
			kTexture_Tiles,
			kTexture_DamageTiles,
			
			kTexture_Phong,
			kTexture_VolumeNormalMap,
			
			kTexture_ControlsBack,
			kTexture_ControlsButton,
			kTexture_TiltOn,
			kTexture_TiltOff,
			kTexture_Calibrate,
			kTexture_CalibrateBack,
			
			/// <summary>
			/// Must stay last: its value equals the number of entries above it and sizes the
			/// Textures array.
			/// </summary>
			kNumTextures
		};

// Graphics Context (object that is used for all graphics calls)

		private static GraphicsContext graphics;

// Level Definitions

		public static LevelDesc[] Levels;

// Current Level Game is on

		public static int CurrentLevel;
		/// <summary>
		/// Arcade progress counter, kept apart from CurrentLevel. StartArcadeMode copies it into
		/// CurrentLevel, a cleared arcade level increments it, and it is written as the last value
		/// of the save record.
		/// </summary>
		public static int ArcadeLevel;
		/// <summary>
		/// Selects arcade rules: cut-scene slot 30, Levels[28]'s enemy flags, a random cloud count,
		/// the arcade save file, no reset of NumEnemiesLeft on landing or failure, and no price
		/// rise for extra helicopters.
		/// </summary>
		public static bool ArcadeMode;

// Number of enemies left in current level

		public static int NumEnemiesLeft;
		/// <summary>
		/// Set to 1.0, 0.75 or 0.5 by the Easy, Normal and Hard menu choices; it is not part of the
		/// save record.
		/// </summary>
		public static float DifficultyMultiplier;

// Enemy Systems
	
		public static EnemySystem GroundEnemies;
		/// <summary>
		/// Enemies live in two systems. RenderInGame draws the ground one before bullets and the
		/// crosshair and the air one after them, and the HUD enemy count adds both.
		/// </summary>
		public static EnemySystem AirEnemies;
	
// Bullet System
		
		public static BulletSystem Bullets;
		

// single cloud particle system
		public static ParticleSystem Clouds;

// Particle System
		public static ParticleSystem Particles;

// item pickup system

		public static PickupSystem Pickups;

// Weather

		public static bool Raining;
		/// <summary>
		/// Frame counter from 0 to 8 that picks the rain overlay image each frame while Raining is
		/// set.
		/// </summary>
		public static int RainImage;

// Boost SpeedupS
		public static float BoostTime;
		
// Game Input variables

		public static bool BombPressed;
		/// <summary>
		/// These flags hold the last seen state of L, R, Left and Right, so HandleButtonInput can
		/// act on the press edge and notice the release.
		/// </summary>
		public static bool MissilePressed;
		public static bool NextBombPressed;
		public static bool NextMissilePressed;
		public static bool APressed;
		public static bool BPressed;
		public static bool XPressed;
		public static bool YPressed;
		
		/// <summary>
		/// Text-plus-position keys of the HUD text sprites currently on screen. Each Draw* HUD
		/// method compares a freshly built key against its entry here and replaces the sprite only
		/// when the key differs; StartGame clears all of them to empty.
		/// </summary>
		public static string LastMissileKey;
		public static string LastMissileCountKey;
		public static string LastBombKey;
		public static string LastBombCountKey;
		public static string LastCashKey;
		public static string LastLivesKey;
		public static string LastEnemiesKey;
		
// Weapon Delay

		public static float ChangeWeaponTime;
		
// Closest Base

		public static float closestBase;
		/// <summary>
		/// Written every frame by RenderClosestBase. A closestBase under 64 shows the land prompt
		/// and enables landing by tap or Cross, and closestBaseNumber picks which BaseList entry
		/// the landing targets.
		/// </summary>
		public static int closestBaseNumber;
		          
// Item currently viewed in the store

		public static int PurchaseItem;
        
// Landing variables

		public static Vector2 LandingPosition;
		/// <summary>
		/// LandingPosition is the auto-landing target. LandingAuto is true for landings the player
		/// starts and false for the forced descent when health runs out; only auto landings
		/// straighten the heading and steer toward the target.
		/// </summary>
		public static bool LandingAuto;
		
// File number, used when starting up to load the next texture resource

		public static int filenum;
		
// bgm

		public static Bgm bgm;
		/// <summary>
		/// Current music track and its player. Every track switch first stops and disposes both and
		/// sets them to null, and the null check is also how OnEnterMainMenu knows music is already
		/// playing.
		/// </summary>
		public static BgmPlayer bgmPlayer;

// Button System

		// Texture Information Stuff
		public static GameTexture[] Textures;
		/// <summary>
		/// Shared by all menus, which clear it with RemoveAllButtons when they rebuild or leave.
		/// handleTap resets SelectedButton to -1 after dispatch, so each selection is acted on
		/// once.
		/// </summary>
		public static ButtonSystem Buttons;

// Scene information
		public static int _state;

		/// <summary>
		/// Frame time in seconds, which Main copies from its measured delta before calling Update
		/// and Render; screen methods read it instead of taking a parameter.
		/// </summary>
		public static float dTime;

		public static bool StickAutoPilot;

		/// <summary>
		/// Id of the button chosen on the current menu, or -1 for none. Input methods set it and
		/// start a fade-out, and Render methods act on it once FadeFinished is set.
		/// </summary>
		public static int PressedMenu;
		/// <summary>
		/// Refreshed by SaveExist each time the main menu opens; it decides whether Continue and
		/// the overwrite prompt appear.
		/// </summary>
		public static bool HasSaveGame = false;
		private static bool isSaveFileExist = false;
		/// <summary>
		/// Fade state shared by all screens. While Fading, FadeValue moves from 0 to 1 or from 1 to
		/// 0 at FadeDirection × 4 per second; FadeFinished stays true after the fade ends until a
		/// screen clears it or starts a new fade.
		/// </summary>
		public static float FadeValue;
		public static float FadeDirection;
		public static bool Fading;
		public static bool FadeFinished;
		/// <summary>
		/// Fixed factors set in LoadContent; the result banners place their title at 180 ×
		/// ScreenHeightFactor, about 158.8.
		/// </summary>
		public static float ScreenWidthFactor;
		public static float ScreenHeightFactor;
		public static int screenWidth;
		public static int screenHeight;
		public static int halfscreenWidth;
		public static int halfscreenHeight;
		/// <summary>
		/// LoadTexture copies this value into each texture at load time, so LoadData raises it only
		/// around the rain and water loads and then sets it back to 1.
		/// </summary>
		public static float UVScale = 1.0f;
		/// <summary>
		/// Turned on only around each cut-scene line draw and set false again before centred text
		/// is drawn.
		/// </summary>
		public static bool FontLeftAligned;
		public static int ShowLuck;
		
		/// <summary>
		/// Chosen pilot index from 0 to 3, or -1 before a choice. It is saved with the game, and
		/// the result screens fall back to 0 when it is still -1.
		/// </summary>
		public static int PlayerAvatar = -1;
		
		/// <summary>
		/// The player's craft. Besides flight state it carries cash, lives, purchases and
		/// statistics, which SaveGame writes.
		/// </summary>
		public static Craft MyShip;
		
		public static int TimeLimit;
	
		/// <summary>
		/// Reset to null and a large squared distance at the start of each in-game frame, before
		/// the enemy systems update, so any value here comes from the current frame;
		/// RenderClosestEnemy draws the red marker only when one is present.
		/// </summary>
		public static Enemy ClosestEnemy;
		public static float ClosestEnemyDistanceSquared;
		
		public static Random randNum;
		
		public static TiledMap Level;
	
		/// <summary>
		/// Bounds of the playable square, 560 to 4560 on both axes. Enemy spawn positions are
		/// clamped to it, and RenderLimits draws it as the border.
		/// </summary>
		public static float MinPos = 560.0f;
		public static float MaxPos = 3120.0f + 1440.0f;		
		
		public static float StickRotation;
		public static float LastStickRotation;
		public static float StickReelSpeed;
		/// <summary>
		/// Set from the ship every in-game frame. The camera rotation is the negated ship rotation,
		/// so the view turns with the craft.
		/// </summary>
		public static Vector2 CameraPosition;
		public static float CameraRotation;
		
// Main loop

		private static Stopwatch stopwatch = new Stopwatch();
		private static bool loop = true;
		public static int FrameCount = 0;
		
// Splash screen frame counter

		private static int counter;
		
		// avatars

		public static Avatar[] AvatarList = new Avatar[9];
		
		// enemy fire delay
		
		public static float[] FireDelayAI =
		{
			0.0f,					// blimp
			2.0f,					// tank
			1.0f,					// heli1
			0.75f,					// heli2
			0.25f,					// heli3
			0.0f,					// mines
			2.0f,					// plane1
			1.5f,					// plane2
			1.0f,					// plane3
			0.75f,					// plane4
			0.5f,					// plane5
			0.4f,					// plane6
		};

		// Enemy Value
		
		public static int[] EnemyValue =
		{
			100,				// Blimp
			150,				// Tank1
			200,				// Tank2
			500,				// Tank3
			750,				// Tank4
			200,				// Heli1
			100,				// Heli2
			200,				// Heli3
			300,				// Plane1
			500,				// Plane2
			750,				// Plane3
			1000,				// Plane4
			100,				// Tank1
		};
		
		// Clouds / Weather Per Level
			
		public static int[] NumClouds =
		{
			0,					// NULL
			5,					// 1
			10,					// 2
			15,					// 3
			20,					// 4
			30,					// 5
			40,					// 6
			50,					// 7
			70,					// 8
			0,					// 9
			5,					// 10
			10,					// 11
			15,					// 12
			20,					// 13
			30,					// 14
			40,					// 15
			50,					// 16
			70,					// 17
			0,					// 18
			5,					// 19
			10,					// 20
			15,					// 21
			20,					// 22
			30,					// 23
			40,					// 24
			50,					// 25
			70,					// 26
			0,					// 27
			0,					// 28
			0,					// 29
			0,					// 30
		};
		
// filtered accelerometer data
		private static float[] _accelerometer = new float[3];

// accelerometer calibration
		private static float[] _calibration = new float[3];

// sound objects

		public static Sound[] sounds = new Sound[(int)SoundNames.kNumSounds];
		/// <summary>
		/// One Sound and one SoundPlayer per SoundNames value. LoadSound fills a slot and
		/// StartEffect plays it, so a slot must be loaded before StartEffect uses its index.
		/// </summary>
		public static SoundPlayer[] soundPlayer = new SoundPlayer[(int)SoundNames.kNumSounds];
		
// Game Mode Variables
	
		public static int GameMode;

// Music and sound volumes
		public static float MusicVolume;
		/// <summary>
		/// Volumes in the range 0 to 1, set by the options sliders. They are stored in both the
		/// options file and every game save, so loading a game also restores the volumes saved with
		/// it.
		/// </summary>
		public static float SoundVolume;
		
// accelerometer on or off
		public static bool TiltOn;
		
// sound stream id memory

		public static int MotorStream;
		public static int ReelingStream;
		public static int DragStream;
		public static int VoiceStream;
		public static bool PlayingTheme;
		
// Test build or not

		public static bool IsTrial;

// frames per second 
		public static float fps;
		
// Picked something delay :-)

		public static float PickedTime;
		
// cutscene data structures

		public static CutScene CurrentCutScene;
		/// <summary>
		/// Cut-scene playback state. CurrentPage indexes the scene's PageList, NumCutScenePages is
		/// its page count, CurrentCutSceneLine is the line being typed, and CutSceneLineCounter
		/// holds how many letters of each of the five lines are shown.
		/// </summary>
		public static int CurrentPage;
		public static int NumCutScenePages;
		public static int CurrentCutSceneLine;
		public static bool CutSceneFinished;
		public static int[] CutSceneLineCounter = new int[5];
		public static float CutSceneLetterTime;
		/// <summary>
		/// Seconds per revealed letter, so text appears at 20 letters per second; a 25-letter line
		/// takes 1.25 seconds.
		/// </summary>
		private const float LETTERTIME = 0.05f;
		/// <summary>
		/// Flips on each revealed letter, so the speaking face and the normal face alternate letter
		/// by letter.
		/// </summary>
		public static bool SpeakToggle;
		/// <summary>
		/// Cycles from 0 to 1 while the ship hovers near a base; the land prompt shows during the
		/// first half of each second, so it blinks.
		/// </summary>
		public static float LandTimer = 0.0f;

		
		/// <summary>
		/// Page arguments run: line count, then five text/font pairs, then avatar, avatar position
		/// and a sound id. Chapter headers use two font-0 lines and avatar -1, so they show two
		/// widely spaced lines and no portrait.
		/// </summary>
		public static CutScenePage Level1_Header = new CutScenePage(2,
			"Chapter 1",0,
			"Flight Training",0,
			null,0,
			null,0,
			null,0,
			-1,1,-1);
			
		/// <summary>
		/// Avatar 4 at position 1 puts that portrait on the right, with the text starting at x 480.
		/// </summary>
		public static CutScenePage Intro_P1 = new CutScenePage(5,
			"Welcome to the Blue Skies",1,
			"Airforce Academy!",1,
			"I'm Master Sergeant Harris.",1,
			"Thank god you are here.",1,
			"Let me explain...",1,
			4,1,-1);
			
		public static CutScenePage Intro_P2 = new CutScenePage(4,
			"We're in desparate need of",1,
			"brave pilots to defend",1,
			"our country from the evil",1,
			"empire of Hans Kraven.",1,
			null,0,
			4,1,-1);
		
		/// <summary>
		/// Avatar 0 is below kAvatar_Harris, so the chosen pilot speaks this page; position 0 puts
		/// the portrait on the left.
		/// </summary>
		public static CutScenePage Intro_P3 = new CutScenePage(1,
			"Hans Kraven?",1,
			null,0,
			null,0,
			null,0,
			null,0,
			0,0,-1);
		
		public static CutScenePage Intro_P4 = new CutScenePage(5,
			"His secret factories have",1,
			"produced a large stockpile",1,
			"of military vehicles and",1,
			"now he is invading smaller",1,
			"nations.",1,
			4,1,-1);		
			
		public static CutScenePage Intro_P5 = new CutScenePage(4,
			"Kraven grows bolder every",1,
			"week. We have heard reports",1,
			"that he is preparing to",1,
			"attack us very soon.",1,
			null,0,
			4,1,-1);
			
		public static CutScenePage Intro_P6 = new CutScenePage(2,
			"I can't let that happen.",1,
			"Where can I find Kraven?",1,
			null,0,
			null,0,
			null,0,
			0,0,-1);	
			
		public static CutScenePage Intro_P7 = new CutScenePage(5,
			"Slow down there rookie!",1,
			"You need to complete your",1,
			"training first.  Do you",1,
			"even have any previous",1,
			"flight experience?",1,
			4,1,-1);
			
		public static CutScenePage Intro_P8 = new CutScenePage(3,
			"Well.. uh...",1,
			"I've played a few...",1,
			"video games...",1,
			null,0,
			null,0,
			0,0,-1);
			
		public static CutScenePage Intro_P9 = new CutScenePage(5,
			"Alright I suppose that's",1,
			"better than nothing.",1,
			"You'll be piloting our most",1,
			"versatile vehicle, the",1,
			"Scorpion M3 Attack Chopper.",1,
			4,1,-1);
			
		public static CutScenePage Intro_P10 = new CutScenePage(1,
			"Sweet!",1,
			null,0,
			null,0,
			null,0,
			null,0,
			0,0,-1);

		public static CutScenePage Intro_P11 = new CutScenePage(3,
			"Your first mission will be ",1,
			"to fly your SM3 from this",1,
			"base to another landing pad.",1,
			null,0,
			null,0,
			4,1,-1);
	
		public static CutScenePage Intro_P12 = new CutScenePage(5,
			"To steer and accelerate simply, ",1,
			"tilt your device or use the",1,
			"left and right sticks. A green",1,
			"marker on your display will point",1,
			"towards the nearest base.",1,
			4,1,-1);
	
		public static CutScenePage Intro_P13 = new CutScenePage(4,
			"Keep an eye on your ",1,
			"fuel gauge!  You'll need",1,
			"to land periodically",1,
			"to refuel and rearm.",1,
			null,0,
			4,1,-1);
	
		public static CutScenePage Intro_P14 = new CutScenePage(4,
			"Your flight computer",1,
			"won't let you stray too far",1,
			"from base.  A red border ",1,
			"indicates the flight limits. ",1,
			null,0,
			4,1,-1);
	
		public static CutScenePage Intro_P15 = new CutScenePage(4,
			"Finally when you're above a",1,
			"landing pad, tap the",1,
			"helicopter or push the X button",1,
			"to land.  Got it?",1,
			null,0,
			4,1,-1);
	
		public static CutScenePage Intro_P16 = new CutScenePage(1,
			"Got it...",1,
			null,0,
			null,0,
			null,0,
			null,0,
			0,0,-1);
	
		public static CutScenePage Intro_P17 = new CutScenePage(1,
			"Good.  I'll see you there.",1,
			null,0,
			null,0,
			null,0,
			null,0,
			4,1,-1);
	
		public static CutScenePage Level2_P1 = new CutScenePage(2,
			"Chapter 2",0,
			"Air to Air Combat",0,
			null,0,
			null,0,
			null,0,
			-1,1,-1);
	
		public static CutScenePage Level2_P2 = new CutScenePage(4,
			"You made it! Your next",1,
			"training will be air to air",1,
			"combat.  To fire missiles,",1,
			"press or hold the R button.",1,
			null,0,
			4,1,-1);
	
		public static CutScenePage Level2_P3 = new CutScenePage(5,
			"To cycle through different",1,
			"types of missiles right left",1,
			"on the directional pad. You will",1,
			"only have one type of",1,
			"missile to start with.",1,
			4,1,-1);
	
		public static CutScenePage Level2_P4 = new CutScenePage(5,
			"Sometimes enemies that are",1,
			"shot down will drop cash.  ",1,
			"Go pick it up! If you grab",1,
			"enough you can research new",1,
			"weapons from the R&D lab.",1,
			4,1,-1);
	
		public static CutScenePage Level2_P5 = new CutScenePage(3,
			"A red marker on your HUD",1,
			"will point towards the",1,
			"nearest enemy.",1,
			null,0,
			null,0,
			4,1,-1);
	
		public static CutScenePage Level2_P6 = new CutScenePage(4,
			"In this training exercise",1,
			"shoot down all the blimps",1,
			"and then return to base.",1,
			"Good luck rookie!",1,
			null,0,
			4,1,-1);
	
		public static CutScenePage Level3_P1 = new CutScenePage(2,
			"Chapter 3",0,
			"Air to Ground Combat",0,
			null,0,
			null,0,
			null,0,
			-1,1,-1);

		public static CutScenePage Level3_P2 = new CutScenePage(4,
			"Your next training will be",1,
			"air to ground combat.  To",1,
			"launch bombs press or hold",1,
			"the L button.",1,
			null,0,
			4,1,-1);
			
		public static CutScenePage Level3_P3 = new CutScenePage(5,
			"To cycle through different",1,
			"types of bombs press left",1,
			"on the directional pad. You can",1,
			"research new types of bombs",1,
			"from the store.",1,
			4,1,-1);
			
		public static CutScenePage Level3_P4 = new CutScenePage(3,
			"Bomb all the ground ",1,
			"targets and return to base. ",1,
			"Good luck rookie.",1,
			null,0,
			null,0,
			4,1,-1);
			
		public static CutScenePage Level4_P1 = new CutScenePage(2,
			"Chapter 4",0,
			"Advanced Techniques",0,
			null,0,
			null,0,
			null,0,
			-1,1,-1);
			
		public static CutScenePage Level4_P2 = new CutScenePage(5,
			"Nice job rookie.  You're",1,
			"pretty good but I think you",1,
			"need to train a little more.",1,
			"Let's try some more advanced",1,
			"techniques...",1,
			4,1,-1);
			
		/// <summary>
		/// Avatar 5 at position 0 shows that portrait on the left. Indices 5 and up are never
		/// remapped to the player, and because RenderCutScene only animates speech for indices
		/// below 5, this portrait keeps its face while the text types.
		/// </summary>
		public static CutScenePage Level4_P3 = new CutScenePage(3,
			"This is Hans Kraven.",1,
			"Surrender or feel the wrath",1,
			"of my army!",1,
			null,0,
			null,0,
			5,0,-1);

		public static CutScenePage Level4_P4 = new CutScenePage(3,
			"We will not surrender!",1,
			"The Blue Sky pilots will",1,
			"save us!",1,
			null,0,
			null,0,
			4,1,-1);
			
		public static CutScenePage Level4_P5 = new CutScenePage(3,
			"You are a fool.",1,
			"I am deploying my",1,
			"tanks to surround you.",1,
			null,0,
			null,0,
			5,0,-1);			
		
		public static CutScenePage Level4_P6 = new CutScenePage(4,
			"Oh no! I wasn't expecting",1,
			"him so soon.  I guess the",1,
			"rest of your training will",1,
			"come from real life combat.",1,
			null,0,
			4,1,-1);
			
		public static CutScenePage Level4_P7 = new CutScenePage(2,
			"Get out there and destroy",1,
			"all of Kraven's tanks.",1,
			null,0,
			null,0,
			null,0,
			4,1,-1);
	
		public static CutScenePage Level5_P1 = new CutScenePage(2,
			"Chapter 5",0,
			"Lord of the Skies",0,
			null,0,
			null,0,
			null,0,
			-1,1,-1);
	
		public static CutScenePage Level5_P2 = new CutScenePage(3,
			"These tanks are no match",1,
			"for a helicopter! They are",1,
			"too slow for me! HAHA!",1,
			null,0,
			null,0,
			0,1,-1);
			
		public static CutScenePage Level5_P3 = new CutScenePage(3,
			"You're not the only one",1,
			"in the sky you pathetic",1,
			"fool!",1,
			null,0,
			null,0,
			6,1,-1);
			
		public static CutScenePage Level5_P4 = new CutScenePage(1,
			"Wh-What?  Who are you?",1,
			null,0,
			null,0,
			null,0,
			null,0,
			0,0,-1);
			
		public static CutScenePage Level5_P5 = new CutScenePage(3,
			"I am Rachel, ",1,
			"LORD OF THE SKIES.",1,
			"Get out of my domain!",1,
			null,0,
			null,0,
			6,1,-1);
	
		public static CutScenePage Level6_P1 = new CutScenePage(2,
			"Chapter 6",0,
			"Enemy Mine",0,
			null,0,
			null,0,
			null,0,
			-1,1,-1);
	
		public static CutScenePage Level6_P2 = new CutScenePage(3,
			"Well I cleared out those",1,
			"tanks and planes.  This ",1,
			"seems pretty simple so far.",1,
			null,0,
			null,0,
			0,0,-1);
			
		public static CutScenePage Level6_P3 = new CutScenePage(2,
			"These mines should slow",1,
			"you down scum. ",1,
			null,0,
			null,0,
			null,0,
			5,0,-1);
			
		public static CutScenePage Level6_P4 = new CutScenePage(4,
			"Those mines will explode",1,
			"if you get too close.  They",1,
			"are floating below you so",1,
			"you'll have to bomb them.",1,
			null,0,
			4,1,-1);
	
		public static CutScenePage Level7_P1 = new CutScenePage(2,
			"Chapter 7",0,
			"Promotion",0,
			null,0,
			null,0,
			null,0,
			-1,1,-1);
	
		public static CutScenePage Level7_P2 = new CutScenePage(5,
			"You're doing well rookie.",1,
			"I'm promoting you to",1,
			"Lieutenant. There are more",1,
			"tanks and planes coming in.",1,
			"Take them down!",1,
			4,1,-1);
	
		public static CutScenePage Level8_P1 = new CutScenePage(2,
			"Chapter 8",0,
			"Mine Mania",0,
			null,0,
			null,0,
			null,0,
			-1,1,-1);
	
		public static CutScenePage Level8_P2 = new CutScenePage(5,
			"Hans has been laying down",1,
			"mines all over the place!",1,
			"There is one spot in",1,
			"particular that needs to",1,
			"be cleared.",1,
			4,1,-1);
	
		public static CutScenePage Level8_P3 = new CutScenePage(1,
			"No problem I'm on it!",1,
			null,0,
			null,0,
			null,0,
			null,0,
			0,0,-1);
	
		public static CutScenePage Level9_P1 = new CutScenePage(2,
			"Chapter 9",0,
			" The skies are darkening",0,
			null,0,
			null,0,
			null,0,
			-1,1,-1);
		
		public static CutScenePage Level9_P2 = new CutScenePage(5,
			"The nice thing about Hans",1,
			"is that he gives me a lot of",1,
			"money to develop fancy",1,
			"airplanes.  I bet you can't",1,
			"match up to my creations.",1,
			6,1,-1);
	
		public static CutScenePage Level9_P3 = new CutScenePage(1,
			"Bring them on!",1,
			null,0,
			null,0,
			null,0,
			null,0,
			0,0,-1);
	
		public static CutScenePage Level10_P1 = new CutScenePage(2,	
			"Chapter 10",0,
			"Hello Helicopter",0,
			null,0,
			null,0,
			null,0,
			-1,1,-1);
	
		public static CutScenePage Level10_P2 = new CutScenePage(3,
			"Planes are effective, ",1,
			"but my helicopters",1,
			"are even deadlier.",1,
			null,0,
			null,0,
			6,1,-1);
	
		public static CutScenePage Level10_P3 = new CutScenePage(1,
			"Not as deadly as me!",1,
			null,0,
			null,0,
			null,0,
			null,0,
			0,0,-1);
	
		public static CutScenePage Level11_P1 = new CutScenePage(2,	
			"Chapter 11",0,
			"Golden Choppers",0,
			null,0,
			null,0,
			null,0,
			-1,1,-1);
			
		public static CutScenePage Level11_P2 = new CutScenePage(3,
			"Hans has so much money I",1,
			"decided to build",1,
			"helicopters out of gold!",1,
			null,0,
			null,0,
			6,1,-1);
			
		public static CutScenePage Level11_P3 = new CutScenePage(3,
			"Pure beauty in the sky",1,
			"and a symbol of our",1,
			"future domination.",1,
			null,0,
			null,0,
			6,1,-1);
			
		public static CutScenePage Level11_P4 = new CutScenePage(3,
			"That's insane!  I don't",1,
			"want to blow up something so",1,
			"valuable but I have to now.",1,
			null,0,
			null,0,
			0,0,-1);
	
		public static CutScenePage Level12_P1 = new CutScenePage(2,		
			"Chapter 12",0,
			"Black Choppers",0,
			null,0,
			null,0,
			null,0,
			-1,1,-1);
	
		public static CutScenePage Level12_P2 = new CutScenePage(5,
			"Argh you blew up my",1,
			"gold choppers! I'm getting",1,
			"my elite black ninja",1,
			"fighters to hunt you",1,
			"down!",1,
			6,1,-1);
	
		public static CutScenePage Level12_P3 = new CutScenePage(3,
			"Ninjas!?  In helicopters?!",1,
			"What's next?",1,
			"Pirates in tanks?",1,
			null,0,
			null,0,
			0,0,-1);
	
		public static CutScenePage Level13_P1 = new CutScenePage(2,		
			"Chapter 13",0,
			"Spy Blimps",0,
			null,0,
			null,0,
			null,0,
			-1,1,-1);
	
		public static CutScenePage Level13_P2 = new CutScenePage(5,
			"I'm promoting you to",1,
			"Captain. There appears to be",1,
			"a spy in our skies. There",1,
			"are spy blimps out there.",1,
			"Find out who the spy is...",1,
			4,1,-1);
	
		public static CutScenePage Level14_P1 = new CutScenePage(2,	
			"Chapter 14",0,
			"Takeshi",0,
			null,0,
			null,0,
			null,0,
			-1,1,-1);
	
		public static CutScenePage Level14_P2 = new CutScenePage(2,
			" Scum.  Leave my ",1,
			"blimps alone!",1,
			null,0,
			null,0,
			null,0,
			7,1,-1);
			
		public static CutScenePage Level14_P3 = new CutScenePage(2,
			"Oops my mistake. ",1,
			"Who are you?",1,
			null,0,
			null,0,
			null,0,
			0,0,-1);
			
		public static CutScenePage Level14_P4 = new CutScenePage(2,
			"I am Takeshi.  Leader",1,
			"of the Black Ninjas.",1,
			null,0,
			null,0,
			null,0,
			7,1,-1);
	
		public static CutScenePage Level14_P5 = new CutScenePage(3,
			"Get out of our country!",1,
			"The Blue Skies Team are",1,
			"coming for you!",1,
			null,0,
			null,0,
			0,0,-1);
	
		public static CutScenePage Level14_P6 = new CutScenePage(5,
			"I'm shaking in my boots",1,
			"you pathethic worm. I have",1,
			"spied on you and seen",1,
			"how little forces you have.",1,
			"Hans will be victorious!",1,
			7,1,-1);
	
		public static CutScenePage Level15_P1 = new CutScenePage(2,	
			"Chapter 15",0,
			"Stinking Ninjas",0,
			null,0,
			null,0,
			null,0,
			-1,1,-1);
	
		public static CutScenePage Level15_P2 = new CutScenePage(4,
			"The black Ninjas have more",1,
			"black helicopters coming",1,
			"our way.  Take out",1,
			"Takeshi's team.",1,
			null,0,
			4,1,-1);
	
		public static CutScenePage Level16_P1 = new CutScenePage(2,	
			"Chapter 16",0,
			"Bruno's Brute Force",0,
			null,0,
			null,0,
			null,0,
			-1,1,-1);
	
		public static CutScenePage Level16_P2 = new CutScenePage(4,
			"My tank commander, Bruno",1,
			"doesn't like what you've",1,
			"done to his tanks.",1,
			"Bruno! Get out here!",1,
			null,0,
			5,1,-1);
	
		public static CutScenePage Level16_P3 = new CutScenePage(5,
			"Yes sir! So this little",1,
			"pest likes blowing up my",1,
			"tanks huh? I'll use all my",1,
			"forces to bring that scum",1,
			"down.",1,
			8,0,-1);
	
		public static CutScenePage Level17_P1 = new CutScenePage(2,		
			"Chapter 17",0,
			"Tough times ",0,
			null,0,
			null,0,
			null,0,
			-1,1,-1);
			
		public static CutScenePage Level17_P2 = new CutScenePage(2,
			"There are more spy blimps.",1,
			"So Takeshi is behind this?",1,
			null,0,
			null,0,
			null,0,
			4,1,-1);
			
		public static CutScenePage Level17_P3 = new CutScenePage(2,
			"Yes he's been spying",1,
			"on our bases!",1,
			null,0,
			null,0,
			null,0,
			0,0,-1);
			
		public static CutScenePage Level17_P4 = new CutScenePage(4,
			"We may not have many",1,
			"vehicles, but you're an",1,
			"outstanding pilot.",1,
			"I know you can save us.",1,
			null,0,
			4,1,-1);
			
		public static CutScenePage Level17_P5 = new CutScenePage(2,
			"I'm doing my best.",1,
			"Is it going to get easier?",1,
			null,0,
			null,0,
			null,0,
			0,0,-1);
	
		public static CutScenePage Level17_P6 = new CutScenePage(5,
			"I'm afraid not.  Hans has",1,
			"been ramping up production",1,
			"and he's gathering a big",1,
			"army.  I hope your skills",1,
			"are polished.",1,
			4,1,-1);
	
		public static CutScenePage Level18_P1 = new CutScenePage(2,
			"Chapter 18",0,	
			"Mass Production",0,
			null,0,
			null,0,
			null,0,
			-1,1,-1);
		
		public static CutScenePage Level18_P2 = new CutScenePage(3,
			"You've been doing a great",1,
			"job so far. I'm promoting",1,
			"you to Major.",1,
			null,0,
			null,0,
			4,1,-1);
			
		public static CutScenePage Level18_P3 = new CutScenePage(1,
			"Thanks sir!",1,
			null,0,
			null,0,
			null,0,
			null,0,
			0,0,-1);
			
		public static CutScenePage Level18_P4 = new CutScenePage(5,
			"I think things are going",1,
			"to get hard on you.",1,
			"Hans is bringing in lots",1,
			"of tanks planes and mines.",1,
			"Be careful out there!",1,
			4,1,-1);
			
		public static CutScenePage Level19_P1 = new CutScenePage(2,	
			"Chapter 19",0,
			"Rachel's Airforce",0,
			null,0,
			null,0,
			null,0,
			-1,1,-1);
			
		public static CutScenePage Level19_P2 = new CutScenePage(4,
			"I have lots of planes to",1,
			"play with. I'm having so",1,
			"much fun watching your ",1,
			"families run in fear!",1,
			null,0,
			6,1,-1);
			
		public static CutScenePage Level19_P3 = new CutScenePage(1,
			"You're a cruel witch!",1,
			null,0,
			null,0,
			null,0,
			null,0,
			0,0,-1);
			
		public static CutScenePage Level19_P4 = new CutScenePage(2,
			"Yes, yes indeed.",1,
			"Now die!",1,
			null,0,
			null,0,
			null,0,
			6,1,-1);
	
		public static CutScenePage Level20_P1 = new CutScenePage(2,
			"Chapter 20",0,
			"War Machine",0,
			null,0,
			null,0,
			null,0,
			-1,1,-1);
			
		public static CutScenePage Level20_P2 = new CutScenePage(5,
			"Kraven's army is like",1,
			"a machine.  He keeps",1,
			"pumping out tanks and",1,
			"planes like there is",1,
			"no end in sight.",1,
			4,1,-1);
			
		public static CutScenePage Level21_P1 = new CutScenePage(2,		
			"Chapter 21",0,
			"Bleak Future",0,
			null,0,
			null,0,
			null,0,
			-1,1,-1);
			
		public static CutScenePage Level21_P2 = new CutScenePage(3,
			"Kraven's forces are",1,
			"growing! I think we may be",1,
			"in trouble here.",1,
			null,0,
			null,0,
			4,1,-1);
			
		public static CutScenePage Level21_P3 = new CutScenePage(3,
			"The Blue Skies will die",1,
			"to defend our country.",1,
			"Don't worry Harris.",1,
			null,0,
			null,0,
			0,0,-1);
			
		public static CutScenePage Level22_P1 = new CutScenePage(2,		
			"Chapter 22",0,
			"Spies in the Sky",0,
			null,0,
			null,0,
			null,0,
			-1,1,-1);
			
		public static CutScenePage Level22_P2 = new CutScenePage(3,
			"I think Takeshi's blimps ",1,
			"are back again.",1,
			"Take them all down!",1,
			null,0,
			null,0,
			4,1,-1);
			
		public static CutScenePage Level23_P1 = new CutScenePage(2,		
			"Chapter 23",0,
			"The Big Tanks",0,
			null,0,
			null,0,
			null,0,
			-1,1,-1);
			
		public static CutScenePage Level23_P2 = new CutScenePage(4,
			"Bruno likes to hide in his",1,
			"tanks. He's got some heavy",1,
			"armor that might take a few",1,
			"runs to destroy.",1,
			null,0,
			4,1,-1);
			
		public static CutScenePage Level24_P1 = new CutScenePage(2,	
			"Chapter 24",0,
			"Plane Panic",0,
			null,0,
			null,0,
			null,0,
			-1,1,-1);
			
		public static CutScenePage Level24_P2 = new CutScenePage(3,
			"My pilots eager to meet you,",1,
			"scum. I have so many planes",1,
			"I'll make the skies dark.",1,
			null,0,
			null,0,
			6,1,-1);
			
		public static CutScenePage Level25_P1 = new CutScenePage(2,	
			"Chapter 25",0,
			"Aches on a plane",0,
			null,0,
			null,0,
			null,0,
			-1,1,-1);
			
		public static CutScenePage Level25_P2 = new CutScenePage(2,
			"My fingers hurt!",1,
			"I need a break.",1,
			null,0,
			null,0,
			null,0,
			0,0,-1);
			
		public static CutScenePage Level25_P3 = new CutScenePage(4,
			"No time for that young",1,
			"pilot. Maybe you need some ",1,
			"motivation. I'm promoting",1,
			"you to Wing Commander!",1,
			null,0,
			4,1,-1);
			
		public static CutScenePage Level25_P4 = new CutScenePage(2,
			"Wow thanks!   ",1,
			"Now I want kick some butt!",1,
			null,0,
			null,0,
			null,0,
			0,0,-1);
			
		public static CutScenePage Level26_P1 = new CutScenePage(2,	
			"Chapter 26",0,
			"Expanded Production",0,
			null,0,
			null,0,
			null,0,
			-1,1,-1);
			
		public static CutScenePage Level26_P2 = new CutScenePage(5,
			"My factories are running ",1,
			"at full capacity now and",1,
			"making all the tanks and",1,
			"planes I need to destroy",1,
			"your country.",1,
			5,1,-1);
			
		public static CutScenePage Level26_P3 = new CutScenePage(1,
			"Prepare for the end!",1,
			null,0,
			null,0,
			null,0,
			null,0,
			5,1,-1);
			
		public static CutScenePage Level27_P1 = new CutScenePage(2,	
			"Chapter 27",0,
			"Secret Planes",0,
			null,0,
			null,0,
			null,0,
			-1,1,-1);
			
		public static CutScenePage Level27_P2 = new CutScenePage(3,
			"I've developed some very",1,
			"fast planes.  Bet you ",1,
			"can't catch them.",1,
			null,0,
			null,0,
			6,1,-1);
			
		public static CutScenePage Level27_P3 = new CutScenePage(1,
			"My missiles can...",1,
			null,0,
			null,0,
			null,0,
			null,0,
			0,0,-1);
			
		public static CutScenePage Level28_P1 = new CutScenePage(2,
			"Chapter 28",0,
			"Near the end",0,
			null,0,
			null,0,
			null,0,
			-1,1,-1);
			
		public static CutScenePage Level28_P2 = new CutScenePage(2,
			"I'm so tired!",1,
			"This is a long battle.",1,
			null,0,
			null,0,
			null,0,
			0,0,-1);
			
		public static CutScenePage Level28_P3 = new CutScenePage(5,
			"Hang in there pilot.  I",1,
			"think Kraven's army is",1,
			"almost completely destroyed.",1,
			"Just little longer and he'll",1,
			"surely realize he has lost.",1,
			4,1,-1);
			
		public static CutScenePage Level29_P1 = new CutScenePage(2,
			"Chapter 29",0,
			"Everything!",0,
			null,0,
			null,0,
			null,0,
			-1,1,-1);
	
		public static CutScenePage Level29_P2 = new CutScenePage(4,
			"You're making me mad pilot!",1,
			"That's it.  I'm sending ",1,
			"everything I have to stop",1,
			"you.",1,
			null,0,
			5,1,-1);
	
		public static CutScenePage Level30_P1 = new CutScenePage(2,		
			"Chapter 30",0,
			"Hans Defeated!",0,
			null,0,
			null,0,
			null,0,
			-1,1,-1);
	
		public static CutScenePage Level30_P2 = new CutScenePage(3,
			"You've destroyed everything",1,
			"I have.  You'll pay for",1,
			"this!",1,
			null,0,
			null,0,
			5,1,-1);
			
		public static CutScenePage Level30_P3 = new CutScenePage(4,
			"I still have a bunch of",1,
			"helicopters that were being",1,
			"repaired. ",1,
			"You don't stand a chance.",1,
			null,0,
			6,0,-1);
			
		public static CutScenePage Level30_P4 = new CutScenePage(3,
			"I'm getting out of here!",1,
			"Rachel, keep the Blue Skies",1,
			"busy while I retreat.",1,
			null,0,
			null,0,
			5,1,-1);
			
		public static CutScenePage Level30_P5 = new CutScenePage(1,
			" Yes master!",1,
			null,0,
			null,0,
			null,0,
			null,0,
			6,0,-1);
			
		public static CutScenePage LevelArcade = new CutScenePage(2,
			"Arcade Mode",0,
			"Level XXXXX",0,
			null,0,
			null,0,
			null,0,
			-1,1,-1);
			
		/// <summary>
		/// Built by InitializeCutScenes and stored in LevelCutScenes, where index n is the scene
		/// shown before story level n and index 30 is the arcade scene.
		/// </summary>
		public static CutScene CutScene_Intro;
		public static CutScene CutScene_Level2;
		public static CutScene CutScene_Level3;
		public static CutScene CutScene_Level4;
		public static CutScene CutScene_Level5;
		public static CutScene CutScene_Level6;
		public static CutScene CutScene_Level7;
		public static CutScene CutScene_Level8;
		public static CutScene CutScene_Level9;
		public static CutScene CutScene_Level10;
		public static CutScene CutScene_Level11;
		public static CutScene CutScene_Level12;
		public static CutScene CutScene_Level13;
		public static CutScene CutScene_Level14;
		public static CutScene CutScene_Level15;
		public static CutScene CutScene_Level16;
		public static CutScene CutScene_Level17;
		public static CutScene CutScene_Level18;
		public static CutScene CutScene_Level19;
		public static CutScene CutScene_Level20;
		public static CutScene CutScene_Level21;
		public static CutScene CutScene_Level22;
		public static CutScene CutScene_Level23;
		public static CutScene CutScene_Level24;
		public static CutScene CutScene_Level25;
		public static CutScene CutScene_Level26;
		public static CutScene CutScene_Level27;
		public static CutScene CutScene_Level28;
		public static CutScene CutScene_Level29;
		public static CutScene CutScene_Level30;
		public static CutScene CutScene_Arcade;

		public static CutScene[] LevelCutScenes;

		/// <summary>
		/// World zoom used in the in-game view matrix; HandleInput also multiplies the thrust input
		/// by it while BoostTime is positive.
		/// </summary>
		public const float GameScale = 1.5f;
		
		/// <summary>
		/// Store prices by PurchaseItem index. Entry 8, the extra helicopter, grows by 5000 after
		/// each story-mode purchase and is saved and loaded with the game; entry 9, the statistics
		/// page, is never charged.
		/// </summary>
		public static int[] ItemPrices = //Missiles, Bombs, Lives
		{
			5000,
			10000,
			15000,
			20000,
			5000,
			10000,
			15000,
			20000,
			5000,
			0
		};
		
// Main Menu Logo Chopper Characters

		private const float DEADZONE = 0.3f;
		
		/// <summary>
		/// Used by InputChooseAvatar as the 240-pixel width of each of the four pilot columns.
		/// </summary>
		private const int Yspacing = 240;
		
		private const int topY = 180;


		/// <summary>
		/// Decorative helicopters that fly across the main-menu background.
		/// </summary>
		public static LogoEnemy[] LogoChoppers;

		/// <summary>
		/// Enters the main menu. It reloads the title art, rechecks the save file before building
		/// buttons because Continue depends on it, scatters 50 logo choppers, starts the menu song
		/// only when no music is playing, and fades in.
		/// </summary>
		public static void OnEnterMainMenu() {
			_state = kState_MainMenu;
			
			// Load title graphics
			LoadTexture((int)TextureNames.kTexture_Title,"Images/titleback");
			LoadTexture((int)BlueSkiesGame.TextureNames.kTexture_TitleLogo,"Images/titlelogo");
			
			// Reset logo choppers
			HasSaveGame = SaveExist();		
			// Must follow SaveExist, so HasSaveGame is current when the Continue button is
			// decided.
			MakeMainMenuButtons();
					
			// Fifty choppers, each at a random x from 0 to 959 and y = i × 50, so they start
			// spread from 0 to 2450 vertically; all face 180 and get a random blade angle.
			LogoChoppers = new LogoEnemy[50];
			
			CameraPosition.X = 0.0f;
			CameraPosition.Y = 0.0f;
			
			for(int i = 0; i<50; i++) {
			
				LogoChoppers[i] = new LogoEnemy();
				
				LogoChoppers[i].SetTexture((int)TextureNames.kTexture_Copter);
				LogoChoppers[i].SetBladeTexture((int)TextureNames.kTexture_CopterBlade);
				LogoChoppers[i].Position.X = randNum.Next(960);
				LogoChoppers[i].Position.Y = i * 50;
				LogoChoppers[i].BladeRotation = randNum.Next(360);
				LogoChoppers[i].Rotation = 180;
					
			}
		
			// Music only starts when none is loaded, so returning from the options screen keeps
			// the current track playing.
			if(bgm == null) {
				bgm = new Bgm("/Application/content/Music/Song4.mp3");
				bgmPlayer = bgm.CreatePlayer();
				bgmPlayer.Volume = MusicVolume;
				bgmPlayer.Loop = true;
				bgmPlayer.Play();
			}
			
			// Clears any choice left from the previous visit before the fade-in starts.
			PressedMenu = -1;
			FadeIn();		
		}
		
		/// <summary>
		/// Undoes OnEnterMainMenu's buttons and title textures; the logo choppers and the music are
		/// left as they are.
		/// </summary>
		public static void OnLeaveMainMenu() {
			Buttons.RemoveAllButtons();
			DeleteTexture((int)TextureNames.kTexture_Title);
			DeleteTexture((int)BlueSkiesGame.TextureNames.kTexture_TitleLogo);
		}
		
		/// <summary>
		/// Starts arcade play from the arcade save. NumEnemiesLeft is kept across LoadGame, which
		/// would overwrite it; then the level comes from ArcadeLevel, cash resets, MaxLives becomes
		/// 6 and all five bombs and missiles are unlocked. With Normal chosen, 150 is restored
		/// after the load whatever count the file held.
		/// </summary>
		public static void StartArcadeMode() {
		
			int enemies = NumEnemiesLeft;
			// If the arcade save is missing, LoadGame returns early and the current values stay in
			// place.
			LoadGame("/Documents/GameArcade.sav");
			NumEnemiesLeft = enemies;
			ArcadeMode = true;
			CurrentLevel = ArcadeLevel;
			MyShip.Cash = 0;
			MyShip.MaxLives = 6;
			for(int i = 0; i < 5; i++) {
				MyShip.BombsPurchased[i] = 1;
				MyShip.MissilesPurchased[i] = 1;
			}
			
			OnLeaveMainMenu();
			ShowCutScene();
		}
		
		
		/// <summary>
		/// Stacks up to four buttons 70 pixels apart, going up from y 472: Options (id 3) at 472,
		/// Arcade (2) at 402, New Story (1) at 332 and, only when a save exists, Continue (0) at
		/// 262. The ids are the cases RenderMainMenu acts on.
		/// </summary>
		public static void MakeMainMenuButtons() {
			Buttons.RemoveAllButtons();
			
			Vector2 start = new Vector2(360,472);
			Buttons.CreateButton((int)TextureNames.kTexture_Options,(int)TextureNames.kTexture_OptionsHi,start, 3);
			
			start.Y -= 70.0f;
			
			Buttons.CreateButton((int)TextureNames.kTexture_ArcadeMode,(int)TextureNames.kTexture_ArcadeModeHi,start,2);
			
			start.Y -= 70.0f;
			
			Buttons.CreateButton((int)TextureNames.kTexture_NewStory, (int)TextureNames.kTexture_NewStoryHi, start,1);
			
			start.Y -= 70.0f;
			
			if(HasSaveGame) {
				Buttons.CreateButton((int)TextureNames.kTexture_ContinueStory, (int)TextureNames.kTexture_ContinueStoryHi, start,0);
			}
			
			Buttons.CurrentButton = 0;
		}
		
		/// <summary>
		/// With a save present, shows a confirmation page: No is id 12, Yes is id 11, and the
		/// ProgressLost image is registered as id 10, which RenderMainMenu has no case for. Without
		/// a save it goes straight to the story difficulty choice.
		/// </summary>
		public static void MakeNewStoryButtons() {
		
			Vector2 start = new Vector2(0,0);
			
			// Continue Page -- Are you sure
			if(HasSaveGame) {
				Buttons.RemoveAllButtons();
				
				start.X = 360;
				start.Y = 462;
				Buttons.CreateButton((int)TextureNames.kTexture_No,(int)TextureNames.kTexture_NoHi,start, 12);
				
				start.Y -= 70.0f;
				
				Buttons.CreateButton((int)TextureNames.kTexture_Yes,(int)TextureNames.kTexture_YesHi,start,11);
				
				start.Y -= 70.0f;
				
				Buttons.CreateButton((int)TextureNames.kTexture_ProgressLost,(int)TextureNames.kTexture_ProgressLost,start,10);
				
				Buttons.CurrentPage = 1;
				Buttons.CurrentButton = 0;
			} else {
				MakeStoryDifficultyButtons();
			}
		}
		
		/// <summary>
		/// Hard (id 6), Normal (5) and Easy (4), going up from y 422; RenderMainMenu maps these ids
		/// to arcade starts.
		/// </summary>
		public static void MakeArcadeDifficultyButtons() {
		
			Vector2 start = new Vector2(0,0);

			Buttons.RemoveAllButtons();
			
			start.X = 360;
			start.Y = 422;
			Buttons.CreateButton((int)TextureNames.kTexture_Hard,(int)TextureNames.kTexture_HardHi,start, 6);
			
			start.Y -= 70.0f;
			
			Buttons.CreateButton((int)TextureNames.kTexture_Normal,(int)TextureNames.kTexture_NormalHi,start,5);
			
			start.Y -= 70.0f;
			
			Buttons.CreateButton((int)TextureNames.kTexture_Easy,(int)TextureNames.kTexture_EasyHi,start,4);
			
			Buttons.CurrentPage = 2;
			Buttons.CurrentButton = 0;
		}
		
		/// <summary>
		/// Same layout with ids 9, 8 and 7, which RenderMainMenu maps to a story start with the
		/// matching multiplier.
		/// </summary>
		public static void MakeStoryDifficultyButtons() {
		
			Vector2 start = new Vector2(0,0);

			Buttons.RemoveAllButtons();
			
			start.X = 360;
			start.Y = 422;
			Buttons.CreateButton((int)TextureNames.kTexture_Hard,(int)TextureNames.kTexture_HardHi,start, 9);
			
			start.Y -= 70.0f;
			
			Buttons.CreateButton((int)TextureNames.kTexture_Normal,(int)TextureNames.kTexture_NormalHi,start,8);
			
			start.Y -= 70.0f;
			
			Buttons.CreateButton((int)TextureNames.kTexture_Easy,(int)TextureNames.kTexture_EasyHi,start,7);
			
			Buttons.CurrentPage = 3;
			Buttons.CurrentButton = 0;
		}
		
		/// <summary>
		/// Takes the button ButtonSystem reports as selected and, if there is one, plays the click
		/// and starts a fade-out; the choice itself runs in RenderMainMenu when the fade ends. The
		/// tap position is not used here.
		/// </summary>
		public static void InputMainMenu(int positionx, int positiony) {
			PressedMenu = Buttons.SelectedButton;
			if(PressedMenu != -1) {
				FadeOut();
				StartEffect((int)SoundNames.kSound_Click);
			}		
		}
		
		/// <summary>
		/// Acts on PressedMenu once a fade has finished, then draws the background, the moving
		/// choppers, the logo and the buttons, and advances the fade. FadeFinished is not cleared
		/// here, so a case that did not reset PressedMenu to -1 would run again on the next frame;
		/// case 0 leaves the menu instead.
		/// </summary>
		public static void RenderMainMenu() {
			// Handle Buttons
			if(FadeFinished) {
				switch(PressedMenu) {
					// Continue: load the story save and play the current level's cut scene.
					case 0: OnLeaveMainMenu();
						ArcadeMode = false;
						LoadGame(SAVE_FILE);
						ShowCutScene();
					return;
					
					case 1: PressedMenu = -1;
						MakeNewStoryButtons();
					return;
					
					case 2: PressedMenu = -1;
						MakeArcadeDifficultyButtons();
					return;
				
					
					case 3: PressedMenu = -1;
						OnLeaveMainMenu();
						OnEnterOptionsMenu();
					return;

					// Arcade Easy, Normal and Hard set a multiplier of 1.0, 0.75 or 0.5 and 100,
					// 150 or 200 enemies; StartArcadeMode then keeps that count across its load.
					case 4: PressedMenu = -1;
						DifficultyMultiplier = 1.0f;
						NumEnemiesLeft = 100;
						if(NumEnemiesLeft == 0)
							NumEnemiesLeft = 100;
						StartArcadeMode();
					return;
					
					case 5: PressedMenu = -1;
						DifficultyMultiplier = 0.75f;
						NumEnemiesLeft = 150;
						if(NumEnemiesLeft == 0)
							NumEnemiesLeft = 150;
						StartArcadeMode();
					return;
			
					case 6: PressedMenu = -1;
						DifficultyMultiplier = 0.5f;
						NumEnemiesLeft = 200;
						if(NumEnemiesLeft == 0)
							NumEnemiesLeft = 200;
						StartArcadeMode();
					return;
					
					// Story Easy, Normal and Hard differ only in DifficultyMultiplier. The pilot
					// choice screen comes next, and SetupNewGame runs once a pilot is picked.
					case 7: PressedMenu = -1;
						DifficultyMultiplier = 1.0f;
						OnLeaveMainMenu();
						ArcadeMode = false;
						ShowChooseAvatarMenu();
					return;

					case 8: PressedMenu = -1;
						DifficultyMultiplier = 0.75f;
						OnLeaveMainMenu();
						ArcadeMode = false;
						ShowChooseAvatarMenu();
					return;
					
					case 9: PressedMenu = -1;
						DifficultyMultiplier = 0.5f;
						OnLeaveMainMenu();
						ArcadeMode = false;
						ShowChooseAvatarMenu();
					return;

					// Yes on the overwrite prompt moves on to the story difficulty page; the old
					// save is replaced later, when SetupNewGame saves.
					case 11: PressedMenu = -1;
						MakeStoryDifficultyButtons();
					return;
					
					// No on the overwrite prompt rebuilds the main-menu buttons.
					case 12:
						MakeMainMenuButtons();
						PressedMenu = -1;
					return;
				}
			}

			GameTexture backgroundTexture = Textures[(int)TextureNames.kTexture_Title];
			// Title background
			backgroundTexture.drawAtPoint(480.0f,272.0f);
			
			// Logo choppers
			for(int i = 0; i<50; i++) {
				LogoChoppers[i].Move(dTime);
				LogoChoppers[i].Draw();
			}
			
			GameTexture titleTexture = Textures[(int)TextureNames.kTexture_TitleLogo];
			// Title graphic
			titleTexture.drawAtPoint(480.0f,130.0f);
				
			// Buttons
			Buttons.Update(dTime);
			Buttons.Draw();


			// Advances and draws the fade overlay last, so it covers everything drawn this frame.
			UpdateFade(dTime);
		}


		/// <summary>
		/// Builds Back (id 0), Controls (1), the tilt toggle (2) showing the image for the current
		/// TiltOn, and Calibrate (3) only while tilt is on. It is called again after each toggle,
		/// so the image and the Calibrate button follow the new setting.
		/// </summary>
		public static void MakeOptionsMenuButtons() {
			Buttons.RemoveAllButtons();
			
			Vector2 start = new Vector2(50,30);
			
			//Back button
			Buttons.CreateButton((int)TextureNames.kTexture_BackButton,(int)TextureNames.kTexture_BackButton,start, 0);
				
			
			Vector2 start2 = new Vector2(440,472);
			
			// Controls button
			Buttons.CreateButton((int)TextureNames.kTexture_ControlsButton,(int)TextureNames.kTexture_ControlsButton,start2, 1);
			
			Vector2 start4 = new Vector2(230,140);
			
			if(TiltOn) 
				Buttons.CreateButton((int)TextureNames.kTexture_TiltOn,(int)TextureNames.kTexture_TiltOn,start4, 2);
			else
				Buttons.CreateButton((int)TextureNames.kTexture_TiltOff,(int)TextureNames.kTexture_TiltOff,start4, 2);
			
			Vector2 start3 = new Vector2(600,140);
			
			// Calibrate button
			if(TiltOn)
				Buttons.CreateButton((int)TextureNames.kTexture_Calibrate,(int)TextureNames.kTexture_Calibrate,start3, 3);
		}
		
		/// <summary>
		/// Loads the options screen's textures, builds its buttons, clears any earlier choice and
		/// fades in.
		/// </summary>
		public static void OnEnterOptionsMenu() {
			_state = kState_OptionsMenu;
	
			// Load Options Menu Gfx	
			LoadTexture((int)TextureNames.kTexture_BackButton, "Images/Options/Back" );
			LoadTexture((int)TextureNames.kTexture_OptionsBack, "Images/Options/OptionsBack" );
			LoadTexture((int)TextureNames.kTexture_Slider, "Images/Options/slider" );
			
			LoadTexture((int)TextureNames.kTexture_ControlsButton, "Images/Options/controlsbutton" );
			LoadTexture((int)TextureNames.kTexture_TiltOn, "Images/Options/tilton" );
			LoadTexture((int)TextureNames.kTexture_TiltOff, "Images/Options/tiltoff" );
			LoadTexture((int)TextureNames.kTexture_Calibrate, "Images/Options/calibrate" );
			LoadTexture((int)TextureNames.kTexture_CalibrateBack, "Images/Options/calibrateback" );
			MakeOptionsMenuButtons();
			
			PressedMenu = -1;
			FadeIn();		
		}
		
		/// <summary>
		/// Saves options on every exit from this screen, which is also how a new calibration
		/// reaches the options file after the calibrate screen returns here; then frees the
		/// screen's buttons and textures.
		/// </summary>
		public static void OnLeaveOptionsMenu() {
			SaveOptions();
			
			Buttons.RemoveAllButtons();
// Free Options Menu Gfx
			DeleteTexture((int)TextureNames.kTexture_BackButton );
			DeleteTexture((int)TextureNames.kTexture_OptionsBack );
			DeleteTexture((int)TextureNames.kTexture_Slider );
			DeleteTexture((int)TextureNames.kTexture_ControlsButton );
			DeleteTexture((int)TextureNames.kTexture_TiltOn );
			DeleteTexture((int)TextureNames.kTexture_TiltOff );
			DeleteTexture((int)TextureNames.kTexture_Calibrate );
			DeleteTexture((int)TextureNames.kTexture_CalibrateBack);
		}
		
		/// <summary>
		/// Ignores taps during a fade, and after one ends until RenderOptionsMenu has handled it,
		/// so one choice cannot be replaced by another mid-transition.
		/// </summary>
		public static void InputOptionsMenu(int positionx, int positiony) {
			if(Fading || FadeFinished)
				return;
				
			PressedMenu = Buttons.SelectedButton;
			if(PressedMenu != -1) {
				StartEffect((int)SoundNames.kSound_Click);
				FadeOut();
			}
		}
		
		/// <summary>
		/// Maps a drag inside either horizontal band to a volume from 0 to 1: x from 200 to 750
		/// gives (x - 200) / 550, so x 475 gives 0.5. The upper band, y 235-315, sets sound; the
		/// lower, y 370-450, sets music and applies it to the playing track at once.
		/// </summary>
		public static void SlideOptionsMenu(int positionx, int positiony) {
			if(Fading)
				return;
				
			if((positionx > 200) && (positionx < 750) && (positiony > 235) && (positiony < 315)) {
				SoundVolume = (positionx - 200)/550.0f;
				if(SoundVolume < 0.0f) SoundVolume = 0.0f;
				if(SoundVolume > 1.0f) SoundVolume = 1.0f;
			}
		
			if((positionx > 200) && (positionx < 750) && (positiony > 370) && (positiony < 450)) {
				MusicVolume = (positionx - 200)/550.0f;
				if(MusicVolume < 0.0f) MusicVolume = 0.0f;
				if(MusicVolume > 1.0f) MusicVolume = 1.0f;
				if(bgm != null) {
					bgmPlayer.Volume = MusicVolume;
				}
			}
		}
		
		/// <summary>
		/// Clears FadeFinished before acting, so each choice runs once. The tilt toggle stays on
		/// this screen and only rebuilds the buttons.
		/// </summary>
		public static void RenderOptionsMenu() {
			if(FadeFinished) {
				FadeFinished = false;
				switch(PressedMenu) {
					case 0: OnLeaveOptionsMenu();
						OnEnterMainMenu();
					return;
					
					case 1: OnLeaveOptionsMenu();
						OnEnterControlsMenu();
					return;
					
					case 2: TiltOn = !TiltOn;
						MakeOptionsMenuButtons();
					return;

					case 3: OnLeaveOptionsMenu();
						OnEnterCalibrateMenu();
					return;
				}
				
			}
			
			// Options Menu
			GameTexture optionsTexture = Textures[(int)TextureNames.kTexture_OptionsBack];
			optionsTexture.drawAtPoint(480.0f,272.0f);
			
			
			// Slider knobs are drawn at 200 + 550 × volume, the inverse of SlideOptionsMenu's
			// mapping, so 0.5 draws at x 475, with sound at y 275 and music at y 412.
			GameTexture texture = Textures[(int)TextureNames.kTexture_Slider];
			// Slider for SFX
			texture.drawAtPoint(200 + (int)(550 * SoundVolume),275.0f);
			
			// Slider for Music
			
			texture.drawAtPoint(200 + (int)(550 * MusicVolume),412.0f);
			
			Buttons.Update(dTime);
			Buttons.Draw();
			
			UpdateFade(dTime);
			
		}
		
		/// <summary>
		/// Checks only the story save path; the arcade save is not considered.
		/// </summary>
		public static bool SaveExist() {
			isSaveFileExist = System.IO.File.Exists(SAVE_FILE);
			return isSaveFileExist;
		}
		
		/// <summary>
		/// Removes the story save if present; OnEnterWinGame calls it so a finished story no longer
		/// offers Continue.
		/// </summary>
		public static void DeleteSaveFile() {
			isSaveFileExist = System.IO.File.Exists(SAVE_FILE);
			if (isSaveFileExist == true)
			{
				System.IO.File.Delete(SAVE_FILE);
			}
		}
			
		/// <summary>
		/// Reads the binary record SaveGame writes, field for field in the same order, so a change
		/// to the order or types in one method has to be matched in the other. A missing file
		/// returns with all state untouched, and a file shorter than the record makes the
		/// BinaryReader throw.
		/// </summary>
		public static void LoadGame(string filename) {
			isSaveFileExist = System.IO.File.Exists(filename);
			if(isSaveFileExist == false) {
				return;
			}
				
			using(System.IO.FileStream fs = System.IO.File.Open(filename, System.IO.FileMode.Open)) {
				System.IO.BinaryReader settings = new System.IO.BinaryReader(fs);
				
				// The volumes are part of the game record, so loading a game replaces the volumes
				// the options file set.
				SoundVolume = settings.ReadSingle();
				MusicVolume = settings.ReadSingle();
				
				CurrentLevel = settings.ReadInt32();
				NumEnemiesLeft = settings.ReadInt32();
				PlayerAvatar = settings.ReadInt32();
				
				MyShip.Cash = settings.ReadInt32();
				MyShip.LivesLeft = settings.ReadInt32();
				MyShip.MaxLives = settings.ReadInt32();
				MyShip.Stat_TimePlayed = settings.ReadSingle();
				MyShip.Stat_TanksKilled = settings.ReadInt32();
				MyShip.Stat_HelisKilled = settings.ReadInt32();
				MyShip.Stat_PlanesKilled = settings.ReadInt32();
				MyShip.Stat_TotalKilled = settings.ReadInt32();
				MyShip.Stat_CashEarned = settings.ReadInt32();
				MyShip.Stat_HelicoptersLost = settings.ReadInt32();
		
			
				// Bomb and missile flags are interleaved per slot: bomb 0, missile 0, bomb 1, and
				// so on.
				for(int i = 0; i<5; i++) {
					MyShip.BombsPurchased[i] = settings.ReadInt32();
					MyShip.MissilesPurchased[i] = settings.ReadInt32();
				}
				
				// The extra-helicopter price and the arcade level close the record.
				ItemPrices[8] = settings.ReadInt32();
				ArcadeLevel = settings.ReadInt32();
			}
		}
		
		/// <summary>
		/// Writes the full record to SAVETMP_FILE, then deletes the target and moves the temporary
		/// file into its place, so the old save is only removed once a complete new file exists.
		/// The record is 27 values, 108 bytes when each is written as the four-byte type LoadGame
		/// reads back. Story and arcade saves share the same temporary path.
		/// </summary>
		public static void SaveGame(string filename) {
			// Any existing temporary file is removed before it is created again.
			if (System.IO.File.Exists(SAVETMP_FILE)) System.IO.File.Delete(SAVETMP_FILE);
			using(System.IO.FileStream fs = System.IO.File.Open(SAVETMP_FILE, System.IO.FileMode.Create)) {
				System.IO.BinaryWriter settings = new System.IO.BinaryWriter(fs);
				
				settings.Write(SoundVolume);
				settings.Write(MusicVolume);
				
				settings.Write(CurrentLevel);
				settings.Write(NumEnemiesLeft);
				settings.Write(PlayerAvatar);
				
				settings.Write(MyShip.Cash);
				settings.Write(MyShip.LivesLeft);
				settings.Write(MyShip.MaxLives);
				settings.Write(MyShip.Stat_TimePlayed);
				settings.Write(MyShip.Stat_TanksKilled);
				settings.Write(MyShip.Stat_HelisKilled);
				settings.Write(MyShip.Stat_PlanesKilled);
				settings.Write(MyShip.Stat_TotalKilled);
				settings.Write(MyShip.Stat_CashEarned);
				settings.Write(MyShip.Stat_HelicoptersLost);
		
			
				for(int i = 0; i<5; i++) {
					settings.Write(MyShip.BombsPurchased[i]);
					settings.Write(MyShip.MissilesPurchased[i]);
				}
				
				settings.Write(ItemPrices[8]);
				settings.Write(ArcadeLevel);
			}
			if (System.IO.File.Exists(filename)) System.IO.File.Delete(filename);
			System.IO.File.Move(SAVETMP_FILE, filename);
		}
		
		/// <summary>
		/// Reads the volumes, tilt and the three calibration values from the options file; with no
		/// file, the defaults Init set stay in effect. Init calls it after LoadContent, so it
		/// overrides those defaults.
		/// </summary>
		public static void LoadOptions() {
			bool options = System.IO.File.Exists(OPTIONS_SAVE_FILE);

			if(options == false) {
				return;
			}
				
			using(System.IO.FileStream fs = System.IO.File.Open(OPTIONS_SAVE_FILE, System.IO.FileMode.Open)) {
				System.IO.BinaryReader settings = new System.IO.BinaryReader(fs);
				
				SoundVolume = settings.ReadSingle();
				MusicVolume = settings.ReadSingle();
				TiltOn = settings.ReadBoolean();
				
				_calibration[0] = settings.ReadSingle();
				_calibration[1] = settings.ReadSingle();
				_calibration[2] = settings.ReadSingle();
			}
		}
		
		/// <summary>
		/// Writes the options record in the order LoadOptions reads it: two floats, a one-byte bool
		/// and three floats, 21 bytes in all. Unlike SaveGame, it overwrites the file directly.
		/// </summary>
		public static void SaveOptions() {
			using(System.IO.FileStream fs = System.IO.File.Open(OPTIONS_SAVE_FILE, System.IO.FileMode.Create)) {
				System.IO.BinaryWriter settings = new System.IO.BinaryWriter(fs);
				
				settings.Write(SoundVolume);
				settings.Write(MusicVolume);
				settings.Write(TiltOn);
				
				settings.Write(_calibration[0]);
				settings.Write(_calibration[1]);
				settings.Write(_calibration[2]);
				
			}
		}
		
		/// <summary>
		/// Starts the player for a SoundNames index and then sets its volume to SoundVolume.
		/// Callers that want a different level, as StartGame does for the chopper loop, set Volume
		/// again afterwards; the slot must already be filled by LoadSound.
		/// </summary>
		public static void StartEffect(int num) {
			soundPlayer[num].Play();

			soundPlayer[num].Volume = SoundVolume;
		}
		
		/// <summary>
		/// Creates all nine avatars: indices 0-3 load with Load, index 4 with LoadHarris and 5-8
		/// with LoadEvil, each with a speech-sound id. It then resets PlayerAvatar to -1, so no
		/// pilot is chosen after loading.
		/// </summary>
		public static void LoadAvatars() {
			AvatarList[kAvatar_Kyle] = new Avatar("Images/Avatars/Kyle/Kyle");
			AvatarList[kAvatar_Kyle].Load();
			AvatarList[kAvatar_Kyle].SpeechSound = (int)AvatarSoundNames.kSound_Male1;
			
			AvatarList[kAvatar_Jake] = new Avatar("Images/Avatars/Jake/Jake");
			AvatarList[kAvatar_Jake].Load();
			AvatarList[kAvatar_Jake].SpeechSound = (int)AvatarSoundNames.kSound_Male1;
			
			AvatarList[kAvatar_Wendy] = new Avatar("Images/Avatars/Wendy/Wendy");
			AvatarList[kAvatar_Wendy].Load();
			AvatarList[kAvatar_Wendy].SpeechSound = (int)AvatarSoundNames.kSound_Female1;
			
			AvatarList[kAvatar_Sarah] = new Avatar("Images/Avatars/Sarah/Sarah");
			AvatarList[kAvatar_Sarah].Load();
			AvatarList[kAvatar_Sarah].SpeechSound = (int)AvatarSoundNames.kSound_Female1;

			AvatarList[kAvatar_Harris] = new Avatar("Images/Avatars/Harris/Harris");
			AvatarList[kAvatar_Harris].LoadHarris();
			AvatarList[kAvatar_Harris].SpeechSound = (int)AvatarSoundNames.kSound_Mike1;
			
			AvatarList[kAvatar_Rachel] = new Avatar("Images/Avatars/Rachel/Rachel");
			AvatarList[kAvatar_Rachel].LoadEvil();
			AvatarList[kAvatar_Rachel].SpeechSound = (int)AvatarSoundNames.kSound_Female1;
			
			AvatarList[kAvatar_Hans] = new Avatar("Images/Avatars/Hans/Hans");
			AvatarList[kAvatar_Hans].LoadEvil();
			AvatarList[kAvatar_Hans].SpeechSound = (int)AvatarSoundNames.kSound_Bad1;

			AvatarList[kAvatar_Takeshi] = new Avatar("Images/Avatars/Takeshi/Takeshi");
			AvatarList[kAvatar_Takeshi].LoadEvil();
			AvatarList[kAvatar_Takeshi].SpeechSound = (int)AvatarSoundNames.kSound_Bad1;

			AvatarList[kAvatar_Bruno] = new Avatar("Images/Avatars/Bruno/Bruno");
			AvatarList[kAvatar_Bruno].LoadEvil();
			AvatarList[kAvatar_Bruno].SpeechSound = (int)AvatarSoundNames.kSound_Bad1;

			PlayerAvatar = -1;
		}
		
//Texture management routines

		public static void LoadTexture(int texnum, string name) {
			// Puts a new GameTexture in the slot, trying name.png first and then name.jpg under
			// /Application/content/. The texture is set to repeat with linear filtering, keeps the
			// UVScale current at call time, and is initialised last.
			Textures[texnum] = new GameTexture();
			
			System.String file = "/Application/content/" + name + ".png";
			System.String file2 = "/Application/content/" + name + ".jpg";
			
			if(File.Exists(file))
				Textures[texnum].Texture = new Texture2D(file,false);
			else if(File.Exists(file2))
				Textures[texnum].Texture = new Texture2D(file2,false);
			else
				System.Console.WriteLine("Missing Texture " + file);
				
			Textures[texnum].Texture.SetWrap(TextureWrapMode.Repeat);
			Textures[texnum].Texture.SetFilter(TextureFilterMode.Linear, TextureFilterMode.Linear, TextureFilterMode.Linear);
		
			Textures[texnum].UVScale = UVScale;
			
			Textures[texnum].Init();
		}
		
		/// <summary>
		/// 180 degrees gives π; DrawSprite, DrawStringRotated and the view matrices pass their
		/// angles through this conversion.
		/// </summary>
		public static float DegreeToRadian(float angle) {
			 return (float)(System.Math.PI * angle / 180.0f);
		}
		

//Sound management routines

		public static void LoadSound(int soundnum, string name) {
			// Builds the path /Application/content/name.wav and creates one player per sound, so
			// every StartEffect call for an index goes to the same player object.
			System.String file = "/Application/content/" + name + ".wav";
			
			sounds[soundnum] = new Sound(file);
			soundPlayer[soundnum] = sounds[soundnum].CreatePlayer();
			
		}
		
		/// <summary>
		/// Loads the same seventeen sounds that LoadData chunks 22 to 25 load, but in a single
		/// call.
		/// </summary>
		public static void LoadSounds() {
		
			LoadSound((int)SoundNames.kSound_Click,"Sounds/Menu1");
			LoadSound((int)SoundNames.kSound_CashPickup, "Sounds/CashPickup");
			LoadSound((int)SoundNames.kSound_ChangeBomb, "Sounds/ChangeBomb");
			LoadSound((int)SoundNames.kSound_ChangeMissile,"Sounds/ChangeMissile");
			LoadSound((int)SoundNames.kSound_ChopperLoop,"Sounds/ChopperLoop");
			LoadSound((int)SoundNames.kSound_ExplosionLarge,"Sounds/ExplodeLarge");
			LoadSound((int)SoundNames.kSound_ExplosionEnormous,"Sounds/ExplosionEnormous");
			LoadSound((int)SoundNames.kSound_Fire,"Sounds/Fire");
			LoadSound((int)SoundNames.kSound_Fireball,"Sounds/Fireball");
			LoadSound((int)SoundNames.kSound_GasPickup,"Sounds/GasPickup");
			LoadSound((int)SoundNames.kSound_HealthPickup,"Sounds/HealthPickup");
			LoadSound((int)SoundNames.kSound_Laser,"Sounds/Laser");
			LoadSound((int)SoundNames.kSound_Menu1,"Sounds/Menu1");
			LoadSound((int)SoundNames.kSound_Missile,"Sounds/Missile");
			LoadSound((int)SoundNames.kSound_Missile2,"Sounds/Missile2");
			LoadSound((int)SoundNames.kSound_Purchase,"Sounds/Purchase");
			LoadSound((int)SoundNames.kSound_SmallEx, "Sounds/SmallEx");
			
		}
		
		/// <summary>
		/// Disposes a slot's sprite and texture and empties the slot. An empty slot returns at
		/// once, so deleting twice is harmless and a later LoadTexture can fill the slot again.
		/// </summary>
		public static void DeleteTexture(int texnum) {
			if(Textures[texnum] == null)
				return;
				
			Textures[texnum].sprite.Dispose();
			Textures[texnum].Texture.Dispose();
		
			Textures[texnum].Texture = null;
			Textures[texnum] = null;
		}
		
		/// <summary>
		/// Loads one chunk of assets per call, chosen by filenum, then advances filenum. The splash
		/// screen calls it once per frame, so loading is spread over 26 frames, chunks 0 to 25;
		/// values past 25 load nothing and only increment filenum.
		/// </summary>
		private static void LoadData() {
			UVScale = 1.0f;
			switch(filenum) {
				// Chunk 0 fills the fade slot, which UpdateFade draws on every screen from the
				// main menu on.
				case 0:
					LoadTexture((int)TextureNames.kTexture_Fade, "Images/Tiles/tiles");
					LoadTexture((int)TextureNames.kTexture_WinGame, "Images/Title/WinGame");
					LoadTexture((int)TextureNames.kTexture_OptionsBack, "Images/Options/OptionsBack" );
					LoadTexture((int)TextureNames.kTexture_Slider, "Images/Options/slider" );
					LoadTexture((int)TextureNames.kTexture_Copter, "Images/Copters/copter");
					break;
				case 1:
					LoadTexture((int)TextureNames.kTexture_CopterBlade, "Images/Copters/blade");
					LoadTexture((int)TextureNames.kTexture_CopterShadow, "Images/Copters/copter_shadow");
					LoadTexture((int)TextureNames.kTexture_CopterBladeShadow, "Images/Copters/blade_shadow");
					LoadTexture((int)TextureNames.kTexture_CutBack, "Images/Bubbles/cutback");
					LoadTexture((int)TextureNames.kTexture_HudTop, "Images/HUD/HudTop");
					break;
				case 2:
					LoadTexture((int)TextureNames.kTexture_CopterBlack, "Images/Copters/copter_black");				
					LoadTexture((int)TextureNames.kTexture_CopterDarkGreen, "Images/Copters/copter_darkgreen");				
					LoadTexture((int)TextureNames.kTexture_CopterGold, "Images/Copters/copter_gold");				
					LoadTexture((int)TextureNames.kTexture_Missile1, "Images/Missiles/missile");				
					LoadTexture((int)TextureNames.kTexture_Missile2, "Images/Missiles/missile2");				
					break;
				case 3:
					LoadTexture((int)TextureNames.kTexture_Missile3, "Images/Missiles/missile3");				
					LoadTexture((int)TextureNames.kTexture_Missile4, "Images/Missiles/missile4");				
					LoadTexture((int)TextureNames.kTexture_Bomb1, "Images/Bombs/Bomb1" );				
					LoadTexture((int)TextureNames.kTexture_Bomb2, "Images/Bombs/Bomb2" );				
					LoadTexture((int)TextureNames.kTexture_Missile5, "Images/Missiles/missile5");				
					break;
				case 4:
					LoadTexture((int)TextureNames.kTexture_Bomb3, "Images/Bombs/Bomb3" );				
					LoadTexture((int)TextureNames.kTexture_Bomb4, "Images/Bombs/Bomb4" );				
					LoadTexture((int)TextureNames.kTexture_Bomb5, "Images/Bombs/Bomb5" );				
					LoadTexture((int)TextureNames.kTexture_Cannon, "Images/Missiles/cannon");				
					LoadTexture((int)TextureNames.kTexture_Tank1, "Images/Tanks/tank1");				
					break;
				case 5:					
					LoadTexture((int)TextureNames.kTexture_Tank1Shadow, "Images/Tanks/tank1_shadow");				
					LoadTexture((int)TextureNames.kTexture_Tank2, "Images/Tanks/tank2");				
					LoadTexture((int)TextureNames.kTexture_Tank3, "Images/Tanks/tank3");				
					LoadTexture((int)TextureNames.kTexture_Tank4, "Images/Tanks/tank4");				
					LoadTexture((int)TextureNames.kTexture_TankTarget, "Images/Tanks/tanktarget");				
					break;
				case 6:					
					LoadTexture((int)TextureNames.kTexture_Plane1, "Images/Planes/airplane1");				
					LoadTexture((int)TextureNames.kTexture_Plane1Shadow, "Images/Planes/airplane1_shadow");				
					LoadTexture((int)TextureNames.kTexture_Plane2, "Images/Planes/airplane2");				
					LoadTexture((int)TextureNames.kTexture_Plane2Shadow, "Images/Planes/airplane2_shadow");				
					LoadTexture((int)TextureNames.kTexture_Plane3, "Images/Planes/airplane3");				
					break;
				case 7:	
					LoadTexture((int)TextureNames.kTexture_Plane3Shadow, "Images/Planes/airplane3_shadow");				
					LoadTexture((int)TextureNames.kTexture_Plane4, "Images/Planes/airplane4");				
					LoadTexture((int)TextureNames.kTexture_Plane4Shadow, "Images/Planes/airplane4_shadow");				
					LoadTexture((int)TextureNames.kTexture_Plane5, "Images/Planes/airplane5");				
					LoadTexture((int)TextureNames.kTexture_Plane5Shadow, "Images/Planes/airplane5_shadow");				
					break;

				case 8:
					LoadTexture((int)TextureNames.kTexture_Plane6, "Images/Planes/airplane6");				
					LoadTexture((int)TextureNames.kTexture_Plane6Shadow, "Images/Planes/airplane6_shadow");				
					LoadTexture((int)TextureNames.kTexture_Blimp1, "Images/blimp/blimp");				
					LoadTexture((int)TextureNames.kTexture_Blimp1Shadow, "Images/blimp/blimp_shadow");				
					LoadTexture((int)TextureNames.kTexture_AirMine, "Images/Mine/airmine");				
					break;
				case 9:
					LoadTexture((int)TextureNames.kTexture_AirMineShadow, "Images/Mine/airmine_shadow");				
					LoadTexture((int)TextureNames.kTexture_Cash, "Images/Particles/cash");				
					LoadTexture((int)TextureNames.kTexture_Health, "Images/Particles/redplus");				
					LoadTexture((int)TextureNames.kTexture_GasCan, "Images/Particles/gascan");				
					LoadTexture((int)TextureNames.kTexture_Explosion, "Images/Particles/explosion");				
					break;
				case 10:
					LoadTexture((int)TextureNames.kTexture_Crosshair, "Images/HUD/crosshair");				
					LoadTexture((int)TextureNames.kTexture_GreenMarker, "Images/HUD/green_marker");				
					LoadTexture((int)TextureNames.kTexture_RedMarker, "Images/HUD/red_marker");				
					LoadTexture((int)TextureNames.kTexture_LandButton, "Images/HUD/land");				
					LoadTexture((int)TextureNames.kTexture_CopterIcon, "Images/Copters/coptericon");				
					break;
				case 11:					
					LoadTexture((int)TextureNames.kTexture_FuelBar, "Images/HUD/EmptyFuelBar");				
					LoadTexture((int)TextureNames.kTexture_FuelBarBoost, "Images/HUD/FuelBarBoost");				
					LoadTexture((int)TextureNames.kTexture_FuelLevel, "Images/HUD/FuelBar");				
					LoadTexture((int)TextureNames.kTexture_HealthLevel, "Images/HUD/HealthBar");				
					LoadTexture((int)TextureNames.kTexture_Line, "Images/HUD/Line");				
					break;
				case 12:
					// Rain images are loaded with UVScale 10, and the value is restored right
					// after so later loads get 1 again.
					UVScale = 10.0f;
					LoadTexture((int)TextureNames.kTexture_Rain1, "Images/Weather/Rain1");
					LoadTexture((int)TextureNames.kTexture_Rain2, "Images/Weather/Rain2");
					LoadTexture((int)TextureNames.kTexture_Rain3, "Images/Weather/Rain3");
					LoadTexture((int)TextureNames.kTexture_Rain4, "Images/Weather/Rain4");
					LoadTexture((int)TextureNames.kTexture_Rain5, "Images/Weather/Rain5");
					UVScale = 1.0f;
					break;
				case 13:
					LoadTexture((int)TextureNames.kTexture_Cloud1, "Images/Weather/Cloud1");
					LoadTexture((int)TextureNames.kTexture_Cloud2, "Images/Weather/Cloud2");
				
					LoadTexture((int)TextureNames.kTexture_Store, "Images/Store/store");				
					LoadTexture((int)TextureNames.kTexture_BuyBomb, "Images/Store/BuyBomb");				
					LoadTexture((int)TextureNames.kTexture_BuyMissile, "Images/Store/BuyMissile");	
							break;
				case 14:
					LoadTexture((int)TextureNames.kTexture_BuyHeli, "Images/Store/BuyHeli");				
					LoadTexture((int)TextureNames.kTexture_Stats, "Images/Store/Stats");				
					LoadTexture((int)TextureNames.kTexture_Purchased, "Images/Store/purchased2");
					LoadTexture((int)TextureNames.kTexture_Abort, "Images/Store/Abort" );
					LoadTexture((int)TextureNames.kTexture_AbortHi, "Images/Store/AbortHi" );
					break;
				case 15:
					LoadTexture((int)TextureNames.kTexture_Purchase, "Images/Store/Purchase");				
					LoadTexture((int)TextureNames.kTexture_PurchaseHi, "Images/Store/PurchaseHi");				
					LoadTexture((int)TextureNames.kTexture_StorePrev, "Images/Store/StorePrev" );
					LoadTexture((int)TextureNames.kTexture_StorePrevHi, "Images/Store/StorePrevHi" );
					LoadTexture((int)TextureNames.kTexture_StoreNext, "Images/Store/StoreNext" );
					LoadTexture((int)TextureNames.kTexture_StoreNextHi, "Images/Store/StoreNextHi" );				
					break;
				// Main-menu art. OnLeaveSplashMenu deletes the logo slot loaded here, and
				// OnEnterMainMenu loads both title slots again.
				case 16:
					LoadTexture((int)TextureNames.kTexture_Background, "Images/titleback");
					LoadTexture((int)TextureNames.kTexture_TitleLogo, "Images/titlelogo");
					LoadTexture((int)TextureNames.kTexture_NewStory, "Images/Title/NewStory");
					LoadTexture((int)TextureNames.kTexture_NewStoryHi, "Images/Title/NewStoryHi");
					LoadTexture((int)TextureNames.kTexture_ContinueStory, "Images/Title/ContinueStory");
					break;
				case 17:
					LoadTexture((int)TextureNames.kTexture_ContinueStoryHi, "Images/Title/ContinueStoryHi");
					LoadTexture((int)TextureNames.kTexture_Options, "Images/Title/Options");
					LoadTexture((int)TextureNames.kTexture_OptionsHi, "Images/Title/OptionsHi");
					LoadTexture((int)TextureNames.kTexture_ArcadeMode, "Images/Title/ArcadeMode");
					LoadTexture((int)TextureNames.kTexture_ArcadeModeHi, "Images/Title/ArcadeModeHi");
					break;
				case 18:
					LoadTexture((int)TextureNames.kTexture_Yes, "Images/Title/Yes");
					LoadTexture((int)TextureNames.kTexture_YesHi, "Images/Title/YesHi");
					LoadTexture((int)TextureNames.kTexture_No, "Images/Title/No");
					LoadTexture((int)TextureNames.kTexture_NoHi, "Images/Title/NoHi");
					LoadTexture((int)TextureNames.kTexture_Easy, "Images/Title/EasyButton");
					break;
				case 19:
					LoadTexture((int)TextureNames.kTexture_EasyHi, "Images/Title/EasyButtonHi");
					LoadTexture((int)TextureNames.kTexture_Normal, "Images/Title/NormalButton");
					LoadTexture((int)TextureNames.kTexture_NormalHi, "Images/Title/NormalButtonHi");
					LoadTexture((int)TextureNames.kTexture_Hard, "Images/Title/HardButton");
					LoadTexture((int)TextureNames.kTexture_HardHi, "Images/Title/HardButtonHi");
					LoadTexture((int)TextureNames.kTexture_ProgressLost, "Images/Title/ProgressLost");
					break;
				case 20:
					// Water textures are loaded with UVScale 1.0001, and the value is reset
					// afterwards.
					UVScale = 1.0001f;
					LoadTexture((int)TextureNames.kTexture_Phong, "Images/Water/Phong");
					LoadTexture((int)TextureNames.kTexture_VolumeNormalMap, "Images/Water/VolumeNormalMap");
					UVScale = 1.0f;
					break;
				// All avatars load together as one chunk.
				case 21:
					LoadAvatars();
					break;
				// Chunks 22 to 25 load the same sounds LoadSounds would, split into groups of
				// three to five.
				case 22:
					LoadSound((int)SoundNames.kSound_Click,"Sounds/Menu1");
					LoadSound((int)SoundNames.kSound_CashPickup, "Sounds/CashPickup");
					LoadSound((int)SoundNames.kSound_ChangeBomb, "Sounds/ChangeBomb");
					break;
				case 23:
					LoadSound((int)SoundNames.kSound_ChangeMissile,"Sounds/ChangeMissile");
					LoadSound((int)SoundNames.kSound_ChopperLoop,"Sounds/ChopperLoop");
					LoadSound((int)SoundNames.kSound_ExplosionLarge,"Sounds/ExplodeLarge");
					LoadSound((int)SoundNames.kSound_ExplosionEnormous,"Sounds/ExplosionEnormous");
					break;
				case 24:
					LoadSound((int)SoundNames.kSound_Fire,"Sounds/Fire");
					LoadSound((int)SoundNames.kSound_Fireball,"Sounds/Fireball");
					LoadSound((int)SoundNames.kSound_GasPickup,"Sounds/GasPickup");
					LoadSound((int)SoundNames.kSound_HealthPickup,"Sounds/HealthPickup");
					LoadSound((int)SoundNames.kSound_Laser,"Sounds/Laser");
					break;
				case 25:
					LoadSound((int)SoundNames.kSound_Menu1,"Sounds/Menu1");
					LoadSound((int)SoundNames.kSound_Missile,"Sounds/Missile");
					LoadSound((int)SoundNames.kSound_Missile2,"Sounds/Missile2");
					LoadSound((int)SoundNames.kSound_Purchase,"Sounds/Purchase");
					LoadSound((int)SoundNames.kSound_SmallEx, "Sounds/SmallEx");
					break;
					
			}
			// Incremented even when no case matched.
			filenum++;
		}
		
		/// <summary>
		/// Loads the tile and damage sheets, hands them to Level, and creates three SampleTiledMap
		/// layers from the tile texture. Both sheets are treated as a 12 × 12 grid of 40-pixel
		/// tiles with a tile UV size of 40 / texture size, so a 480-pixel sheet gives 1/12 per
		/// tile.
		/// </summary>
		public static void LoadTiles() {
		
			LoadTexture((int)TextureNames.kTexture_Tiles, "Images/Tiles/tiles");
			LoadTexture((int)TextureNames.kTexture_DamageTiles, "Images/Tiles/DamageTiles");
			
			GameTexture tiles = Textures[(int)TextureNames.kTexture_Tiles];
			GameTexture damages = Textures[(int)TextureNames.kTexture_DamageTiles];
			
			Level.TileTexture = tiles;
			Level.DamageTexture = damages;
			
			Level.Map = new SampleTiledMap(tiles.Texture,0,0);
			Level.DamageMap = new SampleTiledMap(tiles.Texture,0,0);
			Level.WaterMap = new SampleTiledMap(tiles.Texture,0,0);
			
			tiles.tilewidth = 40;
			tiles.tileheight = 40;
			tiles.tilescale = 1.0f;
			
			tiles.tileW = 40/((float)tiles.Texture.Width);
			tiles.tileH = 40/((float)tiles.Texture.Height);
			tiles.numTilesX = 12;
			tiles.numTilesY = 12;
			
			damages.tilewidth = 40;
			damages.tileheight = 40;
			damages.tilescale = 1.0f;
			
			damages.tileW = 40/((float)tiles.Texture.Width);
			damages.tileH = 40/((float)tiles.Texture.Height);
			damages.numTilesX = 12;
			damages.numTilesY = 12;
		}
		
		/// <summary>
		/// Runs FadeValue from 1 down to 0; UpdateFade then draws an overlay whose fourth colour
		/// value, (1 - FadeValue) × 255, rises from 0 to 255.
		/// </summary>
		public static void FadeOut() {
			Fading = true;
			FadeFinished = false;
			FadeDirection = -1.0f;
			FadeValue = 1.0f;
		}
		
		/// <summary>
		/// The reverse of FadeOut: FadeValue goes from 0 up to 1, so the overlay's fourth colour
		/// value falls from 255 to 0.
		/// </summary>
		public static void FadeIn() {
			Fading = true;
			FadeFinished = false;
			FadeDirection = 1.0f;
			FadeValue = 0.0f;
		}
		
		/// <summary>
		/// Moves FadeValue by 4 per second, so a fade lasts about 0.25 s; at 16 ms frames each step
		/// is 0.064. When the value passes its end it is clamped, Fading clears and FadeFinished is
		/// set for the screen to act on. The overlay is drawn only while Fading, so the fade's last
		/// frame still draws it and later frames do not.
		/// </summary>
		public static void UpdateFade(float ticks) {
			if(Fading) {
				FadeValue += FadeDirection * ticks * 4.0f;
				if(FadeDirection > 0) {
					if(FadeValue > 1) {
						FadeFinished = true;
						FadeValue = 1;
						Fading = false;
					} 
				} else {
					if(FadeValue < 0) {
						FadeFinished = true;
						FadeValue = 0;
						Fading = false;
					}
				}
			
				GameTexture fadeTexture = Textures[(int)TextureNames.kTexture_Fade];
			
				// Covers the whole 960 × 544 screen.
				fadeTexture.drawInRectColor(0,0,960,544,0x00000000U,0x00000000U,0x00000000U,(uint)((1.0f-FadeValue)*255.0f));

			}
		}
		
		/// <summary>
		/// Runs the game loop until loop is false. Each pass hands the previous pass's measured
		/// duration to Update and Render through dTime, then refreshes the frame-rate estimate
		/// every 100 frames.
		/// </summary>
		private static void Main(string[] args) {
		
			float lastTime = 0.0f;
			// The first frame uses 16 ms, since nothing has been measured yet.
			float nextTime = 0.016f;
			float delta;
			
			int count = 0;
			int ticker = 0;
			
			Init();

			stopwatch.Start();
			
			while (loop)
			{
                int currentTicks = (int)stopwatch.ElapsedTicks;

                // At this point nextTime is when the previous pass ended and lastTime is when it
                // began, so delta is how long that pass took.
                delta = nextTime - lastTime;

                lastTime = stopwatch.ElapsedMilliseconds / 1000.0f;
				
				SystemEvents.CheckEvents();
				dTime = delta;
				Update(delta);
				Render(delta);
				
                nextTime = stopwatch.ElapsedMilliseconds / 1000.0f;

                // ticker sums the raw stopwatch ticks of each frame for the fps estimate.
                ticker += ((int)stopwatch.ElapsedTicks - currentTicks);
				// count++ % 100 is 0 on the first frame and then every 100 frames. The first
				// sample covers a single frame, so it is multiplied by 100 to match; after that,
				// fps = Frequency × 100 / ticks for the last 100 frames, so 100 frames taking two
				// seconds of ticks gives 50.
				if(count++ % 100 == 0)
				{ if(count==1){ticker*=100;}
					float freq = Stopwatch.Frequency;

					fps = (freq*100.0f)/ticker;

					ticker = 0;
				}
			}
			
			Term();
		}
		
		/// <summary>
		/// Creates the shared systems, the level table and the cut scenes, records the screen size
		/// and zeroes calibration, then enters the splash state, whose frames load the remaining
		/// assets through LoadData.
		/// </summary>
		private static void LoadContent() {
			randNum = new Random();

			// Allocate memory for the textures
			Textures = new GameTexture[(int)TextureNames.kNumTextures];
								
			// Allocate Button Memory and Particle
			Buttons = new ButtonSystem();
			
			Particles = new ParticleSystem();

			// Set first game state
			_state = kState_MainMenu;
			
			// Create Enemies
			GroundEnemies = new EnemySystem();
			AirEnemies = new EnemySystem();

			// Create Bullets
			Bullets = new BulletSystem();
			
			// Create Particles
			Particles = new ParticleSystem();
			Clouds = new ParticleSystem();

			// create pickups
			Pickups = new PickupSystem();

			// Create Level
			Level = new TiledMap();
			
			// Level Definitions
			Levels = new LevelDesc[50];
			// Levels[n] is story level n: NumEnemies seeds NumEnemiesLeft and the flags choose
			// which types CreateLevel may spawn. Level 0 has no enemies, so the first mission ends
			// at the first landing; arcade mode always uses Levels[28]'s flags.
			Levels[0] = new LevelDesc( 0, 0);
			Levels[1] = new LevelDesc( 10, BLIMP);
			Levels[2] = new LevelDesc( 10, TANKTARGET);
			Levels[3] = new LevelDesc(15,TANK1);
			Levels[4] = new LevelDesc( 30, PLANE1 | TANK1);
			Levels[5] = new LevelDesc( 40,MINES | PLANE1 | TANK1);
			Levels[6] = new LevelDesc( 50,MINES | PLANE2 | TANK1);
			Levels[7] = new LevelDesc( 60,MINES | PLANE5);
			Levels[8] = new LevelDesc( 70,PLANE2 | PLANE1 | TANK1);
			Levels[9] = new LevelDesc( 80,PLANE1 | BLIMP | HELI1 | TANK1);
			Levels[10] = new LevelDesc( 90,PLANE1 | HELI2 | TANK1);
			Levels[11] = new LevelDesc( 100,PLANE1 | HELI3 | TANK1);
			Levels[12] = new LevelDesc( 110,PLANE2 | PLANE1 | HELI1 | TANK1);
			Levels[13] = new LevelDesc( 120,PLANE2 | PLANE1 | HELI2 | TANK1);
			Levels[14] = new LevelDesc( 130,PLANE2 | PLANE1 | HELI3 | TANK1);
			Levels[15] = new LevelDesc( 140,TANK1 | TANK2 | TANK3 | TANK4);
			Levels[16] = new LevelDesc( 145,PLANE3 | PLANE2 | PLANE1 | BLIMP | HELI1 | TANK2 | TANK1);
			Levels[17] = new LevelDesc( 150,MINES | PLANE3 | PLANE2 | PLANE1 | TANK2 | TANK1);
			Levels[18] = new LevelDesc( 155,MINES | PLANE4 | PLANE3 | PLANE2 | PLANE1 | TANK2 | TANK1);
			Levels[19] = new LevelDesc( 160,MINES | PLANE4 | PLANE3 | PLANE2 | PLANE1 | HELI1 | TANK3 | TANK2 | TANK1);
			Levels[20] = new LevelDesc( 165,MINES | PLANE4 | PLANE3 | PLANE2 | PLANE1 | HELI2 | TANK3 | TANK2 | TANK1);
			Levels[21] = new LevelDesc( 170,MINES | PLANE4 | PLANE3 | PLANE2 | PLANE1 | BLIMP | HELI3 | TANK3 | TANK2 | TANK1);
			Levels[22] = new LevelDesc( 175,MINES | PLANE4 | PLANE3 | PLANE2 | PLANE1 | BLIMP | TANK3 | TANK2 | TANK1);
			Levels[23] = new LevelDesc( 180,PLANE6 | PLANE5 | PLANE4 | PLANE3 | PLANE2 | PLANE1);
			Levels[24] = new LevelDesc( 185,MINES | HELI2 | HELI1 | TANK3 | TANK2);
			Levels[25] = new LevelDesc( 190,MINES | PLANE4 | PLANE3 | PLANE2 | HELI2 | HELI1 | TANK3 | TANK2);
			Levels[26] = new LevelDesc( 200,MINES | PLANE4 | PLANE3 | BLIMP | HELI3 | HELI2 | HELI1 | TANK3 | TANK2);
			Levels[27] = new LevelDesc( 210,MINES | PLANE6 | PLANE5 | PLANE4 | PLANE3 | PLANE2 | PLANE1 | HELI3 | HELI2 | HELI1 | TANK3 | TANK2);
			Levels[28] = new LevelDesc( 220,MINES | PLANE6 | PLANE5 | PLANE4 | PLANE3 | PLANE2 | PLANE1 | BLIMP | HELI3 | HELI2 | HELI1 | TANK3 | TANK2);
			Levels[29] = new LevelDesc( 150,HELI3 | HELI2 | HELI1);
			Levels[30] = new LevelDesc( 0, 0);

			CurrentLevel = 0;
			
			//Create Cutscenes
			
			InitializeCutScenes();
			
			// Screen size variables

			screenWidth = SampleDraw.Width;
			screenHeight = SampleDraw.Height;
			halfscreenWidth = screenWidth/2;
			halfscreenHeight = screenHeight/2;

			ScreenWidthFactor = 1.0f/3.0f;
			ScreenHeightFactor = 1.0f/1.1333333f;			

			// begin accelerometer calibration
			_calibration[0] = 0;
			_calibration[1] = 0;
			_calibration[2] = 0;
						
			OnEnterSplashMenu();
		}
		
		/// <summary>
		/// Sets up graphics, then creates the ship and sets default volumes and tilt before
		/// LoadContent and LoadOptions, so saved options override the defaults. The ship gets its
		/// texture slot numbers here; those slots are filled later, during the splash screen.
		/// </summary>
		private static bool Init() {
			// Initialize SampleDraw
			graphics = new GraphicsContext();
			SampleDraw.Init(graphics);

			MyShip = new Craft();
			
			// Set volume
			
			MusicVolume = 0.5f;
			SoundVolume = 1.0f;
			TiltOn = true;
			ShowLuck = 1;
			LoadContent();
			LoadOptions();
			
			// Set player sprite
			
			MyShip.SetTexture((int)TextureNames.kTexture_Copter);
			MyShip.SetBladeTexture((int)TextureNames.kTexture_CopterBlade);
			MyShip.SetShadowTexture((int)TextureNames.kTexture_CopterShadow);
			MyShip.SetBladeShadowTexture((int)TextureNames.kTexture_CopterBladeShadow);
			MyShip.Cash = 0;
			DifficultyMultiplier = 1.0f;
			return(true);
		}
		
		/// <summary>
		/// Releases SampleDraw before the graphics context it was initialised with.
		/// </summary>
		private static void Term() {
			// Cleanup SampleDraw
			SampleDraw.Term();
			
			// Dispose of GraphicsContext must be done at the end
			graphics.Dispose();
		}
		
		/// <summary>
		/// π gives 180; the marker code uses it to turn Atan2 results into sprite rotations.
		/// </summary>
		public static float RadianToDegree(float angle)
		{
			return((float)(angle * (180.0f / System.Math.PI)));
		}
		
		/// <summary>
		/// Reads the motion sensor and keeps a low-pass filtered, optionally calibrated reading in
		/// _accelerometer for the in-game and calibrate screens. The return value is always true.
		/// </summary>
		private static bool Update(float dT) {		
			MotionData md = Motion.GetData(0);
			Vector3 accel = md.Acceleration;
			
			// An all-zero reading counts as no accelerometer, and calibration is skipped for it.
			if((accel.X != 0.0f)||(accel.Y != 0.0f)||(accel.Z != 0.0f)) { // Accelerometer is available
				// On the calibrate screen the reading is filtered without calibration, so the
				// values shown and captured there are uncorrected.
				if(_state != kState_CalibrateMenu) {
					// clamp input to the range [-1,1]
					if(accel.X < -1.0f)
						accel.X = -1.0f;
					if(accel.X > 1.0f)
						accel.X = 1.0f;
					if(accel.Y < -1.0f)
						accel.Y = -1.0f;
					if(accel.Y > 1.0f)
						accel.Y = 1.0f;
					if(accel.Z < -1.0f)
						accel.Z = -1.0f;
					if(accel.Z > 1.0f)
						accel.Z = 1.0f;
					
					// Each axis is clamped first because Asin is only defined on -1 to 1.
					// Calibration subtracts angles, not values: with a calibration of 0.5 (30°), a
					// reading of 0.5 becomes 0, and a reading of 1 (90°) becomes sin 60°, about
					// 0.866.
					accel.X = (float)System.Math.Sin(System.Math.Asin(accel.X) - System.Math.Asin(_calibration[0]));
					accel.Y = (float)System.Math.Sin(System.Math.Asin(accel.Y) - System.Math.Asin(_calibration[1]));
			
					// A positive Z reading flips the Y axis.
					if(accel.Z > 0.0f) {
						accel.Y = -accel.Y;
					}
				}
			}
		
			// clamp input to the range [-1,1]
			if(accel.X < -1.0f)
				accel.X = -1.0f;
			if(accel.X > 1.0f)
				accel.X = 1.0f;
			if(accel.Y < -1.0f)
				accel.Y = -1.0f;
			if(accel.Y > 1.0f)
				accel.Y = 1.0f;
			if(accel.Z < -1.0f)
				accel.Z = -1.0f;
			if(accel.Z > 1.0f)
				accel.Z = 1.0f;		
							
			// low-pass filter
			_accelerometer[0] = _accelerometer[0] * 0.9f + accel.X * 0.1f;
			// Each axis keeps 90% of its old value and takes 10% of the new one, so starting from
			// 0 a steady reading of 1 reaches about 0.65 after 10 frames and 0.88 after 20.
			_accelerometer[1] = _accelerometer[1] * 0.9f + accel.Y * 0.1f;
			_accelerometer[2] = _accelerometer[2] * 0.9f + accel.Z * 0.1f;
			
			// With tilt off, the filtered values are forced to zero every frame, so HandleInput
			// sees no tilt, and switching tilt back on starts the filter from zero.
			if(TiltOn == false) {
				_accelerometer[0] = 0.0f;
				_accelerometer[1] = 0.0f;
				_accelerometer[2] = 0.0f;
			}

			return(true);
		}
		
		/// <summary>
		/// Routes a finished touch to the current screen's Input method, then clears SelectedButton
		/// so the same selection is not handled again.
		/// </summary>
		public static void handleTap(int positionx, int positiony) {
			switch(_state) {
				case kState_MainMenu:
					InputMainMenu(positionx,positiony);
				break;
				case kState_ChooseAvatar:
					InputChooseAvatar(positionx,positiony);
				break;
				case kState_CutScene:
					InputCutScene(positionx,positiony);
				break;
				case kState_InGame:
					InputInGame(positionx,positiony);
				break;
				case kState_OptionsMenu:
					InputOptionsMenu(positionx,positiony);
				break;
				case kState_CalibrateMenu:
					InputCalibrateMenu(positionx,positiony);
				break;
				case kState_ControlsMenu:
					InputControlsMenu(positionx,positiony);
				break;
				case kState_Store:
					InputStoreMenu(positionx,positiony);
				break;
				case kState_LevelComplete:
					InputLevelComplete(positionx,positiony);
				break;
				case kState_LevelFailed:
					InputLevelFailed(positionx,positiony);
				break;
				case kState_WinGame:
					InputWinGame(positionx,positiony);
				break;
			}
			
			Buttons.SelectedButton = -1;
		}
		
		/// <summary>
		/// Drags update button highlighting on the listed menus and, on the options screen, also
		/// move the volume sliders.
		/// </summary>
		public static void handleMove(int positionx, int positiony) {
			switch(_state) {
				case kState_InGame:
				break;
				case kState_SplashMenu:
				break;
				
				case kState_MainMenu:
				case kState_OptionsMenu:
				case kState_Store:
				case kState_LevelComplete:
				case kState_LevelFailed:
				case kState_ControlsMenu:
					Buttons.CheckHighlight(positionx,positiony);
				break;
			}
			if(_state == kState_OptionsMenu)
				SlideOptionsMenu(positionx,positiony);
		}

		/// <summary>
		/// Clears the screen, turns each touch into pixel coordinates and dispatches it, draws the
		/// current state, trims the sprite list and presents the frame.
		/// </summary>
		private static bool Render(float dT)
		{
			// Clear the buffer
			graphics.SetClearColor(0.0f, 0.0f, 0.0f, 0.0f);
			graphics.Clear();

			// Request touch data
			int positionx = 0;
			int positiony = 0;
			
			foreach (Sce.PlayStation.Core.Input.TouchData touchData in Touch.GetData(0))
			{
				// Touch coordinates are offset by 0.5 before scaling, so X = 0 maps to the middle
				// of the screen, 480 on a 960-pixel width.
				positionx = (int)((touchData.X + 0.5f) * SampleDraw.Width);
				positiony = (int)((touchData.Y + 0.5f) * SampleDraw.Height);
					
				// A released touch counts as a tap; a moving touch goes to handleMove.
				if(touchData.Status == TouchStatus.Up) {
					handleTap(positionx,positiony);
				}
				if(touchData.Status == TouchStatus.Move) {
					handleMove(positionx,positiony);
				}
			}
			
			switch(_state) {
				case kState_MainMenu:
					RenderMainMenu();			
					break;
				case kState_InGame:
					RenderInGame();
					break;
				case kState_OptionsMenu:
					RenderOptionsMenu();
					break;
				case kState_CalibrateMenu:
					RenderCalibrateMenu();
					break;
				case kState_ControlsMenu:
					RenderControlsMenu();
					break;
				case kState_ChooseAvatar:
					RenderChooseAvatars();
					break;
				case kState_CutScene:
					RenderCutScene();
					break;
				case kState_Store:
					RenderStoreMenu();
					break;
				case kState_LevelComplete:
					RenderLevelComplete();
					break;
				case kState_LevelFailed:
					RenderLevelFailed();
					break;
				case kState_WinGame:
					RenderWinGame();
					break;
				case kState_SplashMenu:
					RenderSplashMenu();
					break;
			}

			// let sprite library do its automatic house keeping	
			if(SampleDraw.GetNumSprites() > 300) {
				SampleDraw.ClearSprite();
			}
			// Present
			graphics.SwapBuffers();

			return(true);
		}
		
		/// <summary>
		/// Generates the map for a level, clears enemies and clouds, scatters clouds and turns rain
		/// on when there are 40 or more, then spawns NumEnemiesLeft enemies of the types the
		/// level's flags allow. NumEnemiesLeft must be set before this call, as the menus,
		/// SetupNewGame and the level-end code do.
		/// </summary>
		public static void CreateLevel(int LevelNumber) {
		
			// load map data
			Vector2 position = new Vector2(0,0);
			Vector2 velocity = new Vector2(0,0);
			
			// The map generator is given LevelNumber + 1.
			Level.Generate((uint)LevelNumber+1);
			
			// Clear out enemies
			GroundEnemies.RemoveAllEnemies();
			AirEnemies.RemoveAllEnemies();
			Clouds.RemoveAllParticles();
			
// Do weather
			int numClouds;
			
			// Arcade levels get 0 to 69 clouds at random. Story levels take
			// NumClouds[LevelNumber], so level 5 gets 30 clouds and no rain, while level 6 gets 40
			// and rain.
			if(ArcadeMode)
				numClouds = randNum.Next(70);
			else
				numClouds = NumClouds[LevelNumber];
				
			if(numClouds >= 40) Raining = true; else Raining = false;
			
			int i;
			int height;
			int asset;
			Particle newparticle;
			
			// Each cloud is a still Cloud1 particle with life 1 and scale 1, placed at a random
			// map position.
			for(i = 0; i < numClouds; i++) {
				velocity.X = 0;
				velocity.Y = 0;
				position.X = randNum.Next(Level.MapWidth*Level.TileWidth);
				position.Y = randNum.Next(Level.MapWidth*Level.TileHeight);
				height = randNum.Next(2);
				
				asset = (int)TextureNames.kTexture_Cloud1;
				newparticle = Clouds.CreateParticle(asset,position,velocity);
				newparticle.Life = 1;
				newparticle.Scale = 1;  
				newparticle.AnimationSpeed = 0.0f;
				newparticle.Rotation = 0;
				
			}
			
			// The count comes from NumEnemiesLeft rather than from Levels, so a story level
			// resumed from a save refills only the enemies left at the last landing.
			int numenemies = NumEnemiesLeft;
			int enemytype = 0;
			
			// generate enemies
			if(LevelNumber < 1) LevelNumber = 1;
			for(i = 0; i<numenemies; i++) {
			
				// Draws types 0 to 15 until it gets one whose bit is set in the flags; with PLANE1
				// | TANK1 (0x101) only 8 or 0 are kept. The flags must have at least one bit from
				// 0 to 15 set for this loop to end.
				bool found = false;
				while(!found) {
					enemytype = randNum.Next(16);
					if(ArcadeMode) {
						if((((1 << enemytype) & Levels[28].EnemyFlags) > 0))
							found = true;
					} else {
						if((((1 << enemytype) & Levels[LevelNumber].EnemyFlags) > 0))
							found = true;
					}
				
				}
			
				// The first position is drawn over the whole map, since Next(a + b) here equals
				// Next(MapWidth × TileWidth).
				position.X = randNum.Next((Level.MapWidth-10)*Level.TileWidth + Level.TileWidth*10);
				position.Y = randNum.Next((Level.MapWidth-10)*Level.TileHeight + Level.TileHeight*10);
				
				// Tanks (types 0 to 3) are re-rolled until they land on a tile outside the listed
				// ids. Re-rolls use Next(...) + 10 tiles, so they never fall in the first ten tile
				// rows or columns.
				if(enemytype < 4) {
				
					byte tile = 0;
					tile = Level.GetTile((int)position.X / Level.TileWidth, (int)position.Y / Level.TileHeight);
				
					while(
						(tile == 13) || (tile == 1) || (tile == 12) || (tile == 14) ||
						(tile == 25) || (tile == 36) || (tile == 37) || (tile == 48) ||
						(tile == 49) || (tile == 26) || (tile == 24) || (tile == 2) ||
						(tile == 0) || (tile == 16) || (tile == 4) || (tile == 15) ||
						(tile == 17) ||

						(tile == 39) || (tile == 40) || (tile == 51) || (tile == 52) ||
						(tile == 29) || (tile == 27) || (tile == 5) || (tile == 3) ||
						(tile == 19) || (tile == 7) || (tile == 18) || (tile == 20) ||

						(tile == 42) || (tile == 43) || (tile == 54) || (tile == 55) ||
						(tile == 32) || (tile == 30) || (tile == 8) || (tile == 6) ||

						(tile == 117) ||
						(tile == 116) ||
						(tile == 118) ||
						(tile == 105) ||
						(tile == 129) ||
						(tile == 104) ||
						(tile == 106) ||
						(tile == 128) ||
						(tile == 130) 		
						)
						
					{
						position.X = randNum.Next((Level.MapWidth-10)*Level.TileWidth) + Level.TileWidth*10;
						position.Y = randNum.Next((Level.MapWidth-10)*Level.TileHeight) + Level.TileHeight*10;

						tile = Level.GetTile((int)position.X / Level.TileWidth, (int)position.Y / Level.TileHeight);
					}
				}
				
				// Every enemy, air or ground, is then clamped into MinPos..MaxPos, so a roll at
				// 100 moves to 560.
				if(position.X < MinPos)
					position.X = MinPos;
				if(position.Y < MinPos)
					position.Y = MinPos;
				if(position.X > MaxPos)
					position.X = MaxPos;
				if(position.Y > MaxPos)
					position.Y = MaxPos;
			
				Enemy temp;
					
				// Each case number is the bit position of its flag constant. Tanks, the mine and
				// the tank target go to GroundEnemies; helicopters, the blimp and the planes go to
				// AirEnemies.
				switch(enemytype) {
					case 0: // Tank 1
						temp = GroundEnemies.CreateEnemy((int)TextureNames.kTexture_Tank1,position);
						temp.SetShadowTexture((int)TextureNames.kTexture_Tank1Shadow);
						
						temp.Altitude = 4.0f;
						temp.Life = 100.0f;
						temp.Radius = 32;
						temp.AIType = kAI_Tank;
						temp.Rotation = randNum.Next(360);
					break;
					
					case 1: // Tank 2
						temp = GroundEnemies.CreateEnemy((int)TextureNames.kTexture_Tank2,position);
						temp.SetShadowTexture((int)TextureNames.kTexture_Tank1Shadow);
						
						temp.Altitude = 4.0f;
						temp.Life = 120.0f;
						temp.Radius = 32;
						temp.AIType = kAI_Tank;
						temp.Rotation = randNum.Next(360);
					break;
					
					case 2: // Tank 3
						temp = GroundEnemies.CreateEnemy((int)TextureNames.kTexture_Tank3,position);
						temp.SetShadowTexture((int)TextureNames.kTexture_Tank1Shadow);
						
						temp.Altitude = 4.0f;
						temp.Life = 150.0f;
						temp.Radius = 32;
						temp.AIType = kAI_Tank;
					break;
					
					case 3: // Tank 4
						temp = GroundEnemies.CreateEnemy((int)TextureNames.kTexture_Tank4,position);
						temp.SetShadowTexture((int)TextureNames.kTexture_Tank1Shadow);
						
						temp.Altitude = 4.0f;
						temp.Life = 200.0f;
						temp.Radius = 32;
						temp.AIType = kAI_Tank;
					break;
					
					// The three helicopter colours differ in texture and life (100, 150 and 200)
					// but all use the kAI_Heli1 profile.
					case 4: // Helicopter 1
						temp = AirEnemies.CreateEnemy((int)TextureNames.kTexture_CopterDarkGreen,position);
						temp.SetShadowTexture((int)TextureNames.kTexture_CopterShadow);
						temp.SetBladeTexture((int)TextureNames.kTexture_CopterBlade);
						temp.SetBladeShadowTexture((int)TextureNames.kTexture_CopterBladeShadow);
						temp.BladeRotationVelocity = 63.0f * 1.0f;
						temp.BladePosition.X = 0.0f;
						temp.BladePosition.Y = 0.0f;
						temp.Altitude = 30.0f;
						temp.Life = 100.0f;
						temp.Radius = 16;
						temp.AIType = kAI_Heli1;
					break;

					case 5: // Helicopter 2
						temp = AirEnemies.CreateEnemy((int)TextureNames.kTexture_CopterGold,position);
						temp.SetShadowTexture((int)TextureNames.kTexture_CopterShadow);
						temp.SetBladeTexture((int)TextureNames.kTexture_CopterBlade);
						temp.SetBladeShadowTexture((int)TextureNames.kTexture_CopterBladeShadow);
						temp.BladeRotationVelocity = 63.0f * 1.0f;
						temp.BladePosition.X = 0.0f;
						temp.BladePosition.Y = 0.0f;
						temp.Altitude = 30.0f;
						temp.Life = 150.0f;
						temp.Radius = 16;
						temp.AIType = kAI_Heli1;
					break;

					case 6: // Helicopter 3
						temp = AirEnemies.CreateEnemy((int)TextureNames.kTexture_CopterBlack,position);
						temp.SetShadowTexture((int)TextureNames.kTexture_CopterShadow);
						temp.SetBladeTexture((int)TextureNames.kTexture_CopterBlade);
						temp.SetBladeShadowTexture((int)TextureNames.kTexture_CopterBladeShadow);
						temp.BladeRotationVelocity = 63.0f * 1.0f;
						temp.BladePosition.X = 0.0f;
						temp.BladePosition.Y = 0.0f;
						temp.Altitude = 30.0f;
						temp.Life = 200.0f;
						temp.Radius = 16;
						temp.AIType = kAI_Heli1;
					break;

					case 7: // Blimp
						temp = AirEnemies.CreateEnemy((int)TextureNames.kTexture_Blimp1,position);
						temp.SetShadowTexture((int)TextureNames.kTexture_Blimp1Shadow);
						temp.Altitude = 30.0f;
						temp.Life = 100.0f;
						temp.Radius = 32;
						temp.AIType = kAI_Blimp;
						temp.Rotation = randNum.Next(360);
					break;
					
					case 8: // Plane 1
						temp = AirEnemies.CreateEnemy((int)TextureNames.kTexture_Plane1,position);
						temp.SetShadowTexture((int)TextureNames.kTexture_Plane1Shadow);
						temp.Altitude = 30.0f;
						temp.Life = 100.0f;
						temp.Radius = 32;
						temp.AIType = kAI_Plane1;
					break;
					
					case 9: // Plane 2
						temp = AirEnemies.CreateEnemy((int)TextureNames.kTexture_Plane2,position);
						temp.SetShadowTexture((int)TextureNames.kTexture_Plane2Shadow);
						temp.Altitude = 30.0f;
						temp.Life = 100.0f;
						temp.Radius = 32;
						temp.AIType = kAI_Plane2;
					break;
					
					case 10: // Plane 3
						temp = AirEnemies.CreateEnemy((int)TextureNames.kTexture_Plane3,position);
						temp.SetShadowTexture((int)TextureNames.kTexture_Plane3Shadow);
						temp.Altitude = 30.0f;
						temp.Life = 100.0f;
						temp.Radius = 32;
						temp.AIType = kAI_Plane3;
					break;
					
					case 11: // Plane 4
						temp = AirEnemies.CreateEnemy((int)TextureNames.kTexture_Plane4,position);
						temp.SetShadowTexture((int)TextureNames.kTexture_Plane4Shadow);
						temp.Altitude = 30.0f;
						temp.Life = 100.0f;
						temp.Radius = 32;
						temp.AIType = kAI_Plane4;
					break;
					
					case 12: // Plane 5
						temp = AirEnemies.CreateEnemy((int)TextureNames.kTexture_Plane5,position);
						temp.SetShadowTexture((int)TextureNames.kTexture_Plane5Shadow);
						temp.Altitude = 30.0f;
						temp.Life = 100.0f;
						temp.Radius = 32;
						temp.AIType = kAI_Plane5;
					break;
					
					case 13: // Plane 6
						temp = AirEnemies.CreateEnemy((int)TextureNames.kTexture_Plane6,position);
						temp.SetShadowTexture((int)TextureNames.kTexture_Plane6Shadow);
						temp.Altitude = 30.0f;
						temp.Life = 100.0f;
						temp.Radius = 32;
						temp.AIType = kAI_Plane6;
					break;
					
					// Mines are kept in GroundEnemies, at altitude 10.
					case 14: // Air mine
						temp = GroundEnemies.CreateEnemy((int)TextureNames.kTexture_AirMine,position);
						temp.SetShadowTexture((int)TextureNames.kTexture_AirMineShadow);
						temp.Altitude = 10.0f;
						temp.Life = 100.0f;
						temp.Radius = 32;
						temp.AIType = kAI_Mine;
					break;
					
					case 15: // Tank target
						temp = GroundEnemies.CreateEnemy((int)TextureNames.kTexture_TankTarget,position);
						temp.SetShadowTexture((int)TextureNames.kTexture_Tank1Shadow);
						temp.Altitude = 4.0f;
						temp.Life = 100.0f;
						temp.Radius = 32;
						temp.AIType = kAI_TankTarget;					
					break;
				}
		
			}
		}
		
		/// <summary>
		/// Draws the weapon indices and counts directly on every call, without the key caching the
		/// DrawCurrent* methods use.
		/// </summary>
		public static void MakeLabels() {
			string labeltext;
			
			SampleDraw.SetFont(SampleDraw.smallFont);
			labeltext = string.Format("{0:d}",MyShip.CurrentMissile);
			SampleDraw.DrawText(labeltext,0xFFFFFFFF,820,20);
			
			labeltext = string.Format("{0:d}",MyShip.Missiles[MyShip.CurrentMissile]);
			SampleDraw.DrawText(labeltext,0xFFFFFFFF,920,20);
			
			labeltext = string.Format("{0:d}",MyShip.CurrentBomb);
			SampleDraw.DrawText(labeltext,0xFFFFFFFF,20,20);
			
			labeltext = string.Format("{0:d}",MyShip.Bombs[MyShip.CurrentBomb]);
			SampleDraw.DrawText(labeltext,0xFFFFFFFF,120,20);
		}
		
		/// <summary>
		/// Switches to play. It loads tiles, clears the sprites and HUD text keys, builds the
		/// level, sets up the explosion and cloud frame grids, resets the ship to full fuel and
		/// health at a start point, starts the chopper loop and the level's song, and fades in.
		/// </summary>
		public static void StartGame() {
			_state = kState_InGame;
			
			LoadTiles();
			SampleDraw.ClearSprite();
			
			// Empty keys make the first frame's HUD methods create fresh text sprites, matching
			// the ClearSprite just above.
			LastMissileKey = "";
			LastMissileCountKey = "";
			LastBombKey = "";
			LastBombCountKey = "";
			LastCashKey = "";
			LastLivesKey = "";
			LastEnemiesKey = "";
			
			SampleSprite.TextFlip = false;
			
			CreateLevel(CurrentLevel);
		
			GameTexture ex = Textures[(int)TextureNames.kTexture_Explosion];

			// The explosion sheet is a 4 × 4 grid of 64-pixel frames, each a quarter of the
			// texture's width and height, for 16 animation frames.
			ex.tilewidth = 64;
			ex.tileheight = 64;
			ex.tilescale = 1.0f;
			ex.tileW = 1.0f/4.0f;
			ex.tileH = 1.0f/4.0f;
			ex.numTilesX = 4;
			ex.numTilesY = 4;
			ex.MaxAnimation = 16;
			
// Cloud Effects
			GameTexture cl = Textures[(int)TextureNames.kTexture_Cloud1];
			
			// Both cloud textures are a single 512 × 256 frame with no animation.
			cl.tilewidth = 512;
			cl.tileheight = 256;
			cl.tilescale = 1.0f;
			cl.tileW = 1.0f;
			cl.tileH = 1.0f;
			cl.numTilesX = 1;
			cl.numTilesY = 1;
			cl.MaxAnimation = 0;


			cl = Textures[(int)TextureNames.kTexture_Cloud2];
			cl.tilewidth = 512;
			cl.tileheight = 256;
			cl.tilescale = 1.0f;
			cl.tileW = 1.0f;
			cl.tileH = 1.0f;
			cl.numTilesX = 1;
			cl.numTilesY = 1;
			cl.MaxAnimation = 0;
			
			
			MyShip.Rearm();
			MyShip.Fuel = kInitialFuel;
			MyShip.Health = 100.0f;
			MyShip.Rotation = 0.0f;
			MyShip.RotationVelocity = 0.0f;
			MyShip.BladeRotationVelocity = 63.0f;
			MyShip.BladePosition.X = 0.0f;
			MyShip.BladePosition.Y = 8.0f;
			// Starts at the takeoff height of 30.
			MyShip.Altitude = kMaxAltitude*3.0f;
			MyShip.Radius = 32;
			// Level 0 starts at MapWidth / 2 × TileWidth × 2 with the integer division done first,
			// so a width of 101 gives 50 × TileWidth × 2; other levels start at the first base.
			if(CurrentLevel == 0) {
				MyShip.Position.X = Level.MapWidth/2*Level.TileWidth*2;
				MyShip.Position.Y = Level.MapHeight/2*Level.TileHeight*2;
			} else {
				MyShip.Position.X = TiledMap.BaseList[0].X;
				MyShip.Position.Y = TiledMap.BaseList[0].Y;
			}
			MyShip.Velocity.X = 0.0f;
			MyShip.Velocity.Y = 0.0f;
			
			// Arcade play starts armed with weapon slot 4, which StartArcadeMode unlocked; story
			// play starts with slot 0.
			if(ArcadeMode) {
				MyShip.CurrentBomb = 4;
				MyShip.CurrentMissile = 4;
			} else {
				MyShip.CurrentBomb = 0;
				MyShip.CurrentMissile = 0;
			}
			
			MyShip.Health = 100.0f;
			MyShip.SmokeTime = 0.0f;
			
			// Lives refill to MaxLives at every level start.
			MyShip.LivesLeft = MyShip.MaxLives;
			
			// Slot 0 is marked purchased at every level start, so NextBomb and NextMissile always
			// have a slot to land on.
			MyShip.BombsPurchased[0] = 1;
			MyShip.MissilesPurchased[0] = 1;
			MyShip.Landing = false;
			MyShip.TakingOff = true;
			
			// StartEffect sets full sound volume; the lines after it loop the chopper at half
			// playback rate and 45% of SoundVolume.
			StartEffect((int)SoundNames.kSound_ChopperLoop);
			soundPlayer[(int)SoundNames.kSound_ChopperLoop].Loop = true;
			soundPlayer[(int)SoundNames.kSound_ChopperLoop].PlaybackRate = 0.5f;
			soundPlayer[(int)SoundNames.kSound_ChopperLoop].Volume = (0.45f) * SoundVolume;
			
			// Songs cycle from 1 to 7 by level: level 9 gives 9 % 7 + 1, Song3.
			int songnum = ((CurrentLevel) % 7) + 1;
			
			// The old track is stopped and released first, so the null check below always loads
			// the new one.
			if(bgm != null) {
				bgmPlayer.Stop();
				bgm.Dispose();
				bgmPlayer.Dispose();
				bgm = null;
				bgmPlayer = null;
			}
							
			string file;
			
			file = string.Format("/Application/content/Music/Song{0:d}.mp3",songnum);
			
			if(bgm == null) {
				bgm = new Bgm(file);
				bgmPlayer = bgm.CreatePlayer();
				bgmPlayer.Volume = MusicVolume;
				bgmPlayer.Loop = true;
				bgmPlayer.Play();
			}
		
			BoostTime = 0;
			FadeIn();
		}
		
		/// <summary>
		/// Finds the nearer of BaseList[0] and BaseList[1] and draws the green marker 60 units from
		/// the screen centre toward it, printing the distance when it is over 200. Sets closestBase
		/// and closestBaseNumber, which the landing code reads.
		/// </summary>
		public static void RenderClosestBase() {
			closestBase = 999999.0f;
			closestBaseNumber = -1;
			
			float differencex;
			float differencey;
			float[] xboardcoords = new float[4];
			float[] yboardcoords = new float[4];
			float rotation;
			float distance;
			float rotation2;
			
			int i;
			for(i = 0; i<2; i++) {
				xboardcoords[i] = MyShip.Position.X - TiledMap.BaseList[i].X;
				yboardcoords[i] = MyShip.Position.Y - TiledMap.BaseList[i].Y;
				distance = (float)System.Math.Sqrt(xboardcoords[i]*xboardcoords[i] + yboardcoords[i]*yboardcoords[i]);
				if(distance < closestBase) {
					closestBase = distance;
					closestBaseNumber = i;
				}
			}
	 
			// A zero distance is replaced by 0.1, so the divisions below never divide by zero.
			if(closestBase == 0.0f)
				closestBase = 0.1f;
			
			// Normalised direction times 60, with X negated: a base 300 units along the ship's +X
			// side (ship X minus base X = -300, Y equal) gives (60, 0).
			differencex = -60 * xboardcoords[closestBaseNumber]/closestBase;
			differencey = 60 * yboardcoords[closestBaseNumber]/closestBase;
			rotation = (float)System.Math.Atan2(differencey, differencex);
			rotation2 = RadianToDegree(rotation);
			// The sprite rotation is the direction angle minus 90 degrees.
			float rotation3 = rotation2 - 90.0f;
			
			if(closestBase > 200.0f) {
				int distance2 = (int)(closestBase);
				string distanceText = distance2.ToString ("0");
				
				// The distance text sits at 75% of the marker's offset.
				Vector2 pos = new Vector2(differencex*0.75f,differencey*0.75f);
				
				DrawStringRotated(distanceText,pos);
			}
			
			Vector2 pos2 = new Vector2(differencex,differencey);
			Vector2 offset = new Vector2(0,0);
			DrawSprite((int)TextureNames.kTexture_GreenMarker, pos2, CameraRotation, offset, rotation3);
		}
		
		/// <summary>
		/// Works like the base marker but for ClosestEnemy, with a radius of 100 and the red
		/// marker; it draws nothing when no enemy was recorded this frame.
		/// </summary>
		private static void RenderClosestEnemy() {
			if(ClosestEnemy != null) {
				float differencex;
				float differencey;
				float rotation;
				float distance;
				float rotation2;
				
				differencex = MyShip.Position.X - ClosestEnemy.Position.X;
				differencey = MyShip.Position.Y - ClosestEnemy.Position.Y;
				distance = (float)System.Math.Sqrt(differencex*differencex + differencey*differencey);
					
				if(distance == 0.0f)
					distance = 0.1f;
				
				differencex = -100.0f * differencex/distance;
				differencey = 100 * differencey/distance;
				rotation = (float)System.Math.Atan2(differencey, differencex);
				rotation2 = RadianToDegree(rotation);
				float rotation3 = rotation2 - 90.0f;
				
				if(distance > 200.0f) {
					int distance2 = (int)(distance);
					string distanceText = distance2.ToString ("0");
					
					Vector2 pos = new Vector2(differencex*0.75f,differencey*0.75f);
					DrawStringRotated(distanceText,pos);
				}
				
				Vector2 pos2 = new Vector2(differencex,differencey);
				Vector2 offset = new Vector2(0,0);
				DrawSprite((int)TextureNames.kTexture_RedMarker, pos2, CameraRotation, offset, rotation3);
				
			}
		}
		
		/// <summary>
		/// Builds the centre-and-camera-rotation chain DrawSprite uses, without its final sprite
		/// rotation, maps pos through it and draws the text at the result, so the label turns with
		/// the view.
		/// </summary>
		public static void DrawStringRotated(string s, Vector2 pos) {
			Matrix4 k = Matrix4.Translation(new Vector3(480.0f,272.0f,0.0f)) *
				Matrix4.RotationZ(DegreeToRadian(-CameraRotation)) *
				Matrix4.Translation(new Vector3(pos.X,pos.Y,0.0f));
				
			Vector2 pos2 = Matrix4.TransformPoint(k, pos);

			SampleDraw.DrawTextAndRemove(s,0xFFFFFFFF,(int)pos2.X,(int)pos2.Y);
		}
		
		/// <summary>
		/// Ends a level in any outcome. It silences the chopper loop, saves to the arcade or story
		/// file, clears enemies, frees the map and stops the music. Callers set CurrentLevel,
		/// ArcadeLevel and NumEnemiesLeft before calling, since those values are what gets saved.
		/// </summary>
		public static void EndLevel() {
			soundPlayer[(int)SoundNames.kSound_ChopperLoop].Stop();

			string savename;
			
			if(ArcadeMode)
				savename = "/Documents/GameArcade.sav";
			else
				savename = SAVE_FILE;
				
			SaveGame(savename);
			
			GroundEnemies.RemoveAllEnemies();
			AirEnemies.RemoveAllEnemies();
			
			Level.Free();
			
			if(bgm != null) {
				bgmPlayer.Stop();
				bgm.Dispose();
				bgmPlayer.Dispose();
				bgm = null;
				bgmPlayer = null;
			}
		}
		
		/// <summary>
		/// Keeps the missile index and count as persistent text sprites. The key joins the text and
		/// its position, and only a changed key removes the old sprite and creates a new one; 12
		/// missiles at (920, 20) give the key 12920x20.
		/// </summary>
		public static void DrawCurrentMissile() {
			string labeltext;
			
			SampleDraw.SetFont(SampleDraw.smallFont);
			labeltext = string.Format("{0:d}",MyShip.CurrentMissile);
			
			string textkey = string.Format("{0}{1:d}x{2:d}",labeltext,820,20);
			
			if(textkey != LastMissileKey) {
				SampleDraw.RemoveSprite(LastMissileKey);
				SampleDraw.CreateText(labeltext,0xFFFFFFFF,820,20);
				LastMissileKey = textkey;
			}
			
			labeltext = string.Format("{0:d}",MyShip.Missiles[MyShip.CurrentMissile]);
			textkey = string.Format("{0}{1:d}x{2:d}",labeltext,920,20);
			
			if(textkey != LastMissileCountKey) {
				SampleDraw.RemoveSprite(LastMissileCountKey);
				SampleDraw.CreateText(labeltext,0xFFFFFFFF,920,20);
				LastMissileCountKey = textkey;
			}
		}
		
		/// <summary>
		/// Same caching as DrawCurrentMissile, for the bomb index at (20, 20) and the bomb count at
		/// (120, 20).
		/// </summary>
		public static void DrawCurrentBomb() {
			string labeltext;
			
			labeltext = string.Format("{0:d}",MyShip.CurrentBomb);
			string textkey = string.Format("{0}{1:d}x{2:d}",labeltext,20,20);
			
			if(textkey != LastBombKey) {
				SampleDraw.RemoveSprite(LastBombKey);
				SampleDraw.CreateText(labeltext,0xFFFFFFFF,20,20);
				LastBombKey = textkey;
			}
			
			labeltext = string.Format("{0:d}",MyShip.Bombs[MyShip.CurrentBomb]);
			textkey = string.Format("{0}{1:d}x{2:d}",labeltext,120,20);
			
			if(textkey != LastBombCountKey) {
				SampleDraw.RemoveSprite(LastBombCountKey);
				SampleDraw.CreateText(labeltext,0xFFFFFFFF,120,20);
				LastBombCountKey = textkey;
			}
		}
		
		/// <summary>
		/// Cached cash text at (480, 20), shown with a leading dollar sign.
		/// </summary>
		public static void DrawCash() {
			string labeltext;
			
			labeltext = string.Format("${0:d}",MyShip.Cash);
			string textkey = string.Format("{0}{1:d}x{2:d}",labeltext,480,20);
			
			if(textkey != LastCashKey) {
				SampleDraw.RemoveSprite(LastCashKey);
				SampleDraw.CreateText(labeltext,0xFFFFFFFF,480,20);
				LastCashKey = textkey;
			}
		}
		
		/// <summary>
		/// Cached lives text at (230, 20); the helicopter icon beside it is drawn every frame at
		/// twice its size.
		/// </summary>
		public static void DrawLives() {
			string labeltext;
			
			labeltext = string.Format("{0:d}",MyShip.LivesLeft);
			string textkey = string.Format("{0}{1:d}x{2:d}",labeltext,230,20);
			
			if(textkey != LastLivesKey) {
				SampleDraw.RemoveSprite(LastLivesKey);
				SampleDraw.CreateText(labeltext,0xFFFFFFFF,230,20);
				LastLivesKey = textkey;
			}
			
			Vector2 position = new Vector2(290,20);
			Textures[(int)TextureNames.kTexture_CopterIcon].drawAtPointScale(position.X,position.Y,2.0f,0.0f);
		}
		
		/// <summary>
		/// Counts both enemy systems, so the figure follows removals from either.
		/// </summary>
		public static void DrawEnemiesLeft() {
			string labeltext;
			
			labeltext = string.Format("Enemies: {0:d}",AirEnemies.GetNumEnemies()+GroundEnemies.GetNumEnemies());
			
			string textkey = string.Format("{0}{1:d}x{2:d}",labeltext,700,20);
			
			if(textkey != LastEnemiesKey) {
				SampleDraw.RemoveSprite(LastEnemiesKey);
				SampleDraw.CreateText(labeltext,0xFFFFFFFF,700,20);
				LastEnemiesKey = textkey;
			}
		}
		
		/// <summary>
		/// Draws the rectangle from (x, y) to (x2, y2) as four line sprites after shifting it by
		/// the camera position; the caller's viewMatrix then rotates and scales it like the rest of
		/// the world.
		/// </summary>
		public static void RenderLimits(float x, float y, float x2, float y2) {
			x -= CameraPosition.X;
			x2 -= CameraPosition.X;
			y -= CameraPosition.Y;
			y2 -= CameraPosition.Y;
			
			Vector3 a = new Vector3(x,y,0);
			Vector3 b = new Vector3(x2,y,0);
			Vector3 c = new Vector3(x2,y2,0);
			Vector3 d = new Vector3(x,y2,0);
			
			GameTexture lineTexture = Textures[(int)TextureNames.kTexture_Line];
			
			SampleDraw.DrawLine(lineTexture.sprite,a,b);	
			SampleDraw.DrawLine(lineTexture.sprite,b,c);	
			SampleDraw.DrawLine(lineTexture.sprite,c,d);	
			SampleDraw.DrawLine(lineTexture.sprite,d,a);	
		}
		
		/// <summary>
		/// Combines tilt and sticks into thrust and turning for the ship. Button handling runs
		/// first and sets RotationVelocity from the right stick, and the tilt term is then added,
		/// so right-stick X 0.5 and filtered tilt X 0.1 give -27.5 - 20 = -47.5.
		/// </summary>
		public static void HandleInput() {
			float velocity;
			float strafe = 0.0f;
			
			HandleButtonInput();
			
			GamePadData data = GamePad.GetData(0);
						
			// Tilt adds forward input only when some filtered axis is non-zero. Y is scaled by -4,
			// so a tilt of 0.1 gives -0.4 before the stick value is added.
			if((_accelerometer[0] != 0.0f) || (_accelerometer[1] != 0.0f) || (_accelerometer[2] != 0.0f)) {
				strafe = _accelerometer[1] * -4.0f;
			}
			
			strafe += data.AnalogLeftY;
			
			// The sum is clamped to -1..1 before boosting, so a boosted value can reach ±1.5.
			if(strafe < -1.0f) strafe = -1.0f;
			if(strafe > 1.0f) strafe = 1.0f;
			
			if(BoostTime > 0) {
				strafe *= GameScale;
			}
			
			MyShip.SetThrust(-strafe);
			
			velocity = -_accelerometer[0];
			
			if(System.Math.Abs(velocity) >= 0.0f) {
				MyShip.RotationVelocity += (velocity > 0 ? velocity-0.0f : velocity+0.0f)*200.0f;
			}
		}
		
		/// <summary>
		/// Draws a texture at a screen point at scale 1 with no rotation.
		/// </summary>
		public static void DrawTexture(int texture, Vector2 p) {
			Textures[texture].drawAtPointScale(p.X,p.Y,1.0f,0.0f);
		}
		
		public static void DrawTextureInRect(int texture, Rectangle rect) {
		}
		
		
		/// <summary>
		/// Draws a rain image at ten times its size near the screen centre, offset by a random 0 to
		/// 149 pixels on each axis every frame.
		/// </summary>
		public static void DrawRain(int texture,Rectangle rect) {
			int x = randNum.Next(150);
			int y = randNum.Next(150);
			Textures[texture].drawAtPointScale(480 + x,272 + y,10.0f,0.0f);
		}
				
		/// <summary>
		/// Places a sprite by translating to the screen centre, rotating by -Rotation (the camera
		/// angle), translating by pos and rotating by Rotation2 + 180; the sprite is then drawn at
		/// the origin of that transform.
		/// </summary>
		public static void DrawSprite(int texture, Vector2 pos, float Rotation, Vector2 pos2, float Rotation2) {
			Matrix4 k = Matrix4.Translation(new Vector3(480.0f,272.0f,0.0f)) *
				Matrix4.RotationZ(DegreeToRadian(-Rotation)) *
				Matrix4.Translation(new Vector3(pos.X,pos.Y,0.0f)) *
				Matrix4.RotationZ(DegreeToRadian(Rotation2 + 180.0f));
		                                                       
			Textures[texture].drawAtPoint(0,0,k);
		}
		
		
		/// <summary>
		/// Runs one play frame: input and ship movement, the death and respawn timer, landing or
		/// takeoff, updates of every system, the layered draw of world and HUD, and the fade.
		/// Landing at a base with health left either completes the level, when no enemies remain,
		/// or opens the store; running out of lives fails the level.
		/// </summary>
		public static void RenderInGame() {
			HandleInput();
			
			MyShip.Move(dTime);
			
			CameraPosition = MyShip.Position;
			CameraRotation = -MyShip.Rotation;
			
			MyShip.Stat_TimePlayed += dTime;
			// Zero health starts a forced descent: Landing is set with LandingAuto off, so the
			// ship neither straightens nor steers.
			if(MyShip.Health <= 0) {
				MyShip.Landing = true;
				LandingAuto = false;
			}
			
			// After the two-second wreck timer, the ship respawns on the ground at the first base
			// with full fuel and health and one life fewer. Reaching zero lives fails the level;
			// story mode first resets NumEnemiesLeft to the level's full count.
			if(MyShip.DeadTime > 0) {
				MyShip.DeadTime -= dTime;
				if(MyShip.DeadTime <= 0) {
					MyShip.LivesLeft --;
					MyShip.Position = TiledMap.BaseList[0];
					MyShip.Altitude = 0;
					MyShip.Rearm();
					MyShip.Fuel = kInitialFuel;
					MyShip.Health = 100.0f;			
					MyShip.DeadTime = 0.0f;
					MyShip.Landing = false;
					MyShip.TakingOff = true;
					MyShip.Dead = false;
					
					if(MyShip.LivesLeft <= 0) {
						if(!ArcadeMode)
							NumEnemiesLeft = Levels[CurrentLevel].NumEnemies;
						EndLevel();
						OnEnterLevelFailed();
						return;
					}
				}
			}
						
			// The landing branch runs only while the ship is alive; after an explosion it waits
			// for the respawn above.
			if(MyShip.Landing) {
				if(!MyShip.Dead) {
					if(LandingAuto) {
						// Auto landing turns the ship 2 degrees a frame toward 0. Above 180 it
						// counts up and wraps past 360 to 0, so 358 becomes 360, then 362, which
						// resets to 0; otherwise it counts down and clamps at 0.
						if(MyShip.Rotation > 180) {
							MyShip.Rotation += 2.0f;
							if(MyShip.Rotation > 360) MyShip.Rotation = 0;
						} else if (MyShip.Rotation > 0) {
							MyShip.Rotation -= 2.0f;
							if(MyShip.Rotation < 0) MyShip.Rotation = 0;
						}
					}
					
					// Altitude falls at 40 per second only once the heading is exactly 0 or health
					// is gone, so from 30 a landing takes 0.75 s after straightening.
					if((MyShip.Health <= 0)||(MyShip.Rotation == 0)) MyShip.Altitude -= (dTime * 40.0f);
					
					if(MyShip.Altitude <= 0.0f) {
						if(MyShip.Health > 0) {
							// In story mode the remaining count is stored, so an abort from the
							// store saves it and a later Continue rebuilds only those enemies.
							int numenemies = AirEnemies.GetNumEnemies()+GroundEnemies.GetNumEnemies();
							
							if(!ArcadeMode)
								NumEnemiesLeft = numenemies;
							
							// No enemies left means the level is won: the level counter advances
							// (ArcadeLevel in arcade), story mode loads the next level's enemy
							// count, and EndLevel saves before the result screen opens.
							if(numenemies == 0) {
								if(ArcadeMode)
									ArcadeLevel++;
								else
									CurrentLevel++;
								
								if(!ArcadeMode)
									NumEnemiesLeft = Levels[CurrentLevel].NumEnemies;
								EndLevel();
								OnEnterLevelComplete();
							} else
								OnEnterStoreMenu();
							return;
						} else {
							MyShip.Dead = true;
							MyShip.DeadTime = 2.0f;
							MyShip.Explode();
						}
					}
					
					// Moves 2 units a frame on each axis toward the landing point until within 1
					// unit of it.
					if(LandingAuto) {
						if(MyShip.Position.X < (LandingPosition.X - 1.0f)) MyShip.Position.X+=2.0f;
						if(MyShip.Position.Y < (LandingPosition.Y - 1.0f)) MyShip.Position.Y+=2.0f;
						if(MyShip.Position.X > (LandingPosition.X + 1.0f)) MyShip.Position.X-=2.0f;
						if(MyShip.Position.Y > (LandingPosition.Y + 1.0f)) MyShip.Position.Y-=2.0f;
					}
				}
			} else
				if(MyShip.TakingOff) {
					MyShip.Altitude += (dTime * 40.0f);
					if(MyShip.Altitude >= 30.0f) {
						MyShip.Altitude = 30.0f;
						MyShip.TakingOff = false;
					}
				} 
		
		
			if(ChangeWeaponTime > 0) ChangeWeaponTime -= dTime;
			
			// Reset before the enemy systems update, so only this frame's nearest enemy is kept.
			ClosestEnemy = null;
			ClosestEnemyDistanceSquared = 128000000.0f;
			
			GroundEnemies.Update(dTime);
			AirEnemies.Update(dTime);
			
			Bullets.Update(dTime,ref GroundEnemies,ref AirEnemies);
			
			Clouds.Update(dTime);

			Particles.Update(dTime);

			Pickups.Update(dTime);
			
			Level.Draw((int)CameraPosition.X,(int)CameraPosition.Y,10);
			
			// Water time advances by the frame time and wraps modulo 256.
			SampleDraw.WaterTime += dTime;
			
			while(SampleDraw.WaterTime > 256.0f) SampleDraw.WaterTime -= 256.0f;
			
			Level.DrawWater((int)CameraPosition.X,(int)CameraPosition.Y,(int)TextureNames.kTexture_VolumeNormalMap,0.0f,10);

			// World layers are drawn through a view matrix that centres on the screen, rotates by
			// the camera angle and scales by GameScale. It is switched back to the default for the
			// crosshair and again before the HUD.
			SampleDraw.viewMatrix = Matrix4.Translation(new Vector3(480.0f,272.0f,0.0f)) *
				Matrix4.RotationZ(DegreeToRadian(CameraRotation)) *
				Matrix4.Scale(new Vector3(GameScale,GameScale,1.0f));
			
			RenderLimits(MinPos,MinPos,MaxPos,MaxPos);
			
			GroundEnemies.Draw();
			
			Bullets.Draw();
			
			SampleDraw.viewMatrix = SampleDraw.defaultviewMatrix;
						
			Vector2 position = new Vector2(480.0f,152.0f);
			
			// The crosshair is drawn at the fixed screen point (480, 152), between the ground
			// layer and the air layer.
			DrawTexture((int)TextureNames.kTexture_Crosshair,position);
			
			SampleDraw.viewMatrix = Matrix4.Translation(new Vector3(480.0f,272.0f,0.0f)) *
				Matrix4.RotationZ(DegreeToRadian(CameraRotation)) *
				Matrix4.Scale(new Vector3(GameScale,GameScale,1.0f));
			
			AirEnemies.Draw();
			
			// draw you
			if(!MyShip.Dead) MyShip.Draw();
			
			Pickups.Draw();
			Particles.Draw();
			
			Clouds.Draw();
			SampleDraw.viewMatrix = SampleDraw.defaultviewMatrix;

			
			SampleDraw.SetFont(SampleDraw.smallFont);
			SampleDraw.DrawSprites();
			
			RenderClosestBase();
			RenderClosestEnemy();

		// RainImage runs from 0 to 8 and selects Rain1 + RainImage / 2, so each of the first four
		// images shows for two frames and Rain5 for one.
		if(Raining) {
			RainImage++;
			if(RainImage > 8) RainImage = 0;
			Rectangle rainrect = new Rectangle(-1024,-1024,2048,2048);
			DrawRain((int)TextureNames.kTexture_Rain1 + RainImage/2,rainrect);
		}
	
			Vector2 realpos2;

			// The land prompt blinks while the ship hovers within 64 units of a base, showing
			// while LandTimer is under 0.5.
			if((closestBase < 64.0f) && (!MyShip.Landing) && (!MyShip.TakingOff)) {
				LandTimer+=dTime;
				if(LandTimer > 1.0f) LandTimer--;
				if(LandTimer < 0.5f) {
					realpos2 = new Vector2(halfscreenWidth,halfscreenHeight+45);
					DrawTexture((int)TextureNames.kTexture_LandButton,realpos2);
				}
			}
			
			// Current weapons
			realpos2 = new Vector2(50.0f, 20.0f);

			// Weapon icons are picked by adding the current slot to Bomb1 or Missile1.
			Textures[(int)TextureNames.kTexture_Bomb1 + MyShip.CurrentBomb].drawAtPointScale(realpos2.X,realpos2.Y,2.0f,0.0f);

			realpos2.X = 850.0f;
			realpos2.Y = 20.0f;

			Textures[(int)TextureNames.kTexture_Missile1 + MyShip.CurrentMissile].drawAtPointScale(realpos2.X,realpos2.Y,2.0f,0.0f);

			
			// Health Bar
			realpos2.X = 15.0f;
			realpos2.Y = 422.0f;
			
			// The health bar is 150 pixels tall at full health and shrinks from the top: at 50
			// health it is 75 tall and starts 75 pixels lower.
			float fraction = MyShip.Health/100.0f;
			
			Rectangle realrect = new Rectangle((int)realpos2.X-7,(int)realpos2.Y-64-10+(int)(((1.0f - fraction)*150.0f)),14,(int)(fraction*150.0f));
			DrawTextureInRect((int)TextureNames.kTexture_HealthLevel, realrect);
			Textures[(int)TextureNames.kTexture_HealthLevel].drawInRectColor(
				(int)realpos2.X-7,
				(int)realpos2.Y-75+(int)(((1.0f - fraction)*150.0f)),
				14,
				(int)(fraction*150.0f),255,0,0,255);
			DrawTexture((int)TextureNames.kTexture_FuelBar, realpos2);
						
			realpos2.X = screenWidth - 15;
			realpos2.Y = 422;
			
				
			// Fuel uses the same 150-pixel bar scaled by Fuel / 400, drawn in a different colour
			// while boosting, and not drawn at all when the tank is empty.
			if(MyShip.Fuel > 0) {
				fraction = MyShip.Fuel/400.0f;
				if(BoostTime > 0) Textures[(int)TextureNames.kTexture_HealthLevel].drawInRectColor((int)realpos2.X-7,(int)realpos2.Y-75+(int)(((1-fraction)*150)),14,(int)(fraction*150.0f),255,0,255,255);
					else Textures[(int)TextureNames.kTexture_HealthLevel].drawInRectColor((int)realpos2.X-7,(int)realpos2.Y-75+(int)(((1-fraction)*150)),14,(int)(fraction*150.0f),0,255,0,255);
				DrawTexture((int)TextureNames.kTexture_FuelBar, realpos2);			
			}
			
	SampleDraw.viewMatrix = SampleDraw.defaultviewMatrix;
			
			// The text HUD items are cached sprites; see DrawCurrentMissile.
			DrawCurrentMissile();
			DrawCurrentBomb();
			DrawCash();
			DrawLives();
			DrawEnemiesLeft();
			UpdateFade(dTime);
		}
		
		/// <summary>
		/// Fires the current bomb if any remain. Its bullet type is kBulletBomb1 + CurrentBomb, so
		/// slot 2 fires type 7 with the Bomb3 texture at speed 150.
		/// </summary>
		public static void FireBomb() {
			if(MyShip.Bombs[MyShip.CurrentBomb] == 0)
				return;
				
				
			int bulletnum = (int)BulletType.kBulletBomb1 + MyShip.CurrentBomb;
			
			StartEffect((int)SoundNames.kSound_Missile);
			
			MyShip.Fire(0,BulletSpeed[bulletnum],(int)TextureNames.kTexture_Bomb1 + MyShip.CurrentBomb,bulletnum,0.0f);
		}
		
		/// <summary>
		/// Fires a pair of shots with ±16 as Fire's last argument, plus extras by slot: slot 2 adds
		/// one with -180 as Fire's first argument, slot 3 two with ±90 and slot 4 two with ±45. So
		/// slots 0-1 fire 2 shots, slot 2 fires 3 and slots 3-4 fire 4; nothing fires when the
		/// slot's count is 0.
		/// </summary>
		public static void FireGun() {
			if(MyShip.Missiles[MyShip.CurrentMissile] == 0)
				return;
				
			// Slot 4 plays the laser sound, slot 3 the fireball and the rest the normal fire
			// sound.
			if(MyShip.CurrentMissile == 4) {
				StartEffect((int)SoundNames.kSound_Laser);
			} else  {
				if(MyShip.CurrentMissile == 3) {
					StartEffect((int)SoundNames.kSound_Fireball);
			
				} else {
					StartEffect((int)SoundNames.kSound_Fire);
				}
			}
				
		
			int asset = (int)TextureNames.kTexture_Missile1 + MyShip.CurrentMissile;
			int bullettype = MyShip.CurrentMissile;

			MyShip.Fire(0,BulletSpeed[bullettype],asset,bullettype,-16.0f);
			MyShip.Fire(0,BulletSpeed[bullettype],asset,bullettype,16.0f);
			
			if(MyShip.CurrentMissile == 2) {
				MyShip.Fire(-180,BulletSpeed[bullettype],asset,bullettype,0.0f);
			}
				
			if(MyShip.CurrentMissile == 3) {
				MyShip.Fire(-90,BulletSpeed[bullettype],asset,bullettype,0.0f);
				MyShip.Fire(90,BulletSpeed[bullettype],asset,bullettype,0.0f);
			}

			if(MyShip.CurrentMissile == 4) {
				MyShip.Fire(-45,BulletSpeed[bullettype],asset,bullettype,0.0f);
				MyShip.Fire(45,BulletSpeed[bullettype],asset,bullettype,0.0f);
			}					
		}
		
		/// <summary>
		/// Steps to the next purchased bomb slot, wrapping after 4: with slots 0 and 2 purchased
		/// and slot 2 current, it checks 3 and 4 and stops at 0. At least one slot must be
		/// purchased for the loop to end, and the sound plays only if the slot changed.
		/// </summary>
		public static void NextBomb() {
			int oldbomb = MyShip.CurrentBomb;

			MyShip.CurrentBomb = (MyShip.CurrentBomb + 1) % 5;
			
			while(MyShip.BombsPurchased[MyShip.CurrentBomb] == 0)
				MyShip.CurrentBomb = (MyShip.CurrentBomb + 1) % 5;
			
			ChangeWeaponTime = 0.2f;
			if(oldbomb != MyShip.CurrentBomb) {
				StartEffect((int)SoundNames.kSound_ChangeBomb);
			}
		}
		
		/// <summary>
		/// Same stepping as NextBomb, over MissilesPurchased.
		/// </summary>
		public static void NextMissile() {
			int oldmissile = MyShip.CurrentMissile;
			MyShip.CurrentMissile = (MyShip.CurrentMissile + 1) % 5;
				
			while(MyShip.MissilesPurchased[MyShip.CurrentMissile] == 0)
				MyShip.CurrentMissile = (MyShip.CurrentMissile + 1) % 5;
				
			ChangeWeaponTime = 0.2f;
			if(oldmissile != MyShip.CurrentMissile) {
				StartEffect((int)SoundNames.kSound_ChangeMissile);
			}
		}
		
		
		/// <summary>
		/// A tap in the 160-pixel square around the screen centre (x 400-560, y 192-352) starts an
		/// auto landing when a base is within 64 units. The target is the base position shifted by
		/// (26, -30); taps during landing or takeoff are ignored.
		/// </summary>
		public static void InputInGame(int positionx, int positiony) {
			if(MyShip.Landing || MyShip.TakingOff)
				return;
		
			if(closestBase < 64.0f) {
				if((positionx > 400) && (positionx < 560) && (positiony > 192) && (positiony < 352)) {
					MyShip.Landing = true;
					LandingPosition = TiledMap.BaseList[closestBaseNumber];
					LandingPosition.X += 26.0f;
					LandingPosition.Y -= 30.0f;
					LandingAuto = true;
				}
			}
			
		}
		
		/// <summary>
		/// Reads the gamepad during normal flight. Held L or R fires at once on the press and then
		/// every 0.25 s; Left and Right cycle weapons once per press; releasing Triangle sets a
		/// five-second boost; releasing Cross near a base starts an auto landing; the sticks set
		/// strafe speed and turning.
		/// </summary>
		public static void HandleButtonInput() {
			if(MyShip.Landing || MyShip.TakingOff)
				return;
		
			GamePadData data = GamePad.GetData(0);
			
			// Zeroing the delay on the press edge makes the first bomb fire on the same frame.
			if((data.Buttons & GamePadButtons.L) != 0 && BombPressed == false) {
				BombPressed = true;
				MyShip.BombFireDelay = 0.0f;
			}

			if((data.Buttons & GamePadButtons.L) == 0 && BombPressed == true) BombPressed = false;

			if(BombPressed == true) {
				MyShip.BombFireDelay -= dTime;
				if(MyShip.BombFireDelay <= 0.0f) {
					FireBomb();
					MyShip.BombFireDelay = 0.25f;
				}
			}

			if((data.Buttons & GamePadButtons.R) != 0 && MissilePressed == false) {
				MissilePressed = true;
				MyShip.MissileFireDelay = 0.0f;
			}

			if((data.Buttons & GamePadButtons.R) == 0 && MissilePressed == true) MissilePressed = false;

			if(MissilePressed == true) {
				MyShip.MissileFireDelay -= dTime;
				if(MyShip.MissileFireDelay <= 0.0f) {
				FireGun();
				MyShip.MissileFireDelay = 0.25f;
				}
			}

			// Weapon cycling is edge-triggered, so holding Left changes the bomb only once.
			if((data.Buttons & GamePadButtons.Left) != 0 && NextBombPressed == false) {
				NextBomb();
				NextBombPressed = true;
			}

			if((data.Buttons & GamePadButtons.Left) == 0 && NextBombPressed == true) NextBombPressed = false;

			if((data.Buttons & GamePadButtons.Right) != 0 && NextMissilePressed == false) {
				NextMissile();
				NextMissilePressed = true;
			}

			if((data.Buttons & GamePadButtons.Right) == 0 && NextMissilePressed == true) NextMissilePressed = false;
			
			if((data.ButtonsUp & GamePadButtons.Triangle) != 0)
			{
				BoostTime = 5.0f;
			}
		
			// A Cross landing uses the same target offset as a tap landing and returns before the
			// stick handling for this frame.
			if(closestBase < 64.0f) {
				if((data.ButtonsUp & GamePadButtons.Cross) != 0) {
					MyShip.Landing = true;
					LandingPosition = TiledMap.BaseList[closestBaseNumber];
					LandingPosition.X += 26.0f;
					LandingPosition.Y -= 30.0f;
					LandingAuto = true;
					return;
				}
			}
			
			Vector2 velocity = new Vector2(data.AnalogLeftX,data.AnalogLeftY);
			float len = velocity.Length();
				
			float magnitude;
			
			// The dead zone tests the length of both left-stick axes, but only X sets the strafe
			// speed: X 0.5 gives -82.5. Inside the dead zone this method leaves StrafeSpeed as it
			// was.
			if(len > DEADZONE) {
			
				magnitude = velocity.X;
				
				if(magnitude < -1.0f) magnitude = -1.0f;
				if(magnitude > 1.0f) magnitude = 1.0f;
				
				MyShip.StrafeSpeed = -magnitude * 165.0f;
			}
		
			Vector2 turn = new Vector2(data.AnalogRightX,data.AnalogRightY);
			
			// The right stick's X sets turning directly at 55 per unit, replacing the previous
			// value each frame.
			MyShip.RotationVelocity = -turn.X * 55;
		}
		
		/// <summary>
		/// Opens pilot selection with no pilot chosen.
		/// </summary>
		public static void ShowChooseAvatarMenu() {
			_state = kState_ChooseAvatar;
			PlayerAvatar = -1;
		}
		
		/// <summary>
		/// Starts a fresh story at level 0. It clears cash and statistics, sets three lives,
		/// removes purchased slots 1-4 (StartGame sets slot 0 again), loads level 0's enemy count,
		/// saves at once over any earlier story save, then plays the intro.
		/// </summary>
		public static void SetupNewGame() {
			CurrentLevel = 0;
			MyShip.Cash = 0;
			MyShip.Stat_TimePlayed = 0;
			MyShip.Stat_TanksKilled = 0;
			MyShip.Stat_HelisKilled = 0;
			MyShip.Stat_PlanesKilled = 0;
			MyShip.Stat_TotalKilled = 0;
			MyShip.Stat_CashEarned = 0;
			MyShip.Stat_HelicoptersLost = 0;
			MyShip.MaxLives = 3;
			for(int i = 1; i < 5; i++) {
				MyShip.BombsPurchased[i] = 0;
				MyShip.MissilesPurchased[i] = 0;
			}
			
			NumEnemiesLeft = Levels[CurrentLevel].NumEnemies;
			SaveGame(SAVE_FILE);
			ShowCutScene();
		}
		
		/// <summary>
		/// Shows all four pilots at x 120, 360, 600 and 840 until one is picked, then only the
		/// picked one; two seconds after the pick, SetupNewGame starts the story.
		/// </summary>
		public static void RenderChooseAvatars() {
			Vector2 lastPos = new Vector2(0,0);
			
			FontLeftAligned = false;
			
			if((PlayerAvatar == kAvatar_Kyle) || (PlayerAvatar == -1))
			{
				lastPos.X = 120.0f;
				lastPos.Y = 208;
				SampleDraw.DrawText("Kyle",0xFFFFFFFF,(int)lastPos.X,310);
				AvatarList[kAvatar_Kyle].Update(dTime);
				AvatarList[kAvatar_Kyle].Draw(lastPos);
			}
			
			if((PlayerAvatar == kAvatar_Jake) || (PlayerAvatar == -1))
			{
				lastPos.X = 360.0f;
				lastPos.Y = 208;
				SampleDraw.DrawText("Jake",0xFFFFFFFF,(int)lastPos.X,310);
				AvatarList[kAvatar_Jake].Update(dTime);
				AvatarList[kAvatar_Jake].Draw(lastPos);
			}
			
			if((PlayerAvatar == kAvatar_Wendy) || (PlayerAvatar == -1))
			{
				lastPos.X = 600.0f;
				lastPos.Y = 208;
				SampleDraw.DrawText("Wendy",0xFFFFFFFF,(int)lastPos.X,310);
				AvatarList[kAvatar_Wendy].Update(dTime);
				AvatarList[kAvatar_Wendy].Draw(lastPos);
			}
			
			if((PlayerAvatar == kAvatar_Sarah) || (PlayerAvatar == -1))
			{
				lastPos.X = 840.0f;
				lastPos.Y = 208;
				SampleDraw.DrawText("Sarah",0xFFFFFFFF,(int)lastPos.X,310);
				AvatarList[kAvatar_Sarah].Update(dTime);
				AvatarList[kAvatar_Sarah].Draw(lastPos);
			}
			
			if(PlayerAvatar == -1)
				SampleDraw.DrawText("Choose your pilot:",0xFFFFFFFF,halfscreenWidth,440);
				
			if(PlayerAvatar == -1) {
			} else {
				// SetupNewGame moves the game to the cut-scene state, so it runs only once.
				PickedTime -= dTime;
				if(PickedTime < 0.0f)
					SetupNewGame();
			}
		}
		
		/// <summary>
		/// Maps the tap x to one of four 240-pixel columns, so x 300 picks index 1; the chosen
		/// pilot smiles and holds that pose for the two-second wait. Once a pilot is picked,
		/// further taps do nothing.
		/// </summary>
		public static void InputChooseAvatar(int positionx, int positiony)
		{
			if(PlayerAvatar == -1)
			{
				if(positionx > 0 && positionx <= Yspacing)
				{
					PlayerAvatar = kAvatar_Kyle;
					AvatarList[kAvatar_Kyle].SetFace(kFace_Smile);
					AvatarList[kAvatar_Kyle].SetState(kAvatarState_Holding);
					PickedTime = 2.0f;
				}
				if(positionx > Yspacing && positionx <= 480)
				{
					PlayerAvatar = kAvatar_Jake;
					AvatarList[kAvatar_Jake].SetFace(kFace_Smile);
					AvatarList[kAvatar_Jake].SetState(kAvatarState_Holding);
					PickedTime = 2.0f;
				}
				if(positionx > 480 && positionx <= 720)
				{
					PlayerAvatar = kAvatar_Wendy;
					AvatarList[kAvatar_Wendy].SetFace(kFace_Smile);
					AvatarList[kAvatar_Wendy].SetState(kAvatarState_Holding);
					PickedTime = 2.0f;
				}
				if(positionx > 720 && positionx <= 960)
				{
					PlayerAvatar = kAvatar_Sarah;
					AvatarList[kAvatar_Sarah].SetFace(kFace_Smile);
					AvatarList[kAvatar_Sarah].SetState(kAvatarState_Holding);
					PickedTime = 2.0f;
				}
			}
		}
		
		/// <summary>
		/// Counts pages up to the first null; it relies on a null slot after the last page, which
		/// every scene built in InitializeCutScenes has.
		/// </summary>
		public static int GetCutSceneLength() {
			int i = 0;
			while(CurrentCutScene.PageList[i] != null) i++;
			
			return(i);
		}
		
		/// <summary>
		/// Resets the typing state for CurrentPage and puts the speaker, if any, in the idle pose
		/// with the normal face. Avatar ids 0-3 are replaced by PlayerAvatar, so a page written for
		/// 0 shows the chosen pilot; -1, or a PlayerAvatar still at -1, shows nobody.
		/// </summary>
		public static void StartPage() {
			for(int i = 0; i<5; i++)
				CutSceneLineCounter[i] = 0;
			
			CurrentCutSceneLine = 0;
			CutSceneFinished = false;
			CutSceneLetterTime = LETTERTIME;
			
			CutScenePage tempPage = CurrentCutScene.PageList[CurrentPage];
			int avatar = tempPage.AvatarNum;
			
			if((avatar >= 0) && (avatar < kAvatar_Harris))
				avatar = PlayerAvatar;
				
			if(avatar >= 0) {
				AvatarList[avatar].SetState(kAvatarState_Idle);
				AvatarList[avatar].SetFace(kFace_Normal);
			}
		}
		
		/// <summary>
		/// Selects the cut scene (slot 30 in arcade mode, otherwise CurrentLevel) and starts its
		/// first page. It clears any fade, so RenderCutScene starts with no overlay and
		/// FadeFinished false.
		/// </summary>
		public static void ShowCutScene() {
			if(ArcadeMode) {
				_state = kState_CutScene;
				CurrentCutScene = LevelCutScenes[30];
				NumCutScenePages = GetCutSceneLength();
				CurrentPage = 0;
				StartPage();
			} else {
				_state = kState_CutScene;
				CurrentCutScene = LevelCutScenes[CurrentLevel];
				NumCutScenePages = GetCutSceneLength();
				CurrentPage = 0;
				StartPage();
			}
					
			FadeFinished = false;
			Fading = false;
		}
		
		/// <summary>
		/// Types the current page letter by letter, animates the speaker, and draws the text, the
		/// Skip label and the portrait. It starts the level once a skip fade has finished;
		/// releasing Cross starts that fade.
		/// </summary>
		public static void RenderCutScene() {
			// A finished fade here only comes from a skip, so the level starts.
			if(FadeFinished) {
				FadeFinished = false;
				UpdateFade(dTime);
				OnLeaveCutScene();
				StartGame();
			}
			
			GamePadData data = GamePad.GetData(0);
            if ((data.ButtonsUp & GamePadButtons.Cross) != 0)
            {
				FadeOut();
				return;
            }
		
			GameTexture cutbackTexture = Textures[(int)TextureNames.kTexture_CutBack];
			CutScenePage tempPage = CurrentCutScene.PageList[CurrentPage];
			
			SampleDraw.SetFont(SampleDraw.mediumFont);
			
			int avatar = tempPage.AvatarNum;
			
			if((avatar >= 0) && (avatar < kAvatar_Harris))
				avatar = PlayerAvatar;
			
			// Draw background
			cutbackTexture.drawAtPoint(480.0f,272.0f);
			
			int x;
			int y;
			
			// text position

			if(tempPage.AvatarPosition == 0)// left align
			{
				x = 520;
				y = 132;
			} else {
				x = 480;
				y = 132;
			}
			
			if(!CutSceneFinished)
				CutSceneLetterTime -= dTime;
				
			int i;
			
			CutSceneLine templine;
				
			// Every 0.05 s one more letter of the current line appears. A completed line moves
			// typing to the next line, and completing the last line ends the page and returns the
			// speaker to idle.
			if(CutSceneLetterTime < 0.0f)
			{
				CutSceneLetterTime = LETTERTIME;
				templine = tempPage.Lines[CurrentCutSceneLine];
				if(CutSceneLineCounter[CurrentCutSceneLine] < templine.Text.Length) {
					CutSceneLineCounter[CurrentCutSceneLine]++;
					SpeakToggle = !SpeakToggle;
					
					// Only ids below 5 animate their mouth, so the player pilots and index 4 talk
					// while 5 to 8 keep their face.
					if((avatar >= 0) && !CutSceneFinished && (avatar < 5))
					{
						AvatarList[avatar].SetState(kAvatarState_Holding);
						if(SpeakToggle == true)
							AvatarList[avatar].SetFace(kFace_Speak);
						else
							AvatarList[avatar].SetFace(kFace_Normal);
					}
				
					if(CutSceneLineCounter[CurrentCutSceneLine] == templine.Text.Length)
					{
					
						if(CurrentCutSceneLine < tempPage.NumLines - 1)
							CurrentCutSceneLine++;
						else {
							if(avatar >= 0) {
								AvatarList[avatar].SetState(kAvatarState_Idle);
								AvatarList[avatar].SetFace(kFace_Normal);
							}
							CutSceneFinished = true;
						}
					}
				}
			}
			
			
			// draw cut scene
			
			string tempstr;
			
			for(i = 0; i<tempPage.NumLines; i++) {
				if(CutSceneLineCounter[i] > 0) {
					templine = tempPage.Lines[i];
					tempstr = " ";
					// In arcade mode row 1 shows "Level n" with n = ArcadeLevel + 1, revealed up
					// to the page text's letter count and cut at its own length; with ArcadeLevel
					// 0 that is "Level 1".
					if(ArcadeMode && i == 1) {
						string t = string.Format("Level {0:d}",(ArcadeLevel+1));
						int index = CutSceneLineCounter[i];
						if(index > t.Length) index = t.Length;
						tempstr = t.Substring(0,index);
					} else {
						tempstr = templine.Text.Substring(0,CutSceneLineCounter[i]);
					}
					
					FontLeftAligned = true;
					
					if(templine.FontNumber == 0) {
						SampleDraw.DrawTextAndRemove(tempstr, 0xFFFFFFFF, x,y);
						y += 52;
					} else {
						SampleDraw.DrawTextAndRemove(tempstr, 0xFFFFFFFF, x,y);
					}
					
					FontLeftAligned = false;
					
				}

				y += 52;
			}

			// InputCutScene treats taps with x over 800 and y under 100 as hits on this label.
			SampleDraw.DrawTextAndRemove("Skip", 0xFFFFFFFF, 880,55);
	
			// The portrait sits at x 80 for AvatarPosition 0 and at x 880 otherwise, both at y
			// 475.
			if(avatar >= 0) {
				AvatarList[avatar].Update(dTime);			
				float xpos;
				float ypos;
			
				if(tempPage.AvatarPosition == 0) {
					xpos = 80.0f;
					ypos = 475.0f;
				} else {
					xpos = 880.0f;
					ypos = 475.0f;
				}
			
				Vector2 avatarxy = new Vector2(xpos,ypos);
				AvatarList[avatar].Draw(avatarxy);	
			}
			
			UpdateFade(dTime);
		}
		
		/// <summary>
		/// A tap first completes the page if it is still typing, and a second tap advances; after
		/// the last page the level starts at once, without the fade-out a skip uses. Taps on Skip
		/// fade out instead, and taps during a fade are ignored.
		/// </summary>
		public static void InputCutScene(int positionx, int positiony) {
			if(Fading)
				return;
			
			if((positionx > 800) && (positiony < 100)) {
				FadeOut();
				return;
			}
			
			if(CutSceneFinished) {
				CurrentPage ++;
			
				// Past the last page the game starts directly.
				if(CurrentPage == NumCutScenePages) {
					OnLeaveCutScene();
					StartGame();
					return;
				}
				
				StartPage();
				
			} else {
				// Update current page to done
				CutScenePage tempPage = CurrentCutScene.PageList[CurrentPage];
				
				// Shows every line in full and marks the last line as current.
				for(int i = 0; i<tempPage.NumLines; i++) {
					CutSceneLine templine = tempPage.Lines[i];
					CutSceneLineCounter[i] = templine.Text.Length;
				}
				
				CurrentCutSceneLine = tempPage.NumLines-1;
				CutSceneFinished = true;
			}
		}
		
		public static void OnLeaveCutScene() {
		}		

		
		/// <summary>
		/// Builds one CutScene per story level plus the arcade scene and fills LevelCutScenes.
		/// Index n is shown before story level n, so the intro sits at 0 and the scene at 29 leads
		/// into the last level.
		/// </summary>
		public static void InitializeCutScenes() {
			CutScene_Intro = new CutScene(
				Level1_Header,
				Intro_P1,
				Intro_P2,
				Intro_P3,
				Intro_P4,
				Intro_P5,
				Intro_P6,
				Intro_P7,
				Intro_P8,
				Intro_P9,
				Intro_P10,
				Intro_P11,
				Intro_P12,
				Intro_P13,
				Intro_P14,
				Intro_P15,
				Intro_P16,
				Intro_P17,
				null,
				null
			);
			
			CutScene_Level2 = new CutScene(
				Level2_P1,
				Level2_P2,
				Level2_P3,
				Level2_P4,
				Level2_P5,
				Level2_P6,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null
			);
			
			CutScene_Level3 = new CutScene(
				Level3_P1,
				Level3_P2,
				Level3_P3,
				Level3_P4,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null
			);
			
			CutScene_Level4 = new CutScene(
				Level4_P1,
				Level4_P2,
				Level4_P3,
				Level4_P4,
				Level4_P5,
				Level4_P6,
				Level4_P7,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null
			);
			
			CutScene_Level5 = new CutScene(
				Level5_P1,
				Level5_P2,
				Level5_P3,
				Level5_P4,
				Level5_P5,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null
			);
			
			CutScene_Level6 = new CutScene(
				Level6_P1,
				Level6_P2,
				Level6_P3,
				Level6_P4,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null
			);
			
			CutScene_Level7 = new CutScene(
				Level7_P1,
				Level7_P2,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null
			);
			
			CutScene_Level8 = new CutScene(
				Level8_P1,
				Level8_P2,
				Level8_P3,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null
			);
			
			CutScene_Level9 = new CutScene(
				Level9_P1,
				Level9_P2,
				Level9_P3,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null
			);
			
			CutScene_Level10 = new CutScene(
				Level10_P1,
				Level10_P2,
				Level10_P3,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null
			);
			
			CutScene_Level11 = new CutScene(
				Level11_P1,
				Level11_P2,
				Level11_P3,
				Level11_P4,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null
			);	
			
			CutScene_Level12 = new CutScene(
				Level12_P1,
				Level12_P2,
				Level12_P3,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null
			);
			
			CutScene_Level13 = new CutScene(
				Level13_P1,
				Level13_P2,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null
			);
			
			CutScene_Level14 = new CutScene(
				Level14_P1,
				Level14_P2,
				Level14_P3,
				Level14_P4,
				Level14_P5,
				Level14_P6,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null
			);
			
			CutScene_Level15 = new CutScene(
				Level15_P1,
				Level15_P2,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null		
			);
			
			CutScene_Level16 = new CutScene(
				Level16_P1,
				Level16_P2,
				Level16_P3,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null
			);
			
			CutScene_Level17 = new CutScene(
				Level17_P1,
				Level17_P2,
				Level17_P3,
				Level17_P4,
				Level17_P5,
				Level17_P6,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null
			);
			
			CutScene_Level18 = new CutScene(
				Level18_P1,
				Level18_P2,
				Level18_P3,
				Level18_P4,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null
			);
			
			CutScene_Level19 = new CutScene(
				Level19_P1,
				Level19_P2,
				Level19_P3,
				Level19_P4,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null		
			);
			
			CutScene_Level20 = new CutScene(
				Level20_P1,
				Level20_P2,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null
			);	
			
			CutScene_Level21 = new CutScene(
				Level21_P1,
				Level21_P2,
				Level21_P3,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null
			);

			CutScene_Level22 = new CutScene(
				Level22_P1,
				Level22_P2,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null
			);
			
			CutScene_Level23 = new CutScene(
				Level23_P1,
				Level23_P2,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null
			);
			
			CutScene_Level24 = new CutScene(
				Level24_P1,
				Level24_P2,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null
			);
			
			CutScene_Level25 = new CutScene(
				Level25_P1,
				Level25_P2,
				Level25_P3,
				Level25_P4,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null
			);
			
			CutScene_Level26 = new CutScene(
				Level26_P1,
				Level26_P2,
				Level26_P3,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null
			);
			
			CutScene_Level27 = new CutScene(
				Level27_P1,
				Level27_P2,
				Level27_P3,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null
			);
			
			CutScene_Level28 = new CutScene(
				Level28_P1,
				Level28_P2,
				Level28_P3,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null
			);
			
			CutScene_Level29 = new CutScene(
				Level29_P1,
				Level29_P2,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null
			);
			
			CutScene_Level30 = new CutScene(
				Level30_P1,
				Level30_P2,
				Level30_P3,
				Level30_P4,
				Level30_P5,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null
			);
			
			CutScene_Arcade = new CutScene(
				LevelArcade,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null
			);
			
			// Fifty slots, the same size as the Levels table; only 0 to 30 are filled and the rest
			// stay null.
			LevelCutScenes = new CutScene[50];
			LevelCutScenes[0] = CutScene_Intro;
			LevelCutScenes[1] = CutScene_Level2;
			LevelCutScenes[2] = CutScene_Level3;
			LevelCutScenes[3] = CutScene_Level4;
			LevelCutScenes[4] = CutScene_Level5;
			LevelCutScenes[5] = CutScene_Level6;
			LevelCutScenes[6] = CutScene_Level7;
			LevelCutScenes[7] = CutScene_Level8;
			LevelCutScenes[8] = CutScene_Level9;
			LevelCutScenes[9] = CutScene_Level10;
			LevelCutScenes[10] = CutScene_Level11;
			LevelCutScenes[11] = CutScene_Level12;
			LevelCutScenes[12] = CutScene_Level13;
			LevelCutScenes[13] = CutScene_Level14;
			LevelCutScenes[14] = CutScene_Level15;
			LevelCutScenes[15] = CutScene_Level16;
			LevelCutScenes[16] = CutScene_Level17;
			LevelCutScenes[17] = CutScene_Level18;
			LevelCutScenes[18] = CutScene_Level19;
			LevelCutScenes[19] = CutScene_Level20;
			LevelCutScenes[20] = CutScene_Level21;
			LevelCutScenes[21] = CutScene_Level22;
			LevelCutScenes[22] = CutScene_Level23;
			LevelCutScenes[23] = CutScene_Level24;
			LevelCutScenes[24] = CutScene_Level25;
			LevelCutScenes[25] = CutScene_Level26;
			LevelCutScenes[26] = CutScene_Level27;
			LevelCutScenes[27] = CutScene_Level28;
			LevelCutScenes[28] = CutScene_Level29;
			LevelCutScenes[29] = CutScene_Level30;
			LevelCutScenes[30] = CutScene_Arcade;
		

		}
		
// Store Functions
		public static void OnEnterStoreMenu() {
			// Opens the store after a landing with enemies left. It rearms, ends the landing,
			// builds Abort (id 0), Purchase (1), Previous (2) and Next (3), and mutes the chopper
			// loop by setting its volume to 0.
			_state = kState_Store;
			
			MyShip.Rearm();
			MyShip.Landing = false;
			
			Vector2 pos = new Vector2(0,0);
			
			pos.X = 740;
			pos.Y = 10;
			Buttons.CreateButton((int)TextureNames.kTexture_Abort,
				(int)TextureNames.kTexture_AbortHi,pos,0);
			
			pos.X = 580;
			pos.Y = 500;

			Buttons.CreateButton((int)TextureNames.kTexture_Purchase,
				(int)TextureNames.kTexture_PurchaseHi,pos,1);
				
			pos.X = 375;
			pos.Y = 500;
			
			Buttons.CreateButton((int)TextureNames.kTexture_StorePrev,
				(int)TextureNames.kTexture_StorePrevHi,pos,2);
				
			pos.X = 860;
			pos.Y = 500;
			
			Buttons.CreateButton((int)TextureNames.kTexture_StoreNext,
				(int)TextureNames.kTexture_StoreNextHi,pos,3);
				
			soundPlayer[(int)SoundNames.kSound_ChopperLoop].Volume = 0.00f*SoundVolume;
			
		}
		
		/// <summary>
		/// Removes the store buttons and brings the chopper loop back to 45% of SoundVolume, the
		/// level StartGame uses.
		/// </summary>
		public static void OnLeaveStoreMenu() {
			Buttons.RemoveAllButtons();
			
			soundPlayer[(int)SoundNames.kSound_ChopperLoop].Volume = (0.45f) * SoundVolume;
		}
		
		/// <summary>
		/// Item art is drawn at (650, 265), 1.75 times its size.
		/// </summary>
		public static void DrawItemTexture(int texnum) {
			Textures[texnum].drawAtPointScale(650,265.0f,1.75f,0.0f);
		}
		
		
		/// <summary>
		/// Draws the art and price for the current store page, or the statistics list on page 9.
		/// </summary>
		public static void DrawCurrentItem() {
			string text = string.Format(" ");
			FontLeftAligned = false;
			
			switch(PurchaseItem) {
				case 0: // Missile 2
					DrawItemTexture((int)TextureNames.kTexture_BuyMissile);
					text = string.Format("Level 2 Missile  ${0:d}",ItemPrices[0]);
					SampleDraw.DrawTextAndRemove(text,0xFFFFFFFF,650,410);
				break;
				
				case 1: // Missile 3
					DrawItemTexture((int)TextureNames.kTexture_BuyMissile);
					text = string.Format("Level 3 Missile  ${0:d}",ItemPrices[1]);
					SampleDraw.DrawTextAndRemove(text,0xFFFFFFFF,650,410);
				break;
				
				case 2: // Missile 4
					DrawItemTexture((int)TextureNames.kTexture_BuyMissile);
					text = string.Format("Level 4 Missile  ${0:d}",ItemPrices[2]);
					SampleDraw.DrawTextAndRemove(text,0xFFFFFFFF,650,410);
				break;
				
				case 3: // Missile 5
					DrawItemTexture((int)TextureNames.kTexture_BuyMissile);
					text = string.Format("Level 5 Missile  ${0:d}",ItemPrices[3]);
					SampleDraw.DrawTextAndRemove(text,0xFFFFFFFF,650,410);
				break;
						
				case 4: // Bomb 2
					DrawItemTexture((int)TextureNames.kTexture_BuyBomb);
					text = string.Format("Level 2 Bomb  ${0:d}",ItemPrices[4]);
					SampleDraw.DrawTextAndRemove(text,0xFFFFFFFF,650,410);
				break;
				
				case 5: // Bomb 3
					DrawItemTexture((int)TextureNames.kTexture_BuyBomb);
					text = string.Format("Level 3 Bomb  ${0:d}",ItemPrices[5]);
					SampleDraw.DrawTextAndRemove(text,0xFFFFFFFF,650,410);
				break;
				
				case 6: // Bomb 4
					DrawItemTexture((int)TextureNames.kTexture_BuyBomb);
					text = string.Format("Level 4 Bomb  ${0:d}",ItemPrices[6]);
					SampleDraw.DrawTextAndRemove(text,0xFFFFFFFF,650,410);
				break;
				
				case 7: // Bomb 5
					DrawItemTexture((int)TextureNames.kTexture_BuyBomb);
					text = string.Format("Level 5 Bomb  ${0:d}",ItemPrices[7]);
					SampleDraw.DrawTextAndRemove(text,0xFFFFFFFF,650,410);
				break;
				
				case 8: // Extra Helicopter
					DrawItemTexture((int)TextureNames.kTexture_BuyHeli);
					text = string.Format("Extra Helicopter  ${0:d}",ItemPrices[8]);
					SampleDraw.DrawTextAndRemove(text,0xFFFFFFFF,650,410);
				break;

				case 9: // Stats
					int offset = 30;

					SampleDraw.SetFont(SampleDraw.smallFont);
					
					text = string.Format("Game Statistics:");
					
					Vector2 position;
					
					position = new Vector2(650,130);
					SampleDraw.DrawTextAndRemove(text, 0xFFFFFFFF, (int)position.X,(int)position.Y);
					
					position.Y += offset;
					position.Y += offset;
					text = string.Format("Tanks Destroyed: {0:d}",MyShip.Stat_TanksKilled);
					SampleDraw.DrawTextAndRemove(text, 0xFFFFFFFF, (int)position.X,(int)position.Y);
					
					position.Y += offset;
					text = string.Format("Helis Destroyed: {0:d}",MyShip.Stat_HelisKilled);
					SampleDraw.DrawTextAndRemove(text, 0xFFFFFFFF, (int)position.X,(int)position.Y);
					
					position.Y += offset;
					text = string.Format("Planes Destroyed: {0:d}",MyShip.Stat_PlanesKilled);
					SampleDraw.DrawTextAndRemove(text, 0xFFFFFFFF, (int)position.X,(int)position.Y);
					
					position.Y += offset;
					text = string.Format("Total Destroyed: {0:d}",MyShip.Stat_TotalKilled);
					SampleDraw.DrawTextAndRemove(text, 0xFFFFFFFF, (int)position.X,(int)position.Y);
					
					position.Y += offset;
					text = string.Format("Cash Earned: {0:d}",MyShip.Stat_CashEarned);
					SampleDraw.DrawTextAndRemove(text, 0xFFFFFFFF, (int)position.X,(int)position.Y);
					
					position.Y += offset;
					text = string.Format("Helicopters Lost: {0:d}",MyShip.Stat_HelicoptersLost);
					SampleDraw.DrawTextAndRemove(text, 0xFFFFFFFF, (int)position.X,(int)position.Y);
					
					position.Y += offset;

					int minutes;
					int seconds;
					int hours;

					// Play time splits into hours, minutes and seconds: 3725 seconds shows
					// 01:02:05.
					hours = (int)(MyShip.Stat_TimePlayed / 3600.0f);
					minutes = (int)(MyShip.Stat_TimePlayed/60.0f)%60;
					seconds = (int)(MyShip.Stat_TimePlayed)%60;
					
					text = string.Format("Time Played: {0:d2}:{1:d2}:{2:d2}", hours, minutes, seconds);
					SampleDraw.DrawTextAndRemove(text, 0xFFFFFFFF, (int)position.X,(int)position.Y);
				break;
			}
		
		}
		
		/// <summary>
		/// Buys the current store page if cash covers its price. Pages 0-3 unlock missile slots 1-4
		/// and pages 4-7 bomb slots 1-4 (page 5 sets bomb slot 2), each only once; page 8 adds a
		/// life and a maximum life. In story mode each extra helicopter raises the next price by
		/// 5000, so 5000 becomes 10000.
		/// </summary>
		public static void PurchaseCurrentItem() {
			int cost = ItemPrices[PurchaseItem];
			// Nothing happens without enough cash; whether the item is already owned is checked
			// only after this.
			if(MyShip.Cash < cost)	// Not enough $ for item
				return;
			
			switch(PurchaseItem) {
				case 0: // Missile 2
				case 1: // 3
				case 2: // 4
				case 3: // 5
					if(MyShip.MissilesPurchased[PurchaseItem+1] == 1) //already purchased
						return;
					MyShip.MissilesPurchased[PurchaseItem+1] = 1;
				break;
				
				case 4: // Bomb 2
				case 5: 
				case 6:
				case 7:
					if(MyShip.BombsPurchased[PurchaseItem-3] == 1) //already purchased
						return;
					MyShip.BombsPurchased[PurchaseItem-3] = 1;
				break;
				
				case 8: // Extras
					MyShip.MaxLives ++;
					MyShip.LivesLeft ++;
				break;
				
				case 9: // Stats
					return;
			}
			
			MyShip.Cash -= cost;
	
			if(PurchaseItem == 8 && !ArcadeMode)
				ItemPrices[PurchaseItem] += 5000;

			StartEffect((int)SoundNames.kSound_Purchase);
		}
		
		/// <summary>
		/// Handles the store's buttons and a take-off area. Abort saves and returns to the main
		/// menu, Previous and Next wrap through pages 0-9, and a tap in x 50-259, y 310-499 sends
		/// the ship back into play from the ground.
		/// </summary>
		public static void InputStoreMenu(int positionx, int positiony) {
			if(Fading)
				return;
    		PressedMenu = Buttons.SelectedButton;
			if(PressedMenu == 0) { // quit
				OnLeaveStoreMenu();
				EndLevel();
				OnEnterMainMenu();
			}
			if(PressedMenu == 1) { // purchase
				PurchaseCurrentItem();
			}
			if(PressedMenu == 2) {
				PurchaseItem--;
				if(PurchaseItem < 0)
					PurchaseItem = 9;
				StartEffect((int)SoundNames.kSound_ChangeBomb);
			} 
			if(PressedMenu == 3) {
				PurchaseItem++;
				if(PurchaseItem > 9)
					PurchaseItem = 0;
				StartEffect((int)SoundNames.kSound_ChangeBomb);
			}
			// Taking off restarts the climb from altitude 0 on the same level, without rebuilding
			// it.
			if((positionx >= 50) && (positionx < 260) && (positiony >= 310) && (positiony < 500)) {
				MyShip.TakingOff = true;
				MyShip.Altitude = 0;
				_state = kState_InGame;
				OnLeaveStoreMenu();
			}
		}
		
		/// <summary>
		/// Draws the store and refills the ship while it is open: health rises 70 per second and
		/// fuel 280 per second, so an empty tank fills in about 1.4 s. Both bars are 256 pixels
		/// wide when full.
		/// </summary>
		public static void RenderStoreMenu() {
			GameTexture storeTexture = Textures[(int)TextureNames.kTexture_Store];
			storeTexture.drawAtPoint(480.0f,272.0f);

			Buttons.Draw();

			if(PlayerAvatar >= 0) {
				Vector2 avatarxy = new Vector2(160,112.0f);
				AvatarList[PlayerAvatar].Update(dTime);
				AvatarList[PlayerAvatar].Scale = 1.75f;
				AvatarList[PlayerAvatar].Draw(avatarxy);
				AvatarList[PlayerAvatar].Scale = 1.00f;
			}
			
			DrawCurrentItem();
			
			// The Purchased badge covers the button on the statistics page and on slots already
			// owned.
			if((PurchaseItem == 9) ||	// Stats can't be purchased
				(PurchaseItem < 4 && MyShip.MissilesPurchased[PurchaseItem+1] == 1) ||	// Missile already purchased 
				((PurchaseItem >= 4 && PurchaseItem <= 7) && MyShip.BombsPurchased[PurchaseItem-3] == 1)) {
					
					Textures[(int)TextureNames.kTexture_Purchased].drawAtPoint(660.0f, 515.0f);
			} 

			string cashText = string.Format("${0:d}",MyShip.Cash);
			SampleDraw.DrawText(cashText,0xFFFFFFFF,154,525);
		
			if(MyShip.Health < 100.0f) {
				MyShip.Health += dTime * 70.0f;
				if(MyShip.Health > 100.0f)
					MyShip.Health = 100.0f;
			}
			
			if(MyShip.Fuel < 400.0f) {
				MyShip.Fuel += dTime * 280.0f;
				if(MyShip.Fuel > 400.0f)
					MyShip.Fuel = 400.0f;
			}
		
			if(MyShip.Fuel > 0) {
				Textures[(int)TextureNames.kTexture_FuelLevel].drawInRectColor(28, 228, (int)(MyShip.Fuel/400.0f * 256.0f), 25, 0x00000000U, 0x000000FFU, 0x00000000U, 0x000000FFU);
			}
			if(MyShip.Health > 0) {
				Textures[(int)TextureNames.kTexture_HealthLevel].drawInRectColor(28, 271, (int)(MyShip.Health/100.0f * 256.0f), 25, 0x000000FFU, 0x00000000U, 0x00000000U, 0x000000FFU);
			}
		}
				
		/// <summary>
		/// Shows the success screen with the pilot smiling, using index 0 if no pilot was chosen,
		/// and swaps the music to the success track.
		/// </summary>
		public static void OnEnterLevelComplete() {

			_state = kState_LevelComplete;
			if(PlayerAvatar < 0) PlayerAvatar = kAvatar_Kyle;
			AvatarList[PlayerAvatar].SetFace(kFace_Smile);
			AvatarList[PlayerAvatar].SetState(kAvatarState_Holding);

			if(bgm != null) {
				bgmPlayer.Stop();
				bgm.Dispose();
				bgmPlayer.Dispose();
				bgm = null;
				bgmPlayer = null;
			}
			
			string file = string.Format("/Application/content/Music/Success.mp3");
			
			if(bgm == null) {
				bgm = new Bgm(file);
				bgmPlayer = bgm.CreatePlayer();
				bgmPlayer.Volume = MusicVolume;
				bgmPlayer.Loop = true;
				bgmPlayer.Play();
			}
			
		}
		
		/// <summary>
		/// Releasing Cross acts like a tap on this screen.
		/// </summary>
		public static void RenderLevelComplete() {
			AvatarList[PlayerAvatar].Update(dTime);
			Vector2 avatarxy = new Vector2(480.0f,272.0f);
			AvatarList[PlayerAvatar].Draw(avatarxy);
			
			FontLeftAligned = false;
			
			SampleDraw.SetFont(SampleDraw.largeFont);
			
			SampleDraw.DrawTextAndRemove("Mission Complete!",0xFFFFFFFF,halfscreenWidth,(int)(180.0f*ScreenHeightFactor));

			SampleDraw.DrawTextAndRemove("Tap to continue!",0xFFFFFFFF,halfscreenWidth,420);
			
			GamePadData data = GamePad.GetData(0);
            if ((data.ButtonsUp & GamePadButtons.Cross) != 0)
            {
				InputLevelComplete(0,0);
            }
		}
		
		/// <summary>
		/// Resets the pilot's pose, stops the music and moves on. Arcade mode and story levels
		/// below 30 play the next cut scene; finishing level 29 leaves CurrentLevel at 30, which
		/// shows the win screen.
		/// </summary>
		public static void InputLevelComplete(int positionx, int positiony) {
			int numlevels = 30;
		
			AvatarList[PlayerAvatar].SetFace(kFace_Normal);
			AvatarList[PlayerAvatar].SetState(kAvatarState_Idle);

			if(bgm != null) {
				bgmPlayer.Stop();
				bgm.Dispose();
				bgmPlayer.Dispose();
				bgm = null;
				bgmPlayer = null;
			}
			
			if((CurrentLevel < numlevels) || ArcadeMode) ShowCutScene(); else OnEnterWinGame();
		}
		
		/// <summary>
		/// Plays the win music and deletes the story save, so the main menu no longer offers
		/// Continue.
		/// </summary>
		public static void OnEnterWinGame() {
			
			_state = kState_WinGame;

			if(bgm != null) {
				bgmPlayer.Stop();
				bgm.Dispose();
				bgmPlayer.Dispose();
				bgm = null;
				bgmPlayer = null;
			}
			
			string file = string.Format("/Application/content/Music/WinGame.mp3");
			
			if(bgm == null) {
				bgm = new Bgm(file);
				bgmPlayer = bgm.CreatePlayer();
				bgmPlayer.Volume = MusicVolume;
				bgmPlayer.Loop = true;
				bgmPlayer.Play();
			}
			
			DeleteSaveFile();
		}
		
		/// <summary>
		/// Draws the prompt twice, in black offset by (2, 2) and then in white on top, for a
		/// shadow.
		/// </summary>
		public static void RenderWinGame() {
			GameTexture winGameTexture = Textures[(int)TextureNames.kTexture_WinGame];
			winGameTexture.drawAtPoint(480.0f,272.0f);
			
			SampleDraw.DrawTextAndRemove("Tap to continue!",0xFF000000,halfscreenWidth+2,422);
			SampleDraw.DrawTextAndRemove("Tap to continue!",0xFFFFFFFF,halfscreenWidth,420);
		}
		
		/// <summary>
		/// Stops the music and returns to the main menu, which starts its own track because bgm is
		/// now null.
		/// </summary>
		public static void InputWinGame(int positionx, int positiony) {
			if(bgm != null) {
				bgmPlayer.Stop();
				bgm.Dispose();
				bgmPlayer.Dispose();
				bgm = null;
				bgmPlayer = null;
			}
				
			OnEnterMainMenu();
		}
		
		/// <summary>
		/// Shows the failure screen with a frustrated pilot and plays the lose track at a quarter
		/// of the music volume.
		/// </summary>
		public static void OnEnterLevelFailed() {
			
			_state = kState_LevelFailed;
			if(PlayerAvatar < 0) PlayerAvatar = kAvatar_Kyle;
			AvatarList[PlayerAvatar].SetFace(kFace_Frustrated);
			AvatarList[PlayerAvatar].SetState(kAvatarState_Holding);

			if(bgm != null) {
				bgmPlayer.Stop();
				bgm.Dispose();
				bgmPlayer.Dispose();
				bgm = null;
				bgmPlayer = null;
			}
			
			string file = string.Format("/Application/content/Music/Lose.mp3");
			
			if(bgm == null) {
				bgm = new Bgm(file);
				bgmPlayer = bgm.CreatePlayer();
				bgmPlayer.Volume = 0.25f*MusicVolume;
				bgmPlayer.Loop = true;
				bgmPlayer.Play();
			}
			
		}
		
		/// <summary>
		/// Releasing Cross goes through InputLevelComplete, which replays the cut scene while
		/// CurrentLevel is below 30.
		/// </summary>
		public static void RenderLevelFailed() {
			AvatarList[PlayerAvatar].Update(dTime);
			Vector2 avatarxy = new Vector2(480.0f,272.0f);
			AvatarList[PlayerAvatar].Draw(avatarxy);
			
			SampleDraw.SetFont(SampleDraw.largeFont);
			
			SampleDraw.DrawTextAndRemove("Mission Failed!",0xFFFFFFFF,halfscreenWidth,(int)(180.0f*ScreenHeightFactor));
			SampleDraw.DrawTextAndRemove("Tap to continue!",0xFFFFFFFF,halfscreenWidth,420);
			
			GamePadData data = GamePad.GetData(0);
            if ((data.ButtonsUp & GamePadButtons.Cross) != 0)
            {
				InputLevelComplete(0,0);
            }
		}
		
		/// <summary>
		/// Stops the music and replays the current level's cut scene; EndLevel has already saved,
		/// and story mode has restored the full enemy count.
		/// </summary>
		public static void InputLevelFailed(int positionx, int positiony) {
			AvatarList[PlayerAvatar].SetFace(kFace_Normal);
			AvatarList[PlayerAvatar].SetState(kAvatarState_Idle);

			if(bgm != null) {
				bgmPlayer.Stop();
				bgm.Dispose();
				bgmPlayer.Dispose();
				bgm = null;
				bgmPlayer = null;
			}
			
			ShowCutScene();
		}

		/// <summary>
		/// Shows the splash image and resets the loading counters; RenderSplashMenu does the
		/// loading itself.
		/// </summary>
		public static void OnEnterSplashMenu() {
			_state = kState_SplashMenu;
			
			// Load splash graphic
			LoadTexture((int)TextureNames.kTexture_Title,"Images/titlesplash");
			counter = 0;
			
			filenum = 0;
						
			PressedMenu = -1;
		}
		
		/// <summary>
		/// Frees the splash image and the logo loaded in chunk 16; the main menu loads its own
		/// copies.
		/// </summary>
		public static void OnLeaveSplashMenu() {
			DeleteTexture((int)TextureNames.kTexture_Title);
			DeleteTexture((int)TextureNames.kTexture_TitleLogo);
		}
		
		/// <summary>
		/// Draws the splash and the loading percentage, waits four frames, then loads one LoadData
		/// chunk per frame; after chunk 25 (filenum 26) it opens the main menu. Progress is filenum
		/// × 4, so 13 shows 52% and 25 or more shows 100%.
		/// </summary>
		public static void RenderSplashMenu() {
			GameTexture splashTexture = Textures[(int)TextureNames.kTexture_Title];
			splashTexture.drawAtPoint(480.0f,272.0f);
	
			SampleDraw.SetFont(SampleDraw.smallFont);
			
			int completion = filenum * 4;
			
			if(completion > 100) completion = 100;
				
			string progressText = string.Format("{0:d}%",completion);
		
			SampleDraw.DrawText(progressText,0xFFFFFFFF,480,472);
			
			counter ++;
			
			if(counter > 4) {
				LoadData();
				
				if(filenum > 25) {
					OnLeaveSplashMenu();
					OnEnterMainMenu();	// When everything done...
				}
			}
			
		}
		/// <summary>
		/// The controls screen has only a back button, id 0.
		/// </summary>
		public static void MakeControlsMenuButtons() {
			Buttons.RemoveAllButtons();
			
			Vector2 start = new Vector2(50,30);
			
			//Back button
			Buttons.CreateButton((int)TextureNames.kTexture_BackButton,(int)TextureNames.kTexture_BackButton,start, 0);
			
		}
		
		/// <summary>
		/// Loads the controls art and back button, clears any earlier choice and fades in.
		/// </summary>
		public static void OnEnterControlsMenu() {
			_state = kState_ControlsMenu;
	
			// Load Controls Menu Gfx	
			LoadTexture((int)TextureNames.kTexture_BackButton, "Images/Options/Back" );
			LoadTexture((int)TextureNames.kTexture_ControlsBack, "Images/Options/controls" );
			
			MakeControlsMenuButtons();
			
			PressedMenu = -1;
			FadeIn();		
		}
		
		public static void OnLeaveControlsMenu() {
			
			Buttons.RemoveAllButtons();
// Free Controls Menu Gfx
			DeleteTexture((int)TextureNames.kTexture_BackButton );
			DeleteTexture((int)TextureNames.kTexture_ControlsBack );

		}
		
		/// <summary>
		/// Same guard as the options screen: taps during a fade, or after one until it is handled,
		/// are ignored.
		/// </summary>
		public static void InputControlsMenu(int positionx, int positiony) {
			if(Fading || FadeFinished)
				return;
				
			PressedMenu = Buttons.SelectedButton;
			if(PressedMenu != -1) {
				StartEffect((int)SoundNames.kSound_Click);
				FadeOut();
			}
		}
		
		
		/// <summary>
		/// Back (id 0) returns to the options screen once the fade ends; FadeFinished is cleared
		/// first, so this runs once.
		/// </summary>
		public static void RenderControlsMenu() {
			if(FadeFinished) {
				FadeFinished = false;
				switch(PressedMenu) {
					case 0: OnLeaveControlsMenu();
						OnEnterOptionsMenu();
					return;
				}
				
			}
			
			// Controls Menu
			GameTexture ctrlTexture = Textures[(int)TextureNames.kTexture_ControlsBack];
			ctrlTexture.drawAtPoint(480.0f,272.0f);
			
			Buttons.Update(dTime);
			Buttons.Draw();
			
			UpdateFade(dTime);
		}
		
		/// <summary>
		/// The calibrate screen has no buttons; any tap on it counts.
		/// </summary>
		public static void MakeCalibrateMenuButtons() {
			Buttons.RemoveAllButtons();
		}			
				
		/// <summary>
		/// Clears sprites, loads the calibrate background and fades in. While in this state, Update
		/// skips calibration, so the values shown are raw filtered readings.
		/// </summary>
		public static void OnEnterCalibrateMenu() {
			_state = kState_CalibrateMenu;
	
			SampleDraw.ClearSprite();
			
			// Load Calibrate Menu Gfx	
			LoadTexture((int)TextureNames.kTexture_CalibrateBack, "Images/Options/calibrateback" );
			MakeCalibrateMenuButtons();
			
			PressedMenu = -1;
			FadeIn();		
		}
		
		public static void OnLeaveCalibrateMenu() {
			
			Buttons.RemoveAllButtons();
// Free Calibrate Menu Gfx
			DeleteTexture((int)TextureNames.kTexture_CalibrateBack);
			SampleDraw.ClearSprite();
		}
		
		/// <summary>
		/// Any tap after the fade-in stores the current filtered reading as the calibration and
		/// fades out; the options file gets it when the options screen is next left.
		/// </summary>
		public static void InputCalibrateMenu(int positionx, int positiony) {
			if(Fading || FadeFinished)
				return;
				
			PressedMenu = 1;
			if(PressedMenu != -1) {
				_calibration[0] = _accelerometer[0];
				_calibration[1] = _accelerometer[1];
				_calibration[2] = _accelerometer[2];
				FadeOut();
			}
		}
		
		/// <summary>
		/// Shows the live filtered readings and returns to the options screen once the fade ends.
		/// </summary>
		public static void RenderCalibrateMenu() {
			if(FadeFinished) {
				FadeFinished = false;
				switch(PressedMenu) {
					case 1: OnLeaveCalibrateMenu();
						OnEnterOptionsMenu();
					return;
				}
				
			}
			
			string accelText;
			
			// Calibrate Menu
			GameTexture calibrateTexture = Textures[(int)TextureNames.kTexture_CalibrateBack];
			calibrateTexture.drawAtPoint(480.0f,272.0f);
			
			Buttons.Update(dTime);
			Buttons.Draw();
						
			SampleDraw.SetFont(SampleDraw.mediumFont);
			// Readings are shown to two decimals; these are the same values a tap stores as the
			// calibration.
			accelText = string.Format("X:{0:0.00} Y:{1:0.00} Z:{2:0.00}",_accelerometer[0],_accelerometer[1],_accelerometer[2]);
			SampleDraw.DrawText(accelText,0xFFFFFFFF,480,314);
			
			
			UpdateFade(dTime);
		}
	}
}
