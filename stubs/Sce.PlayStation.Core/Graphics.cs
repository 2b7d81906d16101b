// Stands in for the PlayStation Mobile runtime: Sce.PlayStation.Core.Graphics. Nothing is rasterised.
// Vertex positions are screen pixels (960x544, origin top-left). Each draw call of a frame is kept as
// what was drawn (the texture's file under /Application, the text of a texture made from text, or
// "rect" and its colour when no texture is bound) and the centre of its vertices, for the input line `screen`.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace Sce.PlayStation.Core.Graphics
{
	public enum TextureWrapMode { ClampToEdge, Repeat }

	public enum TextureFilterMode { Nearest, Linear }

	public enum DrawMode { Lines, Triangles, TriangleStrip }

	public enum VertexFormat { Float2, Float4 }

	public class Texture2D
	{
		public int Width;
		public int Height;
		internal string Name;

		// Opens an image file; the size comes from its PNG header. A missing file throws, as on the device.
		public Texture2D(string fileName, bool mipmap)
		{
			byte[] header = new byte[24];
			using (FileStream file = File.OpenRead(fileName))
				file.ReadExactly(header, 0, 24);
			Width = (header[16] << 24) | (header[17] << 16) | (header[18] << 8) | header[19];
			Height = (header[20] << 24) | (header[21] << 16) | (header[22] << 8) | header[23];
			Name = Device.NameOf(fileName);
		}

		// A texture made from text; the stand-in keeps the text in place of its pixels.
		public Texture2D(string text, int width, int height)
		{
			Width = width;
			Height = height;
			Name = "\"" + text + "\"";
		}

		public void SetWrap(TextureWrapMode mode)
		{
		}

		public void SetFilter(TextureFilterMode mag, TextureFilterMode min, TextureFilterMode mip)
		{
		}

		public void Dispose()
		{
		}
	}

	public class VertexBuffer
	{
		internal VertexFormat[] Formats;
		internal float[][] Streams;

		public VertexBuffer(int vertexCount, params VertexFormat[] formats)
		{
			Formats = formats;
			Streams = new float[formats.Length][];
		}

		public void SetVertices(int stream, float[] vertices)
		{
			Streams[stream] = vertices;
		}

		public void Dispose()
		{
		}
	}

	public class GraphicsContext
	{
		Texture2D texture;
		VertexBuffer buffer;
		List<string> frame = new List<string>();
		Stopwatch clock = Stopwatch.StartNew();
		long lastSwap;

		public void SetClearColor(float r, float g, float b, float a)
		{
		}

		public void Clear()
		{
			frame.Clear();
		}

		public void SetTexture(int unit, Texture2D t)
		{
			if (unit == 0)
				texture = t;
		}

		public void SetVertexBuffer(int index, VertexBuffer b)
		{
			buffer = b;
		}

		public void DrawArrays(DrawMode mode, int first, int count)
		{
			float[] positions = buffer.Streams[0];
			float x = 0, y = 0;
			for (int i = first; i < first + count; i++)
			{
				x += positions[i * 2];
				y += positions[i * 2 + 1];
			}
			string what;
			if (texture != null)
				what = texture.Name;
			else
			{
				int c = Array.IndexOf(buffer.Formats, VertexFormat.Float4);
				float[] colors = buffer.Streams[c];
				what = string.Format("rect 0x{0:X2}{1:X2}{2:X2}{3:X2}", (int)Math.Round(colors[first * 4 + 3] * 255),
					(int)Math.Round(colors[first * 4] * 255), (int)Math.Round(colors[first * 4 + 1] * 255), (int)Math.Round(colors[first * 4 + 2] * 255));
			}
			frame.Add(string.Format("{0} {1},{2}", what, (int)Math.Round(x / count), (int)Math.Round(y / count)));
		}

		// Shows the frame and holds the device's 60 frames a second.
		public void SwapBuffers()
		{
			Device.LastFrame = new List<string>(frame);
			long wait = lastSwap + Stopwatch.Frequency / 60 - clock.ElapsedTicks;
			if (wait > 0)
				Thread.Sleep((int)(wait * 1000 / Stopwatch.Frequency));
			lastSwap = clock.ElapsedTicks;
		}

		public void Dispose()
		{
		}
	}
}
