using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The crista board of the equipment screen: its background and the nodes on it, each a child of
/// the background named by its node id.
/// </summary>
public class UIEquipCristaPanel : MonoBehaviour
{
    [SerializeField]
    private GameObject cristaBg;

    private readonly Dictionary<int, GameObject> nodeDic = new Dictionary<int, GameObject>();

    void Awake()
    {
        foreach (Transform node in cristaBg.transform)
        {
            int id;
            if (int.TryParse(node.name, out id))
                nodeDic[id] = node.gameObject;
        }
    }

    public GameObject getcristaBg()
    {
        return cristaBg;
    }

    public Dictionary<int, GameObject> getnodeDic()
    {
        return nodeDic;
    }
}
