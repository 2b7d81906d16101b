namespace BlueSkies
{
	using System;
	
	using Sce.PlayStation.Core;
	
	public class Enemy : Sprite
	{
		public float 	Life;
		public float	Power;

		public Vector2	Velocity;
		public int EnemyType;
		
		public int CurrentState;
		
		public int Radius;
		
		public int AIType;
		public float FireDelay;
		public bool CreatePickup;
		public void Move(float ticks)
		{
			float angle;
			float realangle;
			float angleto;
			
			
			Vector2 stickdir = new Vector2(0,0);
		
			
			if (BladeTexture != 0)
			{
				BladeRotation += BladeRotationVelocity;
					
				if (BladeRotation > 360) 
					BladeRotation -= 360;
			}
			
			float x = BlueSkiesGame.MyShip.Position.X - Position.X;
			float y = BlueSkiesGame.MyShip.Position.Y - Position.Y;
			
			Particle p;
			
			switch (AIType)
			{
				case 2:
				case 3:
				case 4:
					if (Life < 10)
					{
						Rotation += ticks*180;
						Altitude -= ticks*10;
						if (Altitude < 0)
						{
							Life = -1;
						}
						p = BlueSkiesGame.Particles.CreateParticle(78, Position, new Vector2(0,0));
						p.Life = 1;
						p.Scale = 0.5f;
						p.AnimationSpeed = 20;
						p.Rotation = BlueSkiesGame.randNum.Next(360);
					}
					else
					{
						if (AIType == 2)
							FireAtYou(x,y,ticks,39);
						else if (AIType == 3)
							FireAtYou(x,y,ticks,39);
						else if (AIType == 4)
							FireAtYou(x,y,ticks,39);
						
						if (Math.Abs(x) < 300 && Math.Abs(y) < 300 && BlueSkiesGame.MyShip.Landing == false)
						{
							angle = (float)Math.Atan2(y,x);
							realangle = angle / (float)Math.PI * 180.0f;
							angleto = realangle - 90 - Rotation;
							
							
							if (angleto > 180)
								angleto -= 360;
							if (angleto < -180)
								angleto += 360;
								
							if (angleto < 0)
								Rotation -= 25*ticks*2;
							if (angleto > 0)
								Rotation += 25*ticks*2;
						}
						else
							Rotation += ticks*3;
					
							
						stickdir.Y = (float)Math.Sin(BlueSkiesGame.DegreeToRadian(this.Rotation + 90.0f));
						stickdir.X = (float)Math.Cos(BlueSkiesGame.DegreeToRadian(this.Rotation + 90.0f));
						
						Velocity.X = stickdir.X * 70;
						Velocity.Y = stickdir.Y * 70;							
					}
					break;
				case 1:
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
							Fire(90.0f,BlueSkiesGame.BulletSpeed[10],49,10);
							FireDelay = 2 * BlueSkiesGame.DifficultyMultiplier;
						}
						else
							FireDelay -= ticks;
			        }
					break;
				case 12:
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
				case 0:
					Rotation += ticks*1;
					
					stickdir.Y = (float)Math.Sin(BlueSkiesGame.DegreeToRadian(this.Rotation + 90.0f));
					stickdir.X = (float)Math.Cos(BlueSkiesGame.DegreeToRadian(this.Rotation + 90.0f));
						
					Velocity.X = stickdir.X * 20;
					Velocity.Y = stickdir.Y * 20;	
					break;
				case 6:
				
					Rotation += ticks*3;
					
					stickdir.Y = (float)Math.Sin(BlueSkiesGame.DegreeToRadian(this.Rotation + 90.0f));
					stickdir.X = (float)Math.Cos(BlueSkiesGame.DegreeToRadian(this.Rotation + 90.0f));
						
					Velocity.X = stickdir.X * 70;
					Velocity.Y = stickdir.Y * 70;	
					FireAtYou(x,y,ticks,39);
					break;
				case 7:
					Rotation += ticks*4;
					
					stickdir.Y = (float)Math.Sin(BlueSkiesGame.DegreeToRadian(this.Rotation + 90.0f));
					stickdir.X = (float)Math.Cos(BlueSkiesGame.DegreeToRadian(this.Rotation + 90.0f));
						
					Velocity.X = stickdir.X * 80;
					Velocity.Y = stickdir.Y * 80;	
					FireAtYou(x,y,ticks,40);
					break;
				case 8:
					Rotation += ticks*5;
					
					stickdir.Y = (float)Math.Sin(BlueSkiesGame.DegreeToRadian(this.Rotation + 90.0f));
					stickdir.X = (float)Math.Cos(BlueSkiesGame.DegreeToRadian(this.Rotation + 90.0f));
						
					Velocity.X = stickdir.X * 90;
					Velocity.Y = stickdir.Y * 90;	
					FireAtYou(x,y,ticks,41);
					break;
				case 9:
					Rotation += ticks*6;
					
					stickdir.Y = (float)Math.Sin(BlueSkiesGame.DegreeToRadian(this.Rotation + 90.0f));
					stickdir.X = (float)Math.Cos(BlueSkiesGame.DegreeToRadian(this.Rotation + 90.0f));
						
					Velocity.X = stickdir.X * 100;
					Velocity.Y = stickdir.Y * 100;	
					FireAtYou(x,y,ticks,42);
					break;	
				case 10:
					Rotation += ticks*7;
					
					stickdir.Y = (float)Math.Sin(BlueSkiesGame.DegreeToRadian(this.Rotation + 90.0f));
					stickdir.X = (float)Math.Cos(BlueSkiesGame.DegreeToRadian(this.Rotation + 90.0f));
						
					Velocity.X = stickdir.X * 110;
					Velocity.Y = stickdir.Y * 110;	
					FireAtYou(x,y,ticks,42);
					break;	
				case 11:
					Rotation += ticks*8;
					
					stickdir.Y = (float)Math.Sin(BlueSkiesGame.DegreeToRadian(this.Rotation + 90.0f));
					stickdir.X = (float)Math.Cos(BlueSkiesGame.DegreeToRadian(this.Rotation + 90.0f));
						
					Velocity.X = stickdir.X * 120;
					Velocity.Y = stickdir.Y * 120;	
					FireAtYou(x,y,ticks,43);
					break;	
				case 5:
					Rotation += ticks*40;
					break;	
			}
			
			Position.X += Velocity.X * ticks;
			Position.Y += Velocity.Y * ticks;

			int mapsizex = 4*1180;
			int mapsizey = 4*1180;
			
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
			
			
			if (Altitude > 20 || AIType == 5)	// if he's not flying that high, forget it!
			{
				if (IntersectsWithCraft(ref BlueSkiesGame.MyShip))
				{
					if (AIType == 5)
						BlueSkiesGame.MyShip.Health -= 20;
					
					BlueSkiesGame.MyShip.Health -= 10;
					Life = -1;
					CreatePickup = false;
				}
			}
		}
		public void Explode()
		{
			Vector2 rotationparticle = new Vector2(0,0);
			Particle p;
		
			BlueSkiesGame.MyShip.Stat_TotalKilled++;
			
			if (AIType == 1)
				BlueSkiesGame.MyShip.Stat_TanksKilled++;
			else if (AIType >= 2 && AIType <= 4)
				BlueSkiesGame.MyShip.Stat_HelisKilled++;
			else if (AIType >= 6 && AIType <= 11)
				BlueSkiesGame.MyShip.Stat_PlanesKilled++;
			
			for (int i = 0; i < 20; i++)
			{
				rotationparticle.X = BlueSkiesGame.randNum.Next(150) - 75;
				rotationparticle.Y = BlueSkiesGame.randNum.Next(150) - 75;
			
				p = BlueSkiesGame.Particles.CreateParticle(78, Position, rotationparticle);
				
				p.Life = 100;
				p.Scale = 0.5f + (BlueSkiesGame.randNum.Next(100)/200.0f);
				p.AnimationSpeed = 20 + BlueSkiesGame.randNum.Next(10);
				p.Rotation = BlueSkiesGame.randNum.Next(360);
			}
			if (Altitude < 20)
			{
				BlueSkiesGame.StartEffect(7);
			}
			else
			{
				BlueSkiesGame.StartEffect(6);
			}
		
			if (CreatePickup)
			{
				int rnd = BlueSkiesGame.randNum.Next(3);
				
				Pickup pickup = null;
				
				switch (rnd)
				{
					case 0:
						pickup = BlueSkiesGame.Pickups.CreatePickup(75, Position);
						
						break;
					case 1:
						pickup = BlueSkiesGame.Pickups.CreatePickup(76, Position);
						
						break;
					case 2:
						pickup = BlueSkiesGame.Pickups.CreatePickup(77, Position);
						
						break;
				}	
				pickup.Life = 10;
			
				pickup.PickupType = rnd;
				
				pickup.Value = BlueSkiesGame.EnemyValue[AIType]*2;
			}
			return;
	}
	
	public void FireAtYou(float x, float y, float ticks, int tex)
	{
		float angle;
		float realangle;
		float angletocraft;
		
		angle = (float)Math.Atan2(y,x);
		realangle = angle / (float)Math.PI * 180.0f;
		angletocraft = realangle - Rotation;
		angletocraft += (BlueSkiesGame.randNum.Next(40)-20);
		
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
	
	public void Fire(float rotation, float speed, int texture, int bullettype)
	{
		Vector2 velocity = new Vector2(0,0);
		Vector2 stickdir;
		
		Vector2 position = new Vector2(0,0);
		
		position.X = Position.X;
		position.Y = Position.Y;
			
		float rot = this.Rotation + rotation;
		float radiansrot = BlueSkiesGame.DegreeToRadian(rot);
		stickdir.Y = (float)Math.Sin(radiansrot);
		stickdir.X = (float)Math.Cos(radiansrot);
			
		velocity.X = this.Velocity.X + (stickdir.X * speed);
		velocity.Y = this.Velocity.Y + (stickdir.Y * speed);
		
		if (AIType == 1)
		{
			position.X += stickdir.X * 16;
			position.Y += stickdir.Y * 16;
		}
		Bullet b = BlueSkiesGame.Bullets.CreateBullet(texture, position, velocity);
		b.Owner = 0;
		
		b.Life = BlueSkiesGame.BulletLife[0]*2;
		
		if (bullettype == 10)
			b.Power = 2;
		else
			b.Power = 1;
			
		b.Rotation = rot - 90;
		b.BulletType = bullettype;
		}
		
		
		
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
