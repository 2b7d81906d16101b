/*
 * Each sprite owns a four-vertex buffer whose texture coordinates and white colours are set once
 * here. SampleDraw.DrawSprite rewrites its positions on every draw from the public fields, and
 * Dispose frees only that buffer, not the texture.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;

namespace BlueSkies
{
	// A textured quad of its texture's size, centred at PositionX/PositionY.
	public class SampleSprite
	{
		public static bool TextFlip;

		public Texture2D Texture;
		public float PositionX;
		public float PositionY;
		public float CenterX;
		public float CenterY;
		public float ScaleX;
		public float ScaleY;
		public float Degree;
		public VertexBuffer Vertices;

		public SampleSprite(Texture2D texture, float positionX, float positionY) : this(texture, positionX, positionY, 1.0f)
		{
		}

		// uvScale repeats the texture that many times across the quad
		public SampleSprite(Texture2D texture, float positionX, float positionY, float uvScale)
		{
			Texture = texture;
			PositionX = positionX;
			PositionY = positionY;
			ScaleX = 1;
			ScaleY = 1;

			Vertices = new VertexBuffer(4, VertexFormat.Float2, VertexFormat.Float2, VertexFormat.Float4);
			// These are in Quad's corner order: (0,0), (uvScale,0), (0,uvScale),
			// (uvScale,uvScale).
			Vertices.SetVertices(1, new float[] { 0, 0, uvScale, 0, 0, uvScale, uvScale, uvScale });
			Vertices.SetVertices(2, SampleDraw.Colors(0xFFFFFFFF, 4));
		}

		public void Dispose()
		{
			Vertices.Dispose();
		}
	}
}
