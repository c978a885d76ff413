using System;
using System.Collections.Generic;


namespace Garnorex.Photon.UnityHash
{
	/// <summary>
	/// UnityHashのeventDataと相互変換するときの属性
	/// </summary>
	/// <param name="code">event情報するコード</param>
	/// <param name="isOptional">省略可能かどうか</param>
	/// <param name="Default">isOptinal=trueの時登録されていない場合に使われるデフォルト値</param>
	[AttributeUsage(AttributeTargets.Property)]
	public class UnityHashAttribute : Attribute
	{
		public byte Code { get; set; }
		public bool IsOptional { get; set; }
		public Int32 Default { get; set; }
	}

	/// <summary>
	/// Unity等との通信に使うUnityHashと相互変換するための抽象クラス
	/// </summary>
	public abstract class UnityHashBase
	{
		/// <summary>
		/// 通信時に使うコード情報を示した値を返す
		/// </summary>
		public abstract byte Code { get; }

		/// <summary>
		/// UnityHashの値から値を設定する
		/// </summary>
		/// <param name="parameters">通信内容</param>
		/// <returns>成功した時にtrue、失敗した時にfalseを返す、失敗した時はエラーメッセージを保存する</returns>
		public abstract bool SetValue(Dictionary<object, object> parameters);

		/// <summary>
		/// 値をUnityHashに変換して値を返す
		/// </summary>
		/// <returns>通信可能なUnityHashクラスに変換済みの値</returns>
		public abstract Dictionary<object, object> GetValue();

		/// <summary>
		/// デフォルトコンストラクタ
		/// </summary>
		public UnityHashBase()
		{
			// Starts valid, so a SetValue that never reports an error leaves the object valid.
			IsValid = true;
		}

		/// <summary>
		/// UnityHashをもとに新しく値を作る
		/// </summary>
		/// <param name="parameters">通信内容</param>
		public UnityHashBase(Dictionary<object, object> parameters)
			: this()
		{
			// SetValue runs before the derived constructor body, so it must not rely on fields
			// that the derived constructor sets.
			SetValue(parameters);
			// Throws only when SetValue left IsValid false; a false return alone does not throw.
			if (!IsValid)
				throw new Exception("UnityHashBase SetValueErr:" + Code);
		}

		/// <summary>
		/// 値が正しいかどうか(正しい時はtrue)
		/// </summary>
		public bool IsValid { get; protected set; }

		private String errorMessage;
		/// <summary>
		/// 値を設定に失敗するときに使う(SetValueで実行前にIsValid=falseを実行する)、エラーメッセージを登録する
		/// </summary>
		/// <param name="errorMessage">エラーメッセージ</param>
		protected void SetErrorMessage(string errorMessage)
		{
			// The one-argument form always marks the object invalid.
			SetErrorMessage(false, errorMessage);
		}

		/// <summary>
		/// 値のチェックを行う場合に便利なメソッド
		/// 値が正しかった時や設定完了時に使う
		/// </summary>
		/// <param name="valid">成功が失敗か</param>
		/// <param name="errorMessage">エラーメッセージ(成功時は使われないので設定してもしなくてもいい)</param>
		protected void SetErrorMessage(bool valid, String errorMessage)
		{
			IsValid = valid;
			this.errorMessage = errorMessage;
		}

		/// <summary>
		/// エラーが発生している場合にそのエラーの内容を返す
		/// </summary>
		/// <returns>エラーメッセージを返す</returns>
		public String GetErrorMessage()
		{
			// Never returns null, so callers can append the message directly.
			if (errorMessage == null)
				return String.Empty;
			return errorMessage;
		}


		/// <summary>
		/// UnityHashを元にType行配列を作る
		/// </summary>
		/// <typeparam name="T">配列の型(UnityHashBaseを継承した配列)</typeparam>
		/// <param name="item">配列に代入する値</param>
		/// <returns>配列を返す</returns>
		public static T[] GetArray<T>(T item) where T : UnityHashBase, new()
		{
			if (item == null)
				return null;
			return new T[] { item };
		}

		/// <summary>
		/// UnityHashを元にType行配列を作る
		/// </summary>
		/// <typeparam name="T">配列の型(UnityHashBaseを継承した配列)</typeparam>
		/// <param name="unityHash">objectの配列にparameterを格納したUnityHashからの配列に代入する値</param>
		/// <returns>配列を返す</returns>
		public static T[] GetArray<T>(Dictionary<object, object> unityHash) where T : UnityHashBase, new()
		{
			if (unityHash == null)
				return null;

			// An empty table yields null rather than an empty array, the same as a null table.
			if (unityHash.Count == 0)
				return null;
			List<T> list = new List<T>();
			// Each value must be a Dictionary<object, object>, or the cast throws
			// InvalidCastException. Items come back in the table's enumeration order, not sorted
			// by key.
			foreach (Dictionary<object, object> itemHash in unityHash.Values)
			{
				T t = new T();
				// The SetValue result and IsValid are not checked here, so an item that failed to
				// parse is still added to the array.
				t.SetValue(itemHash);
				list.Add(t);
			}
			return list.ToArray();
		}

		/// <summary>
		///  UnityHashを元にType行配列を作る
		/// </summary>
		/// <typeparam name="T">配列の型(UnityHashBaseを継承した配列)</typeparam>
		/// <param name="array">変換するUnityHashBase配列</param>
		/// <returns>配列を返す</returns>
		public static Dictionary<object, object> GetUnityHash<T>(T[] array) where T : UnityHashBase
		{
			if (array == null)
				return null;

			Dictionary<object, object> resultHash = new Dictionary<object, object>();
			// Arrays under 255 items get byte keys 0..n-1, longer ones get int keys; a reader must
			// look up the same key type, since a boxed byte never equals a boxed int.
			if (array.Length < 255)
			{
				byte count = 0;
				foreach (T item in array)
				{
					resultHash.Add(count++, item.GetValue());
				}
			}
			else
			{
				int count = 0;
				foreach (T item in array)
				{
					resultHash.Add(count++, item.GetValue());
				}
			}
			return resultHash;
		}
	}

}
