/*
 * Short logging wrappers over Unity's Debug, plus a seed-based packed RGB colour.
 */
using UnityEngine;
using System;

namespace Race {
	public class D {
		public D () {
		}

		public static void i (object log) {
			Debug.Log(log);
		}


		public static void e (object err) {
			Debug.LogError (err);
		}

		public static void c (object err) {
		}

		public static void c (string color,object err) {
		}


		public static int genRandomColor (long seed)
		{		
			// The low and high 32 bits of the seed are OR-ed into one int seed.
			System.Random ra = new System.Random((int)(seed & 0xffffffffL) | (int)(seed >> 32));
			int r = ra.Next(255);
			int g = ra.Next(255);
			int b = ra.Next(255);
			// When r+g is above 400, blue becomes r+g-400, so r=250 and g=220 give b=70.
			b = (r + g <= 400) ? b : r+g-400;
			b = (b <= 255) ? b : 255;

			return toHex(r,g,b);
		}
		
		public static int toHex (int r,int g,int b) {
			return (r<<16)|(g<<8)| b;
		}
	} 
}
