/*
 * Holds a folder path and a list of named scene entries, each with a flag, as a Unity asset whose
 * list can be sorted by name.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SceneData : ScriptableObject
{

    [SerializeField] public string folderpath;

    [SerializeField]
    private List<SceneInfo> sceneinfos = new List<SceneInfo>();

    /// <summary>
    /// SceneInfoリストを返す
    /// </summary>
    public List<SceneInfo> SceneInfos { get { return sceneinfos; } }

    /// <summary>
    /// SceneInfoをソートする
    /// </summary>
    public void InfoSort()
    {
        // Sorting puts a new list in the field, so a list taken earlier from SceneInfos keeps its
        // old order.
        if (sceneinfos.Count > 0)
            sceneinfos = sceneinfos.OrderBy(info => info.name).ToList();
    }

    [System.Serializable]
    public class SceneInfo
    {
        public string name;     //名前
        public bool iseneble;   //フラグ

        public SceneInfo(string _name, bool _iseneble)
        {
            name = _name;
            iseneble = _iseneble;
        }
    }


}
