/*
 * Scrolls a sprite upward 100 units per tick unit and moves it 2600 down after it passes -500. Its
 * blades spin at 900 degrees per tick unit.
 */
namespace BlueSkies
{
	using Sce.PlayStation.Core;
	
	public class LogoEnemy : Sprite
	{
		public Vector2 Velocity;
		
		public void Move(float ticks)
		{
			Position.Y -= ticks*100;
			
			if (Position.Y < -500)
			{
				Position.Y += 2600;
			}
			if (BladeTexture != 0)
			{
				BladeRotation += ticks * 900;
					
				if (BladeRotation > 360) 
					BladeRotation %= 360;
			}
		}
	}
}
