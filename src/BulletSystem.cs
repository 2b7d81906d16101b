/*
 * Holds the live bullets in a linked list. CreateBullet appends one and returns it for the caller
 * to fill in. Each Update moves every bullet, spends its life, tests it against enemies or the
 * player's craft, and unlinks it on a hit or when its life runs out. Draw shows the rest relative
 * to the camera.
 */
namespace BlueSkies
{
	using System.Collections.Generic;
	
	using Sce.PlayStation.Core;
	
	public class BulletSystem
	{
		private LinkedList<Bullet> BulletList;
		
		public BulletSystem ()
		{
			BulletList = new LinkedList<Bullet> ();
		}
		
		/// <summary>
		/// Life, Power, Owner, Rotation and BulletType stay zero here; at Life 0 a bullet is
		/// dropped on its first Update.
		/// </summary>
		public Bullet CreateBullet(int texture, Vector2 position, Vector2 velocity)
		{
			Bullet b = new Bullet();
			
			b.Texture = texture;
			b.Position = position;
			b.Velocity = velocity;
			
			BulletList.AddLast(b);
			
			return b;
		}
		
		// Moves the bullets and spends their life; the player's missiles hit air enemies and its bombs ground
		// enemies, enemy fire hits the craft unless it lands or takes off.
		public void Update(float ticks, ref EnemySystem groundEnemies, ref EnemySystem airEnemies)
		{
			LinkedListNode<Bullet> curr = BulletList.First;
			
			while (curr != null)
			{
				// Next is read first, so unlinking the current node does not end the walk.
				LinkedListNode<Bullet> next = curr.Next;
				Bullet b = curr.Value;
				
				b.Position.X += b.Velocity.X * ticks;
				b.Position.Y += b.Velocity.Y * ticks;
				b.Life -= ticks;
				
				bool hit;
				if (b.Owner == BlueSkiesGame.BULLET_YOURS)
					hit = HitEnemy(b, b.BulletType < BlueSkiesGame.kBulletBomb1 ? airEnemies : groundEnemies);
				else
					hit = HitCraft(b, BlueSkiesGame.MyShip);
				
				if (hit || b.Life < 0)
					BulletList.Remove(curr);
				
				curr = next;
			}
		}
		
		private bool HitEnemy(Bullet b, EnemySystem enemies)
		{
			foreach (Enemy en in enemies.EnemyList)
			{
				// E.g. an enemy radius of 20 with a modifier of 1.5 hits within 30 units.
				float radius = en.Radius * BlueSkiesGame.RadiusModifier[b.BulletType];
				if (Within(b.Position, en.Position, radius))
				{
					en.Life -= b.Power;
					en.CreatePickup = true;
					
					Particle p = BlueSkiesGame.Particles.CreateParticle((int)BlueSkiesGame.TextureNames.kTexture_Explosion, b.Position, new Vector2(0,0));
					p.Life = 1;
					p.Scale = 0.5f;
					p.AnimationSpeed = 20;
					p.Rotation = BlueSkiesGame.randNum.Next(360);
					BlueSkiesGame.StartEffect((int)BlueSkiesGame.SoundNames.kSound_SmallEx);
					// Returning at the first enemy in range damages only one enemy, even where
					// several overlap.
					return true;
				}
			}
			return false;
		}
		
		private bool HitCraft(Bullet b, Craft craft)
		{
			if (craft.Landing || craft.TakingOff || !Within(b.Position, craft.Position, craft.Radius))
				return false;
			
			craft.Health -= b.Power;
			return true;
		}
		
		private static bool Within(Vector2 a, Vector2 b, float radius)
		{
			float x = a.X - b.X;
			float y = a.Y - b.Y;
			// Squared lengths avoid a square root; a point exactly on the radius misses.
			return x*x + y*y < radius*radius;
		}
		
		public void Draw()
		{
			foreach (Bullet b in BulletList)
			{
				BlueSkiesGame.Textures[b.Texture].drawAtPointScale(b.Position.X - BlueSkiesGame.CameraPosition.X,
					b.Position.Y - BlueSkiesGame.CameraPosition.Y, 1, b.Rotation + 180);
			}
		}
	}
}
