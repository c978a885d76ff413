/*
 * Shows one row of a ranking list by copying four strings into four serialized labels; Awake and
 * Start do nothing.
 */
using UnityEngine;

public class UIRankItem : MonoBehaviour {
    [SerializeField]
    private UILabel lab_index;
    [SerializeField]
    private UILabel lab_name;
    [SerializeField]    
    private UILabel lab_gh;
    [SerializeField]
    private UILabel lab_time;
    
    public void Awake() {
    }

    public void Start() {
    }
    /// <summary>
    /// Each argument goes into its label unchanged, in index, name, guild, time order.
    /// </summary>
    public void SetLabel(string strIndex, string strName, string strGh, string strTime)
    {
        lab_index.text = strIndex;
        lab_name.text = strName;
        lab_gh.text = strGh;
        lab_time.text = strTime;
    }
}
