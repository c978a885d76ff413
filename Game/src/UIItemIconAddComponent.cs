/*
 * Keeps click handling on this object's item icons in step with their IDs, rechecking every frame
 * while the object has children. GetAllItemIcon collects the active direct children that carry
 * both UIIcon and UIItemIconID. AddColliderOfItemIcon then gives icons with an ID above 10 a
 * BoxCollider and a UIItemIconClick, and removes both from the other icons.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIItemIconAddComponent : MonoBehaviour {

    //Icon用のList
    List<GameObject> itemIcon = new List<GameObject>();

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        //Childがいるかいないかで判定
        if (transform.childCount != 0)
        {
            // Runs each frame, so icons that are added or re-labelled later are picked up without
            // an explicit call.
            AddColliderOfItemIcon();
        }
	}

    //IconのListを返すメソッド
    public List<GameObject> GetAllItemIcon()
    {
        //ItemListで渡す用のList
        List<GameObject> itemIcons = new List<GameObject>();
        
        //子供がいるかいないか判定
        if (transform.childCount != 0)
        {
            //子供がある場合
            for(int i = 0; i < transform.childCount; i++)
            {
                //Icon判定
                if (transform.GetChild(i).GetComponent<UIIcon>() != null && 
                    transform.GetChild(i).gameObject.activeSelf && 
                    transform.GetChild(i).GetComponent<UIItemIconID>() != null)
                {
                    //見つけたらListに代入
                    itemIcons.Add(transform.GetChild(i).gameObject);
                }
            }
        }
        // Inactive children and children lacking either component are left out, so the list is
        // empty when nothing qualifies.
        return itemIcons;
    }

    //アイコンにClick判定を付けるメソッド
    public void AddColliderOfItemIcon()
    {
        //Iconを取得する
        itemIcon = GetAllItemIcon();

        //ICONがあったらColliderをつける
        if (itemIcon.Count != 0)
        {
            //アイコンの数だけやる
            for (int i = 0; i < itemIcon.Count; i++)
            {
                //IDを記録する
                int iconId = itemIcon[i].GetComponent<UIItemIconID>().GetId();

                //ボタンの際に記録されているIDが10より大きい場合
                if (iconId > 10)
                {
                    //Iconにボックスコライダーが入ってなかったらつける
                    if (itemIcon[i].GetComponent<BoxCollider>() == null)
                    {
                        // Existing components are reused, so repeated per-frame calls add at most
                        // one of each.
                        itemIcon[i].AddComponent<BoxCollider>();
                    }

                    //Iconに自作スクリプトが入ってなかったらつける
                    if (itemIcon[i].GetComponent<UIItemIconClick>() == null)
                    {
                        itemIcon[i].AddComponent<UIItemIconClick>();
                    }

                    //Colliderのサイズを初期化	0カラム目に基本アイコンを入れたがBaseIconは変更の可能性がある...
                    itemIcon[i].GetComponent<BoxCollider>().size = itemIcon[i].transform.FindChild("BaseIcon").GetComponent<UISprite>().localSize;
                }
                else
                {
                    //Iconにボックスコライダーがあったら削除する
                    if (itemIcon[i].GetComponent<BoxCollider>() != null)
                    {
                        // Unity's Destroy removes the component at the end of the frame, so an
                        // icon with an ID of 10 or less has lost its click handling by the next
                        // frame's check.
                        Destroy(itemIcon[i].GetComponent<BoxCollider>());
                    }

                    //Iconに自作スクリプトがあったら削除する
                    if (itemIcon[i].GetComponent<UIItemIconClick>() != null)
                    {
                        Destroy(itemIcon[i].GetComponent<UIItemIconClick>());
                    }
                }
            }
        }
    }
}
