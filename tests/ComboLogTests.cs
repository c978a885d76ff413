/*
 * Tests that each combo-log hook records its entry under the matching log type, and that only the
 * break hooks write the skill into the chat log. A SkillComboLogDebug is driven by hand after the
 * host starts. The test checks its Messages list and the chat window's text, read through
 * host.Show.
 */
using System.Linq;
using Xunit;

public class ComboLogTests
{
    [Fact]
    public void EachHookLogsUnderItsTypeAndBreaksDrawTheSkillInTheChat()
    {
        GameHost host = FoundationTests.Start();
        SkillComboLogDebug log = new SkillComboLogDebug();
        log.comboNum = 3;
        log.currentCombo.CurrentSkillId = 1203;

        log.StartComboLog();
        log.StartComboLog();
        log.RengekiComboLog(40, 25);
        log.FillingEffectComboLog(0, 0);
        log.FillingEffectComboLog(10, 0);
        log.HardHitEffectComboLog();
        // Six hook calls leave four entries, so two of them add nothing: FillingEffectComboLog(0,
        // 0) is one. The 10 from the second filling call shows as -10% in the third value.
        Assert.Equal(new[] { "コンボ3", "コンボ3 連撃!!\n消費MP-40 威力-25%", "充填により威力-10%" }, log.Messages.Take(3).Select(m => m.Value));
        Assert.Equal(new[] { SkillComboLogBase.ComboLogType.MomentCombo, SkillComboLogBase.ComboLogType.MomentCombo, SkillComboLogBase.ComboLogType.FillingEffect, SkillComboLogBase.ComboLogType.HardHitEffect }, log.Messages.Select(m => m.Key));
        // None of these hooks write anything with the skill id into the chat log.
        Assert.DoesNotContain("1203", host.Show("UIMainManager/Camera/MainPanel/ChatWindow/Log"));

        log.ThirdEyeComboLog(true);
        Assert.DoesNotContain("1203", host.Show("UIMainManager/Camera/MainPanel/ChatWindow/Log"));
        log.ThirdEyeComboLog(false);
        log.NotHpCost();
        log.NotMpCost();
        Assert.Equal(SkillComboLogBase.ComboLogType.NotMpCost, log.Messages.Last().Key);
        // Splitting on the marker gives one more piece than there are matches, so 3 means
        // ThirdEyeComboLog(false), NotHpCost and NotMpCost each wrote "Skill 1203" once, while
        // ThirdEyeComboLog(true) wrote nothing.
        Assert.Equal(3, host.Show("UIMainManager/Camera/MainPanel/ChatWindow/Log").Split("Skill 1203").Length - 1);
    }
}
