	/*
	 * Holds the live enemies. Update moves each one, tracks the one nearest the player's ship and
	 * explodes those with Life below zero, and Draw renders the rest. Removal is deferred to a
	 * second list that is flushed after the walk.
	 */
	namespace BlueSkies
	{
	using System.Collections.Generic;
	
	using Sce.PlayStation.Core;
	
	
	public class EnemySystem
	{
		public LinkedList<Enemy> EnemyList;
	
		/// <summary>
		/// Filled during Update and emptied at its end.
		/// </summary>
		public LinkedList<Enemy> EnemiesToRemove;
		
		public EnemySystem ()
		{
			
			EnemyList = new LinkedList<Enemy> ();
			EnemiesToRemove = new LinkedList<Enemy> ();
		}
		
		public Enemy CreateEnemy(int texture, Vector2 position)
		{
			Enemy e = new Enemy();
		
			e.Texture = texture;
		
			e.Position = position;
			
			e.Velocity.X = 0;
			e.Velocity.Y = 0;
			
			AddItem(e);
			
			return e;
		}
		
		public void AddItem(Enemy en)
		{
			EnemyList.AddLast(en);
		}
		
		public void DeleteItem(Enemy en)
		{
			EnemiesToRemove.AddLast(en);
		}

		public int GetNumEnemies()
		{
			return EnemyList.Count;
		}
		
		public void RemoveAllEnemies()
		{
			LinkedListNode<Enemy> curr;
		
			curr = EnemyList.First;
		
			while(curr != null)
			{
				curr = curr.Next;
			}
			EnemyList.Clear();
		}
		/// <summary>
		/// ClosestEnemyDistanceSquared is only ever lowered here, so the caller must reset it
		/// before each Update. Removal waits until after the loop because removing curr would cut
		/// its Next link mid-walk.
		/// </summary>
		public void Update(float ticks)
		{
			// First we move the enemies.
			
			LinkedListNode<Enemy> curr;
		
			curr = EnemyList.First;
			
			while(curr != null)
			{
				Enemy en = curr.Value;

				en.Move(ticks);
				
				float x = BlueSkiesGame.MyShip.Position.X - en.Position.X;
				float y = BlueSkiesGame.MyShip.Position.Y - en.Position.Y;
				
				float distance = x*x + y*y;
				
				if (distance < BlueSkiesGame.ClosestEnemyDistanceSquared)
				{
					BlueSkiesGame.ClosestEnemy = en;
					BlueSkiesGame.ClosestEnemyDistanceSquared = distance;
				}
				
				if (en.Life < 0)
				{
					en.Explode();
					
					DeleteItem(en);
				}
				curr = curr.Next;
			}
			
			LinkedListNode<Enemy> removecurr;
			removecurr = EnemiesToRemove.First;
			
			while(removecurr != null)
			{
				Enemy en = removecurr.Value;
		
				// Remove scans by value, so a duplicate queue entry just finds nothing.
				EnemyList.Remove(en);
				removecurr = removecurr.Next;
			}
			
			EnemiesToRemove.Clear ();
		}

		public void Draw()
		{
			// Then we draw them
			LinkedListNode<Enemy> curr;
		
			curr = EnemyList.First;
			
			while(curr != null)
			{
				Enemy en = curr.Value;
			
				en.Draw();
				
				curr = curr.Next;
			}
		}
		
	}
}
