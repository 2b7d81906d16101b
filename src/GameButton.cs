/*
 * Plain data for one menu button, which ButtonSystem creates, hit-tests, scales and draws.
 */
using Sce.PlayStation.Core;

namespace BlueSkies
{
	public class GameButton
	{
		public Vector2 Position;
		public int Texture;
		public int TextureHi;
		public int ButtonNumber;
		public bool Visible;
		
		public float Scale;
		
		public GameButton()
		{
		}
	}
}
