/*
 * GuideUI pairs a GameObject with a path string; MakeGuide keeps a serialized, inspector-editable
 * list of these pairs.
 */
using UnityEngine;
using System.Collections.Generic;



[System.Serializable]
public class GuideUI
{
    public GameObject go;
    public string path;


    public GuideUI(GameObject go,string path)
    {
        this.go = go;
        this.path = path;
    }
}

public class MakeGuide :MonoBehaviour
{

    public List<GuideUI> guideList = new List<GuideUI>();

}
