/*
 * Recolours a UI graphic's vertices each time its mesh rebuilds. The lowest vertex gets
 * bottomColor and the highest gets topColor, with vertices in between blended by their height.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using RENRELOR;
using Newtonsoft.Json;
using UnityEngine.EventSystems;

namespace Race
{
	[AddComponentMenu("UI/Effects/FontColorGradient")]
	public class FontColorGradient : BaseMeshEffect
	{
		[SerializeField]
		public Color32 topColor = Color.white;
		[SerializeField]
		public Color32 bottomColor = Color.black;
		private List<UIVertex> vertices = new List<UIVertex>();

		void ChangeColor(ref List<Color32> verList, int index, Color32 color)
		{
			Color32 tempcolor = verList[index];
			tempcolor.r = color.r;
			tempcolor.g = color.g;
			tempcolor.b = color.b;
			verList[index] = tempcolor;
		}

		public override void ModifyMesh(VertexHelper helper)
		{
			if (!IsActive() || helper.currentVertCount == 0)
				return;
			vertices.Clear();
			helper.GetUIVertexStream(vertices);
			// Both extremes start at the first vertex, so each later vertex can only raise the top
			// or lower the bottom.
			float bottomY = vertices[0].position.y;
			float topY = vertices[0].position.y;

			for (int i = 1; i < vertices.Count; i++)
			{
				float y = vertices[i].position.y;
				if (y > topY)
				{
					topY = y;
				}
				else if (y < bottomY)
				{
					bottomY = y;
				}
			}

			float uiElementHeight = topY - bottomY;

			UIVertex uiVertex = new UIVertex();
			for (int i = 0; i < helper.currentVertCount; i++)
			{
				helper.PopulateUIVertex(ref uiVertex, i);
				// With the bottom at -10 and the top at 30, a vertex at 10 gets t = 0.5. Alpha is
				// blended along with the colour.
				uiVertex.color = Color32.Lerp(bottomColor, topColor, (uiVertex.position.y - bottomY) / uiElementHeight);
				helper.SetUIVertex (uiVertex, i);
			}
		}
	}
}
