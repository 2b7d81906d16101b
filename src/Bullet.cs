/*
 * A shot's texture, place, velocity, remaining life, damage, owner, rotation and type.
 */
namespace BlueSkies
{
	using Sce.PlayStation.Core;
	
	public class Bullet
	{
		public int Texture;
		public Vector2 Position;
		public Vector2 Velocity;
		public float Life;
		public float Power;
		public int Owner;
		public float Rotation;
		public int BulletType;
	}
}
