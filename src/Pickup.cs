/*
 * A stationary collectible with a lifetime, a value and a type that PickupSystem switches on. Its
 * hit test is a box of the craft's Radius and ignores landing.
 */
namespace BlueSkies
{
	using System;
	
	using Sce.PlayStation.Core;
	
	
	public class Pickup : Sprite
	{
		public float Life;
		
		public int Value;
		
		public int PickupType;
		
		public void Move(float ticks)
		{
		}
		public bool IntersectsWithCraft(ref Craft craft)
		{
			Vector2 v = new Vector2();
			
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
