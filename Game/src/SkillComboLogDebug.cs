/*
 * Builds combo log messages for each combo effect and passes them to AddMessage with a log type.
 * comboNum, currentCombo, CompleteStart and DrawChatLog all come from SkillComboLogBase. Each
 * override puts comboNum and the effect's numbers into one string. A failed third-eye roll and an
 * HP or MP shortfall also call DrawChatLog with the current skill id. StartComboLog writes the
 * plain combo line only while CompleteStart is false, and then sets it.
 */
using UnityEngine;
using Toram.Common;

public class SkillComboLogDebug : SkillComboLogBase {

    private SkillComboState currentState;

    public SkillComboLogDebug()
        : base()
    {

    }



    public override void NoneComboLog()
    {
        string message = string.Format("コンボ{0}",comboNum);

        AddMessage(SkillComboLogBase.ComboLogType.MomentCombo, message);


    }

    public override void StartComboLog()
    {
        if (!CompleteStart)
        {
            NoneComboLog();
            CompleteStart = true;
        }
    }



    //! 連撃コンボログ
    public override void RengekiComboLog(int mp, int power)
    {
        // With comboNum 3, mp 100 and power 20, this gives the combo 3 line, then a second line
        // showing MP-100 and power -20%.
        string message = string.Format("コンボ{0} 連撃!!\n消費MP-{1} 威力-{2}%", comboNum,mp,power);

        AddMessage(SkillComboLogBase.ComboLogType.MomentCombo, message);
    }
    //! 心眼コンボログ
    public override void ThirdEyeComboLog(bool result)
    {
        string message;
        if (result)
        {
            message = string.Format("コンボ{0} 心眼!!", comboNum);
            AddMessage(SkillComboLogBase.ComboLogType.MomentCombo, message);
        }
        else
        {
            // On failure the message adds that the target resists, so the combo stops; the current
            // skill is then written to the chat log.
            message = string.Format("コンボ{0} 心眼!!\n対象に耐性があるのでコンボを中断", comboNum);
            AddMessage(SkillComboLogBase.ComboLogType.MomentCombo, message);
            DrawChatLog((SkillId)currentCombo.CurrentSkillId);
        }
    }
    //! 充填コンボログ
    public override void FillingComboLog(int mp, int rate)
    {
        string message = string.Format("コンボ{0} 充填!!\nMP{1}を充填　威力-{2}%", comboNum, mp, rate);
        
        AddMessage(SkillComboLogBase.ComboLogType.MomentCombo, message);
    }
    //! 充填の効果
    public override void FillingEffectComboLog(int rate, int cost)
    {
        // Nothing is logged when both values are 0 or less. Rate 10 with cost 0 logs only the
        // power text, rate 0 with cost 5 logs only the MP text, and both positive logs both.
        if (rate <= 0 && cost <= 0)
        {
            return;
        }
        string message;
        if (cost <= 0)
        {
            message = string.Format("充填により威力-{0}%",rate);
        }
        else if (rate <= 0)
        {

            message = string.Format("充填によりMP{0}軽減", cost);
        }
        else
        {

            message = string.Format("充填によりMP{0}軽減　威力-{1}%",cost,rate);
        }

        AddMessage(SkillComboLogBase.ComboLogType.FillingEffect, message);
        
    }
    //! 迅速コンボログ
    public override void QuickComboLog()
    {
        string message = string.Format("コンボ{0} 迅速!!", comboNum);
        
        AddMessage(SkillComboLogBase.ComboLogType.MomentCombo, message);
    }
    //! 強打コンボログ
    public override void HardHitComboLog(bool last)
    {

        string message;
        
        // When last is true, the message adds that MP cost doubles, on top of the +50% power.
        if(last )
        {
            message = string.Format("コンボ{0}　強打!!\n威力+50%　MP消費2倍", comboNum);

        }
        else
        {

            message = string.Format("コンボ{0}　強打!!\n威力+50%", comboNum);
        }

        AddMessage(SkillComboLogBase.ComboLogType.MomentCombo, message);

    }
    //! 執念コンボログ
    public override void TenacityComboLog(int hp)
    {

        string message = string.Format("コンボ{0}　執念!!\nMP不足をHP{1}で補います",comboNum,hp);

        AddMessage(SkillComboLogBase.ComboLogType.MomentCombo, message);



    }
    //! 不死身コンボログ
    public override void InvincibleComboLog(int rate, bool result)
    {
        string message;

        // The result flag decides between the "invincible during the skill" line and the "did not
        // trigger" line; the rate is shown in both.
        if (result)
        {
            message = string.Format("コンボ{0} {1}%で無敵!!\nスキル動作中、無敵になります",comboNum,rate);
        }
        else
        {
            message = string.Format("コンボ{0} {1}%で無敵!!\n発動しなかった・・・", comboNum, rate);
        }

        AddMessage(SkillComboLogBase.ComboLogType.MomentCombo, message);
    }

    //! HP不足
    public override void NotHpCost()
    {
        string message = string.Format("HPが足りません");

        AddMessage(SkillComboLogBase.ComboLogType.NotHpCost, message);

        // A cost shortfall uses its own log type and also writes the current skill to the chat
        // log.
        DrawChatLog((SkillId)currentCombo.CurrentSkillId);

    }
    //! MP不足
    public override void NotMpCost()
    {
        string message = string.Format("MPが足りません");

        AddMessage(SkillComboLogBase.ComboLogType.NotMpCost, message);

        DrawChatLog((SkillId)currentCombo.CurrentSkillId);

    }

    //! 強打の効果
    public override void HardHitEffectComboLog()
    {
        // Fixed text without a combo number, logged under its own log type.
        string message = "強打により威力-50%";

        AddMessage(SkillComboLogBase.ComboLogType.HardHitEffect, message);

    }
    
}
