/*
 * Init must run before any draw: it sets the context, the projection and two shared vertex
 * buffers, and Term disposes them along with the kept text. Each draw turns its corners into
 * screen pixels on the CPU, loads them into a vertex buffer, binds a texture or none and calls
 * DrawArrays. Text becomes sprites, either kept by text and place and redrawn by DrawSprites, or
 * made, drawn and disposed in one call.
 */
using System.Collections.Generic;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;

namespace BlueSkies
{
	// The game's drawing layer: sprites, text, rectangles, lines and tiled maps, each drawn through viewMatrix
	// into a frame with y up (origin bottom-left), which projection maps onto the screen's pixels (960x544,
	// origin top-left). defaultviewMatrix turns top-left pixels into that frame.
	public static class SampleDraw
	{
		public const int Width = 960;
		public const int Height = 544;

		public static GraphicsContext graphics;
		/// <summary>
		/// Read at each draw call, so a change moves only what is drawn after it.
		/// </summary>
		public static Matrix4 viewMatrix;
		public static Matrix4 defaultviewMatrix;
		static Matrix4 projection;

		/// <summary>
		/// A font size is the text texture's height in pixels; each character is taken as half that
		/// wide.
		/// </summary>
		public static int smallFont = 20;
		public static int mediumFont = 28;
		public static int largeFont = 40;

		public static float WaterTime;
		public static Vector2 WaterCameraPosition;

		static int currentFont;
		static Dictionary<string, SampleSprite> textSprites = new Dictionary<string, SampleSprite>();
		static VertexBuffer rectVertices;
		static VertexBuffer lineVertices;

		public static void Init(GraphicsContext g)
		{
			graphics = g;
			// Maps (x, y) to (x, 544 - y): (0, 0) becomes (0, 544) and (100, 544) becomes (100,
			// 0).
			projection = Matrix4.Translation(new Vector3(0, Height, 0)) * Matrix4.Scale(new Vector3(1, -1, 1));
			// the flip is its own inverse, so the default view and the projection cancel
			defaultviewMatrix = projection;
			viewMatrix = defaultviewMatrix;
			currentFont = smallFont;

			rectVertices = new VertexBuffer(4, VertexFormat.Float2, VertexFormat.Float4);
			lineVertices = new VertexBuffer(2, VertexFormat.Float2, VertexFormat.Float2, VertexFormat.Float4);
			// The texture coordinates run along the middle row of the texture, and the colours
			// stay white.
			lineVertices.SetVertices(1, new float[] { 0, 0.5f, 1, 0.5f });
			lineVertices.SetVertices(2, Colors(0xFFFFFFFF, 2));
		}

		public static void Term()
		{
			ClearSprite();
			rectVertices.Dispose();
			lineVertices.Dispose();
		}

		/// <summary>
		/// Splits 0xAARRGGBB into red, green, blue and alpha from 0 to 1, repeated count times;
		/// 0x80FF0000 gives 1, 0, 0, 0.502.
		/// </summary>
		internal static float[] Colors(uint argb, int count)
		{
			float[] colors = new float[count * 4];
			for (int i = 0; i < count; i++)
			{
				colors[i * 4] = ((argb >> 16) & 0xFF) / 255.0f;
				colors[i * 4 + 1] = ((argb >> 8) & 0xFF) / 255.0f;
				colors[i * 4 + 2] = (argb & 0xFF) / 255.0f;
				colors[i * 4 + 3] = (argb >> 24) / 255.0f;
			}
			return colors;
		}

		// The corners top-left, top-right, bottom-left, bottom-right of a rectangle through m, as a triangle strip
		static float[] Quad(Matrix4 m, float x, float y, float w, float h)
		{
			float[] p = new float[8];
			for (int c = 0; c < 4; c++)
			{
				// Bit 0 of c adds w and bit 1 adds h, giving (x, y), (x+w, y), (x, y+h), (x+w,
				// y+h).
				Vector2 v = Matrix4.TransformPoint(m, new Vector2(x + ((c & 1) != 0 ? w : 0), y + ((c & 2) != 0 ? h : 0)));
				p[c * 2] = v.X;
				p[c * 2 + 1] = v.Y;
			}
			return p;
		}

		public static void DrawSprite(SampleSprite sprite)
		{
			DrawSprite(sprite, Matrix4.Identity);
		}

		public static void DrawSprite(SampleSprite sprite, Matrix4 m)
		{
			float w = sprite.Texture.Width;
			float h = sprite.Texture.Height;
			// Read from the right: the quad is scaled, rotated by Degree about the sprite's
			// position, moved there, then taken through m, the view and the projection.
			Matrix4 world = projection * viewMatrix * m * Matrix4.Translation(new Vector3(sprite.PositionX, sprite.PositionY, 0))
				* Matrix4.RotationZ(BlueSkiesGame.DegreeToRadian(sprite.Degree))
				* Matrix4.Scale(new Vector3(sprite.ScaleX, sprite.ScaleY, 1));

			// CenterX 0 centres the texture on the position and -0.5 puts its left edge there; a
			// width of 64 with CenterX 0 spans -32 to 32.
			sprite.Vertices.SetVertices(0, Quad(world, -(0.5f + sprite.CenterX) * w, -(0.5f + sprite.CenterY) * h, w, h));
			graphics.SetTexture(0, sprite.Texture);
			graphics.SetVertexBuffer(0, sprite.Vertices);
			graphics.DrawArrays(DrawMode.TriangleStrip, 0, 4);
		}

		public static void FillRect(uint argb, int x, int y, int w, int h)
		{
			rectVertices.SetVertices(0, Quad(projection * viewMatrix, x, y, w, h));
			rectVertices.SetVertices(1, Colors(argb, 4));
			// With no texture bound, the rectangle shows only the argb colour at its four corners.
			graphics.SetTexture(0, null);
			graphics.SetVertexBuffer(0, rectVertices);
			graphics.DrawArrays(DrawMode.TriangleStrip, 0, 4);
		}

		public static void DrawLine(SampleSprite sprite, Vector3 a, Vector3 b)
		{
			Matrix4 m = projection * viewMatrix;
			Vector2 pa = Matrix4.TransformPoint(m, new Vector2(a.X, a.Y));
			Vector2 pb = Matrix4.TransformPoint(m, new Vector2(b.X, b.Y));

			lineVertices.SetVertices(0, new float[] { pa.X, pa.Y, pb.X, pb.Y });
			graphics.SetTexture(0, sprite.Texture);
			graphics.SetVertexBuffer(0, lineVertices);
			graphics.DrawArrays(DrawMode.Lines, 0, 2);
		}

		public static void SetFont(int font)
		{
			currentFont = font;
		}

		// A sprite of the text in the current font, centred on x (starting at x when the game aligns left)
		static SampleSprite MakeText(string text, uint argb, int x, int y)
		{
			// The width is an integer, e.g. "SCORE" at size 28 is 5 * 28 / 2 = 70 pixels; left
			// alignment then centres it at x + 35.
			int width = text.Length * currentFont / 2;
			float centerx = BlueSkiesGame.FontLeftAligned ? x + width / 2.0f : x;

			SampleSprite sprite = new SampleSprite(new Texture2D(text, width, currentFont), centerx, y);
			sprite.Vertices.SetVertices(2, Colors(argb, 4));
			if (SampleSprite.TextFlip)
				sprite.ScaleY = -1;
			return sprite;
		}

		// Keeps a text sprite under the key "{text}{x}x{y}" without drawing it
		public static SampleSprite CreateText(string text, uint argb, int x, int y)
		{
			// "HI" at 10, 20 gives "HI10x20"; the colour is not in the key, so the same text at
			// the same place keeps its first colour.
			string key = text + x + "x" + y;
			SampleSprite sprite;

			if (!textSprites.TryGetValue(key, out sprite))
			{
				sprite = MakeText(text, argb, x, y);
				textSprites.Add(key, sprite);
			}
			return sprite;
		}

		public static void DrawText(string text, uint argb, int x, int y)
		{
			DrawSprite(CreateText(text, argb, x, y));
		}

		public static void DrawTextAndRemove(string text, uint argb, int x, int y)
		{
			// Nothing is kept: the texture and buffer are made and disposed on each call.
			SampleSprite sprite = MakeText(text, argb, x, y);
			DrawSprite(sprite);
			sprite.Texture.Dispose();
			sprite.Dispose();
		}

		public static void DrawSprites()
		{
			foreach (SampleSprite sprite in textSprites.Values)
				DrawSprite(sprite);
		}

		/// <summary>
		/// The key must be built as in CreateText; an unknown key does nothing.
		/// </summary>
		public static void RemoveSprite(string key)
		{
			SampleSprite sprite;

			if (textSprites.TryGetValue(key, out sprite))
			{
				sprite.Texture.Dispose();
				sprite.Dispose();
				textSprites.Remove(key);
			}
		}

		public static int GetNumSprites()
		{
			return textSprites.Count;
		}

		public static void ClearSprite()
		{
			foreach (SampleSprite sprite in textSprites.Values)
			{
				sprite.Texture.Dispose();
				sprite.Dispose();
			}
			textSprites.Clear();
		}

		// The water: the texture coordinates ripple with WaterTime across the world under WaterCameraPosition
		public static void DrawTiledMapCaustic(SampleTiledMap map)
		{
			float[] uv = new float[map.NumVert * 2];
			for (int i = 0; i < map.NumVert; i++)
			{
				float worldx = map.Positions[i * 2] + WaterCameraPosition.X;
				float worldy = map.Positions[i * 2 + 1] + WaterCameraPosition.Y;
				// Each coordinate shifts by up to 0.1 with a sine of the other world axis over 80,
				// so the ripple repeats about every 503 world units.
				uv[i * 2] = map.TexCoords[i * 2] + 0.1f * (float)System.Math.Sin(WaterTime + worldy / 80.0f);
				uv[i * 2 + 1] = map.TexCoords[i * 2 + 1] + 0.1f * (float)System.Math.Sin(WaterTime + worldx / 80.0f);
			}
			// Stream 1 keeps the rippled values until SampleTiledMap.ReadyVertexBuffer loads
			// TexCoords again.
			map.Vertices.SetVertices(1, uv);
			DrawTiledMap(map);
		}

		// The map's first NumVert vertices, with the texture the caller bound
		public static void DrawTiledMap(SampleTiledMap map)
		{
			if (map.NumVert == 0)
				return;

			Matrix4 m = projection * viewMatrix;
			float[] p = new float[map.NumVert * 2];
			for (int i = 0; i < map.NumVert; i++)
			{
				Vector2 v = Matrix4.TransformPoint(m, new Vector2(map.Positions[i * 2], map.Positions[i * 2 + 1]));
				p[i * 2] = v.X;
				p[i * 2 + 1] = v.Y;
			}
			map.Vertices.SetVertices(0, p);
			graphics.SetVertexBuffer(0, map.Vertices);
			graphics.DrawArrays(DrawMode.Triangles, 0, map.NumVert);
		}
	}
}
