/*
 * Holds four debug text labels as plain mutable strings. The constructor sets each one to empty,
 * and each property reads or writes its backing field with no checks or side effects.
 */
using UnityEngine;
using Toram.Common;
using Toram.Common.Events.Data;

public class RankBaseItem
{
	//==ここから下はリストイベントネーム取得デバッグ用==
	//イベント名
	private string strLabel1_;
	//リストイベント報酬
	private string strLabel2_;
	//マルチリストイベント報酬
	private string strLabel3_;
	//マルチイベント報酬
	private string strLabel4_;
	/// <summary>
	/// The constructor goes through the properties, so every label starts as an empty string rather
	/// than null, and callers can display or append to it without a null check.
	/// </summary>
	public RankBaseItem()
	{
		strLabel1 = string.Empty;
		strLabel2 = string.Empty;
		strLabel3 = string.Empty;
		strLabel4 = string.Empty;
	}
	public string strLabel1{
		get{
			return strLabel1_;
		}
		set{
			strLabel1_ = value;
		}
	}
	/// <summary>
	/// This property reads and writes the field strLabel2_.
	/// </summary>
	public string strLabel2{
		get{
			return strLabel2_;
		}
		set{
			strLabel2_ = value;
		}
	}
	public string strLabel3{
		get{
			return strLabel3_;
		}
		set{
			strLabel3_ = value;
		}
	}
	public string strLabel4{
		get{
			return strLabel4_;
		}
		set{
			strLabel4_ = value;
		}
	}
}
