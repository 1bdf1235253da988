/*
 * Scales each material's "_Alpha" shader value by a fade factor, or puts back the stored original
 * alpha values.
 */
using UnityEngine;
using System.Collections.Generic;

public class CarFadeIn : MonoBehaviour {

	private List<Material> m_mats = null;
	private List<float> m_org_alpha = null;

	float alpha = 0.5f;

	void Start () {

	}

	void Update () {
	}

	void OnDestroy () {
	}

	protected void restore () {
		for (int i = 0 ; i < m_mats.Count ; i++) {
			m_mats[i].SetFloat("_Alpha",m_org_alpha[i]);
		}
	}

	protected void updateAlpha () {
		for (int i = 0 ; i < m_mats.Count ; i++) {
			// The two lists must line up by index; with alpha 0.5, a stored 0.8 becomes 0.4.
			m_mats[i].SetFloat("_Alpha",m_org_alpha[i]*alpha);
		}
	}
}
