/*
 * Every LateUpdate, scans the direct children of this object and adds a UIListElementClick to each
 * child that qualifies.
 */
using UnityEngine;

public class UIListPanel : MonoBehaviour
{
    public UIListPanel()
    {
    }

    private void Start()
    {
    }

    private void LateUpdate()
    {
        AddScriptOfClick();
    }

    private void AddScriptOfClick()
    {
        for (int i = 0; i < transform.childCount; ++i)
        {
            GameObject child = transform.GetChild(i).gameObject;
            // A child qualifies if it has a BoxCollider and a GeneralStoreListElement with ItemId
            // at least 112000. Skipping children that already have a UIListElementClick prevents
            // duplicates across frames.
            if (child.GetComponent<BoxCollider>() != null && child.GetComponent<UIListElementClick>() == null && child.GetComponent<GeneralStoreListElement>() != null && child.GetComponent<GeneralStoreListElement>().ItemId >= 112000)
            {
                child.AddComponent<UIListElementClick>();
            }
        }
    }
}
