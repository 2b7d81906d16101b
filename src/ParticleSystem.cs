/*
 * Holds effect particles in a linked list. CreateParticle appends one and returns it for the
 * caller to set scale and animation speed. Update moves each and advances its frame, and Draw
 * shows that frame relative to the camera.
 */
namespace BlueSkies
{
	using System.Collections.Generic;
	
	using Sce.PlayStation.Core;
	
	public class ParticleSystem
	{
		private LinkedList<Particle> ParticleList;
		
		public ParticleSystem ()
		{
			ParticleList = new LinkedList<Particle> ();
		}
		
		public Particle CreateParticle(int texture, Vector2 position, Vector2 velocity)
		{
			Particle p = new Particle();
			
			p.Texture = texture;
			p.Position = position;
			p.Velocity = velocity;
			
			ParticleList.AddLast(p);
			
			return p;
		}
		
		public void RemoveAllParticles()
		{
			ParticleList.Clear();
		}
		
		// Moves and animates them; an animated particle plays its frames once and is gone
		public void Update(float ticks)
		{
			LinkedListNode<Particle> curr = ParticleList.First;
			
			while (curr != null)
			{
				LinkedListNode<Particle> next = curr.Next;
				Particle p = curr.Value;
				
				p.Position.X += p.Velocity.X * ticks;
				p.Position.Y += p.Velocity.Y * ticks;
				p.Animation += p.AnimationSpeed * ticks;
				
				float frames = BlueSkiesGame.Textures[p.Texture].MaxAnimation;
				// With MaxAnimation 8 and AnimationSpeed 20 at ticks 1/60, the frame rises a third
				// per update and the particle goes after about 24 updates; a texture whose
				// MaxAnimation is 0 or less keeps it until RemoveAllParticles.
				if (frames > 0 && p.Animation >= frames)
					ParticleList.Remove(curr);
				
				curr = next;
			}
		}
		
		public void Draw()
		{
			foreach (Particle p in ParticleList)
			{
				BlueSkiesGame.Textures[p.Texture].drawSheet(p.Position.X - BlueSkiesGame.CameraPosition.X,
					p.Position.Y - BlueSkiesGame.CameraPosition.Y, (int)p.Animation, p.Scale);
			}
		}
	}
}
