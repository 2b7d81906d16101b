/*
 * Holds the player helicopter's state, including textures, health, fuel, ammo, cash, lives and
 * statistics, and moves, draws, fires and destroys it. Move applies strafe drag, velocity from
 * thrust and heading, rotation, blade spin, fuel burn and low-health smoke, then clamps position
 * to a square area. Draw places shadows and body relative to BlueSkiesGame.CameraPosition with an
 * altitude shift. Fire spends one missile or bomb from the current slot before spawning a bullet,
 * and Rearm refills every slot.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Environment;

namespace BlueSkies
{
	public class Craft
	{
		
		public int Texture;
		public int BladeTexture;
		public int ShadowTexture;
		public int BladeShadowTexture;
		
		public float Health;
		public float Fuel;
		
		public int CurrentBomb;
		public int CurrentMissile;
		public int Cash;
		
		/// <summary>
		/// Five ammo slots each, indexed by CurrentBomb and CurrentMissile and filled by Rearm.
		/// </summary>
		public int[] Bombs = new int[5];
		public int[] Missiles = new int[5];
		/// <summary>
		/// Only the first slot starts marked as bought; nothing here reads these arrays.
		/// </summary>
		public int[] BombsPurchased = {1,0,0,0,0};
		public int[] MissilesPurchased = {1,0,0,0,0};
		
		public int LivesLeft;
		public int MaxLives;
		
		public float Stat_TimePlayed;
		public int Stat_TanksKilled;
		public int Stat_HelisKilled;
		public int Stat_PlanesKilled;
		public int Stat_TotalKilled;
		public int Stat_CashEarned;
		public int Stat_HelicoptersLost;
		
		public bool Landing;
		public bool TakingOff;

		public bool Dead;
		public float DeadTime;
		
		public Vector2 Position;
		public Vector2 Velocity;
		public Vector2 BladePosition;
		
		public float Rotation;
		public float RotationVelocity;
		public float BladeRotation;
		public float BladeRotationVelocity;

		public float Altitude;
		public float StrafeSpeed;
		public float ThrustSpeed;
		
		public float Radius;
		
		public float SmokeTime;
		

		/// <summary>
		/// Negative, so shadows sit behind the heading.
		/// </summary>
		const int SHADOW_DIRECTIONX = -1;
		const int SHADOW_DIRECTIONY = -1;
		

		
		public float BombFireDelay;
		public float MissileFireDelay;

		public void SetTexture(int tex)
		{
			Texture = tex;
		}
		
		public void SetBladeTexture(int tex)
		{
			BladeTexture = tex;
		}
		
		public void SetShadowTexture(int tex)
		{
			ShadowTexture = tex;
		}
		
		public void SetBladeShadowTexture(int tex)
		{
			BladeShadowTexture = tex;
		}
		
		
		public void SetThrust(float thrust)
		{
			ThrustSpeed = thrust;
			// Loop pitch rises with thrust size either way: 1.25 at zero thrust, 1.6 at 1 or -1.
			BlueSkiesGame.soundPlayer[(int)BlueSkiesGame.SoundNames.kSound_ChopperLoop].PlaybackRate = 1.25f + Math.Abs(thrust) * 0.35f;
		}
		
		/// <summary>
		/// Bounds applied to both axes, even while landing or taking off.
		/// </summary>
		const int MinPos = 560;
		const int MaxPos = 4560;

		public void Move(float ticks)
		{
			// Steering freezes during landing and take-off; clamping, blade spin, fuel and smoke
			// still run.
			if (!Landing && !TakingOff)
			{

				// Apply strafe drag
				if (StrafeSpeed < 0)
				{
					StrafeSpeed += 120*ticks;
					if (StrafeSpeed > 0)
						StrafeSpeed = 0;
				}
					
				if (StrafeSpeed > 0)
				{
					StrafeSpeed -= 120*ticks;
					if (StrafeSpeed < 0)
						StrafeSpeed = 0;
				}

				// Update position
				Position.X += Velocity.X * ticks;
				Position.Y += Velocity.Y * ticks;
				
				// Forward/reverse normal
				
				Vector2 normal;
							
				// Position has just moved with the previous call's Velocity; the velocity built
				// below takes effect next call. Heading for rotation r is (sin(-r), cos(-r)): r 0
				// gives (0,1), r 90 gives (-1,0).
				normal.X = (float)Math.Sin(BlueSkiesGame.DegreeToRadian(0-Rotation));
				normal.Y = (float)Math.Cos(BlueSkiesGame.DegreeToRadian(0-Rotation));
				
				// Get right vector
				Vector2 right;
				
				// Side vector is the heading turned by -90 degrees; r 0 gives (-1,0). Thrust 1 at
				// r 0 with no strafe gives Velocity (0,200).
				right.X = (float)Math.Sin(BlueSkiesGame.DegreeToRadian(-Rotation-90));
				right.Y = (float)Math.Cos(BlueSkiesGame.DegreeToRadian(-Rotation-90));
				
				// Get velocity by adding normal vector
				Velocity.X = normal.X * (200*ThrustSpeed) + right.X*StrafeSpeed;
				Velocity.Y = normal.Y * (200*ThrustSpeed) + right.Y*StrafeSpeed;
				
				// Rotate
				Rotation += RotationVelocity * ticks;
				
				// Wrap rotation
				if (Rotation < 0)
					Rotation += 360;
				// Only one turn is added or removed per call, so the range holds while rotation
				// changes by less than 360 per call.
				if (Rotation > 360)
					Rotation -= 360;
			}
        	if (Position.X < MinPos)
        		Position.X = MinPos;
        	if (Position.Y < MinPos)
        		Position.Y = MinPos;
        	if (Position.X > MaxPos)
        		Position.X = MaxPos;
        	if (Position.Y > MaxPos)
        		Position.Y = MaxPos;
			
			// Blades spin only when BladeTexture is non-zero; boost adds one extra,
			// tick-independent step.
			if (BladeTexture != 0)
			{
				BladeRotation += BladeRotationVelocity * ticks * 100;
				
				// arcade mode boost
				if (BlueSkiesGame.BoostTime > 0)
					BladeRotation += BladeRotationVelocity;
								
				if (BladeRotation > 360)
					BladeRotation -= 360;
			}
							
			// Boost burns 8 more per tick on top of the base 2 and counts down the shared
			// BoostTime.
			if (BlueSkiesGame.BoostTime > 0)
			{
				Fuel -= ticks * 8;
				BlueSkiesGame.BoostTime -= ticks;
			}

			Fuel -= ticks * 2;
			// An empty tank kills the craft by setting Health to -1.
			if (Fuel < 0)
			{
				Fuel = 0;
				Health = -1;
			}
			
			if (Health < 25)
			{
				// SmokeTime starts a 2-unit cycle: no puffs while it falls from 2 to 1, then a
				// puff every call until it drops below 0 and resets to 2.
				if (SmokeTime < 1)
				{
					Vector2 v;
					v.X = 0;
					v.Y = 0;
					Particle p = BlueSkiesGame.Particles.CreateParticle((int)BlueSkiesGame.TextureNames.kTexture_Explosion, Position, v);
					p.Life = 1;
					p.Scale = 0.5f;
					p.AnimationSpeed = 20;
					p.Rotation = BlueSkiesGame.randNum.Next(360);
				}
				
				SmokeTime -= ticks;
				if (SmokeTime < 0)
					SmokeTime = 2;
			}
	
		}

		public void Draw()
		{
			// Update camera position
			Vector2 drawposition;
			// Screen offset is camera minus craft, so both axes run opposite to world coordinates.
			drawposition.X = BlueSkiesGame.CameraPosition.X - this.Position.X;
			drawposition.Y = BlueSkiesGame.CameraPosition.Y - this.Position.Y;
			
			Vector2 normal;
			// This heading is (cos r, sin r), unlike Move's; the blades sit 8 units along its
			// perpendicular, (-8 sin r, 8 cos r).
			normal.Y = (float)Math.Sin(BlueSkiesGame.DegreeToRadian(Rotation));
			normal.X = (float)Math.Cos(BlueSkiesGame.DegreeToRadian(Rotation));
			
			float backbladex = -normal.Y*8;
			float backbladey = normal.X*8;
			
			GameTexture tex;
			
			// Draw shadows		
			
			tex = BlueSkiesGame.Textures[ShadowTexture];
			// Shadows are drawn first so the body covers them, shifted 30 against the heading and
			// 30 down.
			tex.drawAtPointScale(drawposition.X + SHADOW_DIRECTIONX*30*normal.X, drawposition.Y + SHADOW_DIRECTIONY*30*normal.Y+30,1,Rotation+180);
			
			tex = BlueSkiesGame.Textures[BladeShadowTexture];
			tex.drawAtPointScale(drawposition.X + backbladex+SHADOW_DIRECTIONX*30*normal.X, drawposition.Y + backbladey+SHADOW_DIRECTIONY*30*normal.Y+30,1,180+BladeRotation);
			
			// At Altitude 30 the body sits on its draw point; Altitude 10 gives offset 20, drawing
			// at x-20, y+20.
			float offset = 30 - this.Altitude;
	
			
			// Draw regular textures
			tex = BlueSkiesGame.Textures[Texture];
			tex.drawAtPointScale(drawposition.X + -1*offset, drawposition.Y - -1*offset, 1, Rotation+180);
			
			tex = BlueSkiesGame.Textures[BladeTexture];
			tex.drawAtPointScale(drawposition.X + backbladex + -1*offset, drawposition.Y + backbladey - -1*offset, 1, 180+BladeRotation);

		}
		
		// Fire bullet
		public void Fire(float rotation, float speed, int texture,int bullettype, float spread)
		{
			Vector2 velocity = new Vector2(0,0);
			Vector2 normal;
			
			Vector2 object_position  = new Vector2(0,0);
			
			// Get bullet type, decrement count of bullet
			
			if (bullettype < BlueSkiesGame.kBulletBomb1)
			{
				if (Missiles[CurrentMissile] == 0)
					return;
				Missiles[CurrentMissile]--;
			}
			else
				{
					if (Bombs[CurrentBomb] == 0)
						return;
					Bombs[CurrentBomb]--;
				}
			
			object_position.X = Position.X;
			object_position.Y = Position.Y;
			
			// Bullets add the craft's Velocity to speed along this angle. Spread moves the spawn
			// point sideways: angle 0, spread 10 gives an offset of (0,10).
			float bulletangle = Rotation+rotation+90;
				
			float radians = BlueSkiesGame.DegreeToRadian(bulletangle);
			normal.Y = (float)Math.Sin(radians);
			normal.X = (float)Math.Cos(radians);
			velocity.X = Velocity.X + normal.X * speed;
			velocity.Y = Velocity.Y + normal.Y * speed;
			
			radians = BlueSkiesGame.DegreeToRadian(bulletangle+90);
			normal.Y = (float)Math.Sin(radians);
			normal.X = (float)Math.Cos(radians);
			object_position.X = object_position.X + (spread*normal.X);
			object_position.Y = object_position.Y + (spread*normal.Y);
			
			Bullet b = BlueSkiesGame.Bullets.CreateBullet(texture, object_position, velocity);
			b.Life = BlueSkiesGame.BulletLife[bullettype];
			b.Power = BlueSkiesGame.BulletPower[bullettype];
			b.Owner = BlueSkiesGame.BULLET_YOURS;
			// Stored rotation drops the 90 added for direction.
			b.Rotation = bulletangle-90;
			b.BulletType = bullettype;
			
    	}
		
		// Craft becomes rearmed
		public void Rearm()
		{
			// increment all missiles/bombs to max
			for (int c = 0; c < 5; c ++)
			{
				// Every slot is filled whatever the purchase flags say: 999 each in arcade mode,
				// otherwise 100 bombs and 300 missiles.
				if (BlueSkiesGame.ArcadeMode)
				{
					Bombs[c] = 999;
					Missiles[c] = 999;
				}
				else
				{
					Bombs[c] = 100;
					Missiles[c] = 300;
				}
			}

			StrafeSpeed = 0;
		}
		
		// Create an explosion for dying.
		public void Explode()
		{
			Vector2 velocity = new Vector2(0,0);
			
			Stat_HelicoptersLost++;
			
			// Twenty particles start at the same altitude-shifted point Draw uses, with velocity
			// components from -75 to 74 and scale from 0.5 to 0.995.
			for (int c = 0; c < 20; c ++)
			{
				velocity.X = (BlueSkiesGame.randNum.Next(150)-75);
				velocity.Y = (BlueSkiesGame.randNum.Next(150)-75);
				
				Vector2 position = Position;
				float offset = 30-Altitude;
				position.X = position.X + -1*offset;
				position.Y = position.Y - -1*offset;
				
				Particle particle = BlueSkiesGame.Particles.CreateParticle((int)BlueSkiesGame.TextureNames.kTexture_Explosion, position, velocity);
				particle.Life = 100;
				particle.Scale = 0.5f+(BlueSkiesGame.randNum.Next(100)/200f);
				particle.AnimationSpeed = 20+(BlueSkiesGame.randNum.Next(10));
				particle.Rotation = BlueSkiesGame.randNum.Next(360);
				
			}
			
			BlueSkiesGame.StartEffect((int)BlueSkiesGame.SoundNames.kSound_ExplosionEnormous);
		
		}
		
	}
}
