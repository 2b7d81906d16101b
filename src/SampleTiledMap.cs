using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;

namespace BlueSkies
{
	// Room for 20x20 tiles of six vertices (two triangles) each.
	public class SampleTiledMap
	{
		/// <summary>
		/// TiledMap's draw methods fill (2 * Radius) squared tiles, so index stays below 400 only
		/// while Radius is at most 10.
		/// </summary>
		const int MaxTiles = 20 * 20;

		public int NumVert;
		public float[] Positions = new float[MaxTiles * 6 * 2];
		public float[] TexCoords = new float[MaxTiles * 6 * 2];
		public float[] Colors = new float[MaxTiles * 6 * 4];
		public VertexBuffer Vertices = new VertexBuffer(MaxTiles * 6, VertexFormat.Float2, VertexFormat.Float2, VertexFormat.Float4);

		float positionX;
		float positionY;

		public SampleTiledMap(Texture2D texture, float x, float y)
		{
			positionX = x;
			positionY = y;
		}

		// quad is x, y, width, height; uv holds the corners u1, v1, u2, v2
		public void SetTile(int index, Rectangle quad, Rectangle uv)
		{
			SetTileColor(index, quad, uv, 1, 1, 1, 1);
		}

		// c1 to c4 are the alpha of the top-left, top-right, bottom-left and bottom-right corners
		public void SetTileColor(int index, Rectangle quad, Rectangle uv, float c1, float c2, float c3, float c4)
		{
			// Two triangles, top-left/top-right/bottom-left and
			// top-right/bottom-right/bottom-left, using the corner bits of SampleDraw's Quad.
			int[] corners = { 0, 1, 2, 1, 3, 2 };
			float[] alpha = { c1, c2, c3, c4 };

			for (int i = 0; i < 6; i++)
			{
				int c = corners[i];
				int vert = index * 6 + i;
				bool right = (c & 1) != 0;
				bool bottom = (c & 2) != 0;

				Positions[vert * 2] = positionX + (right ? quad.X + quad.Width : quad.X);
				Positions[vert * 2 + 1] = positionY + (bottom ? quad.Y + quad.Height : quad.Y);
				// uv.Width and uv.Height carry the far corner, not a size.
				TexCoords[vert * 2] = right ? uv.Width : uv.X;
				TexCoords[vert * 2 + 1] = bottom ? uv.Height : uv.Y;
				Colors[vert * 4] = 1;
				Colors[vert * 4 + 1] = 1;
				Colors[vert * 4 + 2] = 1;
				Colors[vert * 4 + 3] = alpha[c];
			}
		}

		/// <summary>
		/// Positions are uploaded by SampleDraw.DrawTiledMap once transformed; only texture
		/// coordinates and colours go up here.
		/// </summary>
		public void ReadyVertexBuffer()
		{
			Vertices.SetVertices(1, TexCoords);
			Vertices.SetVertices(2, Colors);
		}
	}
}
