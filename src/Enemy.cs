/*
 * Runs one hostile sprite per frame. Move picks behaviour by AIType: turn toward the player's
 * ship, fly a curving heading, or spin in place. It fires through FireAtYou or Fire, keeps the
 * enemy inside the map and checks for ramming the ship. Life below zero is the signal EnemySystem
 * reads to call Explode, which updates the ship's kill stats, spawns particles and a sound, and
 * may drop a pickup. Shared state is reached through static members of BlueSkiesGame, chiefly
 * MyShip, Particles, Bullets and Pickups.
 */
namespace BlueSkies
{
	using System;
	
	using Sce.PlayStation.Core;
	
	public class Enemy : Sprite
	{
		/// <summary>
		/// Below 10, helicopters go into their crash spiral. Below 0, EnemySystem explodes and
		/// removes the enemy.
		/// </summary>
		public float 	Life;
		public float	Power;

		/// <summary>
		/// Move adds Velocity times ticks to Position on every call. Types that never set it, such
		/// as tanks and mines, keep the zero given by CreateEnemy.
		/// </summary>
		public Vector2	Velocity;
		public int EnemyType;
		
		public int CurrentState;
		
		public int Radius;
		
		public int AIType;
		/// <summary>
		/// Counts down toward zero. At or below zero, the next in-range shot fires and reloads it.
		/// </summary>
		public float FireDelay;
		/// <summary>
		/// Decides whether Explode drops a pickup. Ramming the ship clears it.
		/// </summary>
		public bool CreatePickup;
		public void Move(float ticks)
		{
			float angle;
			float realangle;
			float angleto;
			
			
			Vector2 heading = new Vector2(0,0);
		
			
			// The blade angle grows by BladeRotationVelocity per call regardless of ticks. One
			// subtraction keeps it in range while each step stays under 360 degrees.
			if (BladeTexture != 0)
			{
				BladeRotation += BladeRotationVelocity;
					
				if (BladeRotation > 360) 
					BladeRotation -= 360;
			}
			
			// x,y is the vector from this enemy to the player's ship, used by every aiming branch
			// and by FireAtYou.
			float x = BlueSkiesGame.MyShip.Position.X - Position.X;
			float y = BlueSkiesGame.MyShip.Position.Y - Position.Y;
			
			Particle p;
			
			switch (AIType)
			{
				case BlueSkiesGame.kAI_Heli1:
				case BlueSkiesGame.kAI_Heli2:
				case BlueSkiesGame.kAI_Heli3:
					// The crash spiral spins 180 degrees and drops 10 altitude per tick unit, adds
					// one small explosion particle per call and drifts on the last Velocity. Once
					// altitude goes below 0, Life -1 makes it explode.
					if (Life < 10)
					{
						Rotation += ticks*180;
						Altitude -= ticks*10;
						if (Altitude < 0)
						{
							Life = -1;
						}
						p = BlueSkiesGame.Particles.CreateParticle((int)BlueSkiesGame.TextureNames.kTexture_Explosion, Position, new Vector2(0,0));
						p.Life = 1;
						p.Scale = 0.5f;
						p.AnimationSpeed = 20;
						p.Rotation = BlueSkiesGame.randNum.Next(360);
					}
					else
					{
						if (AIType == BlueSkiesGame.kAI_Heli1)
							FireAtYou(x,y,ticks,(int)BlueSkiesGame.TextureNames.kTexture_Missile1);
						else if (AIType == BlueSkiesGame.kAI_Heli2)
							FireAtYou(x,y,ticks,(int)BlueSkiesGame.TextureNames.kTexture_Missile1);
						else if (AIType == BlueSkiesGame.kAI_Heli3)
							FireAtYou(x,y,ticks,(int)BlueSkiesGame.TextureNames.kTexture_Missile1);
						
						// A heli tracks only while the ship is inside a 300-unit box on both axes
						// and not landing. Otherwise it circles slowly.
						if (Math.Abs(x) < 300 && Math.Abs(y) < 300 && BlueSkiesGame.MyShip.Landing == false)
						{
							// The bearing is converted to degrees, and 90 is subtracted because
							// forward for these sprites is Rotation + 90. Example: ship at x 0, y
							// 100 gives 90, so with Rotation 30, angleto is -30 and the heli turns
							// negative.
							angle = (float)Math.Atan2(y,x);
							realangle = angle / (float)Math.PI * 180.0f;
							angleto = realangle - 90 - Rotation;
							
							
							// One wrap brings the difference into about -180..180, so the turn
							// goes the short way.
							if (angleto > 180)
								angleto -= 360;
							if (angleto < -180)
								angleto += 360;
								
							// Helis turn 50 degrees per tick unit, twice the tank's rate.
							if (angleto < 0)
								Rotation -= 25*ticks*2;
							if (angleto > 0)
								Rotation += 25*ticks*2;
						}
						else
							Rotation += ticks*3;
					
							
						// Heading is the unit vector at Rotation + 90 degrees. Times 70, it sets
						// the flying speed.
						heading.Y = (float)Math.Sin(BlueSkiesGame.DegreeToRadian(this.Rotation + 90.0f));
						heading.X = (float)Math.Cos(BlueSkiesGame.DegreeToRadian(this.Rotation + 90.0f));
						
						Velocity.X = heading.X * 70;
						Velocity.Y = heading.Y * 70;							
					}
					break;
				case BlueSkiesGame.kAI_Tank:
					// Tanks never move. They swivel and shoot only while the ship is inside the
					// 300 box, and their reload counts down only then.
					if (Math.Abs(x) < 300 && Math.Abs(y) < 300)
					{
						angle = (float)Math.Atan2(y,x);
						realangle = angle / (float)Math.PI * 180.0f;
						angleto = realangle - 90 - Rotation;
							
							
						if (angleto > 180)
							angleto -= 360;
						if (angleto < -180)
							angleto += 360;
								
						if (angleto < 0)
							Rotation -= 25*ticks;
						if (angleto > 0)
							Rotation += 25*ticks;

						if (FireDelay <= 0)
						{
							// The 90 offset fires along the tank's forward direction, and Fire
							// starts the shell 16 units ahead.
							Fire(90.0f,BlueSkiesGame.BulletSpeed[BlueSkiesGame.kBulletCannon],(int)BlueSkiesGame.TextureNames.kTexture_Cannon,BlueSkiesGame.kBulletCannon);
							// The reload scales with difficulty. A multiplier of 1.5 gives a
							// 3-unit pause.
							FireDelay = 2 * BlueSkiesGame.DifficultyMultiplier;
						}
						else
							FireDelay -= ticks;
			        }
					break;
				// Same aiming as the tank, with no firing.
				case BlueSkiesGame.kAI_TankTarget:
					if (Math.Abs(x) < 300 && Math.Abs(y) < 300)
					{
						angle = (float)Math.Atan2(y,x);
						realangle = angle / (float)Math.PI * 180.0f;
						angleto = realangle - 90 - Rotation;
							
							
						if (angleto > 180)
							angleto -= 360;
						if (angleto < -180)
							angleto += 360;
									
						if (angleto < 0)
							Rotation -= 25*ticks;
						if (angleto > 0)
							Rotation += 25*ticks;
					}
					break;
				// Blimps circle slowly: 1 degree per tick unit at speed 20.
				case BlueSkiesGame.kAI_Blimp:
					Rotation += ticks*1;
					
					heading.Y = (float)Math.Sin(BlueSkiesGame.DegreeToRadian(this.Rotation + 90.0f));
					heading.X = (float)Math.Cos(BlueSkiesGame.DegreeToRadian(this.Rotation + 90.0f));
						
					Velocity.X = heading.X * 20;
					Velocity.Y = heading.Y * 20;	
					break;
				// Plane types 1 to 6 fly in circles. Turn rate and speed rise together, from 3
				// degrees at 70 up to 8 degrees at 120, and each shoots through FireAtYou.
				case BlueSkiesGame.kAI_Plane1:
				
					Rotation += ticks*3;
					
					heading.Y = (float)Math.Sin(BlueSkiesGame.DegreeToRadian(this.Rotation + 90.0f));
					heading.X = (float)Math.Cos(BlueSkiesGame.DegreeToRadian(this.Rotation + 90.0f));
						
					Velocity.X = heading.X * 70;
					Velocity.Y = heading.Y * 70;	
					FireAtYou(x,y,ticks,(int)BlueSkiesGame.TextureNames.kTexture_Missile1);
					break;
				case BlueSkiesGame.kAI_Plane2:
					Rotation += ticks*4;
					
					heading.Y = (float)Math.Sin(BlueSkiesGame.DegreeToRadian(this.Rotation + 90.0f));
					heading.X = (float)Math.Cos(BlueSkiesGame.DegreeToRadian(this.Rotation + 90.0f));
						
					Velocity.X = heading.X * 80;
					Velocity.Y = heading.Y * 80;	
					FireAtYou(x,y,ticks,(int)BlueSkiesGame.TextureNames.kTexture_Missile2);
					break;
				case BlueSkiesGame.kAI_Plane3:
					Rotation += ticks*5;
					
					heading.Y = (float)Math.Sin(BlueSkiesGame.DegreeToRadian(this.Rotation + 90.0f));
					heading.X = (float)Math.Cos(BlueSkiesGame.DegreeToRadian(this.Rotation + 90.0f));
						
					Velocity.X = heading.X * 90;
					Velocity.Y = heading.Y * 90;	
					FireAtYou(x,y,ticks,(int)BlueSkiesGame.TextureNames.kTexture_Missile3);
					break;
				case BlueSkiesGame.kAI_Plane4:
					Rotation += ticks*6;
					
					heading.Y = (float)Math.Sin(BlueSkiesGame.DegreeToRadian(this.Rotation + 90.0f));
					heading.X = (float)Math.Cos(BlueSkiesGame.DegreeToRadian(this.Rotation + 90.0f));
						
					Velocity.X = heading.X * 100;
					Velocity.Y = heading.Y * 100;	
					FireAtYou(x,y,ticks,(int)BlueSkiesGame.TextureNames.kTexture_Missile4);
					break;	
				case BlueSkiesGame.kAI_Plane5:
					Rotation += ticks*7;
					
					heading.Y = (float)Math.Sin(BlueSkiesGame.DegreeToRadian(this.Rotation + 90.0f));
					heading.X = (float)Math.Cos(BlueSkiesGame.DegreeToRadian(this.Rotation + 90.0f));
						
					Velocity.X = heading.X * 110;
					Velocity.Y = heading.Y * 110;	
					FireAtYou(x,y,ticks,(int)BlueSkiesGame.TextureNames.kTexture_Missile4);
					break;	
				case BlueSkiesGame.kAI_Plane6:
					Rotation += ticks*8;
					
					heading.Y = (float)Math.Sin(BlueSkiesGame.DegreeToRadian(this.Rotation + 90.0f));
					heading.X = (float)Math.Cos(BlueSkiesGame.DegreeToRadian(this.Rotation + 90.0f));
						
					Velocity.X = heading.X * 120;
					Velocity.Y = heading.Y * 120;	
					FireAtYou(x,y,ticks,(int)BlueSkiesGame.TextureNames.kTexture_Missile5);
					break;	
				// Mines only spin. The ram check below applies to them at any altitude.
				case BlueSkiesGame.kAI_Mine:
					Rotation += ticks*40;
					break;	
			}
			
			Position.X += Velocity.X * ticks;
			Position.Y += Velocity.Y * ticks;

			// The playfield is treated as 4720 units square, and positions are clamped to
			// 400..4720 on each axis.
			int mapsizex = 4*1180;
			int mapsizey = 4*1180;
			
			// Hitting an edge turns the enemy by 90 to 134 degrees, since Next(45) gives 0..44.
			if (Position.X < 400)
			{
				Position.X = 400;
				Rotation += 90 + (BlueSkiesGame.randNum.Next(45));
			}
			if (Position.X > mapsizex)
			{
				Position.X = mapsizex;
				Rotation += 90 + (BlueSkiesGame.randNum.Next(45));
			}
			if (Position.Y < 400)
			{
				Position.Y = 400;
				Rotation += 90 + (BlueSkiesGame.randNum.Next(45));
			}
			if (Position.Y > mapsizey)
			{
				Position.Y = mapsizey;
				Rotation += 90 + (BlueSkiesGame.randNum.Next(45));
				
			}
			
			
			// A mine costs the ship 30 health in total (20 plus the common 10), and any other
			// rammer 10. Life -1 makes EnemySystem explode it in the same Update pass. Clearing
			// CreatePickup stops a drop.
			if (Altitude > 20 || AIType == BlueSkiesGame.kAI_Mine)	// if he's not flying that high, forget it!
			{
				if (IntersectsWithCraft(ref BlueSkiesGame.MyShip))
				{
					if (AIType == BlueSkiesGame.kAI_Mine)
						BlueSkiesGame.MyShip.Health -= 20;
					
					BlueSkiesGame.MyShip.Health -= 10;
					Life = -1;
					CreatePickup = false;
				}
			}
		}
		/// <summary>
		/// Called once by EnemySystem when Life is below 0, just before removal.
		/// </summary>
		public void Explode()
		{
			Vector2 rotationparticle = new Vector2(0,0);
			Particle p;
		
			BlueSkiesGame.MyShip.Stat_TotalKilled++;
			
			// These range checks depend on Heli1..Heli3 and Plane1..Plane6 being consecutive
			// AIType values.
			if (AIType == BlueSkiesGame.kAI_Tank)
				BlueSkiesGame.MyShip.Stat_TanksKilled++;
			else if (AIType >= BlueSkiesGame.kAI_Heli1 && AIType <= BlueSkiesGame.kAI_Heli3)
				BlueSkiesGame.MyShip.Stat_HelisKilled++;
			else if (AIType >= BlueSkiesGame.kAI_Plane1 && AIType <= BlueSkiesGame.kAI_Plane6)
				BlueSkiesGame.MyShip.Stat_PlanesKilled++;
			
			// Twenty particles are made, each with velocity -75..74 per axis, scale 0.5..0.995
			// (Next(100)/200 gives 0..0.495) and animation speed 20..29.
			for (int i = 0; i < 20; i++)
			{
				rotationparticle.X = BlueSkiesGame.randNum.Next(150) - 75;
				rotationparticle.Y = BlueSkiesGame.randNum.Next(150) - 75;
			
				p = BlueSkiesGame.Particles.CreateParticle((int)BlueSkiesGame.TextureNames.kTexture_Explosion, Position, rotationparticle);
				
				p.Life = 100;
				p.Scale = 0.5f + (BlueSkiesGame.randNum.Next(100)/200.0f);
				p.AnimationSpeed = 20 + BlueSkiesGame.randNum.Next(10);
				p.Rotation = BlueSkiesGame.randNum.Next(360);
			}
			if (Altitude < 20)
			{
				BlueSkiesGame.StartEffect((int)BlueSkiesGame.SoundNames.kSound_ExplosionEnormous);
			}
			else
			{
				BlueSkiesGame.StartEffect((int)BlueSkiesGame.SoundNames.kSound_ExplosionLarge);
			}
		
			if (CreatePickup)
			{
				// rnd 0, 1 or 2 picks cash, health or fuel. The same number is stored as
				// PickupType, which PickupSystem switches on, so texture and effect match. Because
				// rnd is always 0..2, pickup is never null.
				int rnd = BlueSkiesGame.randNum.Next(3);
				
				Pickup pickup = null;
				
				switch (rnd)
				{
					case 0:
						pickup = BlueSkiesGame.Pickups.CreatePickup((int)BlueSkiesGame.TextureNames.kTexture_Cash, Position);
						
						break;
					case 1:
						pickup = BlueSkiesGame.Pickups.CreatePickup((int)BlueSkiesGame.TextureNames.kTexture_Health, Position);
						
						break;
					case 2:
						pickup = BlueSkiesGame.Pickups.CreatePickup((int)BlueSkiesGame.TextureNames.kTexture_GasCan, Position);
						
						break;
				}	
				pickup.Life = 10;
			
				pickup.PickupType = rnd;
				
				// The pickup is worth twice this AIType's EnemyValue and lasts 10 time units.
				pickup.Value = BlueSkiesGame.EnemyValue[AIType]*2;
			}
			return;
	}
	
	/// <summary>
	/// The angle is made relative to Rotation because Fire adds Rotation back, so the shot flies at
	/// the true bearing plus a -20..19 degree jitter. Example: bearing 90 and Rotation 30 give 60,
	/// and Fire uses 30 + 60 = 90.
	/// </summary>
	public void FireAtYou(float x, float y, float ticks, int tex)
	{
		float angle;
		float realangle;
		float angletocraft;
		
		angle = (float)Math.Atan2(y,x);
		realangle = angle / (float)Math.PI * 180.0f;
		angletocraft = realangle - Rotation;
		angletocraft += (BlueSkiesGame.randNum.Next(40)-20);
		
		// The delay counts down only while above zero. Once ready, it waits and fires on the first
		// call with the ship in the 300 box.
		if (FireDelay <= 0)
		{
			if (Math.Abs(x) < 300 && Math.Abs(y) < 300)
			{
				Fire(angletocraft, BlueSkiesGame.BulletSpeed[3] ,tex,0);
				FireDelay = BlueSkiesGame.FireDelayAI[AIType]*0.7f*BlueSkiesGame.DifficultyMultiplier;
			}
		}
		else
			FireDelay -= ticks;
	}
	
	/// <summary>
	/// rotation is an offset in degrees from the enemy's Rotation. Bullet velocity is the enemy's
	/// own Velocity plus speed along that direction, so shots from moving planes inherit their
	/// motion.
	/// </summary>
	public void Fire(float rotation, float speed, int texture, int bullettype)
	{
		Vector2 velocity = new Vector2(0,0);
		Vector2 heading;
		
		Vector2 position = new Vector2(0,0);
		
		position.X = Position.X;
		position.Y = Position.Y;
			
		float rot = this.Rotation + rotation;
		float radiansrot = BlueSkiesGame.DegreeToRadian(rot);
		heading.Y = (float)Math.Sin(radiansrot);
		heading.X = (float)Math.Cos(radiansrot);
			
		velocity.X = this.Velocity.X + (heading.X * speed);
		velocity.Y = this.Velocity.Y + (heading.Y * speed);
		
		if (AIType == BlueSkiesGame.kAI_Tank)
		{
			position.X += heading.X * 16;
			position.Y += heading.Y * 16;
		}
		Bullet b = BlueSkiesGame.Bullets.CreateBullet(texture, position, velocity);
		b.Owner = BlueSkiesGame.BULLET_ENEMY;
		
		// Enemy bullets live twice BulletLife[0]. Cannon shells carry power 2, and everything else
		// 1.
		b.Life = BlueSkiesGame.BulletLife[0]*2;
		
		if (bullettype == BlueSkiesGame.kBulletCannon)
			b.Power = 2;
		else
			b.Power = 1;
			
		// Subtracting 90 aligns the sprite with the forward-is-Rotation-plus-90 convention.
		b.Rotation = rot - 90;
		b.BulletType = bullettype;
		}
		
		
		
		/// <summary>
		/// An axis-aligned box test: both gaps must be within craft.Radius, and the enemy's own
		/// Radius is not used. Example: dx 10 and dy 40 against radius 32 fails. A landing or
		/// taking-off craft never collides.
		/// </summary>
		public bool IntersectsWithCraft(ref Craft craft)
		{
			Vector2 v = new Vector2();

			if (craft.Landing || craft.TakingOff)
				return false;
			
			v.X = Math.Abs(Position.X - craft.Position.X);
		
			if (v.X > craft.Radius)
				return false;
		
			v.Y = Math.Abs(Position.Y - craft.Position.Y);
		
			if (v.Y > craft.Radius)
				return false;
		
			return true;
		}
	}
}
