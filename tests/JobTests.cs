/*
 * Drives the whole game with text scripts of taps, waits, stick and tilt moves, button presses and
 * "screen" dumps. It then searches each dump for drawn image paths and quoted texts with their
 * positions, and for sound and music lines. SaveGame's arguments are a zero-based level, enemies
 * left, cash and lives, so 4 shows as "Chapter 5". Most tests seed a save, restart with Start and
 * play from the title menu. Some also read game state directly, or reload the save with LoadGame
 * to see what play wrote back.
 */
using System.IO;
using System.Reflection;
using BlueSkies;
using Xunit;

// One test for each job of the game, through the game as Main joins it.
public class JobTests : GameTest
{
	/// <summary>
	/// ToContinue taps inside the Continue Story button, which the first test finds drawn at
	/// 420,277 once a save exists. Skip taps near the top right corner, and the cut scene test
	/// shows that it jumps straight into the level.
	/// </summary>
	const string ToContinue = "tap 360 262\nwait 20\n";
	const string Skip = "tap 880 50\nwait 30\n";

	[Fact]
	public void StartLoadsContentThenShowsTheTitleMenu()
	{
		// Splitting on "frame " leaves whatever precedes the first dump in screens[0]. screens[1]
		// to screens[3] are therefore the dumps after 8, 20 and 50 frames.
		string[] screens = Run("wait 8\nscreen\nwait 12\nscreen\nwait 30\nscreen").Split("frame ");

		Assert.Contains("content/Images/titlesplash.png 480,272", screens[1]);
		// The loading percentage under the splash grows with the frames waited: 12% after 8 frames
		// and 60% after 20.
		Assert.Contains("\"12%\" 480,472", screens[1]);
		Assert.Contains("\"60%\" 480,472", screens[2]);
		Assert.Contains("content/Images/Title/NewStory.png 420,347", screens[3]);
		Assert.Contains("content/Images/Title/ArcadeMode.png 420,417", screens[3]);
		Assert.Contains("content/Images/Title/Options.png 420,487", screens[3]);
		// With no save file the menu offers New Story, Arcade Mode and Options, 70 pixels apart,
		// and no Continue Story.
		Assert.DoesNotContain("ContinueStory", screens[3]);

		SaveGame(SaveFile, 3, 10, 0, 3);
		// Once a save exists, Continue Story appears 70 pixels above New Story, at 420,277.
		Assert.Contains("content/Images/Title/ContinueStory.png 420,277", Run("wait 50\nscreen"));

		// leaving the splash releases its image and the logo it loaded, which the title menu loads anew
		Start();
		// The splash texture is captured at once and the logo only after 22 frames. Each
		// GameTexture object is kept, so the later checks see their Texture fields cleared rather
		// than a newly loaded slot.
		BlueSkiesGame.OnEnterSplashMenu();
		GameTexture splash = BlueSkiesGame.Textures[(int)BlueSkiesGame.TextureNames.kTexture_Title];
		Play("wait 22");
		GameTexture logo = BlueSkiesGame.Textures[(int)BlueSkiesGame.TextureNames.kTexture_TitleLogo];
		Play("wait 20");
		Assert.Equal(BlueSkiesGame.kState_MainMenu, BlueSkiesGame._state);
		Assert.Null(splash.Texture);
		Assert.Null(logo.Texture);
	}

	[Fact]
	public void NewStoryAsksBeforeLosingProgressThenSavesANewGame()
	{
		// Cash of 9999 in the save counts as progress, so New Story first shows the ProgressLost
		// prompt.
		SaveGame(SaveFile, 5, 10, 9999, 3);
		Start();

		string lost = Last(Play("tap 360 332\nwait 20\nscreen"));
		Assert.Contains("content/Images/Title/ProgressLost.png", lost);
		Assert.Contains("content/Images/Title/Yes.png", lost);
		// The lower tap leaves the prompt and the title menu is drawn again.
		Assert.Contains("content/Images/Title/NewStory.png", Last(Play("tap 360 462\nwait 20\nscreen")));

		// New Story again, then the tap at 360,392 on the prompt, leads on to the difficulty
		// buttons.
		string difficulty = Last(Play("tap 360 332\nwait 20\ntap 360 392\nwait 20\nscreen"));
		Assert.Contains("content/Images/Title/NormalButton.png", difficulty);
		Assert.Contains("\"Choose your pilot:\" 480,440", Last(Play("tap 360 352\nwait 20\nscreen")));

		// Picking the pilot starts chapter 1 after 150 frames. The reload below shows the old save
		// was overwritten: level 0, avatar 1, no cash and multiplier 0.75 from the difficulty
		// tapped at 360,352.
		string chapter = Last(Play("tap 360 208\nwait 150\nscreen"));
		Assert.Contains("content/Images/Bubbles/cutback.png", chapter);
		Assert.Contains("\"Chapter 1\"", chapter);
		BlueSkiesGame.LoadGame(SaveFile);
		Assert.Equal(0, BlueSkiesGame.CurrentLevel);
		Assert.Equal(1, BlueSkiesGame.PlayerAvatar);
		Assert.Equal(0, BlueSkiesGame.MyShip.Cash);
		Assert.Equal(0.75f, BlueSkiesGame.DifficultyMultiplier);
	}

	[Fact]
	public void ContinueStoryOpensTheSavedChapterWithItsCashAndLives()
	{
		SaveGame(SaveFile, 4, 10, 1234, 5);
		Start();

		Assert.Contains("\"Chapter 5\"", Last(Play(ToContinue + "wait 30\nscreen")));
		// The HUD puts cash at 480,20, lives at 230,20 and enemies left at 700,20, all taken from
		// the seeded save.
		string level = Last(Play(Skip + "screen"));
		Assert.Contains("\"$1234\" 480,20", level);
		Assert.Contains("\"5\" 230,20", level);
		Assert.Contains("\"Enemies: 10\" 700,20", level);
	}

	[Fact]
	public void ArcadeModeStartsALevelWithEveryWeapon()
	{
		// The arcade save holds 7 enemies and 6 lives. The level below keeps the 6 lives but shows
		// 100 enemies.
		SaveGame("/Documents/GameArcade.sav", 0, 7, 0, 6);
		Start();

		string scene = Last(Play("tap 360 402\nwait 20\ntap 360 282\nwait 20\ntap 480 300\nscreen"));
		Assert.Contains("\"Arcade Mode\"", scene);
		Assert.Contains("\"Level 1\"", scene);

		string level = Last(Play(Skip + "screen"));
		// The HUD shows the zero-based weapon index beside its one-based image, so index 4 pairs
		// with missile5.png and Bomb5.png. Both racks show 999, the arcade amount that the rearm
		// test also finds.
		Assert.Contains("\"4\" 820,20", level);
		Assert.Contains("\"999\" 920,20", level);
		Assert.Contains("\"4\" 20,20", level);
		Assert.Contains("\"999\" 120,20", level);
		Assert.Contains("\"6\" 230,20", level);
		Assert.Contains("\"Enemies: 100\" 700,20", level);
		Assert.Contains("content/Images/Missiles/missile5.png 850,20", level);
		Assert.Contains("content/Images/Bombs/Bomb5.png 50,20", level);
	}

	[Fact]
	public void CutSceneTypesOutTurnsPagesAndStartsTheLevel()
	{
		SaveGame(SaveFile, 2, 10, 0, 3);
		Start();

		// After 5 frames only "Cha" of the page has been typed out.
		string typing = Last(Play(ToContinue + "wait 5\nscreen"));
		Assert.Contains("\"Cha\"", typing);
		Assert.DoesNotContain("\"Air", typing);
		// One tap completes the typing of the page. The next tap turns to a page drawn with the
		// Harris avatar.
		string page = Last(Play("tap 480 300\nscreen"));
		Assert.Contains("\"Chapter 3\"", page);
		Assert.Contains("\"Air to Ground Combat\"", page);
		string next = Last(Play("tap 480 300\nwait 1\nscreen"));
		Assert.DoesNotContain("\"Chapter 3\"", next);
		Assert.Contains("content/Images/Avatars/Harris/Harris_Normal.png 880,475", next);

		// Five more taps still leave the game in the cut scene state. Only the sixth tap draws the
		// level tiles.
		Play("tap 480 300\ntap 480 300\ntap 480 300\ntap 480 300\ntap 480 300");
		Assert.Equal(BlueSkiesGame.kState_CutScene, BlueSkiesGame._state);
		Assert.Contains("content/Images/Tiles/tiles.png", Last(Play("tap 480 300\nwait 2\nscreen")));

		Start();
		// Skip, or pressing and releasing Cross, ends the cut scene from the first page as well.
		Assert.Contains("content/Images/Tiles/tiles.png", Last(Play(ToContinue + Skip + "screen")));
		Start();
		Assert.Contains("content/Images/Tiles/tiles.png", Last(Play(ToContinue + "press Cross\nrelease Cross\nwait 30\nscreen")));
	}

	[Fact]
	public void SticksAndTiltFlyTheCraftWithinTheLimits()
	{
		SaveGame(SaveFile, 0, 0, 0, 3);
		Start();

		// chapter 1 starts in the corner of the flight limits: the border at 4560,4560 runs through the craft
		string corner = Last(Play(ToContinue + Skip + "screen"));
		// The craft is always drawn at the screen centre, 480,272, while the world line moves
		// around it.
		Assert.Contains("content/Images/HUD/Line.png -2520,272", corner);
		Assert.Contains("content/Images/Copters/copter.png 480,272", corner);

		// flying back moves the world up the screen
		Assert.Contains("content/Images/HUD/Line.png -2520,-23", Last(Play("stick 0 1 0 0\nwait 60\nscreen")));
		// Holding the stick back for 60 frames moves the line up by 295 pixels. Reversing for
		// twice as long brings it back only to 272.
		Assert.Contains("content/Images/HUD/Line.png -2520,272", Last(Play("stick 0 -1 0 0\nwait 120\nscreen")));

		// The third stick axis turns the craft. 60 frames of it leave Rotation between 300 and
		// 310, and the tilt then turns it further into 150 to 300.
		Play("stick 0 0 1 0\nwait 60\nstick 0 0 0 0");
		Assert.InRange(BlueSkiesGame.MyShip.Rotation, 300, 310);
		Play("tilt 0.5 0 0\nwait 30\ntilt 0 0 0");
		Assert.InRange(BlueSkiesGame.MyShip.Rotation, 150, 300);
		// Fuel has fallen a few units below the 400 that the pickup test finds as its cap.
		Assert.InRange(BlueSkiesGame.MyShip.Fuel, 390, 396);
	}

	[Fact]
	public void CombatFiresSpendsAmmunitionAndDestroysEnemies()
	{
		SaveGame(SaveFile, 4, 0, 0, 3);
		Start();
		Play(ToContinue + Skip);
		Craft craft = BlueSkiesGame.MyShip;
		// Marking missile 2 as bought gives the Right press below a second missile to cycle to.
		craft.MissilesPurchased[2] = 1;

		// Pressing R and L together fires both weapons. Missiles fall from the rack of 300 to 298
		// and bombs from 100 to 99, and the missile is drawn just right of the craft.
		string fired = Last(Play("press R L\nwait 1\nrelease R L\nwait 1\nscreen"));
		Assert.Contains("\"298\" 920,20", fired);
		Assert.Contains("\"99\" 120,20", fired);
		Assert.Contains("content/Images/Missiles/missile.png 504,262", fired);
		Assert.Contains("content/Images/Bombs/Bomb1.png", fired);
		Assert.Contains("\"2\" 820,20", Last(Play("press Right\nwait 1\nrelease Right\nwait 1\nscreen")));
		// Bomb 0 is the only bomb bought, so Left cycles back to index 0.
		Assert.Contains("\"0\" 20,20", Last(Play("press Left\nwait 1\nrelease Left\nwait 1\nscreen")));

		// The blimp is placed 60 world units along +Y from the craft, with Life 10 so that a short
		// burst destroys it.
		Enemy blimp = BlueSkiesGame.AirEnemies.CreateEnemy((int)BlueSkiesGame.TextureNames.kTexture_Blimp1, new Sce.PlayStation.Core.Vector2(craft.Position.X, craft.Position.Y + 60));
		blimp.Life = 10;
		blimp.Radius = 32;
		blimp.Altitude = 30;
		// ahead of the craft: drawn above it, where the red marker points
		string ahead = Last(Play("wait 1\nscreen"));
		Assert.Contains("content/Images/blimp/blimp.png 480,182", ahead);
		Assert.Contains("content/Images/HUD/red_marker.png 480,172", ahead);
		string destroyed = Last(Play("press R\nwait 20\nrelease R\nwait 1\nscreen"));
		// Holding R for 20 frames removes the blimp, counts one kill and leaves one pickup behind.
		Assert.Equal(0, BlueSkiesGame.AirEnemies.GetNumEnemies());
		Assert.Equal(1, craft.Stat_TotalKilled);
		Assert.Equal(1, BlueSkiesGame.Pickups.GetNumPickups());
		Assert.Contains("content/Images/Particles/explosion.png", destroyed);

		// The tank sits 60 units the other way. Its tank AI fire brings the craft's health to 98
		// within 30 frames.
		Enemy tank = BlueSkiesGame.GroundEnemies.CreateEnemy((int)BlueSkiesGame.TextureNames.kTexture_Tank1, new Sce.PlayStation.Core.Vector2(craft.Position.X, craft.Position.Y - 60));
		tank.Life = 100;
		tank.AIType = BlueSkiesGame.kAI_Tank;
		Play("wait 30");
		Assert.Equal(98, craft.Health);
	}

	[Fact]
	public void PickupsGiveCashHealthAndFuelUpToTheirCaps()
	{
		SaveGame(SaveFile, 0, 0, 100, 3);
		Start();
		Play(ToContinue + Skip);
		Craft craft = BlueSkiesGame.MyShip;
		craft.Health = 90;
		craft.Fuel = 390;

		// Pickup types 0, 1 and 2 are cash, health and fuel, each given a Value of 400 and placed
		// on the craft so that they are collected at once.
		for (int type = 0; type < 3; type++)
		{
			Pickup pickup = BlueSkiesGame.Pickups.CreatePickup(75 + type, craft.Position);
			pickup.PickupType = type;
			pickup.Value = 400;
			pickup.Life = 10;
		}
		string screen = Play("wait 1\nscreen\nwait 1\nscreen");
		// Cash becomes 100 + 400 = 500. Health goes from 90 to the cap of 100 and fuel from 390 to
		// its cap of 400, less whatever a frame burns.
		Assert.Contains("\"$500\" 480,20", screen);
		Assert.Contains("sound content/Sounds/CashPickup.wav", screen);
		Assert.Contains("sound content/Sounds/HealthPickup.wav", screen);
		Assert.Contains("sound content/Sounds/GasPickup.wav", screen);
		Assert.Equal(100, craft.Health);
		Assert.InRange(craft.Fuel, 399, 400);
		Assert.Equal(0, BlueSkiesGame.Pickups.GetNumPickups());

		// pickups cleared away are not collected on the way out
		BlueSkiesGame.Pickups.CreatePickup(75, craft.Position).Value = 400;
		// Removing the pickup without collecting it leaves the cash at 500.
		BlueSkiesGame.Pickups.RemoveAllPickup();
		Assert.Equal(500, craft.Cash);
		Assert.Equal(0, BlueSkiesGame.Pickups.GetNumPickups());
	}

	[Fact]
	public void LandingOpensTheStoreOrCompletesTheLevel()
	{
		SaveGame(SaveFile, 2, 3, 0, 3);
		Start();

		// After 30 frames in a level with 3 enemies left, the land prompt is drawn 45 pixels below
		// the craft.
		Assert.Contains("content/Images/HUD/land.png 480,317", Play(ToContinue + Skip + "screen\nwait 30\nscreen"));
		string store = Last(Play("press Cross\nrelease Cross\nwait 60\nscreen"));
		Assert.Contains("content/Images/Store/store.png", store);
		Assert.Contains("content/Images/Avatars/Wendy/Wendy_Normal.png", store);

		// With no enemies left, taking off from the store at 100,400 and tapping the centre
		// completes the level. The save then holds level index 3 with 15 enemies.
		BlueSkiesGame.GroundEnemies.RemoveAllEnemies();
		BlueSkiesGame.AirEnemies.RemoveAllEnemies();
		Play("tap 100 400\nwait 60");
		string complete = Last(Play("tap 480 272\nwait 60\nscreen"));
		Assert.Contains("\"Mission Complete!\"", complete);
		Assert.Contains("content/Images/Avatars/Wendy/Wendy_Smile.png", complete);
		BlueSkiesGame.LoadGame(SaveFile);
		Assert.Equal(3, BlueSkiesGame.CurrentLevel);
		Assert.Equal(2, BlueSkiesGame.PlayerAvatar);
		Assert.Equal(15, BlueSkiesGame.NumEnemiesLeft);
	}

	[Fact]
	public void StoreBuysBrowsesTakesOffAndAborts()
	{
		SaveGame(SaveFile, 2, 3, 20000, 3);
		Start();
		Play(ToContinue + Skip + "press Cross\nrelease Cross\nwait 60");

		// Tapping 860,500 browses to the level 3 missile at $10000. Tapping 580,500 buys it, and
		// cash drops from 20000 to 10000.
		string item = Last(Play("tap 860 500\nwait 1\nscreen"));
		Assert.Contains("\"Level 3 Missile  $10000\" 650,410", item);
		string bought = Last(Play("tap 580 500\nwait 1\nscreen"));
		Assert.Contains("content/Images/Store/purchased2.png", bought);
		Assert.Contains("\"$10000\" 154,525", bought);
		// Tapping 375,500 browses the other way: two taps reach the statistics page and one more
		// reaches the extra helicopter.
		Assert.Contains("\"Game Statistics:\"", Last(Play("tap 375 500\ntap 375 500\nwait 1\nscreen")));
		Assert.Contains("\"Extra Helicopter  $5000\"", Last(Play("tap 375 500\nwait 1\nscreen")));
		// Buying the helicopter at $5000 raises its price to $10000. After take-off the HUD shows
		// 4 lives.
		Assert.Contains("\"Extra Helicopter  $10000\"", Last(Play("tap 580 500\nwait 1\nscreen")));
		Assert.Contains("\"4\" 230,20", Last(Play("tap 100 400\nwait 60\nscreen")));

		Play("tap 480 272\nwait 60");
		// The tap at 740,10 leaves for the title menu, and the save already holds the missile, the
		// 5000 cash and 4 lives.
		Assert.Contains("content/Images/Title/NewStory.png", Last(Play("tap 740 10\nwait 30\nscreen")));
		BlueSkiesGame.LoadGame(SaveFile);
		Assert.Equal(1, BlueSkiesGame.MyShip.MissilesPurchased[2]);
		Assert.Equal(5000, BlueSkiesGame.MyShip.Cash);
		Assert.Equal(4, BlueSkiesGame.MyShip.MaxLives);
	}

	[Fact]
	public void LevelCompleteLeadsToTheNextChapterAndFinallyTheWinScreen()
	{
		SaveGame(SaveFile, 3, 0, 0, 3);
		Start();
		Play(ToContinue + Skip + "press Cross\nrelease Cross\nwait 60");
		// A level saved with no enemies completes on landing, and the next tap opens the following
		// chapter, index 4 shown as "Chapter 5".
		Assert.Contains("\"Chapter 5\"", Last(Play("tap 480 272\nwait 30\nscreen")));

		SaveGame(SaveFile, 29, 0, 0, 3);
		Start();
		Play(ToContinue + Skip + "press Cross\nrelease Cross\nwait 60");
		Assert.Contains("content/Images/Title/WinGame.png", Last(Play("tap 480 272\nwait 2\nscreen")));
		// Completing level index 29 shows the win screen and deletes the save file.
		Assert.False(File.Exists(SaveFile));
	}

	[Fact]
	public void LosingAllLivesFailsTheMissionAndReplaysTheChapter()
	{
		SaveGame(SaveFile, 2, 3, 0, 1);
		Start();
		Play(ToContinue + Skip);
		// With one life, zero health fails the mission within 200 frames. The tap afterwards
		// replays chapter 3 from the same save.
		BlueSkiesGame.MyShip.Health = 0;

		string failed = Last(Play("wait 200\nscreen"));
		Assert.Contains("\"Mission Failed!\"", failed);
		Assert.Contains("music content/Music/Lose.mp3", failed);
		Assert.Contains("content/Images/Avatars/Wendy/Wendy_Frustrated.png", failed);
		Assert.Contains("\"Chapter 3\"", Last(Play("tap 480 272\nwait 30\nscreen")));
	}

	[Fact]
	public void OptionsAreKeptForTheNextStart()
	{
		Start();
		// Taps open Options and set both sliders. The slider tapped at 310,410 is drawn at
		// 310,412, and music plays at volume 0.20.
		string options = Last(Play("tap 360 472\nwait 40\ntap 475 275\ntap 310 410\nwait 1\nscreen"));
		Assert.Contains("content/Images/Options/slider.png 475,275", options);
		Assert.Contains("content/Images/Options/slider.png 310,412", options);
		Assert.Contains("music content/Music/Song4.mp3 0.20 playing", options);

		// Tapping 230,140 turns tilt off. Tapping 440,472 shows the controls picture.
		Assert.Contains("content/Images/Options/tiltoff.png", Last(Play("tap 230 140\nwait 40\nscreen")));
		Assert.Contains("content/Images/Options/controls.png", Last(Play("tap 440 472\nwait 40\nscreen")));
		// With tilt back on and the device held at 0.2, 0.1, -0.9, the tap at 600,140 shows that
		// reading.
		Play("tap 50 30\nwait 40\ntap 230 140\nwait 40\ntilt 0.2 0.1 -0.9\nwait 30");
		Assert.Contains("\"X:0.20 Y:0.10 Z:-0.90\"", Last(Play("tap 600 140\nwait 40\nscreen")));
		Play("tap 480 272\nwait 40\ntilt 0 0 0\ntap 50 30\nwait 40");
		// Leaving Options writes the options file that the next Start reads.
		Assert.True(File.Exists(OptionsFile));

		Start();
		string next = Last(Play("tap 360 472\nwait 40\nscreen"));
		Assert.Contains("content/Images/Options/slider.png 475,275", next);
		Assert.Contains("content/Images/Options/tilton.png", next);
		// The calibration lives in a private static field, so reflection reads it. Its first two
		// values match the tilt held before the restart.
		float[] calibration = (float[])typeof(BlueSkiesGame).GetField("_calibration", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		Assert.InRange(calibration[0], 0.19f, 0.21f);
		Assert.InRange(calibration[1], 0.09f, 0.11f);
	}
}
