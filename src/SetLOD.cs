/*
 * On start, puts one renderer into each of the first three levels of this object's LODGroup, logs
 * each level's first renderer name and transition height, and writes the levels back.
 */
using UnityEngine;

public class SetLOD : MonoBehaviour {
	public Renderer lod0;

	public Renderer lod1;
	public Renderer lod2;
	void Start () {
		LODGroup lodGroupCom = GetComponent<LODGroup>();
		// LOD is a struct and GetLODs hands back an array of them, so the edits below take effect
		// only through SetLODs.
		LOD[] lodList = lodGroupCom.GetLODs();
		// Needs the group to already have at least three levels.
		lodList[0].renderers = new Renderer[]{ lod0 };
		lodList[1].renderers = new Renderer[]{ lod1 };
		lodList[2].renderers = new Renderer[]{ lod2 };


		for(int i=0 ; i <lodList.Length ; i++)
		{
			LOD lod = lodList[i];
			print(lod.renderers[0].gameObject.name);
			print(lod.screenRelativeTransitionHeight);

		}
		lodGroupCom.SetLODs(lodList);


	}

	void Update () {
	
	}

	/// <summary>
	/// Builds a new object with a LODGroup holding a single level at 0.7 screen height, listing the
	/// renderers of four newly created objects.
	/// </summary>
	void ForRenvidex()
	{
		GameObject go = new GameObject ();

		GameObject go0 = (new GameObject ());
		GameObject go1 = (new GameObject ());
		GameObject go2 = (new GameObject ());
		GameObject go3 = (new GameObject ());
		LODGroup lodGroupCom = go.GetComponent<LODGroup>();

		// A newly created GameObject has no LODGroup, so this branch always runs here.
		if(lodGroupCom == null)
		{
			lodGroupCom = go.AddComponent<LODGroup>();

		}
	
		LOD lod = default(LOD);

		lod.screenRelativeTransitionHeight = 0.7f;
		lod.renderers = new Renderer[]{go0.GetComponent<Renderer>(),go1.GetComponent<Renderer>(),go2.GetComponent<Renderer>(),go3.GetComponent<Renderer>()};

		LOD[] lodList = new LOD[]{ lod };
			lodGroupCom.SetLODs ( lodList );

	}

}
