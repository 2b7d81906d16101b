/*
 * Wraps a Texture2D with one reusable sprite and one lazily made tile map for drawing through
 * SampleDraw. Init must run after Texture and UVScale are set, since the sprite draw methods write
 * into the sprite it builds. Each call overwrites the sprite's position and sometimes scale and
 * angle, so settings carry over between calls. drawSheet draws one cell of a tile grid, and
 * drawInRectColor packs colour parts into one value and fills a rectangle.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Environment;

namespace BlueSkies
{
	public class GameTexture
	{
		public Texture2D Texture;

		public int tilewidth;
		public int tileheight;

		public int numTilesX;
		public int numTilesY;

		public float tileW, tileH;

		public float tilescale;
		public float MaxAnimation;
		public float UVScale;

		public SampleSprite sprite;
		public SampleTiledMap sheet;

		public GameTexture ()
		{
			// At exactly 1, Init uses the constructor without a UV scale.
			UVScale = 1;
		}

		public void Init()
		{
	        if (UVScale == 1.0f )
	        	sprite = new SampleSprite(Texture, 0, 0);
	        else
	        	sprite = new SampleSprite(Texture, 0, 0, UVScale);
		}
		
		/// <summary>
		/// Scale, angle and centre stay as the last call on this sprite left them.
		/// </summary>
		public void drawAtPoint(float posx, float posy)
		{
			if (Texture == null)
				return;
			sprite.PositionX = posx;
			sprite.PositionY = posy;
			SampleDraw.DrawSprite(sprite);
		}
		
		public void drawAtPoint(float posx, float posy, Matrix4 m)
		{
			if (Texture == null)
				return;
			
			sprite.PositionX = posx;
			sprite.PositionY = posy;
			sprite.ScaleX = 1;
			sprite.ScaleY = 1;
			sprite.Degree = 0;
			SampleDraw.DrawSprite(sprite, m);
		}
		
		public void drawAtPointClip2(float posx, float posy, int y)
		{
			// Flips y against a 480 height into the local copy only; nothing is drawn.
			posy = 480-posy;
		}
		
		public void drawAtPointScale(float posx, float posy, float scale, float degrees)
		{
			if (Texture == null)
				return;
			
			sprite.PositionX = posx;
			sprite.PositionY = posy;
			sprite.CenterX = 0;
			sprite.CenterY = 0;
			sprite.ScaleX = scale;
			sprite.ScaleY = scale;
			sprite.Degree = degrees;
			SampleDraw.DrawSprite(sprite);
		}
		
		public void drawInRect(float posx, float posy, int w, int h)
		{
		}
		
		public void drawSheet(float posx, float posy, int tile, float scale)
		{
			if (Texture == null)
				return;
			if (sheet == null)
				sheet = new SampleTiledMap(Texture, 0, 0);
			
			float w = tilewidth * scale;
			float h = tileheight * scale;
			// Tiles count row by row: with numTilesX 4, tile 6 is column 2, row 1, so u is 2*tileW
			// and v is tileH. The target rectangle is centred on the point and scaled from the
			// tile size.
			float u = (tile % numTilesX) * tileW;
			float v = (tile / numTilesX) * tileH;
			
			sheet.SetTile(0, new Rectangle(posx - w/2, posy - h/2, w, h), new Rectangle(u, v, u + tileW, v + tileH));
			sheet.ReadyVertexBuffer();
			sheet.NumVert = 6;
			SampleDraw.graphics.SetTexture(0, Texture);
			SampleDraw.DrawTiledMap(sheet);
		}
		
		public void drawCausticTile(float x, float y, float a1, float a2, float a3, float a4, float waveoffset)
		{
		}
		
		public void drawInRectAlphaWater(float y, float a)
		{
		}
		
		public void drawInRectColor(int x, int y, int w, int h, uint r2, uint g2, uint b2, uint a2)
		{
	        // Packs bytes as alpha, red, green, blue: r 255, g 0, b 0, a 255 gives 0xFFFF0000;
	        // parts above 255 spill into the next byte.
	        uint col = (r2 << 16) + (g2 << 8) + b2 + (a2 << 24);
	        
			SampleDraw.FillRect(col, x, y, w, h);
		}
	}
}
