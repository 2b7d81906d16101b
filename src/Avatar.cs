	/*
	 * Loads one character's set of face textures, named from a path prefix, and draws whichever
	 * face is current at a set scale. Load fills all six face slots, LoadHarris fills four and
	 * LoadEvil two. Whichever is used sets the normal face and a random first blink delay. Update
	 * then toggles between the normal and blink faces while the state is 0. One of the Load
	 * methods has to run before Draw, since Faces starts empty.
	 */
	namespace BlueSkies
	{
	using System;
	
	using Sce.PlayStation.Core;
	using Sce.PlayStation.Core.Graphics;
	
	
	public class Avatar
	{
		/// <summary>
		/// PrefixName is the part of every texture path that differs between characters.
		/// </summary>
		public string PrefixName;
		public string PrintName;
		public int CurrentFace;
		public int CurrentState;
		/// <summary>
		/// BlinkTime counts down in the same units as the time passed to Update. When it drops
		/// below zero, the face toggles between normal and blink.
		/// </summary>
		public float BlinkTime;
		
		public bool Blinking;
		
		public int SpeechSound;
		
		public float Scale;
		
		/// <summary>
		/// The face constants double as indexes into Faces, so they must stay within 0..5 to fit
		/// the six-slot array.
		/// </summary>
		public const int kFace_Normal = 0;
		public const int kFace_Blink = 1;
		public const int kFace_Speak = 2;
		public const int kFace_Frustrated = 3;
		public const int kFace_Smile = 4;
		public const int kFace_Gasp = 5;
	
		public GameTexture[] Faces = new GameTexture[6];
	
		/// <summary>
		/// Scale starts at 1, so Draw renders at the texture's own size until a caller changes it.
		/// No textures load here.
		/// </summary>
		public Avatar (string name)
		{
			PrefixName = name;
			Scale = 1;
		}
		
		public void Load()
		{
			// Each path is the content folder, the prefix and a face suffix. A prefix of "Pilot"
			// gives /Application/content/Pilot_Normal.png.
			string normalname = String.Format("/Application/content/{0:s}_Normal.png", PrefixName);
			string blinkname = String.Format("/Application/content/{0:s}_Blink.png", PrefixName);
			string speakname = String.Format("/Application/content/{0:s}_Speak.png", PrefixName);
			string gaspname = String.Format("/Application/content/{0:s}_Gasp.png", PrefixName);
			string frustratedname = String.Format("/Application/content/{0:s}_Frustrated.png", PrefixName);
			string smilename = String.Format("/Application/content/{0:s}_Smile.png", PrefixName);
			
			// Each face gets a new GameTexture. Init runs only after Texture is assigned and set
			// to clamp, so sampling at the quad's edges does not wrap to the opposite side.
			Faces[kFace_Normal] = new GameTexture();
			Faces[kFace_Normal].Texture = new Texture2D(normalname, false);
			Faces[kFace_Normal].Texture.SetWrap(TextureWrapMode.ClampToEdge);
			Faces[kFace_Normal].Init();
			
			Faces[kFace_Blink] = new GameTexture();
			Faces[kFace_Blink].Texture = new Texture2D(blinkname, false);
			Faces[kFace_Blink].Texture.SetWrap(TextureWrapMode.ClampToEdge);
			Faces[kFace_Blink].Init();
			
			Faces[kFace_Speak] = new GameTexture();
			Faces[kFace_Speak].Texture = new Texture2D(speakname, false);
			Faces[kFace_Speak].Texture.SetWrap(TextureWrapMode.ClampToEdge);
			Faces[kFace_Speak].Init();
			
			Faces[kFace_Gasp] = new GameTexture();
			Faces[kFace_Gasp].Texture = new Texture2D(gaspname, false);
			Faces[kFace_Gasp].Texture.SetWrap(TextureWrapMode.ClampToEdge);
			Faces[kFace_Gasp].Init();
			
			Faces[kFace_Frustrated] = new GameTexture();
			Faces[kFace_Frustrated].Texture = new Texture2D(frustratedname, false);
			Faces[kFace_Frustrated].Texture.SetWrap(TextureWrapMode.ClampToEdge);
			Faces[kFace_Frustrated].Init();
			
			Faces[kFace_Smile] = new GameTexture();
			Faces[kFace_Smile].Texture = new Texture2D(smilename, false);
			Faces[kFace_Smile].Texture.SetWrap(TextureWrapMode.ClampToEdge);
			Faces[kFace_Smile].Init();
			
			CurrentFace = kFace_Normal;

			Blinking = false;
			// Next(6) yields 0 to 5, so avatars loaded together blink at different times from the
			// start.
			BlinkTime = BlueSkiesGame.randNum.Next(6);
		}
		
		/// <summary>
		/// Only the Normal, Blink, Speak and Gasp slots are filled here. On a fresh Avatar the
		/// Frustrated and Smile slots stay null, so SetFace must not pick them before Draw.
		/// </summary>
		public void LoadHarris()
		{
			string normalname = String.Format("/Application/content/{0:s}_Normal.png", PrefixName);
			string blinkname = String.Format("/Application/content/{0:s}_Blink.png", PrefixName);
			string speakname = String.Format("/Application/content/{0:s}_Speak.png", PrefixName);
			string gaspname = String.Format("/Application/content/{0:s}_Gasp.png", PrefixName);
			
			Faces[kFace_Normal] = new GameTexture();
			Faces[kFace_Normal].Texture = new Texture2D(normalname, false);
			Faces[kFace_Normal].Texture.SetWrap(TextureWrapMode.ClampToEdge);
			Faces[kFace_Normal].Init();
			
			Faces[kFace_Blink] = new GameTexture();
			Faces[kFace_Blink].Texture = new Texture2D(blinkname, false);
			Faces[kFace_Blink].Texture.SetWrap(TextureWrapMode.ClampToEdge);
			Faces[kFace_Blink].Init();
			
			Faces[kFace_Speak] = new GameTexture();
			Faces[kFace_Speak].Texture = new Texture2D(speakname, false);
			Faces[kFace_Speak].Texture.SetWrap(TextureWrapMode.ClampToEdge);
			Faces[kFace_Speak].Init();

			Faces[kFace_Gasp] = new GameTexture();
			Faces[kFace_Gasp].Texture = new Texture2D(gaspname, false);
			Faces[kFace_Gasp].Texture.SetWrap(TextureWrapMode.ClampToEdge);
			Faces[kFace_Gasp].Init();
			
			CurrentFace = kFace_Normal;

			Blinking = false;
			BlinkTime = BlueSkiesGame.randNum.Next(6);
		}
		
		/// <summary>
		/// Only Normal and Blink are filled, which is enough for the blink cycle in Update.
		/// </summary>
		public void LoadEvil()
		{
			string normalname = String.Format("/Application/content/{0:s}_Normal.png", PrefixName);
			string blinkname = String.Format("/Application/content/{0:s}_Blink.png", PrefixName);
			
			Faces[kFace_Normal] = new GameTexture();
			Faces[kFace_Normal].Texture = new Texture2D(normalname, false);
			Faces[kFace_Normal].Texture.SetWrap(TextureWrapMode.ClampToEdge);
			Faces[kFace_Normal].Init();
			
			Faces[kFace_Blink] = new GameTexture();
			Faces[kFace_Blink].Texture = new Texture2D(blinkname, false);
			Faces[kFace_Blink].Texture.SetWrap(TextureWrapMode.ClampToEdge);
			Faces[kFace_Blink].Init();
			
			CurrentFace = kFace_Normal;

			Blinking = false;
			BlinkTime = BlueSkiesGame.randNum.Next(6);
		}
		
		/// <summary>
		/// Draws whatever CurrentFace indexes, so that slot must hold a loaded texture.
		/// </summary>
		public void Draw(Vector2 p)
		{
			GameTexture g = Faces[CurrentFace];
			
			g.drawAtPointScale(p.X, p.Y, Scale, 0);
		}
		
		/// <summary>
		/// There is no range check: facenum indexes Faces directly on the next Draw.
		/// </summary>
		public void SetFace(int facenum)
		{
			CurrentFace = facenum;
		}

		/// <summary>
		/// Only state 0 has behaviour. In it, a face set by a caller is replaced at the next blink
		/// toggle. In any other state the face stays as set.
		/// </summary>
		public void Update(float time)
		{
			switch (CurrentState)
			{
				case 0:
					BlinkTime -= time;
					if (BlinkTime < 0)
					{
						if (Blinking == true)
						{
							SetFace(kFace_Normal);
							// Eyes stay open for 1 to 6 units. For example, Next returning 2 gives
							// 3 units before the next blink.
							BlinkTime = 1 + BlueSkiesGame.randNum.Next(6);
							Blinking = false;
						}
						else
						{
							SetFace(kFace_Blink);
							// The blink lasts 0.1 units. With BlinkTime 0.05 and time 0.1, it
							// drops to -0.05, the blink face shows, and BlinkTime resets to 0.1.
							BlinkTime = 0.1f;
							Blinking = true;
						}
					}
					break;
			}
		}
		
		/// <summary>
		/// Setting any nonzero state stops the automatic blinking.
		/// </summary>
		public void SetState(int newstate)
		{
			CurrentState = newstate;
		}
	}
}
