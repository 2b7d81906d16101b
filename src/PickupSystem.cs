/*
 * Holds the live pickups. Update tests each against the player's ship, applies cash, health or
 * fuel on contact, ages every pickup and queues expired or collected ones for removal after the
 * walk. Draw renders the rest.
 */
namespace BlueSkies
{
	using System.Collections.Generic;
	
	using Sce.PlayStation.Core;
	
	
	
	public class PickupSystem
	{
		private LinkedList<Pickup> PickupList;
	
		private LinkedList<Pickup> PickupsToRemove;
		
		public PickupSystem ()
		{
			
			PickupList = new LinkedList<Pickup> ();
			PickupsToRemove = new LinkedList<Pickup> ();
		}
		
		public Pickup CreatePickup(int texture, Vector2 position)
		{
			Pickup p = new Pickup();
		
			p.Texture = texture;
			p.Position = position;
			
			AddItem(p);
			
			return p;
		}
		
		public void AddItem(Pickup p)
		{
			PickupList.AddLast(p);
		}
		
		public void DeleteItem(Pickup p)
		{
			PickupsToRemove.AddLast(p);
		}

		public int GetNumPickups()
		{
			return PickupList.Count;	
		}
		
		/// <summary>
		/// Queues every pickup, then Update(1.0) flushes the queue. Because all are already queued,
		/// the Contains check stops any from being collected on that pass.
		/// </summary>
		public void RemoveAllPickup()
		{
			LinkedListNode<Pickup> curr;
		
			curr = PickupList.First;
		
			while(curr != null)
			{
				Pickup p = curr.Value;
				
				DeleteItem(p);
				
				curr = curr.Next;
			}
			Update(1.0f);
		}
		public void Update(float ticks)
		{
			// First we move the pickups.
			
			LinkedListNode<Pickup> curr;
		
			curr = PickupList.First;
			
			while(curr != null)
			{
				Pickup p = curr.Value;

				p.Move(ticks);
				
				// The Contains check stops a queued pickup from paying out twice. Life 0 becomes
				// negative after the decrement below, so the pickup is queued in this same frame.
				if (!PickupsToRemove.Contains(p) && p.IntersectsWithCraft(ref BlueSkiesGame.MyShip))
				{
					p.Life = 0;
					switch (p.PickupType)
					{
						case 0:
							// Cash adds Value to both the balance and the earnings stat.
							BlueSkiesGame.MyShip.Cash += p.Value;
							BlueSkiesGame.StartEffect((int)BlueSkiesGame.SoundNames.kSound_CashPickup);
							BlueSkiesGame.MyShip.Stat_CashEarned += p.Value;
							break;
						case 1:
							// Health and fuel each add 25, capped at 100 and 400 respectively.
							BlueSkiesGame.MyShip.Health += 25;
							if (BlueSkiesGame.MyShip.Health > 100)
								BlueSkiesGame.MyShip.Health = 100;
							BlueSkiesGame.StartEffect((int)BlueSkiesGame.SoundNames.kSound_HealthPickup);
							break;
						case 2:
							BlueSkiesGame.MyShip.Fuel += 25;
							if (BlueSkiesGame.MyShip.Fuel > 400)
								BlueSkiesGame.MyShip.Fuel = 400;
							BlueSkiesGame.StartEffect((int)BlueSkiesGame.SoundNames.kSound_GasPickup);
							break;
					}
				}
				p.Life  -= ticks;
				
				if (p.Life < 0)
				{
					DeleteItem(p);
				}
				curr = curr.Next;
			}
			
			LinkedListNode<Pickup> removecurr;
			removecurr = PickupsToRemove.First;
			
			while(removecurr != null)
			{
				Pickup p = removecurr.Value;
		
				PickupList.Remove(p);
				removecurr = removecurr.Next;
			}
			
			PickupsToRemove.Clear ();
		}

		public void Draw()
		{
			// Then we draw them
			LinkedListNode<Pickup> curr;
		
			curr = PickupList.First;
			
			while(curr != null)
			{
				Pickup pick = curr.Value;
			
				pick.Draw();
				curr = curr.Next;
			}
		}
		
	}
}
