using UnityEngine;

/// <summary>
/// Sits on a label and shows the System text of its key: the key the view gave it, from the
/// start, or the one setKey gives it later.
/// </summary>
public class LocalizeText : MonoBehaviour
{
    [SerializeField]
    private string key;

    void Start()
    {
        if (!string.IsNullOrEmpty(key))
            setKey(key);
    }

    public void setKey(string key)
    {
        this.key = key;
        SystemTextManager texts = (SystemTextManager)Singleton<LocalizeManager>.Instance.Get(LocalizeManager.LocalizeType.System);
        GetComponent<UILabel>().text = texts.Get(key);
    }
}
