/*
 * Serializable data types describe inline sprites in UI text: tag info, per-sprite mesh data and
 * atlas entries. A ScriptableObject holds a source texture with its list of entries, and
 * SpriteGraphic is a MaskableGraphic that draws with that asset's texture.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class SpriteTagInfor
{
	public string name;
	public int ID;
	public int index;
	public Vector2 size;
}

[Serializable]
public class InlineSpriteInfor
{
	public Vector3 textpos;
	public Vector3[] vertices;
	public Vector2[] uv;
	public int[] triangles;
	public string name;
}

[Serializable]
public class SpriteAssetInfor
{
	public int ID;
	public string name;
	public Vector2 pivot;
	public Rect rect;
	public Sprite sprite;
}

public class SpriteGraphic : MaskableGraphic
{
	public UGUISpriteAsset m_spriteAsset;

	public override Texture mainTexture
	{
		get
		{
			// Falls back to the built-in white texture when there is no asset or the asset has no
			// texture, so the graphic still has something to draw with.
			if (m_spriteAsset == null)
			{
				return s_WhiteTexture;
			}
			if (m_spriteAsset.texSource == null)
			{
				return s_WhiteTexture;
			}
			return m_spriteAsset.texSource;
		}
	}

	/// <summary>
	/// Left empty so that resizing the rect does not run the base graphic's own handling.
	/// </summary>
	protected override void OnRectTransformDimensionsChange()
	{
	}

	/// <summary>
	/// Public wrapper that lets other code run the protected base material update.
	/// </summary>
	public void UpdateMaterial()
	{
		base.UpdateMaterial();
	}
}

public class UGUISpriteAsset : ScriptableObject
{
	public Texture texSource;

	public List<SpriteAssetInfor> listSpriteAssetInfor;
}
