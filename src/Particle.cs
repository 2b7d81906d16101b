namespace BlueSkies
{
	using Sce.PlayStation.Core;
	
	public class Particle
	{
		public int Texture;
		/// <summary>
		/// World coordinates. Drawing subtracts the camera position.
		/// </summary>
		public Vector2 Position;
		public Vector2 Velocity;
		public float Life;
		public float Scale;
		public float AnimationSpeed;
		public float Rotation;
		
		// the current frame of the texture's sheet
		public float Animation;
	}
}
