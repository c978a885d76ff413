/*
 * Loads pet mob master data from two binary blobs into dictionaries keyed by id, then answers
 * lookups by id. CreateStatusMaster fills the status dictionary and CreateStatusMapData fills the
 * map dictionary, so getters find nothing until the matching loader has run. Loading again
 * overwrites entries with the same id and leaves the others in place. For an unknown id, the
 * getters return 0, a new empty collection, or null for the map list.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class PetMobStatusManager{
	/// <summary>
	/// ペット用ステータスデータクラス
	/// </summary>
	private class PetMobStatusData
	{
		[SerializeField]
		private int m_Id;
		[SerializeField]
		private int m_Model;
		[SerializeField]
		private int m_Scale;
		[SerializeField]
		private int m_Color1;
		[SerializeField]
		private int m_Color2;
		[SerializeField]
		private int m_Color3;
		[SerializeField]
		private int m_MoveSpeed;
		[SerializeField]
		private int m_Storage;
		[SerializeField]
		private int m_Rare;
		[SerializeField]
		private int m_BaseType;

		//モブのステータスパラメーターリスト
		private Dictionary<int, int> m_ParameterDic = new Dictionary<int, int>();
		/// <summary>
		/// Every SetParameter call appends one entry here, while ParameterDic keeps only the last
		/// value per key, so the two can differ in length.
		/// </summary>
		private List<Toram.Common.Bonus.BonusParameter> m_BonusLines	= new List<Toram.Common.Bonus.BonusParameter>();

		public PetMobStatusData (int id,
		                         int model,
		                         int scale,
		                         int color1,
		                         int color2,
		                         int color3,
		                         int moveSpeed,
		                         int storage,
		                         int rare,
		                         int baseType
		                         ){
			m_Id         = id;
			m_Model      = model;
			m_Scale      = scale;
			m_Color1     = color1;
			m_Color2     = color2;
			m_Color3     = color3;
			m_MoveSpeed  = moveSpeed;
			m_Storage    = storage;
			m_Rare       = rare;
			m_BaseType   = baseType;
		}

		//プロパティ郡
		public int		Id  { get { return m_Id; } }
		public int		Model { get { return m_Model; } }
		public int		Scale  { get { return m_Scale; } }
		public int		Color1  { get { return m_Color1; } }
		public int		Color2  { get { return m_Color2; } }
		public int		Color3  { get { return m_Color3; } }
		public int		MoveSpeed  { get { return m_MoveSpeed; } }
		public int		Storage  { get { return m_Storage; } }
		public int		BaseType  { get { return m_BaseType; } }
		public int		Rare  { get { return m_Rare; } }
		public Dictionary<int, int>		ParameterDic  { get { return m_ParameterDic; } }
		public List<Toram.Common.Bonus.BonusParameter>		BonusLines  { get { return m_BonusLines; } }

		/// <summary>
		/// ボーナスパラメータセッター
		/// key:符号
		/// value:数値
		/// </summary>
		/// <param name="key">Key.</param>
		/// <param name="value">Value.</param>
		public void SetParameter(int key, int value){
			// A repeated key replaces the dictionary value, but the next lines still append a
			// second bonus line for it.
			m_ParameterDic[key] = value;
			// Both values are cast to short, so anything outside -32768..32767 wraps; for example
			// 40000 becomes -25536 here while ParameterDic keeps 40000.
			Toram.Common.Bonus.BonusParameter bonus = new Toram.Common.Bonus.BonusParameter((short)key,(short)value);
			m_BonusLines.Add(bonus);
		}
	}

	/// <summary>
	/// ペット用クリスタマップクラス.
	/// クリスタマップ列挙をそのまま扱えないため、処理を1データに落とし込む為のクラス
	/// </summary>
	private class PetMapData{
		/// <summary>
		/// Set by CreateStatusMapData from a single byte, so it stays within 0..255.
		/// </summary>
		private int petMapId;
		/// <summary>
		/// CreateStatusMapData fills this with exactly 13 byte values per entry.
		/// </summary>
		private List<int> petMapList		= new List<int>();

		public PetMapData(){}

		public int PetMapId{
			set{ this.petMapId = value; }
			get{ return this.petMapId; }
		}

		public List<int> PetMapList	{
			get{ return this.petMapList; }
		}	
	}

	//ペット用ステータスマスターディクショナリ
	private Dictionary<int, PetMobStatusData>petStatusDic = new Dictionary<int, PetMobStatusData>();

	//ペット用クリスタマップディクショナリ
	private Dictionary<int, PetMapData>petMapDic       = new Dictionary<int, PetMapData>();

	private const int c_MaxParamNum = 10;

	public PetMobStatusManager ()
	{
	}

	#region プロパティ
	/// <summary>
	/// モデル取得
	/// </summary>
	/// <returns>The model.</returns>
	/// <param name="id">Identifier.</param>
	public int GetModel(int id){
		// An unknown id gives 0, which callers cannot tell apart from a stored 0; the getters
		// below follow the same pattern.
		if(petStatusDic.ContainsKey(id)){
			return petStatusDic[id].Model;
		}
		return 0;
	}

	/// <summary>
	/// スケール取得
	/// </summary>
	/// <returns>The scale.</returns>
	/// <param name="id">Identifier.</param>
	public int GetScale(int id){
		if(petStatusDic.ContainsKey(id)){
			return petStatusDic[id].Scale;
		}
		return 0;
	}

	/// <summary>
	///  移動速度取得
	/// </summary>
	/// <returns>The move speed.</returns>
	/// <param name="id">Identifier.</param>
	public int GetMoveSpeed(int id){
		if(petStatusDic.ContainsKey(id)){
			return petStatusDic[id].MoveSpeed;
		}
		return 0;
	}

	/// <summary>
	/// ストレージ取得
	/// </summary>
	/// <returns>The storage.</returns>
	/// <param name="id">Identifier.</param>
	public int GetStorage(int id){
		if(petStatusDic.ContainsKey(id)){
			return petStatusDic[id].Storage;
		}
		return 0;
	}

	/// <summary>
	///基礎タイプ取得
	/// </summary>
	/// <returns>The base type.</returns>
	/// <param name="id">Identifier.</param>
	public int GetBaseType(int id){
		if(petStatusDic.ContainsKey(id)){
			return petStatusDic[id].BaseType;
		}
		return 0;
	}

	/// <summary>
	/// レア取得
	/// </summary>
	/// <returns>The rare.</returns>
	/// <param name="id">Identifier.</param>
	public int GetRare(int id){
		if(petStatusDic.ContainsKey(id)){
			return petStatusDic[id].Rare;
		}
		return 0;
	}

	/// <summary>
	/// 染色１取得
	/// </summary>
	/// <returns>The color1.</returns>
	/// <param name="id">Identifier.</param>
	public int GetColor1(int id){
		if(petStatusDic.ContainsKey(id)){
			return petStatusDic[id].Color1;
		}
		return 0;
	}

	/// <summary>
	///染色２取得 
	/// </summary>
	/// <returns>The color2.</returns>
	/// <param name="id">Identifier.</param>
	public int GetColor2(int id){
		if(petStatusDic.ContainsKey(id)){
			return petStatusDic[id].Color2;
		}
		return 0;
	}

	/// <summary>
	/// 染色３取得
	/// </summary>
	/// <returns>The color3.</returns>
	/// <param name="id">Identifier.</param>
	public int GetColor3(int id){
		if(petStatusDic.ContainsKey(id)){
			return petStatusDic[id].Color3;
		}
		return 0;
	}

	/// <summary>
	/// パラメーター郡取得
	/// </summary>
	/// <returns>The parameters.</returns>
	/// <param name="id">Identifier.</param>
	public Dictionary<int, int> GetParameters(int id){
		if(petStatusDic.ContainsKey(id)){
			// This is the stored dictionary itself, so a caller's changes alter the master data;
			// an unknown id gets a fresh empty dictionary on every call.
			return petStatusDic[id].ParameterDic;
		}
		return new Dictionary<int, int>();
	}

	/// <summary>
	/// ボーナスライン取得
	/// </summary>
	/// <returns>The bonus lines.</returns>
	/// <param name="id">Identifier.</param>
	public List<Toram.Common.Bonus.BonusParameter> GetBonusLines(int id){
		if(petStatusDic.ContainsKey(id)){
			// This is the stored list, shared the same way as GetParameters; changes by the caller
			// persist.
			return petStatusDic[id].BonusLines;
		}
		return new List<Toram.Common.Bonus.BonusParameter>();
	}

	/// <summary>
	/// IDリストを取得 通常はこちらを利用
	/// </summary>
	/// <returns>The pet identifier list.</returns>
	public List<int> GetPetIdList(){
		List<int>retList = new List<int>();
		if(petStatusDic.Count > 0){
			// The ids come back in the dictionary's enumeration order, which GetPetModIdList
			// relies on.
			retList = petStatusDic.Keys.ToList();
		}
		return retList;
	}

	/// <summary>
	/// モデルIDリストを取得 アバター生成などに利用
	/// </summary>
	/// <returns>The pet mod identifier list.</returns>
	public List<int> GetPetModIdList(){
		List<int>retList = new List<int>();
		// The id list has one entry per dictionary key, so index i lines up with Count. The result
		// is therefore parallel to GetPetIdList, and it repeats a model when several pets share
		// one.
		List<int>petIds = GetPetIdList();
		if(petStatusDic.Count > 0){
			for(int i = 0;i < petStatusDic.Count;i++){
				retList.Add(petStatusDic[petIds[i]].Model);
			}
		}
		return retList;
	}

	/// <summary>
	/// モブステータスマップ列挙リストを取得
	/// </summary>
	/// <returns>The pet cristal map list.</returns>
	/// <param name="id">Identifier.</param>
	public List<int> GetPetCristaMapList(int id){
		if(petMapDic.ContainsKey(id)){
			return petMapDic[id].PetMapList;
		}
		// Unlike the other getters, this returns null for an unknown id, so callers must check for
		// it.
		return null;
	}
	#endregion

	/// <summary>
	/// モブステータスマップ列挙をデータとして持つ
	/// </summary>
	/// <param name="binary">Binary.</param>
	public void CreateStatusMapData(byte[] binary){
		using(var stream = new System.IO.MemoryStream(binary)){
			using(var r = new System.IO.BinaryReader(stream)){
				// The layout is one count byte followed, for each entry, by an id byte and 13
				// value bytes. For example, a count of 2 reads 1 + 2 × 14 = 29 bytes. A shorter
				// buffer makes BinaryReader throw EndOfStreamException.
				byte petMapNum = r.ReadByte();
				for( int i = 0;i < petMapNum;i++ ){
					PetMapData map = new PetMapData();
					map.PetMapId = r.ReadByte();
					for (int j = 0; j < 13; j++) {
						map.PetMapList.Add(r.ReadByte());
					}
					// A later entry with the same id replaces the earlier one whole, with no
					// merging of lists.
					this.petMapDic[map.PetMapId] = map;
				}
			}
		}

	}

	/// <summary>
	/// モブステータスのデータを持つ
	/// </summary>
	/// <param name="binary">Binary.</param>
	public void CreateStatusMaster(byte[] binary){
		using(var stream = new System.IO.MemoryStream(binary)){
			using(var r = new System.IO.BinaryReader(stream)){
				byte key   = r.ReadByte();
				// The header is two bytes, and the second gives the number of records, from 0 to
				// 255.
				byte recordCount = r.ReadByte();

				for( int i = 0; i < recordCount; i++){
					// Each record holds ten little-endian Int32 fields, then a parameter count
					// byte, then that many key/value Int32 pairs. A record therefore takes 41 + 8
					// × paramNum bytes, so three parameters make 65 bytes. The field order must
					// match the constructor arguments.
					int id = r.ReadInt32();
					int model = r.ReadInt32();
					int scale = r.ReadInt32();
					int color1 = r.ReadInt32();
					int color2 = r.ReadInt32();
					int color3 = r.ReadInt32();
					int moveSpeed = r.ReadInt32();
					int storage = r.ReadInt32();
					int rare  = r.ReadInt32();
					int baseType = r.ReadInt32();
					byte paramNum = r.ReadByte();
					PetMobStatusData entry = new PetMobStatusData(id,
					                                              model,
					                                              scale,
					                                              color1,
					                                              color2,
					                                              color3,
					                                              moveSpeed,
					                                              storage,
					                                              rare,
					                                              baseType);
					if(paramNum > 0){
						for(int j = 0;j < paramNum;j++){
							int paramKey = r.ReadInt32();
							int paramValue = r.ReadInt32();
							// The parameters are added after construction, so they land in both
							// ParameterDic and BonusLines of this entry.
							entry.SetParameter(paramKey, paramValue);
						}
					}
					// Assigning through the indexer instead of Add means a duplicate id replaces
					// the earlier record rather than throwing.
					this.petStatusDic[id] = entry;
				}
			}
		}
	}
}
