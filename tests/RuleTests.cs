/*
 * Checks the rules under the jobs by calling game methods directly, with no menu scripts. It
 * covers store purchases, weapon cycling, rearming, save and options round trips, fractal map
 * generation, button hits, fades, bullet hits, particles and drawing through the view matrix.
 * Drawn captures what a single call draws, in the same format as the screen dumps.
 */
using System.IO;
using System.Linq;
using BlueSkies;
using Sce.PlayStation.Core;
using Xunit;

// The rules that the jobs rest on.
public class RuleTests : GameTest
{
	// In the air over the middle of chapter 3's map, with no enemies
	Craft Fly()
	{
		// Fly starts a story game on level index 2 with no enemies and plays 2 frames, so the
		// craft is in the air before a test touches it.
		Start();
		BlueSkiesGame.ArcadeMode = false;
		BlueSkiesGame.CurrentLevel = 2;
		BlueSkiesGame.NumEnemiesLeft = 0;
		BlueSkiesGame.StartGame();
		Play("wait 2");
		return BlueSkiesGame.MyShip;
	}

	[Fact]
	public void StoreSellsWhatTheCashAllowsAndEachWeaponOnce()
	{
		Start();
		Craft craft = BlueSkiesGame.MyShip;
		BlueSkiesGame.ArcadeMode = false;
		// The helicopter price is reset to 5000 so that the later purchase starts from a known
		// price.
		BlueSkiesGame.ItemPrices[8] = 5000;
		craft.Cash = 9999;
		BlueSkiesGame.PurchaseItem = 1;
		// Item 1, the level 3 missile, costs 10000, so 9999 buys nothing and takes nothing.
		BlueSkiesGame.PurchaseCurrentItem();
		Assert.Equal(0, craft.MissilesPurchased[2]);
		Assert.Equal(9999, craft.Cash);

		craft.Cash = 30000;
		BlueSkiesGame.PurchaseCurrentItem();
		// A second purchase of the same missile neither adds it again nor charges: 30000 - 10000 =
		// 20000.
		BlueSkiesGame.PurchaseCurrentItem();
		Assert.Equal(1, craft.MissilesPurchased[2]);
		Assert.Equal(20000, craft.Cash);
		BlueSkiesGame.PurchaseItem = 5;
		BlueSkiesGame.PurchaseCurrentItem();
		Assert.Equal(1, craft.BombsPurchased[2]);
		Assert.Equal(10000, craft.Cash);
		// Item 9 leaves the cash at 10000.
		BlueSkiesGame.PurchaseItem = 9;
		BlueSkiesGame.PurchaseCurrentItem();
		Assert.Equal(10000, craft.Cash);

		// an extra helicopter costs 5000 more each time in the story, not in arcade mode
		craft.MaxLives = 3;
		// With 10000 cash the first helicopter costs 5000 and the price rises to 10000. The second
		// call then cannot afford it, so lives rise by one only.
		craft.LivesLeft = 2;
		BlueSkiesGame.PurchaseItem = 8;
		BlueSkiesGame.PurchaseCurrentItem();
		BlueSkiesGame.PurchaseCurrentItem();
		Assert.Equal(4, craft.MaxLives);
		Assert.Equal(3, craft.LivesLeft);
		Assert.Equal(5000, craft.Cash);
		Assert.Equal(10000, BlueSkiesGame.ItemPrices[8]);
		// In arcade mode the full 10000 is spent and the price stays at 10000.
		BlueSkiesGame.ArcadeMode = true;
		craft.Cash = 10000;
		BlueSkiesGame.PurchaseCurrentItem();
		Assert.Equal(0, craft.Cash);
		Assert.Equal(10000, BlueSkiesGame.ItemPrices[8]);
	}

	[Fact]
	public void WeaponsCycleRoundThoseBought()
	{
		Start();
		Craft craft = BlueSkiesGame.MyShip;
		craft.BombsPurchased = new int[] { 1, 0, 1, 0, 0 };
		craft.MissilesPurchased = new int[] { 1, 0, 0, 0, 1 };
		craft.CurrentBomb = 0;
		craft.CurrentMissile = 0;

		// Only indexes 0 and 2 are bought, so bombs go 0, 2, 0, skipping and wrapping. Missiles go
		// 0, 4, 0 the same way.
		BlueSkiesGame.NextBomb();
		Assert.Equal(2, craft.CurrentBomb);
		BlueSkiesGame.NextBomb();
		Assert.Equal(0, craft.CurrentBomb);
		BlueSkiesGame.NextMissile();
		Assert.Equal(4, craft.CurrentMissile);
		BlueSkiesGame.NextMissile();
		Assert.Equal(0, craft.CurrentMissile);
	}

	[Fact]
	public void NoShotWithoutAmmunition()
	{
		Craft craft = Fly();
		craft.Bombs[0] = 1;

		// Holding L for 30 frames with one bomb fires once: a single Missile.wav sound plays and
		// the bomb count shown at 120,20 is 0.
		string held = Play("press L\nwait 30\nrelease L\nwait 1\nscreen");
		Assert.Single(held.Split('\n').Where(line => line == "sound content/Sounds/Missile.wav"));
		Assert.Equal(0, craft.Bombs[0]);
		Assert.Contains("\"0\" 120,20", held);
	}

	[Fact]
	public void RearmingFillsTheStoryAndTheArcadeRacks()
	{
		Start();
		Craft craft = BlueSkiesGame.MyShip;
		craft.StrafeSpeed = 100;
		BlueSkiesGame.ArcadeMode = false;
		// Story rearming fills every bomb rack to 100 and every missile rack to 300, and zeroes
		// StrafeSpeed. Arcade rearming fills both to 999.
		craft.Rearm();
		Assert.All(craft.Bombs, n => Assert.Equal(100, n));
		Assert.All(craft.Missiles, n => Assert.Equal(300, n));
		Assert.Equal(0, craft.StrafeSpeed);

		BlueSkiesGame.ArcadeMode = true;
		craft.Rearm();
		Assert.All(craft.Bombs, n => Assert.Equal(999, n));
		Assert.All(craft.Missiles, n => Assert.Equal(999, n));
	}

	[Fact]
	public void SaveAndOptionsFilesReadBackWhatWasWritten()
	{
		SaveGame(SaveFile, 12, 77, 4321, 4);
		BlueSkiesGame.MyShip = new Craft();
		BlueSkiesGame.MyShip.Stat_TanksKilled = 9;
		BlueSkiesGame.MyShip.BombsPurchased[3] = 1;
		BlueSkiesGame.ItemPrices[8] = 15000;
		BlueSkiesGame.ArcadeLevel = 6;
		// Saving the arcade file leaves no GameTMP.sav behind.
		BlueSkiesGame.SaveGame("/Documents/GameArcade.sav");
		Assert.False(File.Exists("/Documents/GameTMP.sav"));

		BlueSkiesGame.MyShip = new Craft();
		BlueSkiesGame.LoadGame(SaveFile);
		Assert.Equal(12, BlueSkiesGame.CurrentLevel);
		Assert.Equal(77, BlueSkiesGame.NumEnemiesLeft);
		Assert.Equal(4321, BlueSkiesGame.MyShip.Cash);
		Assert.Equal(4, BlueSkiesGame.MyShip.MaxLives);
		// Loading restores the helicopter price as well: 5000 from the story save and 15000 from
		// the arcade save, along with its statistics, bought bomb and arcade level.
		Assert.Equal(5000, BlueSkiesGame.ItemPrices[8]);
		BlueSkiesGame.LoadGame("/Documents/GameArcade.sav");
		Assert.Equal(9, BlueSkiesGame.MyShip.Stat_TanksKilled);
		Assert.Equal(1, BlueSkiesGame.MyShip.BombsPurchased[3]);
		Assert.Equal(15000, BlueSkiesGame.ItemPrices[8]);
		Assert.Equal(6, BlueSkiesGame.ArcadeLevel);

		// The options round trip covers both volumes and the tilt flag.
		BlueSkiesGame.SoundVolume = 0.25f;
		BlueSkiesGame.MusicVolume = 0.75f;
		BlueSkiesGame.TiltOn = false;
		BlueSkiesGame.SaveOptions();
		BlueSkiesGame.SoundVolume = 1;
		BlueSkiesGame.MusicVolume = 1;
		BlueSkiesGame.TiltOn = true;
		BlueSkiesGame.LoadOptions();
		Assert.Equal(0.25f, BlueSkiesGame.SoundVolume);
		Assert.Equal(0.75f, BlueSkiesGame.MusicVolume);
		Assert.False(BlueSkiesGame.TiltOn);
	}

	[Fact]
	public void EachLevelsMapComesFromItsSeedWithTwoPadsOnLand()
	{
		CFractal a = new CFractal(2, 7, 0.4f, 2.0f);
		CFractal b = new CFractal(2, 7, 0.4f, 2.0f);
		CFractal c = new CFractal(2, 8, 0.4f, 2.0f);
		float[] point = { 0.3f, 1.7f };
		// Equal arguments give equal noise values, and changing only the second argument from 7 to
		// 8 changes them.
		Assert.Equal(a.fBm(point, 10f), b.fBm(point, 10f));
		Assert.NotEqual(a.fBm(point, 10f), c.fBm(point, 10f));
		// beside a lattice point one octave is its corner's gradient, a unit vector, dotted with the offset
		float dx = a.fBm(new float[] { 0.0001f, 0 }, 1f);
		// Offsets of 1e-4 along each axis give dx and dy, and their squares are compared with
		// 2e-8.
		float dy = a.fBm(new float[] { 0, 0.0001f }, 1f);
		Assert.InRange((dx * dx + dy * dy) / 2e-8f, 0.99f, 1.01f);

		TiledMap map = new TiledMap();
		byte[] first = new byte[128 * 128];
		for (uint seed = 1; seed <= 31; seed++)
		{
			// randNum is reset before each Generate so that only the seed differs between maps.
			BlueSkiesGame.randNum = new System.Random(1);
			map.Generate(seed);
			for (int i = 0; i < 2; i++)
			{
				// Pad positions divided by the 40-pixel tile size, less one, give the pad's
				// top-left tile. For example, X 1000 gives tile 24. Tile 132 is its top-left and
				// 135 its bottom-right, and base i lies between columns 17 + 47i and 63 + 47i.
				int x = (int)TiledMap.BaseList[i].X / 40 - 1;
				int y = (int)TiledMap.BaseList[i].Y / 40 - 1;
				Assert.Equal(132, map.GetTile(x, y));
				Assert.Equal(135, map.GetTile(x + 1, y + 1));
				Assert.InRange(x, 17 + 47 * i, 63 + 47 * i);
			}
			if (seed == 1)
				for (int i = 0; i < first.Length; i++)
					first[i] = map.GetTile(i % 128, i / 128);
		}
		// Generating seed 1 again reproduces every tile of the 128 by 128 map.
		BlueSkiesGame.randNum = new System.Random(1);
		map.Generate(1);
		for (int i = 0; i < first.Length; i++)
			Assert.Equal(first[i], map.GetTile(i % 128, i / 128));
	}

	[Fact]
	public void AButtonIsHitWithinItsTextureUnlessHidden()
	{
		Start();
		ButtonSystem buttons = new ButtonSystem();
		GameButton button = buttons.CreateButton((int)BlueSkiesGame.TextureNames.kTexture_NewStory, (int)BlueSkiesGame.TextureNames.kTexture_NewStoryHi, new Vector2(360, 332), 7);

		// Button 7 at 360,332 is hit at 479,361 but not at 481,332. Its hit area therefore reaches
		// 119 to the right and 29 down, and ends before 121 to the right.
		buttons.CheckHighlight(479, 361);
		Assert.Equal(7, buttons.SelectedButton);
		buttons.CheckHighlight(481, 332);
		Assert.Equal(-1, buttons.SelectedButton);
		Assert.Contains("NewStory.png", Drawn(buttons.Draw));
		// A hidden button is neither hit nor drawn.
		button.Visible = false;
		buttons.CheckHighlight(360, 332);
		Assert.Equal(-1, buttons.SelectedButton);
		Assert.DoesNotContain("NewStory.png", Drawn(buttons.Draw));
	}

	[Fact]
	public void FadesRunAQuarterOfASecond()
	{
		Start();
		BlueSkiesGame.FadeIn();
		// Half of the quarter second gives FadeValue 0.5, drawn as a full-screen rectangle with
		// alpha 0x7F.
		BlueSkiesGame.UpdateFade(0.125f);
		Assert.True(BlueSkiesGame.Fading);
		Assert.Equal(0.5f, BlueSkiesGame.FadeValue);
		Assert.Contains("rect 0x7F000000 480,272", Drawn(() => BlueSkiesGame.UpdateFade(0)));
		// 0.125 + 0.15 passes 0.25, so the fade ends with FadeValue 1. FadeOut then runs down to
		// 0.
		BlueSkiesGame.UpdateFade(0.15f);
		Assert.True(BlueSkiesGame.FadeFinished);
		Assert.False(BlueSkiesGame.Fading);
		Assert.Equal(1, BlueSkiesGame.FadeValue);

		BlueSkiesGame.FadeOut();
		Assert.False(BlueSkiesGame.FadeFinished);
		BlueSkiesGame.UpdateFade(0.3f);
		Assert.True(BlueSkiesGame.FadeFinished);
		Assert.Equal(0, BlueSkiesGame.FadeValue);
	}

	[Fact]
	public void MissilesHitAirEnemiesAndBombsGroundEnemiesWithinTheirRadius()
	{
		Start();
		EnemySystem ground = new EnemySystem();
		EnemySystem air = new EnemySystem();
		Enemy tank = ground.CreateEnemy(55, new Vector2(1000, 1000));
		Enemy plane = air.CreateEnemy(61, new Vector2(1000, 1000));
		tank.Radius = 32;
		plane.Radius = 32;
		tank.Life = 100;
		plane.Life = 100;
		BulletSystem bullets = new BulletSystem();

		// The missile at the plane costs it 10. The bomb at the tank costs 25. Bomb5, 150 away,
		// costs 100, while Bomb1 at 100 away misses, which leaves the tank at -25 with a pickup
		// due.
		Shoot(bullets, BlueSkiesGame.kBulletAirgun1, new Vector2(1000, 1000));
		Shoot(bullets, BlueSkiesGame.kBulletBomb1, new Vector2(1000, 1000));
		Shoot(bullets, BlueSkiesGame.kBulletBomb1, new Vector2(1100, 1000));
		Shoot(bullets, BlueSkiesGame.kBulletBomb5, new Vector2(1150, 1000));
		bullets.Update(0.01f, ref ground, ref air);
		bullets.Update(0.01f, ref ground, ref air);

		Assert.Equal(90, plane.Life);
		Assert.Equal(100 - 25 - 100, tank.Life);
		Assert.True(tank.CreatePickup);
		// The shots that hit are gone. The missed Bomb1 stays until a one-second update ends its
		// life.
		string left = Drawn(() => bullets.Draw());
		Assert.DoesNotContain("1000,1000", left);
		Assert.Contains("content/Images/Bombs/Bomb1.png 1100,1000", left);

		bullets.Update(1, ref ground, ref air);
		Assert.DoesNotContain("Bomb1.png", Drawn(() => bullets.Draw()));
	}

	/// <summary>
	/// Shoot fires a player bullet of the given type, taking its texture, power and life from the
	/// type-indexed tables.
	/// </summary>
	static void Shoot(BulletSystem bullets, int type, Vector2 at)
	{
		Bullet b = bullets.CreateBullet((int)BlueSkiesGame.TextureNames.kTexture_Missile1 + type, at, new Vector2(0, 0));
		b.Owner = BlueSkiesGame.BULLET_YOURS;
		b.BulletType = type;
		b.Power = BlueSkiesGame.BulletPower[type];
		b.Life = BlueSkiesGame.BulletLife[type];
	}

	[Fact]
	public void EnemyFireMissesACraftThatLandsOrTakesOff()
	{
		Start();
		Craft craft = BlueSkiesGame.MyShip;
		craft.Position = new Vector2(2000, 2000);
		craft.Radius = 32;
		craft.Health = 100;
		EnemySystem ground = new EnemySystem();
		EnemySystem air = new EnemySystem();
		BulletSystem bullets = new BulletSystem();

		// While the craft is landing, and then taking off, a bullet 10 units away does not hurt
		// it. Life 1 keeps both bullets alive.
		foreach (bool landing in new bool[] { true, false })
		{
			craft.Landing = landing;
			craft.TakingOff = !landing;
			Bullet b = bullets.CreateBullet(49, new Vector2(2010, 2010), new Vector2(0, 0));
			b.Power = 5;
			b.Life = 1;
			bullets.Update(0.01f, ref ground, ref air);
		}
		Assert.Equal(100, craft.Health);

		// Once neither flag is set, both bullets hit: 100 - 2 × 5 = 90.
		craft.TakingOff = false;
		bullets.Update(0.01f, ref ground, ref air);
		Assert.Equal(90, craft.Health);
	}

	[Fact]
	public void ExplosionsPlayOnceWhileCloudsStay()
	{
		Fly();
		ParticleSystem particles = new ParticleSystem();
		Particle smoke = particles.CreateParticle(78, new Vector2(0, 0), new Vector2(100, 0));
		smoke.AnimationSpeed = 20;
		smoke.Scale = 1;
		Particle cloud = particles.CreateParticle(115, new Vector2(0, 0), new Vector2(0, 0));
		cloud.Scale = 1;

		// At animation speed 20 and velocity 100, half a second gives frame 10 and an x of 50.
		particles.Update(0.5f);
		Assert.Equal(10, (int)smoke.Animation);
		Assert.Equal(50, smoke.Position.X);
		// A further second ends the explosion, while the cloud stays drawn at its place.
		for (int i = 0; i < 10; i++)
			particles.Update(0.1f);
		BlueSkiesGame.CameraPosition = new Vector2(0, 0);
		string screen = Drawn(() => particles.Draw());
		Assert.DoesNotContain("explosion.png", screen);
		Assert.Contains("content/Images/Weather/Cloud1.png 0,0", screen);
	}

	[Fact]
	public void DrawingGoesThroughTheViewAndKeepsTextSprites()
	{
		Start();
		GameTexture logo = BlueSkiesGame.Textures[(int)BlueSkiesGame.TextureNames.kTexture_NewStory];
		// The view moves to 480,272, turns a quarter turn and scales by 1.5. The point 20,0
		// becomes 30 units and lands at 480,242.
		SampleDraw.viewMatrix = Matrix4.Translation(new Vector3(480, 272, 0)) * Matrix4.RotationZ(BlueSkiesGame.DegreeToRadian(90)) * Matrix4.Scale(new Vector3(1.5f, 1.5f, 1));
		Assert.Contains("content/Images/Title/NewStory.png 480,242", Drawn(() => logo.drawAtPoint(20, 0)));
		SampleDraw.viewMatrix = SampleDraw.defaultviewMatrix;

		SampleDraw.SetFont(20);
		Assert.Contains("\"abcd\" 100,50", Drawn(() => SampleDraw.DrawTextAndRemove("abcd", 0xFFFFFFFF, 100, 50)));
		// Left alignment moves the reported position of "abcd" from 100 to 120.
		BlueSkiesGame.FontLeftAligned = true;
		Assert.Contains("\"abcd\" 120,50", Drawn(() => SampleDraw.DrawTextAndRemove("abcd", 0xFFFFFFFF, 100, 50)));
		BlueSkiesGame.FontLeftAligned = false;

		SampleDraw.ClearSprite();
		// The same text at the same place makes one sprite only. Its key joins text, x, "x" and y,
		// as the RemoveSprite call shows.
		SampleDraw.CreateText("$10", 0xFFFFFFFF, 480, 20);
		SampleDraw.CreateText("$10", 0xFFFFFFFF, 480, 20);
		Assert.Equal(1, SampleDraw.GetNumSprites());
		Assert.Contains("\"$10\" 480,20", Drawn(() => SampleDraw.DrawSprites()));
		SampleDraw.RemoveSprite("$10480x20");
		Assert.Equal(0, SampleDraw.GetNumSprites());
	}
}
