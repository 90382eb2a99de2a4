/*
 * Tracks touches over a fixed set of screen rectangles used as buttons. Each Touch_Click holds a
 * rectangle in GUI coordinates (origin top-left), the finger it follows and a state;
 * touch_sys.Update must run once per frame before states or positions are read, and every accessor
 * indexes the button list by id. The getters report where the followed finger is relative to its
 * button, or zero when that finger is gone.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TouchSystem
{
	public class touch_sys
	{
	
		
		
		/// <summary>
		/// N buttons are created with empty rects; ids passed to the other methods must be below N.
		/// </summary>
		public touch_sys(int N = 1)
		{
			
			for(int i=0;i<N;i++)
			{
				buttons.Add(new Touch_Click());
			}
			
		}
		
		class Touch_Click
		{
			
			Rect rect;
			public TouchCheck active;
			int id_touch = -1;
			
			public Touch_Click()
			{}
			
			public void Set(int x,int y,int w,int h)
			{
			
				rect.Set(x,y,w,h);
			
			}
			
			public void Set(Rect rect)
			{
				this.rect = rect;
			}
			
			public Rect Get_Rect()
			{
			
				return rect;
			
			}
			
			public void Reset()
			{
				active = TouchCheck.None;
				id_touch = -1;
			}
			
			public Vector2 GetVector()
			{
				int j;
				
				Vector2 pos = Vector2.zero,temp_pos = Vector2.zero;
				
				for(j=0;j<Input.touchCount;j++)
				{
					if(id_touch == Input.touches[j].fingerId)
					{
						pos.Set(Input.touches[j].position.x,Screen.height-Input.touches[j].position.y);
						break;
					}
				}
				
				if(j < Input.touchCount)
				{

					// Maps the rect centre to (0,0) and its edges to ±1; e.g. rect (0,0,100,100)
					// and a touch at (75,50) give (0.5,0).
					temp_pos.Set( (pos.x-rect.center.x) / (rect.width/2),
								  (pos.y-rect.center.y) / (rect.height/2));
					
					return temp_pos;
				}
				else
				return Vector2.zero;
				
			}
			
			public Vector2 GetZetta()
			{
				int j;
				Vector2 pos = Vector2.zero,temp_pos = Vector2.zero;
				
				for(j=0;j<Input.touchCount;j++)
				{
					if(id_touch == Input.touches[j].fingerId)
					{
						
						pos.Set(Input.touches[j].position.x,Screen.height-Input.touches[j].position.y);
						
						break;
					}
				}
				
				if(j < Input.touchCount)
				{
					// Rearranges to 2*(pos-rect.min)/size - 1, so it returns the same value as
					// GetVector.
					temp_pos.Set(((rect.x-pos.x)/rect.width+0.5f)*2,
								  ((rect.y-pos.y)/rect.height+0.5f)*2);
					
					return -temp_pos;
				}
				else
				return Vector2.zero;
				
			}
			
			public Vector2 GetDelta()
			{
				int j;
				Vector2 pos = Vector2.zero;
				
				for(j=0;j<Input.touchCount;j++)
				{
					if(id_touch == Input.touches[j].fingerId)
					{
						pos = Input.touches[j].deltaPosition;
						break;
					}
				}
				
				if(j < Input.touchCount)
				{
					return pos;
				}
				else
				return Vector2.zero;
				
			}
			
			public Vector2 GetAlpha()
			{
				int j;
				Vector2 pos = Vector2.zero;
				
				for(j=0;j<Input.touchCount;j++)
				{
					if(id_touch == Input.touches[j].fingerId)
					{
						pos = Input.touches[j].deltaPosition;
						break;
					}
				}
				
				// Delta in pixels divided by the rect size, so a drag across the full width gives
				// an x of 1.
				pos.Set(pos.x/rect.width,
							pos.y/rect.height);
				
				if(j < Input.touchCount)
				{
					return pos;
				}
				else
				return Vector2.zero;
				
			}
			
			/// <summary>
			/// The first touch inside the rect decides the state: Press when no finger was
			/// followed, Check when one was, and that finger becomes the followed one. With no
			/// touch inside, a followed finger yields Relase for one frame, then None.
			/// </summary>
			public void Update()
			{
				
				int j;
				Vector2 pos = Vector2.zero;
				
				for(j=0;j<Input.touchCount;j++)
				{
					pos.Set(Input.touches[j].position.x,Screen.height-Input.touches[j].position.y);
					
					if(rect.Contains(pos))
					{
						if(id_touch == -1)
						{
							active = TouchCheck.Press;	
						}
						else{
							active = TouchCheck.Check;	
						}
						
					id_touch = Input.touches[j].fingerId;
						break;
					}
					
					
				}
			
				if(j == Input.touchCount)
				{
						if(id_touch > -1)
						{
							active = TouchCheck.Relase;	
						}
						else{
							active = TouchCheck.None;	
						}
					id_touch = -1;
				}
			}
		
		}
		
		List<Touch_Click> buttons = new List<Touch_Click>();
		
		public void Set_rect(int id,int x,int y,int w,int h) {
			
			buttons[id].Set(x,y,w,h);
			
		}
		
		public void Set_rect(int id,Rect rect) {
			
			buttons[id].Set(rect);
			
		}
		
		public Vector2 Get_vector(int id) {
			
			return buttons[id].GetVector();
			
		}
		
		public Vector2 Get_delta(int id) {
			
			return buttons[id].GetDelta();
			
		}

		public Vector2 Get_alpha(int id) {
			
			return buttons[id].GetAlpha();
			
		}

		public Vector2 Get_zetta(int id) {
			
			return buttons[id].GetZetta();
			
		}
		
		public TouchCheck Get_activ(int id) {
			
			return buttons[id].active;
			
		}
		
		public Rect Get_Rect(int id) {
			
			return buttons[id].Get_Rect();
			
		}
		
		public void Update() {
			foreach (Touch_Click item in buttons) {
				
				item.Update();
				
			}
		}
		
		public void Reset() {
			
			foreach (Touch_Click item in buttons) {
				
				item.Reset();
				
			}
			
		}
		
	}

}
