/// <summary>
/// Conditions that trigger crista effects; values follow declaration order from 0, so inserting a
/// member shifts every later value.
/// </summary>
public enum TriggerCondition
{
    Normal = 0,

    // 攻撃クリスタ
	Attack,			// 通常攻撃を与える
	AttackKill,		// 通常攻撃で倒す
	Damage,			// 通常攻撃を受ける
	DamageDead,		// 通常撃で倒される

	// 防御クリスタ
	Flinch,			// 通常攻撃を受けて怯む
	Stun,			// 気絶する
	Critical,		// クリティカル攻撃を受ける
	Slow,			// スロウ状態
    Hit,            // 当たる
    Tumble,         // 転倒する
	Block,			// ガードする
    Cast,           // 詠唱する
    Evade,          // 回避する

	// 支援クリスタ
	Silence,		// サイレント状態
	HpMore,			// HPが某閾値以上のとき
	HpLess,			// HPが某閾値以下のとき
	MpMore,			// MPが某閾値以上のとき
	Dead,			// 死亡時
	MpLess,			// MPが某閾値以下のとき

    Monster_HpMore, // モンスターのHPが某閾値以上のとき
    Monster_HpLess, // モンスターのHPが某閾値以下のとき
    MpRecover,      // MP回復時

    /// <summary>
    /// Comes last so that adding it left the earlier values unchanged.
    /// </summary>
    All,            // クリスタ3つ装着している場合、最後に処理された3つ目のクリスタの効果のみ発動していたのを、3つとも発動するようにした
}
