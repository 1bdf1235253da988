/*
 * Scrolls a water material's waves, also in edit mode. Each frame it reads WaveSpeed and
 * _WaveScale from the renderer's shared material and writes back a four-part wave scale and a
 * wrapped offset.
 */
using System;
using UnityEngine;

namespace Race
{
	[ExecuteInEditMode]
	public class Water : MonoBehaviour {

		Material mat;

		void Start () {
			if(!GetComponent<Renderer>() )
				return;
			// sharedMaterial is used, so the offsets change every renderer that shares this
			// material.
			mat = GetComponent<Renderer>().sharedMaterial;

		}

		void Update () {
			if(!mat)
				return;

			Vector4 waveSpeed = mat.GetVector("WaveSpeed");
			float waveScale = mat.GetFloat("_WaveScale");
			// The last two parts are 0.4 and 0.45 of the base, e.g. scale 0.1 gives (0.1, 0.1,
			// 0.04, 0.045).
			Vector4 _WaveScale4 = new Vector4(waveScale, waveScale, waveScale * 0.4f, waveScale * 0.45f);

			// Time since level load, and do intermediate calculations with doubles
			double t = Time.timeSinceLevelLoad / 20.0;
			// IEEERemainder by 1 wraps each offset into [-0.5, 0.5] so values stay small as time
			// grows, e.g. 2.7 becomes -0.3.
			Vector4 _WaveOffset = new Vector4(
				(float)Math.IEEERemainder(waveSpeed.x * _WaveScale4.x * t, 1.0),
				(float)System.Math.IEEERemainder(waveSpeed.y * _WaveScale4.y * t, 1.0),
				(float)System.Math.IEEERemainder(waveSpeed.z * _WaveScale4.z * t, 1.0),
				(float)System.Math.IEEERemainder(waveSpeed.w * _WaveScale4.w * t, 1.0)
			);

			mat.SetVector("_WaveOffset", _WaveOffset);
			mat.SetVector("_WaveScale4", _WaveScale4);
		}
	}

}
