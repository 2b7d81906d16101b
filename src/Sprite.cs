/*
 * A body texture with optional shadow, blade and blade shadow textures, each given by number into
 * BlueSkiesGame.Textures. Each is drawn at the world position less the camera, turned 180 degrees
 * more than its rotation.
 */
namespace BlueSkies
{
	using Sce.PlayStation.Core;
	
	public class Sprite
	{
		// texture numbers; 0 is none
		public int Texture;
		public int ShadowTexture;
		public int BladeTexture;
		public int BladeShadowTexture;
		
		public Vector2 Position;
		public float Rotation;
		public float BladeRotation;
		public float BladeRotationVelocity;
		/// <summary>
		/// Added to the body's screen position unrotated, so the blade does not swing round when
		/// the body turns.
		/// </summary>
		public Vector2 BladePosition;
		/// <summary>
		/// An Altitude of 10 draws both shadows 10 left of, and 10 further along y than, what casts
		/// them.
		/// </summary>
		public float Altitude;
		
		public void SetTexture(int tex)
		{
			Texture = tex;
		}
		
		public void SetShadowTexture(int tex)
		{
			ShadowTexture = tex;
		}
		
		public void SetBladeTexture(int tex)
		{
			BladeTexture = tex;
		}
		
		public void SetBladeShadowTexture(int tex)
		{
			BladeShadowTexture = tex;
		}
		
		// Shadows first, then the body and the blade; the shadow lies further off the higher it flies
		public void Draw()
		{
			float x = Position.X - BlueSkiesGame.CameraPosition.X;
			float y = Position.Y - BlueSkiesGame.CameraPosition.Y;
			
			if (ShadowTexture != 0)
				BlueSkiesGame.Textures[ShadowTexture].drawAtPointScale(x - Altitude, y + Altitude, 1, Rotation + 180);
			if (BladeShadowTexture != 0)
				BlueSkiesGame.Textures[BladeShadowTexture].drawAtPointScale(x + BladePosition.X - Altitude, y + BladePosition.Y + Altitude, 1, BladeRotation + 180);
			
			BlueSkiesGame.Textures[Texture].drawAtPointScale(x, y, 1, Rotation + 180);
			
			if (BladeTexture != 0)
				BlueSkiesGame.Textures[BladeTexture].drawAtPointScale(x + BladePosition.X, y + BladePosition.Y, 1, BladeRotation + 180);
		}
	}
}
