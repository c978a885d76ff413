using UnityEngine;

/// <summary>
/// Holds the item id that UIItemIconClick reads; it stays 0 until SetId is called.
/// </summary>
public class UIItemIconID : MonoBehaviour
{
	private int id;
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	// アイテムのIDをセットしてドロップ情報を取得できるようにする際に最初に呼ぶべき
	public void SetId(int itemId)
	{
		id = itemId;
	}

	// アイテムのIDを取得
	public int GetId()
	{
		return id;
	}
}
