/*
 * Keeps an ordered list of menu buttons, animates and draws them, and hit-tests a screen point to
 * choose which one is highlighted. CheckHighlight sets SelectedButton from a position; Update then
 * grows the matching button's Scale toward 1.1 and shrinks the others back to 1.0, and Draw gives
 * the selected one its highlight texture. CurrentButton wraps over the list size in NextButton and
 * PreviousButton, and no method here reads it or CurrentPage.
 */
using System;
using System.Collections.Generic;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;

namespace BlueSkies
{
	public class ButtonSystem
	{
		/// <summary>
		/// Buttons in creation order; every walk goes front to back, so when two visible buttons
		/// overlap a point the later one wins the hit test.
		/// </summary>
		LinkedList<GameButton> ButtonList;
		
		public int SelectedButton;
		public int CurrentButton;
		public int CurrentPage;
		
		public ButtonSystem()
		{	
			ButtonList = new LinkedList<GameButton>();

			// -1 stands for "nothing highlighted", and CheckHighlight resets to it before each
			// test.
			SelectedButton = -1;
		}

		/// <summary>
		/// The number is the id compared with SelectedButton, not a list index; new buttons are
		/// visible at scale 1 and drawn after all earlier ones.
		/// </summary>
		public GameButton CreateButton(int texture, int highlight, Vector2 position, int number)
		{
			GameButton b = new GameButton();

			b.Texture = texture;
			b.TextureHi = highlight;
			b.ButtonNumber = number;
			b.Position = position;
			b.Visible = true;
			b.Scale = 1;
			this.AddItem(b);	
			return b;
		}
		
		public void AddItem(GameButton gb)
		{
			ButtonList.AddLast(gb);
		}
		
		public void Update(float dTime)
		{
	        LinkedListNode<GameButton> current = ButtonList.First;
	        
	        while (current != null)
	        {
	        	GameButton gb = current.Value;
	        	// Growth is 2 per unit of dTime, capped at 1.1: from 1.0 with dTime 0.02 it goes
	        	// 1.04, 1.08, then 1.1.
	        	if (this.SelectedButton == gb.ButtonNumber)
	        	{
	        		gb.Scale += 2.0f * dTime;
	        		if (gb.Scale > 1.1f)
	        			gb.Scale = 1.1f;
	        	}
	        	else
		        	if (gb.Scale > 1.0f)
		        	{
			        	// Shrinking is four times slower than growth, so 1.1 back to 1.0 takes 0.2
			        	// units of dTime.
			        	gb.Scale -= 0.5f * dTime;
			        	if (gb.Scale < 1.0f) 
			        		gb.Scale = 1.0f;
		        	}
	        	current = current.Next;
	  	        
	        }
			
		}

		public void Draw()
		{
	        LinkedListNode<GameButton> current = ButtonList.First;
	        
			Vector2 center;

			
	        while (current != null)
	        {
	        	GameButton gb = current.Value;
				
				GameTexture gt = null;
				 
		        	// The texture is picked before the Visible check, so a hidden button still
		        	// needs a valid texture index.
		        	if (this.SelectedButton == gb.ButtonNumber)
						gt = BlueSkiesGame.Textures[gb.TextureHi];
					else
						gt = BlueSkiesGame.Textures[gb.Texture];
					

				// A quarter of the texture size is added, so a 200x100 texture at (400,300) is
				// drawn at (450,325).
				center.X = gb.Position.X + gt.Texture.Width/4;
				center.Y = gb.Position.Y + gt.Texture.Height/4;

				if (gb.Visible)
					gt.drawAtPointScale(center.X, center.Y, gb.Scale, 0);
				
	        	current = current.Next;
	        }
		}
		
		public int GetNumButtons()
		{
			return ButtonList.Count;
		}

		public void RemoveAllButtons()
		{
	        LinkedListNode<GameButton> current = ButtonList.First;
	        
	        while (current != null)
	        {
	        	current = current.Next;
	        }
			
			ButtonList.Clear();
		}
		
		// Next button, rotate highlight
		public void NextButton()
		{		
			// With no buttons this sets 0, and PreviousButton sets -1.
			CurrentButton++;

			if (CurrentButton >= ButtonList.Count)
				CurrentButton = 0;
		}
		
		// Previous button, rotate highlight
		public void PreviousButton()
		{
			CurrentButton--;
			if (CurrentButton < 0)
				CurrentButton = ButtonList.Count-1;
		}
		
		public void CheckHighlight(int positionx, int positiony)
		{
	        LinkedListNode<GameButton> current = ButtonList.First;
			// Reset first so a point over no button clears the highlight.
			SelectedButton = -1;
	        while (current != null)
	        {
		        	GameButton gb = current.Value;
		        	// The box is the normal texture's full size centred on Position with edges
		        	// excluded: a 100x50 texture at (200,200) accepts x in (150,250) and y in
		        	// (175,225); hidden buttons never match.
		        	Texture2D gt = BlueSkiesGame.Textures[gb.Texture].Texture;

					int halfw= (int)(gt.Width*0.5f);
					int halfh = (int)(gt.Height*0.5f);
					
		        	if (positionx > gb.Position.X - halfw &&
		        	    positionx < gb.Position.X + halfw &&
		        	    positiony > gb.Position.Y - halfh &&
		        	    positiony < gb.Position.Y + halfh &&
		        	    gb.Visible == true)
		        	{
		        		
						SelectedButton = gb.ButtonNumber;
		        	}
		  	        
		        	current = current.Next;
	        }
		}

		
	}
}
