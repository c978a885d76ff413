/*
 * Builds an item's display text from master data and localized text tables: lock notes, a wrapped
 * description, bonus lines with requirement alternatives, and up to seven levels of resonance
 * skill lines. GetMagicProperty joins these parts in that order. ItemDBPropertyString and
 * ItemDBPropertyStringForShap do the same bonus and resonance work; the first wraps the
 * requirement and level lines in color tags such as "[ff8888]" and "[00dd00]", and the second
 * leaves those tags out. Both turn each bonus slot into text through AddCapMagicProperty, whose
 * steps match AddCapProperty. The four text managers are fetched lazily from the LocalizeManager
 * singleton and cached in fields.
 */
using System;
using System.Collections.Generic;

using Toram.Common.Bonus;

public class ItemProperty
{
    /// <summary>
    /// Cache fields behind the lazy properties below; each stays null until its property is first
    /// read.
    /// </summary>
    private SystemTextManager systemManager;
    private ItemTextManager itemManager;
    private ItemPropertyTextManager itemPropertyManager;
    private CristaSkillTextManager cristaTextManager_;
    /// <summary>
    /// Base character width of a bonus line before the per-entry allowance is added; it is used by
    /// the wrapping check in both property-string methods.
    /// </summary>
    private int widthWord = 20;

    #region 読み込んだ辞書のインスタンス用意
    /// <summary>
    /// On first read, fetches the System dictionary from the LocalizeManager singleton, casts it
    /// and stores it; later reads return the cached instance. If the lookup yields null, the field
    /// stays null and the next read queries again. The cast throws InvalidCastException if the
    /// object returned is not a SystemTextManager. The three properties below follow the same
    /// pattern for their own dictionary types.
    /// </summary>
    public SystemTextManager systemTextManager
    {
        get
        {
            if (systemManager == null)
            {
                systemManager = (SystemTextManager)Singleton<LocalizeManager>.Instance.Get(LocalizeManager.LocalizeType.System);
            }
            return systemManager;
        }
    }
    public ItemTextManager itemTextManager
    {
        get
        {
            if (itemManager == null)
            {
                itemManager = (ItemTextManager)Singleton<LocalizeManager>.Instance.Get(LocalizeManager.LocalizeType.Item);
            }
            return itemManager;
        }
    }
    public ItemPropertyTextManager itemPropertyTextManager
    {
        get
        {
            if (itemPropertyManager == null)
            {
                itemPropertyManager = (ItemPropertyTextManager)Singleton<LocalizeManager>.Instance.Get(LocalizeManager.LocalizeType.ItemProperty);
            }
            return itemPropertyManager;
        }
    }

    public CristaSkillTextManager cristaTextManager
    {
        get
        {
            if (cristaTextManager_ == null)
            {
                cristaTextManager_ = (CristaSkillTextManager)Singleton<LocalizeManager>.Instance.Get(LocalizeManager.LocalizeType.CristaSkill);
            }
            return cristaTextManager_;
        }
    }
    #endregion

    /// <summary>
    /// Joins three blocks in order: the lock line, the wrapped description, and the bonus and
    /// resonance lines from ItemDBPropertyStringForShap with its default level 0. Each block ends
    /// with its own line breaks, so they are concatenated with no separator. Because creater is
    /// passed as false, bit 16384 never suppresses the trade text here.
    /// </summary>
    public string GetMagicProperty(int itemId)
    {
        ItemDBData item = Singleton<MasterItemDataManager>.Instance.GetMasterItemData(itemId);
        string text = string.Empty;

        //ロック
        text += ItemLockPropertys(item.Flag, false);

        //アイテム説明文テキスト
        text += ItemText(itemId);

        //アイテム付与テキスト
        text += ItemDBPropertyStringForShap(itemId);

        return text;
    }

    //ロック
    protected string ItemLockPropertys(int lockFlag, bool creater)
    {
        // Builds the lock line from bits of lockFlag. The two texts are appended side by side, and
        // one newline closes the line only if at least one was added, so an item with neither bit
        // set yields an empty string.
        string text = string.Empty;
        bool flag = false;
        // The trade text needs bit value 4, and it is skipped only when bit 16384 is also set and
        // creater is true. Example: lockFlag 4|16384 gives the text with creater false and nothing
        // with creater true.
        if ((lockFlag & 4) != 0 && ((lockFlag & 16384) == 0 || !creater))
        {
            text += systemTextManager.Get("ItemPanelPropertyTrade");
            flag = true;
        }
        // Bit value 1 adds the buy text whatever creater is.
        if ((lockFlag & 1) != 0)
        {
            text += systemTextManager.Get("ItemPanelPropertyBuy");
            flag = true;
        }
        if (flag)
        {
            text += "\n";
        }
        return text;
    }

    //説明文を制限
    private string ItemText(int itemId)
    {
        // Wraps the localized description into chunks of at most 32 characters and makes at most
        // 10 cuts. Whatever remains after the loop is appended uncut, followed by a blank line. A
        // null or empty description returns an empty string, so no blank line is added.
        string text = string.Empty;
        string description = itemTextManager.Get<ItemTextManagerData>(itemId).GetDescription();
        if (description != null && description != string.Empty)
        {
            // Each pass cuts only while at least 32 characters remain, so once the remainder is
            // shorter the remaining passes do nothing.
            for (int i = 0; i < 10; i++)
            {
                if (description.Length >= 32)
                {
                    string chunk = description.Substring(0, 32);
                    // An existing newline inside the first 32 characters is preferred as the cut
                    // point. A newline at index 0 does not count, since the check needs an index
                    // above 0.
                    int breakIndex = chunk.LastIndexOf("\n");
                    if (breakIndex > 0)
                    {
                        // The chunk keeps the newline, and the rest resumes after it.
                        breakIndex += 1;
                        chunk = chunk.Substring(0, breakIndex);
                    }
                    else
                    {
                        // Without a usable newline, the cut falls at the last space. The space is
                        // replaced by a newline, and breakIndex++ makes the rest start after the
                        // space. Example: 40 characters whose last space within the first 32 is at
                        // index 20 give 20 characters plus a newline, then the 19 characters after
                        // the space.
                        breakIndex = chunk.LastIndexOf(" ");
                        if (breakIndex > 0)
                        {
                            chunk = chunk.Substring(0, breakIndex) + "\n";
                            breakIndex++;
                        }
                    }
                    // If the window has no newline or space past index 0, wrapping stops, and the
                    // whole remainder, however long, is appended as is after the loop.
                    if (breakIndex <= 0)
                    {
                        break;
                    }
                    text += chunk;
                    description = description.Substring(breakIndex);
                }
            }
            text = text + description + "\n\n";
        }
        return text;
    }

    //MDBからastring
    public string ItemDBPropertyString(int itemId, int level = 0)
    {
        ItemDBData item = Singleton<MasterItemDataManager>.Instance.GetMasterItemData(itemId);
        string text = string.Empty;
        string result = string.Empty;
        // Copies the ten bonus slots into parallel arrays, so slot j pairs capIds[j] with
        // capValues[j].
        short[] capIds = new short[]
        {
            item.CapId1,
            item.CapId2,
            item.CapId3,
            item.CapId4,
            item.CapId5,
            item.CapId6,
            item.CapId7,
            item.CapId8,
            item.CapId9,
            item.CapId10
        };
        short[] capValues = new short[]
        {
            item.CapVal1,
            item.CapVal2,
            item.CapVal3,
            item.CapVal4,
            item.CapVal5,
            item.CapVal6,
            item.CapVal7,
            item.CapVal8,
            item.CapVal9,
            item.CapVal10
        };
        // lineAllowance grows by 16 for each non-zero slot and resets to 0 whenever a line is
        // flushed. The 16 equals the two 8-character color tags that AddCapMagicProperty puts
        // around each entry, so those tags are offset in the width check.
        int lineAllowance = 0;
        int requirementCount = 0;
        // The first pass counts the requirement ids (97..104), so the second pass knows which one
        // is the last.
        for (int i = 0; i < capIds.Length; i++)
        {
            if (97 <= capIds[i] && capIds[i] <= 104)
            {
                requirementCount++;
            }
        }
        int requirementsSeen = 0;
        string alternatives = string.Empty;
        for (int j = 0; j < capIds.Length; j++)
        {
            // Zero or negative slot ids are empty and are skipped without touching lineAllowance.
            if (capIds[j] > 0)
            {
                string entry = string.Empty;
                // Ids 304 and 303 leave entry empty but still fall through to the width check
                // below. They therefore add 16 to lineAllowance and can flush the pending line.
                if (capIds[j] == 304)
                {
                }
                else if (capIds[j] == 303)
                {
                }
                else
                {
                    if (97 <= capIds[j] && capIds[j] <= 104)
                    {
                        requirementsSeen++;
                        // Only the last requirement id (97..104) closes the list. The earlier ones
                        // are gathered in alternatives, each joined by "或", so the requirement prints
                        // once as "需要A或B或C". The pending bonus line is flushed before it.
                        if (requirementsSeen >= requirementCount)
                        {
                            // Substring(2) drops the first two characters of each localized
                            // requirement text and throws ArgumentOutOfRangeException if a text is
                            // shorter than two characters. Resetting lineAllowance starts the next
                            // bonus line fresh after the requirement line.
                            entry = "[ff8888]需要" + alternatives + itemPropertyTextManager.Get<TextManagerDataSingle>(capIds[j]).GetText().Substring(2);
                            result = result + text + entry + "\n";
                            text = string.Empty;
                            lineAllowance = 0;
                        }
                        else
                        {
                            alternatives = alternatives + itemPropertyTextManager.Get<TextManagerDataSingle>(capIds[j]).GetText().Substring(2) + "或";
                        }
                        continue;
                    }
                    // A non-requirement id is dropped while requirement ids remain unseen, so
                    // bonus slots placed before the last requirement slot never print. With no
                    // requirement ids at all, both counts are 0 and every bonus is kept.
                    if (requirementsSeen != requirementCount)
                    {
                        continue;
                    }
                    entry = AddCapMagicProperty(capIds[j], capValues[j], itemPropertyTextManager, systemTextManager);
                }
                lineAllowance += 16;
                // The pending line is flushed when adding the entry would pass widthWord plus the
                // allowance. Example: a first entry of 30 characters with allowance 16 gives 0+30,
                // not above 36, so it stays. A second entry of 25 with allowance 32 gives 55,
                // above 52, so the 30-character line is flushed and the new entry starts a fresh
                // line. A first entry over 36 characters emits a bare newline before it.
                if (text.Length + entry.Length > this.widthWord + lineAllowance)
                {
                    result = result + text + "\n";
                    text = string.Empty;
                    lineAllowance = 0;
                }
                if (entry.Length > 0)
                {
                    text = text + entry + string.Empty;
                }
            }
        }
        // Flushes the last unfinished bonus line.
        if (text.Length > 0)
        {
            result = result + text + "\n";
            text = string.Empty;
        }
        // An item with no crista map, or whose map holds 0 for all of levels 1 through 7, returns
        // only the bonus lines. The skillID indexer needs keys 1 to 7 to exist, or Dictionary
        // throws KeyNotFoundException.
        CristaMapData cristaMapById = Singleton<MasterSkillDataManager>.Instance.GetCristaMapById(itemId);
        if (cristaMapById == null)
        {
            return result;
        }
        Dictionary<int, int> skillID = cristaMapById.skillID;
        bool hasResonance = false;
        for (int k = 1; k <= 7; k++)
        {
            if (skillID[k] != 0)
            {
                hasResonance = true;
            }
        }
        if (!hasResonance)
        {
            return result;
        }
        // A blank line and the header come before the per-level lines.
        result += "\n";
        result += "共振\n";
        for (int l = 1; l <= 7; l++)
        {
            // New placeholders are made for each level, so values from one skill never carry into
            // the next. Any field that a skill does not set stays an empty string in the format
            // arguments.
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            dictionary.Add("Condition", string.Empty);
            dictionary.Add("probability", string.Empty);
            dictionary.Add("Attr", string.Empty);
            dictionary.Add("Time", string.Empty);
            dictionary.Add("CD", string.Empty);
            dictionary.Add("Acc", string.Empty);
            dictionary.Add("Condition2", string.Empty);
            dictionary.Add("Damage", string.Empty);
            bool hasCondition2 = false;
            int skillId = skillID[l];
            if (skillId != 0)
            {
                CristaSkillData masterItemDataById = Singleton<MasterSkillDataManager>.Instance.GetMasterItemDataById(skillId);
                // Sorts each skill property into a named slot. Id 65 is tested before the 1..255
                // range that contains it, so it takes the element path. Attr appends for every
                // matching id, while each other slot keeps only the last value seen. Ids 406 and
                // 408 share Condition; 407 and 409 share Condition2 and also turn on the second
                // format pass. Ids outside these cases are ignored.
                for (int m = 0; m < masterItemDataById.capId.Length; m++)
                {
                    int propertyId = masterItemDataById.capId[m];
                    if (propertyId == 65)
                    {
                        TextManagerDataSingle textManagerDataSingle = itemPropertyTextManager.Get<TextManagerDataSingle>(propertyId);
                        if (textManagerDataSingle == null)
                        {
                            continue;
                        }
                        else
                        {
                            string attrText = textManagerDataSingle.GetText();
                            // capVal is cast to ElementType, and the enum name is the key looked
                            // up in the system dictionary, whose text fills {0} of the property
                            // template.
                            ElementType elementType = (ElementType)masterItemDataById.capVal[m];
                            attrText = string.Format(attrText, systemTextManager.Get(elementType.ToString()));
                            dictionary["Attr"] += attrText;
                        }
                    }
                    else if (propertyId >= 1 && propertyId <= 255)
                    {
                        TextManagerDataSingle statText = itemPropertyTextManager.Get<TextManagerDataSingle>(propertyId);
                        if (statText == null)
                        {
                            continue;
                        }
                        else
                        {
                            string attrText = statText.GetText();
                            // For a negative value the '+' in the template is removed, because the
                            // formatted number brings its own minus sign. Example: a template
                            // "X+{0}" with -5 becomes "X-5".
                            if (masterItemDataById.capVal[m] < 0)
                            {
                                attrText = attrText.Replace("+", string.Empty);
                            }
                            attrText = string.Format(attrText, masterItemDataById.capVal[m]);
                            dictionary["Attr"] += attrText;
                        }
                    }
                    else if (propertyId == 404)
                    {
                        dictionary["probability"] = masterItemDataById.capVal[m].ToString();
                    }
                    else if (propertyId == 403)
                    {
                        dictionary["Time"] = masterItemDataById.capVal[m].ToString();
                    }
                    else if (propertyId == 402)
                    {
                        dictionary["CD"] = masterItemDataById.capVal[m].ToString();
                    }
                    else if (propertyId == 401)
                    {
                        dictionary["Acc"] = masterItemDataById.capVal[m].ToString();
                    }
                    else if (propertyId == 406)
                    {
                        dictionary["Condition"] = masterItemDataById.capVal[m].ToString();
                    }
                    else if (propertyId == 407)
                    {
                        dictionary["Condition2"] = masterItemDataById.capVal[m].ToString();
                        hasCondition2 = true;
                    }
                    else if (propertyId == 408)
                    {
                        dictionary["Condition"] = masterItemDataById.capVal[m].ToString();
                    }
                    else if (propertyId == 409)
                    {
                        dictionary["Condition2"] = masterItemDataById.capVal[m].ToString();
                        hasCondition2 = true;
                    }
                    else if (propertyId == 410)
                    {
                        dictionary["Damage"] = masterItemDataById.capVal[m].ToString();
                    }
                }
                // The argument order fixes the template placeholders: {0} Condition, {1}
                // probability, {2} Attr, {3} Time, {4} CD, {5} Acc, {6} Damage. Reordering this
                // list changes which value each localized skill text shows.
                List<string> formatArgs = new List<string>();

                formatArgs.Add(dictionary["Condition"]);
                formatArgs.Add(dictionary["probability"]);
                formatArgs.Add(dictionary["Attr"]);
                formatArgs.Add(dictionary["Time"]);
                formatArgs.Add(dictionary["CD"]);
                formatArgs.Add(dictionary["Acc"]);
                formatArgs.Add(dictionary["Damage"]);
                // The template comes from the crista dictionary, keyed by the skill id rather than
                // the property id.
                TextManagerDataSingle skillText = cristaTextManager.Get<TextManagerDataSingle>(skillId);
                // With a second condition, the same template is formatted twice: first with
                // Condition in slot {0}, then with Condition2. Both results share one level line.
                if (hasCondition2)
                {
                    List<string> formatArgs2 = new List<string>();
                    formatArgs2.Add(dictionary["Condition2"]);
                    formatArgs2.Add(dictionary["probability"]);
                    formatArgs2.Add(dictionary["Attr"]);
                    formatArgs2.Add(dictionary["Time"]);
                    formatArgs2.Add(dictionary["CD"]);
                    formatArgs2.Add(dictionary["Acc"]);
                    formatArgs2.Add(dictionary["Damage"]);
                    // Levels up to the level argument get the "[00dd00]" tag, and higher levels
                    // get "[888888]". With the default level 0, every resonance line takes the
                    // second tag. Each line closes with "[-]".
                    if (l <= level)
                    {
                        result = string.Concat(new object[]
                        {
                            result,
                            "[00dd00]等级",
                            l,
                            ":",
                            string.Format(skillText.GetText(), formatArgs.ToArray()),
                            string.Format(skillText.GetText(), formatArgs2.ToArray()),
                            "[-]\n"
                        });
                    }
                    else
                    {
                        result = string.Concat(new object[]
                        {
                            result,
                            "[888888]等级",
                            l,
                            ":",
                            string.Format(skillText.GetText(), formatArgs.ToArray()),
                            string.Format(skillText.GetText(), formatArgs2.ToArray()),
                            "[-]\n"
                        });
                    }
                }
                else if (l <= level)
                {
                        result = string.Concat(new object[]
                        {
                            result,
                            "[00dd00]等级",
                            l,
                            ":",
                            string.Format(skillText.GetText(), formatArgs.ToArray()),
                            "[-]\n"
                        });
                }
                else
                {
                    result = string.Concat(new object[]
                    {
                        result,
                        "[888888]等级",
                        l,
                        ":",
                        string.Format(skillText.GetText(), formatArgs.ToArray()),
                        "[-]\n"
                    });
                }
            }
        }
        return result;
    }

    //MDBからastring
    public string ItemDBPropertyStringForShap(int itemId, int level = 0)
    {
        // Runs the same bonus, requirement and resonance steps as ItemDBPropertyString and differs
        // only in markup: the requirement and level lines carry no color tags, and "[-]" is not
        // added. Bonus entries still come from AddCapMagicProperty with its tags, so the allowance
        // of 16 per entry still applies.
        ItemDBData item = Singleton<MasterItemDataManager>.Instance.GetMasterItemData(itemId);
        string text = string.Empty;
        string result = string.Empty;
        short[] capIds = new short[]
        {
            item.CapId1,
            item.CapId2,
            item.CapId3,
            item.CapId4,
            item.CapId5,
            item.CapId6,
            item.CapId7,
            item.CapId8,
            item.CapId9,
            item.CapId10
        };
        short[] capValues = new short[]
        {
            item.CapVal1,
            item.CapVal2,
            item.CapVal3,
            item.CapVal4,
            item.CapVal5,
            item.CapVal6,
            item.CapVal7,
            item.CapVal8,
            item.CapVal9,
            item.CapVal10
        };
        int lineAllowance = 0;
        int requirementCount = 0;
        for (int i = 0; i < capIds.Length; i++)
        {
            if (97 <= capIds[i] && capIds[i] <= 104)
            {
                requirementCount++;
            }
        }
        int requirementsSeen = 0;
        string alternatives = string.Empty;
        for (int j = 0; j < capIds.Length; j++)
        {
            if (capIds[j] > 0)
            {
                string entry = string.Empty;
                if (capIds[j] == 304)
                {
                }
                else if (capIds[j] == 303)
                {
                }
                else
                {
                    if (97 <= capIds[j] && capIds[j] <= 104)
                    {
                        requirementsSeen++;
                        if (requirementsSeen >= requirementCount)
                        {
                            entry = "需要" + alternatives + itemPropertyTextManager.Get<TextManagerDataSingle>(capIds[j]).GetText().Substring(2);
                            result = result + text + entry + "\n";
                            text = string.Empty;
                            lineAllowance = 0;
                        }
                        else
                        {
                            alternatives = alternatives + itemPropertyTextManager.Get<TextManagerDataSingle>(capIds[j]).GetText().Substring(2) + "或";
                        }
                        continue;
                    }
                    // As in ItemDBPropertyString, bonus slots before the last requirement id are
                    // dropped.
                    if (requirementsSeen != requirementCount)
                    {
                        continue;
                    }
                    entry = AddCapMagicProperty(capIds[j], capValues[j], itemPropertyTextManager, systemTextManager);
                }
                lineAllowance += 16;
                if (text.Length + entry.Length > this.widthWord + lineAllowance)
                {
                    result = result + text + "\n";
                    text = string.Empty;
                    lineAllowance = 0;
                }
                if (entry.Length > 0)
                {
                    text = text + entry + string.Empty;
                }
            }
        }
        if (text.Length > 0)
        {
            result = result + text + "\n";
            text = string.Empty;
        }
        // Resonance lines follow the same rules as in ItemDBPropertyString: the header appears
        // only if any of levels 1..7 has a non-zero skill id.
        CristaMapData cristaMapById = Singleton<MasterSkillDataManager>.Instance.GetCristaMapById(itemId);
        if (cristaMapById == null)
        {
            return result;
        }
        Dictionary<int, int> skillID = cristaMapById.skillID;
        bool hasResonance = false;
        for (int k = 1; k <= 7; k++)
        {
            if (skillID[k] != 0)
            {
                hasResonance = true;
            }
        }
        if (!hasResonance)
        {
            return result;
        }
        result += "\n";
        result += "共振\n";
        for (int l = 1; l <= 7; l++)
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            dictionary.Add("Condition", string.Empty);
            dictionary.Add("probability", string.Empty);
            dictionary.Add("Attr", string.Empty);
            dictionary.Add("Time", string.Empty);
            dictionary.Add("CD", string.Empty);
            dictionary.Add("Acc", string.Empty);
            dictionary.Add("Condition2", string.Empty);
            dictionary.Add("Damage", string.Empty);
            bool hasCondition2 = false;
            int skillId = skillID[l];
            if (skillId != 0)
            {
                CristaSkillData masterItemDataById = Singleton<MasterSkillDataManager>.Instance.GetMasterItemDataById(skillId);
                for (int m = 0; m < masterItemDataById.capId.Length; m++)
                {
                    int propertyId = masterItemDataById.capId[m];
                    if (propertyId == 65)
                    {
                        TextManagerDataSingle textManagerDataSingle = itemPropertyTextManager.Get<TextManagerDataSingle>(propertyId);
                        if (textManagerDataSingle == null)
                        {
                            continue;
                        }
                        else
                        {
                            string attrText = textManagerDataSingle.GetText();
                            ElementType elementType = (ElementType)masterItemDataById.capVal[m];
                            attrText = string.Format(attrText, systemTextManager.Get(elementType.ToString()));
                            dictionary["Attr"] += attrText;
                        }
                    }
                    else if (propertyId >= 1 && propertyId <= 255)
                    {
                        TextManagerDataSingle statText = itemPropertyTextManager.Get<TextManagerDataSingle>(propertyId);
                        if (statText == null)
                        {
                            continue;
                        }
                        else
                        {
                            string attrText = statText.GetText();
                            if (masterItemDataById.capVal[m] < 0)
                            {
                                attrText = attrText.Replace("+", string.Empty);
                            }
                            attrText = string.Format(attrText, masterItemDataById.capVal[m]);
                            dictionary["Attr"] += attrText;
                        }
                    }
                    else if (propertyId == 404)
                    {
                        dictionary["probability"] = masterItemDataById.capVal[m].ToString();
                    }
                    else if (propertyId == 403)
                    {
                        dictionary["Time"] = masterItemDataById.capVal[m].ToString();
                    }
                    else if (propertyId == 402)
                    {
                        dictionary["CD"] = masterItemDataById.capVal[m].ToString();
                    }
                    else if (propertyId == 401)
                    {
                        dictionary["Acc"] = masterItemDataById.capVal[m].ToString();
                    }
                    else if (propertyId == 406)
                    {
                        dictionary["Condition"] = masterItemDataById.capVal[m].ToString();
                    }
                    else if (propertyId == 407)
                    {
                        dictionary["Condition2"] = masterItemDataById.capVal[m].ToString();
                        hasCondition2 = true;
                    }
                    else if (propertyId == 408)
                    {
                        dictionary["Condition"] = masterItemDataById.capVal[m].ToString();
                    }
                    else if (propertyId == 409)
                    {
                        dictionary["Condition2"] = masterItemDataById.capVal[m].ToString();
                        hasCondition2 = true;
                    }
                    else if (propertyId == 410)
                    {
                        dictionary["Damage"] = masterItemDataById.capVal[m].ToString();
                    }
                }
                List<string> formatArgs = new List<string>();

                formatArgs.Add(dictionary["Condition"]);
                formatArgs.Add(dictionary["probability"]);
                formatArgs.Add(dictionary["Attr"]);
                formatArgs.Add(dictionary["Time"]);
                formatArgs.Add(dictionary["CD"]);
                formatArgs.Add(dictionary["Acc"]);
                formatArgs.Add(dictionary["Damage"]);
                TextManagerDataSingle skillText = cristaTextManager.Get<TextManagerDataSingle>(skillId);
                if (hasCondition2)
                {
                    List<string> formatArgs2 = new List<string>();
                    formatArgs2.Add(dictionary["Condition2"]);
                    formatArgs2.Add(dictionary["probability"]);
                    formatArgs2.Add(dictionary["Attr"]);
                    formatArgs2.Add(dictionary["Time"]);
                    formatArgs2.Add(dictionary["CD"]);
                    formatArgs2.Add(dictionary["Acc"]);
                    formatArgs2.Add(dictionary["Damage"]);
                    // Both branches emit identical text here, so the level argument does not
                    // change this output.
                    if (l <= level)
                    {
                        result = string.Concat(new object[]
                        {
                            result,
                            "等级",
                            l,
                            ":",
                            string.Format(skillText.GetText(), formatArgs.ToArray()),
                            string.Format(skillText.GetText(), formatArgs2.ToArray()),
                            "\n"
                        });
                    }
                    else
                    {
                        result = string.Concat(new object[]
                        {
                            result,
                            "等级",
                            l,
                            ":",
                            string.Format(skillText.GetText(), formatArgs.ToArray()),
                            string.Format(skillText.GetText(), formatArgs2.ToArray()),
                            "\n"
                        });
                    }
                }
                else if (l <= level)
                {
                        result = string.Concat(new object[]
                        {
                            result,
                            "等级",
                            l,
                            ":",
                            string.Format(skillText.GetText(), formatArgs.ToArray()),
                            "\n"
                        });
                }
                else
                {
                    result = string.Concat(new object[]
                    {
                        result,
                        "等级",
                        l,
                        ":",
                        string.Format(skillText.GetText(), formatArgs.ToArray()),
                        "\n"
                    });
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Turns one bonus slot into colored text. It scales the stored value, picks a template from
    /// the property dictionary by id and fills {0}. A non-positive id, or an id with no template,
    /// yields an empty string. Every non-empty result starts with a color tag and ends with
    /// "[ffffff]".
    /// </summary>
    public static string AddCapProperty(short id, short val, ItemPropertyTextManager itemPropertyTextManager, SystemTextManager systemManager)
    {
        if (id <= 0)
        {
            return string.Empty;
        }
        // Scaling order matters. Ids 12 and 110 are multiplied by 10; then every id is multiplied
        // by BonusManager.GetBonusTime for the id cast to BonusType; only after that is id 190
        // divided by 10, truncating. Example: id 12 with val 3 and a factor of 2 gives 60; id 190
        // with val 15 and a factor of 1 gives 1.
        int value = val;
        if (id == 12)
        {
            value *= 10;
        }
        if (id == 110)
        {
            value *= 10;
        }
        value *= BonusManager.GetBonusTime((BonusType)id);
        if (id == 190)
        {
            value /= 10;
        }
        TextManagerDataSingle textManagerDataSingle = null;
        string text = string.Empty;
        if (id == 65)
        {
            textManagerDataSingle = itemPropertyTextManager.Get<TextManagerDataSingle>(id);
            if (textManagerDataSingle == null)
            {
                return string.Empty;
            }
            text = textManagerDataSingle.GetText();
            // The element value is scaled by the bonus factor before the cast, and its enum name
            // is the system-dictionary key whose text fills {0}.
            ElementType elementType = (ElementType)value;
            text = "[ffffff]" + string.Format(text, systemManager.Get(elementType.ToString()));
        }
        else
        {
            textManagerDataSingle = itemPropertyTextManager.Get<TextManagerDataSingle>(id);
            if (textManagerDataSingle == null)
            {
                return string.Empty;
            }
            text = textManagerDataSingle.GetText();
            // The color follows the sign. Negative values get "[ff8888]", except id 62, which
            // stays "[ffffff]". Zero gets "[888888]", and positive values get "[ffffff]". The '+'
            // is stripped only for negatives, since the number carries its own minus sign.
            if (value < 0)
            {
                if (id == 62)
                {
                    text = "[ffffff]" + text.Replace("+", string.Empty);
                }
                else
                {
                    text = "[ff8888]" + text.Replace("+", string.Empty);
                }
            }
            else if (value == 0)
            {
                text = "[888888]" + text;
            }
            else
            {
                text = "[ffffff]" + text;
            }
            // The tag is added before Format, and square brackets are not format syntax, so only
            // {0} is replaced. Example: template "X+{0}" with -5 gives "[ff8888]X-5" before the
            // closing tag.
            text = string.Format(text, value);
        }
        return text + "[ffffff]";
    }

    /// <summary>
    /// Its body and output match AddCapProperty step for step. This is the method both
    /// property-string methods call for each bonus slot, so changing one copy affects only its own
    /// callers.
    /// </summary>
    public static string AddCapMagicProperty(short id, short val, ItemPropertyTextManager itemPropertyTextManager, SystemTextManager systemManager)
    {
        if (id <= 0)
        {
            return string.Empty;
        }
        int value = val;
        if (id == 12)
        {
            value *= 10;
        }
        if (id == 110)
        {
            value *= 10;
        }
        value *= BonusManager.GetBonusTime((BonusType)id);
        if (id == 190)
        {
            value /= 10;
        }
        TextManagerDataSingle textManagerDataSingle = null;
        string text = string.Empty;
        if (id == 65)
        {
            textManagerDataSingle = itemPropertyTextManager.Get<TextManagerDataSingle>(id);
            if (textManagerDataSingle == null)
            {
                return string.Empty;
            }
            text = textManagerDataSingle.GetText();
            ElementType elementType = (ElementType)value;
            text = "[ffffff]" + string.Format(text, systemManager.Get(elementType.ToString()));
        }
        else
        {
            textManagerDataSingle = itemPropertyTextManager.Get<TextManagerDataSingle>(id);
            if (textManagerDataSingle == null)
            {
                return string.Empty;
            }
            text = textManagerDataSingle.GetText();
            // Uses the same sign-based coloring as AddCapProperty; id 62 is the only negative
            // value kept white.
            if (value < 0)
            {
                if (id == 62)
                {
                    text = "[ffffff]" + text.Replace("+", string.Empty);
                }
                else
                {
                    text = "[ff8888]" + text.Replace("+", string.Empty);
                }
            }
            else if (value == 0)
            {
                text = "[888888]" + text;
            }
            else
            {
                text = "[ffffff]" + text;
            }
            text = string.Format(text, value);
        }
        // The 8-character opening tag plus this 8-character closing "[ffffff]" make up the 16
        // characters that lineAllowance offsets in the callers.
        return text + "[ffffff]";
    }
}
