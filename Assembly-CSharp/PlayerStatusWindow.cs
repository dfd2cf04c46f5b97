/*
 * Runs a character status window: it loads the selected character's saved attributes, totals
 * equipment, passive and costume bonuses, and writes every stat into NGUI labels. Init is the hub
 * that each other action comes back to: it clears the previews, caches child widgets once, loads
 * the data, folds the equipment's stat points into the loaded attribute fields, computes passive
 * and costume bonuses, then renders. The AddSTR/AddAGI/AddINT/AddVIT buttons spend unspent points
 * into temp totals and preview fields without saving anything. Confirm writes those back and
 * saves, Cancel reloads, and Reset restores base stats. Display switches between separated
 * "(+bonus)" and combined values and between the detail and ability panels, and GetDef builds the
 * defence tooltip text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class PlayerStatusWindow : MonoBehaviour
{
    /// <summary>
    /// Inspector-assigned equip panel; OpenStatus initialises it and ShowDetails/ShowAbilities
    /// close its viewer. The equipment values themselves are read through player, not through this
    /// reference.
    /// </summary>
    public PlayerEquip equip;
    /// <summary>
    /// Every object here is switched on while unspent stat points remain and off when SP reaches
    /// exactly 0 (see SetSPNotif).
    /// </summary>
    public GameObject[] SpRemains;
    /// <summary>
    /// Tooltip holding defLabel; ShowInfo and OpenStatus refresh defLabel's text from GetDef.
    /// </summary>
    public GameObject defTooltip;
    public UILabel defLabel;

    /// <summary>
    /// Character reference from MainMenu, read for the passive values, the costume switch and the
    /// level used in GetDef.
    /// </summary>
    PlayerStatus charReference;

    GameDataManager gdm;

    /// <summary>
    /// Widgets below are found by child path in the first Init, so renaming a child object breaks
    /// that lookup.
    /// </summary>
    UISlider exp;
    UILabel Level;
    UILabel Sp;
    UILabel Str, Agi, Int, Vit;
    UILabel damage, defense, critical, aspd;
    UILabel maxHp, maxMp;
    UILabel HpRegen, MpRegen;
    UILabel CdRed;
    UILabel stunRes;
    UILabel FireRes, IceRes, PoisonRes;
    GameObject reset, cancel, confirm;
    GameObject combine;

    PlayerEquip playerEq;
    Transform main;
    Transform detail;
    Transform ability;

    /// <summary>
    /// Attributes loaded fresh from GameDataManager on every Init; after Init its stat fields
    /// already include the equipment's stat-point conversions from FoldEquipmentStats(1).
    /// </summary>
    [HideInInspector]
    public PlayerAttributes player;
    /// <summary>
    /// Unspent stat points: (level - 1) * 3 minus the points already allocated, lowered by one for
    /// each previewed Add click.
    /// </summary>
    int SP;
    /// <summary>
    /// Displayed primary totals (base + equipment + points previewed this session); Confirm turns
    /// them back into saved allocations.
    /// </summary>
    int tempStr, tempAgi, tempInt, tempVit;
    /// <summary>
    /// True while labels show base and bonus summed instead of as "(+N)"; any Add click switches it
    /// back off.
    /// </summary>
    bool showCombined;

    UILabel detailToggle;
    UILabel abilityToggle;
    UILabel expDetail;

    /// <summary>
    /// Tracks whether the detail panel is showing; the detail and ability panels are kept mutually
    /// exclusive by the toggle methods.
    /// </summary>
    bool detailOpen;

    /// <summary>
    /// isInited guards the one-time widget lookup in Init, so later Inits only reload data.
    /// </summary>
    bool isInited = false, abilityOpen;

    /// <summary>
    /// Preview results of the Add buttons; Init clears them to 0, and Confirm copies a preview only
    /// when it exceeds the saved value, so untouched stats keep theirs.
    /// </summary>
    float hp, mp, dmg, crit, def, atkSpeed;
    /// <summary>
    /// Primary stats from the player getters, without equipment points; the Add methods subtract
    /// them from the temp totals.
    /// </summary>
    int STR, AGI, INT, VIT;
    float hpRegen, mpRegen;
    float stunResist;
    float flameResist, iceResist, poisonResist;

    float cdRed;

    /// <summary>
    /// Equipment totals rebuilt each Init by InitEqAttributes and AddValueTo; costumes add their
    /// bonuses on top of these afterwards.
    /// </summary>
    int eq_STR, eq_AGI, eq_INT, eq_VIT;
    float eq_hp, eq_mp, eq_dmg, eq_crit, eq_def, eq_atkSpeed;
    float eq_hpRegen, eq_mpRegen;
    float eq_stunResist;
    float eq_flameResist, eq_iceResist, eq_poisonResist;
    float eq_cdRed;

    string selected;

    /// <summary>
    /// Passive bonuses added to the damage, crit, stun, cooldown and attack speed bonus displays;
    /// only the character's passive method sets them.
    /// </summary>
    float p_dmg, p_crit, p_stun, p_cd, p_aspd;

    /// <summary>
    /// Special ability totals from equipment, shown as rows in the ability panel rather than in the
    /// detail labels.
    /// </summary>
    float eq_burst, eq_conserve, eq_recharge, eq_frenzy, eq_focus, eq_temper, eq_lifesteal, eq_manasteal, eq_resistance;

    /// <summary>
    /// NGUI colour markup that wraps a bonus as green "(+N)"; bonusClose closes the colour.
    /// </summary>
    string bonusOpen = "[00ff00](+", bonusClose = ")[-]";
    /// <summary>
    /// One row per ability type, found as Ability0 to Ability8; ShowAbilitiesValues fills them in
    /// order from index 0.
    /// </summary>
    Transform[] abilities = new Transform[9];

    // Use this for initialization
    void Start()
    {
        // Init waits for the end of the first frame, giving MainMenu.instance and
        // GameDataManager.instance a frame to be ready before they are read.
        StartCoroutine(DelayInit());
    }

    IEnumerator DelayInit()
    {
        yield return new WaitForEndOfFrame();
        Init();
    }

    public void Init()
    {
        // Only the previews are cleared here; the eq_ totals are reset later by InitEqAttributes,
        // and the p_ passive values are left as they are.
        hp = mp = dmg = crit = def = atkSpeed = hpRegen = mpRegen = stunResist = flameResist = iceResist = poisonResist = cdRed = 0;

        if (!isInited)
        {
            // Everything inside this block runs once; the cached references persist across later
            // Inits.
            charReference = MainMenu.instance.charRef;

            gdm = GameDataManager.instance;
            // The character key is read only on the first Init, so a change to "selected" after
            // that is not seen by this window.
            selected = PlayerPrefs.GetString("selected");

            playerEq = transform.Find("Equip").GetComponent<PlayerEquip>();

            main = transform.Find("Main");
            ability = transform.Find("Abilities");
            detail = transform.Find("Details");

            Level = main.Find("level").GetComponent<UILabel>();
            exp = Level.transform.Find("exp").GetComponent<UISlider>();
            expDetail = exp.transform.Find("expLabel").GetComponent<UILabel>();
            Sp = main.Find("SP").GetComponent<UILabel>();

            Str = main.Find("str/val").GetComponent<UILabel>();
            Agi = main.Find("agi/val").GetComponent<UILabel>();
            Int = main.Find("int/val").GetComponent<UILabel>();
            Vit = main.Find("vit/val").GetComponent<UILabel>();

            detailToggle = main.Find("detail").GetComponent<UILabel>();
            abilityToggle = main.Find("ability").GetComponent<UILabel>();

            reset = main.Find("btnReset").gameObject;
            cancel = main.Find("btnCancel").gameObject;
            confirm = main.Find("btnConfirm").gameObject;

            damage = detail.Find("Damage/val").GetComponent<UILabel>();
            defense = detail.Find("Defense/val").GetComponent<UILabel>();
            critical = detail.Find("Critical/val").GetComponent<UILabel>();
            aspd = detail.Find("AttackSpeed/val").GetComponent<UILabel>();

            maxHp = detail.Find("MaxHP/val").GetComponent<UILabel>();
            maxMp = detail.Find("MaxMP/val").GetComponent<UILabel>();

            HpRegen = detail.Find("HpRegen/val").GetComponent<UILabel>();
            MpRegen = detail.Find("MpRegen/val").GetComponent<UILabel>();

            CdRed = detail.Find("CdRed/val").GetComponent<UILabel>();

            stunRes = detail.Find("Stun/val").GetComponent<UILabel>();

            FireRes = detail.Find("Fire/val").GetComponent<UILabel>();
            IceRes = detail.Find("Ice/val").GetComponent<UILabel>();
            PoisonRes = detail.Find("Poison/val").GetComponent<UILabel>();

            combine = detail.Find("combine").gameObject;

            for (int i = 0; i < abilities.Length; ++i)
            {
                abilities[i] = transform.Find("Abilities/sv/Table/Ability" + i);
            }
            isInited = true;
        }

        // Matched case-insensitively; any other or empty value falls through to Alaster's data.
        switch (selected.ToLower())
        {
            case "edna":
                player = gdm.LoadEdnaData();
                break;
            case "louisa":
                player = gdm.LoadLouisaData();
                break;
            case "soul":
                player = gdm.LoadSoulData();
                break;
            default:
                player = gdm.LoadAlasterData();
                break;
        }

        // Confirm and Cancel stay hidden until an Add click makes DecreaseSP show them.
        cancel.SetActive(false);
        confirm.SetActive(false);
        // Order matters: base values must set STR..VIT first, equipment then folds into player,
        // passives read eq_dmg, and costumes add to eq_ totals after InitEqAttributes has cleared
        // them.
        SetBaseValues();
        SetEquipmentValues();

        switch (selected.ToLower())
        {
            case "edna":
                SetEdnaPassive();
                break;
            case "louisa":
                SetLouPassive();
                break;
            case "soul":
                SetSoulPassive();
                break;
            default:
                SetAlsPassive();
                break;
        }

        // Costume bonuses go only into the eq_ totals, not into player, so they appear as bonus
        // text and in GetDef but not in the saved attributes.
        SetCostume();

        ShowInfo();
    }

    void ShowInfo(){
        if (showCombined){
            ShowCombinedStats();
        }else{
            ShowSeparatedValues();
        }

        // The tooltip is recomputed alongside the stat labels so it reflects the current eq_def.
        defLabel.text = GetDef();
    }

    void SetBaseValues()
    {
        Level.text = "Lv " + player.level;
        // The exp table is indexed by level - 1, so level 5 reads table[4]; a level past the
        // table's length is shown as full and "MAX".
        if (player.level <= gdm.expTable.table.Length)
        {
            float nextLevelExp = gdm.expTable.table[player.level - 1].nextLevelExp;
            // Fill ratio of the slider: 1500 exp toward a 3000 threshold gives 0.5.
            exp.value = player.exp / nextLevelExp;
            // The "0,0" pattern prints at least two digits with group separators, so 12345 becomes
            // "12,345".
            string currExp = string.Format("{0:0,0}",player.exp);
            string nextLvlExp = string.Format("{0:0,0}",nextLevelExp);
            expDetail.text = currExp + "/" + nextLvlExp;
        }
        else
        {
            exp.value = 1;
            expDetail.text = "MAX";
        }

        STR = player.GetSTR();
        AGI = player.GetAGI();
        INT = player.GetINT();
        VIT = player.GetVIT();

        int totalSP = (player.Str + player.Agi + player.Int + player.Vit);
        // Three points per level gained after level 1: at level 10 with 20 points allocated, SP =
        // 27 - 20 = 7. A negative result still turns the notification on.
        SP = (player.level - 1) * 3 - totalSP;
        Sp.text = "SP : " + SP;

        if (SP == 0)
        {
            SetSPNotif(false);
        }
        else
        {
            SetSPNotif(true);
        }
    }

    void SetEquipmentValues()
    {
        // The accumulators must be cleared before summing, or each Init would add the equipment
        // again.
        InitEqAttributes();

        Equipment[] allEq = new Equipment[4];

        // All four slots are read without null checks, so each getter must return a piece of
        // equipment.
        allEq[0] = player.GetArmor();
        allEq[1] = player.GetGlove();
        allEq[2] = player.GetShoes();
        allEq[3] = player.GetWeapon();

        for (int j = 0; j < allEq.Length; ++j)
        {
            // Only the two main options scale with the enhance level; sub options and sockets add
            // their raw values.
            AddValueTo(allEq[j].mainOption1.option, InventoryManager.GetEnhancedValue(allEq[j].mainOption1.value, allEq[j].enhanceLevel));
            AddValueTo(allEq[j].mainOption2.option, InventoryManager.GetEnhancedValue(allEq[j].mainOption2.value, allEq[j].enhanceLevel));
            AddValueTo(allEq[j].subOption1.option, allEq[j].subOption1.value);
            AddValueTo(allEq[j].subOption2.option, allEq[j].subOption2.value);
            AddValueTo(allEq[j].subOption3.option, allEq[j].subOption3.value);
            AddValueTo(allEq[j].socket1.option, allEq[j].socket1.value);
            AddValueTo(allEq[j].socket2.option, allEq[j].socket2.value);
        }

        // Temp totals start at base plus equipment; Add clicks raise them and Confirm derives
        // allocations from them.
        tempStr = STR + eq_STR;
        tempAgi = AGI + eq_AGI;
        tempInt = INT + eq_INT;
        tempVit = VIT + eq_VIT;

        Str.text = tempStr.ToString();
        Agi.text = tempAgi.ToString();
        Int.text = tempInt.ToString();
        Vit.text = tempVit.ToString();

        // Equipment stat points are converted into player's derived fields here, which is why
        // Confirm must call FoldEquipmentStats(-1) before saving.
        FoldEquipmentStats(1);
    }

    /// <summary>
    /// Adds (sign 1) or takes back out (sign -1) the equipment's stat points, converted at the
    /// per-point rates, in player's fields.
    /// </summary>
    void FoldEquipmentStats(int sign)
    {
        // Strength feeds damage only for the three physical characters; Edna's damage comes from
        // intelligence instead.
        if (player.character == Character.Alaster || player.character == Character.Louisa || player.character == Character.Soul)
        {
            player.damage += sign * player.Patk() * eq_STR;
        }
        // Each conversion is rate * points * sign; with eq_STR 4 and Def() 2.5, defense rises by
        // 10 on sign 1 and falls by 10 on sign -1, which only cancels out while eq_STR is
        // unchanged.
        player.defense += sign * player.Def() * eq_STR;
        player.stunResist += sign * player.Stun() * eq_STR;

        player.critical += sign * player.Crit() * eq_AGI;
        player.cooldownRed += sign * player.CdRed() * eq_AGI;
        player.attackSpeed += sign * player.Aspd() * eq_AGI;

        if (player.character == Character.Edna)
        {
            player.damage += sign * player.Matk() * eq_INT;
        }
        player.mp += sign * player.Mp() * eq_INT;
        player.mpRegen += sign * player.MpRegen() * eq_INT;

        // Vitality raises all three elemental resistances by the same EleRes rate.
        player.flameResist += sign * player.EleRes() * eq_VIT;
        player.iceResist += sign * player.EleRes() * eq_VIT;
        player.poisonResist += sign * player.EleRes() * eq_VIT;
        player.hp += sign * player.Hp() * eq_VIT;
        player.hpRegen += sign * player.HpRegen() * eq_VIT;
    }

    void SetAlsPassive()
    {
        // The passive's value is divided by 100 and applied to equipment attack, and the result is
        // floored into p_dmg.
        p_dmg = Mathf.FloorToInt((charReference.passive1ValA/100)*eq_dmg);
    }

    void SetEdnaPassive()
    {
        // dmg holds the last damage preview from AddSTR or AddINT. It is 0 until one of them has
        // run since the last Init, which clears it.
        p_dmg = Mathf.FloorToInt((charReference.passive1ValA/100)*(dmg+eq_dmg));
        // Edna's third passive gives a flat cooldown-reduction bonus shown with the cooldown
        // label.
        p_cd = charReference.passive3ValA;
    }

    void SetLouPassive()
    {
        p_dmg = Mathf.FloorToInt((charReference.passive1ValA/100)*eq_dmg);
        // Louisa's passive also gives an attack speed bonus, shown with the aspd label.
        p_aspd = charReference.passive1ValB;
    }

    void SetSoulPassive()
    {
        p_dmg = Mathf.FloorToInt((charReference.passive1ValA/100)*eq_dmg);
    }

    void SetCostume()
    {
        // Switches on charReference's character, while data loading switches on the "selected"
        // key.
        switch (charReference.character)
        {
            case Character.Alaster:
                // A costume counts only when its PlayerPrefs flag is exactly 1; bonuses of several
                // owned costumes stack.
                if (PlayerPrefs.GetInt("costume_alaster_1") == 1)
                {
                    eq_hp += 400;
                    eq_mp += 250;
                }

                if (PlayerPrefs.GetInt("costume_alaster_2") == 1)
                {
                    eq_hp += 300;
                    eq_mp += 150;
                    eq_crit += 5;
                }

                if (PlayerPrefs.GetInt("costume_alaster_3") == 1)
                {
                    eq_hp += 400;
                    eq_mp += 250;
                }

                if (PlayerPrefs.GetInt("costume_alaster_4") == 1)
                {
                    eq_hp += 500;
                    eq_mp += 200;
                    eq_stunResist += 10;
                    eq_flameResist += 10;
                    eq_iceResist += 10;
                    eq_poisonResist += 10;
                }

                if (PlayerPrefs.GetInt("costume_alaster_5") == 1)
                {
                    eq_hp += 300;
                    eq_mp += 100;
                    eq_crit += 10;
                }
                break;
            case Character.Edna:
                if (PlayerPrefs.GetInt("costume_edna_1") == 1)
                {
                    eq_hp += 400;
                    eq_mp += 250;
                }

                if (PlayerPrefs.GetInt("costume_edna_2") == 1)
                {
                    eq_hp += 300;
                    eq_mp += 150;
                    eq_crit += 5;
                }

                if (PlayerPrefs.GetInt("costume_edna_3") == 1)
                {
                    eq_hp += 400;
                    eq_mp += 250;
                }

                if (PlayerPrefs.GetInt("costume_edna_4") == 1)
                {
                    eq_hp += 500;
                    eq_mp += 200;
                    eq_stunResist += 10;
                    eq_flameResist += 10;
                    eq_iceResist += 10;
                    eq_poisonResist += 10;
                }

                if (PlayerPrefs.GetInt("costume_edna_5") == 1)
                {
                    eq_hp += 300;
                    eq_mp += 100;
                    eq_crit += 10;
                }
                break;
            case Character.Louisa:
                if (PlayerPrefs.GetInt("costume_louisa_1") == 1)
                {
                    eq_hp += 400;
                    eq_mp += 250;
                }

                if (PlayerPrefs.GetInt("costume_louisa_2") == 1)
                {
                    eq_hp += 300;
                    eq_mp += 150;
                    eq_crit += 5;
                }

                if (PlayerPrefs.GetInt("costume_louisa_3") == 1)
                {
                    eq_hp += 400;
                    eq_mp += 250;
                }

                if (PlayerPrefs.GetInt("costume_louisa_4") == 1)
                {
                    eq_hp += 500;
                    eq_mp += 200;
                    eq_stunResist += 10;
                    eq_flameResist += 10;
                    eq_iceResist += 10;
                    eq_poisonResist += 10;
                }

                if (PlayerPrefs.GetInt("costume_louisa_5") == 1)
                {
                    eq_hp += 300;
                    eq_mp += 100;
                    eq_crit += 10;
                }
                break;
            case Character.Soul:
                if (PlayerPrefs.GetInt("costume_soul_1") == 1)
                {
                    eq_hp += 500;
                    eq_mp += 200;
                    eq_stunResist += 10;
                    eq_flameResist += 10;
                    eq_iceResist += 10;
                    eq_poisonResist += 10;
                }

                if (PlayerPrefs.GetInt("costume_soul_2") == 1)
                {
                    eq_hp += 400;
                    eq_mp += 250;
                }

                if (PlayerPrefs.GetInt("costume_soul_3") == 1)
                {
                    eq_hp += 300;
                    eq_mp += 150;
                    eq_crit += 5;
                }

                if (PlayerPrefs.GetInt("costume_soul_4") == 1)
                {
                    eq_hp += 400;
                    eq_mp += 250;
                }

                if (PlayerPrefs.GetInt("costume_soul_5") == 1)
                {
                    eq_hp += 300;
                    eq_mp += 100;
                    eq_crit += 10;
                }
                break;
        }
    }

    /// <summary>
    /// Zeroes every equipment and ability accumulator, including the ones costumes add to.
    /// </summary>
    void InitEqAttributes()
    {
        eq_STR = 0;
        eq_AGI = 0;
        eq_INT = 0;
        eq_VIT = 0;
        eq_dmg = 0;
        eq_def = 0;
        eq_crit = 0;
        eq_atkSpeed = 0;
        eq_hp = 0;
        eq_mp = 0;
        eq_hpRegen = 0;
        eq_mpRegen = 0;
        eq_cdRed = 0;
        eq_stunResist = 0;
        eq_flameResist = 0;
        eq_iceResist = 0;
        eq_poisonResist = 0;
        eq_burst = 0;
        eq_conserve = 0;
        eq_recharge = 0;
        eq_frenzy = 0;
        eq_focus = 0;
        eq_temper = 0;
        eq_lifesteal = 0;
        eq_manasteal = 0;
        eq_resistance = 0;
    }

    /// <summary>
    /// Adds one option's value to its accumulator; an unrecognised option is ignored.
    /// </summary>
    void AddValueTo(Options opt, float val)
    {
        switch (opt)
        {
            case Options.ATK:
                eq_dmg += val;
                break;
            case Options.DEF:
                eq_def += val;
                break;
            case Options.CRIT:
                eq_crit += val;
                break;
            case Options.ASPD:
                eq_atkSpeed += val;
                break;
            case Options.HP:
                eq_hp += val;
                break;
            case Options.MP:
                eq_mp += val;
                break;
            case Options.HP_regen:
                eq_hpRegen += val;
                break;
            case Options.MP_regen:
                eq_mpRegen += val;
                break;
            case Options.STR:
                // Primary stats are stored as whole points, so 3.7 STR adds 3; each option is
                // floored separately before summing.
                eq_STR += Mathf.FloorToInt(val);
                break;
            case Options.AGI:
                eq_AGI += Mathf.FloorToInt(val);
                break;
            case Options.INT:
                eq_INT += Mathf.FloorToInt(val);
                break;
            case Options.VIT:
                eq_VIT += Mathf.FloorToInt(val);
                break;
            case Options.CooldownReduce:
                eq_cdRed += val;
                break;
            case Options.StunResist:
                eq_stunResist += val;
                break;
            case Options.FlameResist:
                eq_flameResist += val;
                break;
            case Options.IceResist:
                eq_iceResist += val;
                break;
            case Options.PoisonResist:
                eq_poisonResist += val;
                break;
            case Options.Burst:
                eq_burst += val;
                break;
            case Options.Conserve:
                eq_conserve += val;
                break;
            case Options.Recharge:
                eq_recharge += val;
                break;
            case Options.Frenzy:
                eq_frenzy += val;
                break;
            case Options.Focus:
                eq_focus += val;
                break;
            case Options.Temper:
                eq_temper += val;
                break;
            case Options.LifeSteal:
                eq_lifesteal += val;
                break;
            case Options.ManaSteal:
                eq_manasteal += val;
                break;
            case Options.Resistance:
                eq_resistance += val;
                break;
            default:
                break;
        }
    }

    void ShowSeparatedValues(){
        // Base values come from player, which already contains the equipment stat-point
        // conversions; a bonus is appended only when positive, so zero or negative bonuses show no
        // "(+N)".
        damage.text = Mathf.FloorToInt(player.damage).ToString();
        defense.text = Mathf.FloorToInt(player.defense).ToString();
        critical.text = player.critical.ToString("F2") + "%";
        aspd.text = player.attackSpeed.ToString("F2") + "%";

        maxHp.text = Mathf.FloorToInt(player.hp).ToString();
        HpRegen.text = player.hpRegen.ToString("F2");
        maxMp.text = Mathf.FloorToInt(player.mp).ToString();
        MpRegen.text = player.mpRegen.ToString("F2");

        CdRed.text = player.cooldownRed.ToString("F2") + "%";

        stunRes.text = player.stunResist.ToString("F2") + "%";

        FireRes.text = player.flameResist.ToString("F2") + "%";
        IceRes.text = player.iceResist.ToString("F2") + "%";
        PoisonRes.text = player.poisonResist.ToString("F2") + "%";

        if (eq_dmg > 0)
        {
            // The damage bonus includes the passive p_dmg, but it is shown only when equipment
            // attack is positive.
            damage.text += bonusOpen + Mathf.FloorToInt(eq_dmg + p_dmg) + bonusClose;
        }


        if (eq_def > 0)
        {
            defense.text += bonusOpen + Mathf.FloorToInt(eq_def) + bonusClose;
        }

        if (eq_crit > 0 || p_crit>0)
        {
            critical.text += bonusOpen + (eq_crit+p_crit).ToString("F2") + "%" + bonusClose;
        }

        if (eq_atkSpeed > 0 || p_aspd>0)
        {
            aspd.text += bonusOpen + (eq_atkSpeed+p_aspd).ToString("F2") + "%" + bonusClose;
        }

        if (eq_hp > 0)
        {
            maxHp.text += bonusOpen + Mathf.FloorToInt(eq_hp) + bonusClose;
        }

        if (eq_hpRegen > 0)
        {
            HpRegen.text += bonusOpen + eq_hpRegen.ToString("F2") + bonusClose;
        }

        if (eq_mp > 0)
        {
            maxMp.text += bonusOpen + Mathf.FloorToInt(eq_mp) + bonusClose;
        }

        if (eq_mpRegen > 0)
        {
            MpRegen.text += bonusOpen + eq_mpRegen.ToString("F2") + bonusClose;
        }

        if (eq_cdRed > 0 || p_cd>0)
        {
            CdRed.text += bonusOpen + (eq_cdRed+p_cd).ToString("F2") + "%" + bonusClose;
        }

        if (eq_stunResist > 0 || p_stun > 0 || eq_resistance>0)
        {
            // The Resistance ability adds its value to stun and to each elemental resistance.
            stunRes.text += bonusOpen + (eq_stunResist + p_stun + eq_resistance).ToString("F2") + "%" + bonusClose;
        }

        if (eq_flameResist > 0 || eq_resistance>0)
        {
            FireRes.text += bonusOpen + (eq_flameResist + eq_resistance).ToString("F2") + "%" + bonusClose;
        }


        if (eq_iceResist > 0 || eq_resistance>0)
        {
            IceRes.text += bonusOpen + (eq_iceResist + eq_resistance).ToString("F2") + "%" + bonusClose;
        }

        if (eq_poisonResist > 0 || eq_resistance>0)
        {
            PoisonRes.text += bonusOpen + (eq_poisonResist + eq_resistance).ToString("F2") + "%" + bonusClose;
        }
    }

    /// <summary>
    /// Replaces a label with base plus bonus only where some bonus is non-zero; other labels keep
    /// their existing text. Unlike the separated view, negative bonuses are summed in here.
    /// </summary>
    void ShowCombinedStats()
    {
        if (eq_dmg != 0)
        {
            damage.text = Mathf.FloorToInt(player.damage + eq_dmg + p_dmg).ToString();
        }


        if (eq_def != 0)
        {
            defense.text = Mathf.FloorToInt(player.defense + eq_def).ToString();
        }

        if (eq_crit != 0 || p_crit!=0)
        {
            critical.text = (player.critical + eq_crit+p_crit).ToString("F2") + "%";
        }

        if (eq_atkSpeed != 0 || p_aspd!=0)
        {
            aspd.text = (player.attackSpeed + eq_atkSpeed+p_aspd).ToString("F2") + "%";
        }

        if (eq_hp != 0)
        {
            maxHp.text = Mathf.FloorToInt(player.hp + eq_hp).ToString();
        }

        if (eq_hpRegen != 0)
        {
            HpRegen.text = (player.hpRegen + eq_hpRegen).ToString("F2");
        }

        if (eq_mp != 0)
        {
            maxMp.text = Mathf.FloorToInt(player.mp + eq_mp).ToString();
        }

        if (eq_mpRegen != 0)
        {
            MpRegen.text = (player.mpRegen + eq_mpRegen).ToString("F2");
        }

        if (eq_cdRed != 0 || p_cd!=0)
        {
            CdRed.text = (player.cooldownRed + eq_cdRed+p_cd).ToString("F2") + "%";
        }

        if (eq_stunResist != 0 || p_stun!=0 || eq_resistance!=0)
        {
            stunRes.text = (player.stunResist + eq_stunResist + p_stun +eq_resistance).ToString("F2") + "%";
        }

        if (eq_flameResist != 0 || eq_resistance!=0)
        {
            FireRes.text = (player.flameResist + eq_flameResist + eq_resistance).ToString("F2") + "%";
        }


        if (eq_iceResist != 0 || eq_resistance!=0)
        {
            IceRes.text = (player.iceResist + eq_iceResist+ eq_resistance).ToString("F2") + "%";
        }

        if (eq_poisonResist != 0 || eq_resistance!=0)
        {
            PoisonRes.text = (player.poisonResist + eq_poisonResist+eq_resistance).ToString("F2") + "%";
        }
    }

    void ShowAbilitiesValues()
    {
        // All rows are hidden first so abilities that dropped to 0 do not leave stale rows behind.
        for (int i = 0; i < abilities.Length; ++i)
        {
            abilities[i].gameObject.SetActive(false);
        }

        int index = 0;
        // Rows are packed from index 0 in a fixed order; nine ability types fit the nine slots.
        if (eq_burst > 0)
        {
            SetAbilityDesc(index, Options.Burst, eq_burst);
            ++index;
        }

        if (eq_conserve > 0)
        {
            SetAbilityDesc(index, Options.Conserve, eq_conserve);
            ++index;
        }

        if (eq_recharge > 0)
        {
            SetAbilityDesc(index, Options.Recharge, eq_recharge);
            ++index;
        }

        if (eq_frenzy > 0)
        {
            SetAbilityDesc(index, Options.Frenzy, eq_frenzy);
            ++index;
        }

        if (eq_focus > 0)
        {
            SetAbilityDesc(index, Options.Focus, eq_focus);
            ++index;
        }

        if (eq_temper > 0)
        {
            SetAbilityDesc(index, Options.Temper, eq_temper);
            ++index;
        }

        if (eq_lifesteal > 0)
        {
            SetAbilityDesc(index, Options.LifeSteal, eq_lifesteal);
            ++index;
        }

        if (eq_manasteal > 0)
        {
            SetAbilityDesc(index, Options.ManaSteal, eq_manasteal);
            ++index;
        }

        if (eq_resistance > 0)
        {
            SetAbilityDesc(index, Options.Resistance, eq_resistance);
            ++index;
        }
    }

    void SetAbilityDesc(int index, Options opt, float val)
    {
        abilities[index].gameObject.SetActive(true);
        UILabel stat = abilities[index].Find("stat").GetComponent<UILabel>();
        UILabel desc = abilities[index].Find("desc").GetComponent<UILabel>();

        switch (opt)
        {
            case Options.Burst:
                stat.text = "[FF5555]Limit Break + " + val.ToString("F2") + "%";
                // MP cost rises by twice the boost: val 5 gives +5.00% damage and +10.00% MP
                // consumption.
                desc.text = "Boost skill damage by [FFFF00]" + val.ToString("F2") + "%[-], but increase MP Consumption by [FFFF00]" + (val * 2).ToString("F2") + "%[-]";
                break;
            case Options.Conserve:
                stat.text = "[FF5555]Conserve + "+ val.ToString("F2") + "%";
                desc.text = "Decrease MP consumption for all skills by [FFFF00]" + val.ToString("F2") + "%[-]";
                break;
            case Options.Recharge:
                stat.text = "[FF5555]Recharge + " + val.ToString("F2") + "%";
                desc.text = "Skills have [FFFF00]" + val.ToString("F2") + "%[-] chance of cooldown reset upon use";
                break;
            case Options.Frenzy:
                // Fury lasts 20 s extended by val percent: val 25 gives 20 + 5 = 25.00 s.
                float furyDuration = 20+(20*(val/100));
                stat.text = "[FFAE00]Frenzy + " + val.ToString("F2") + "%";
                desc.text = "Fury duration increase to [FFFF00]"+furyDuration.ToString("F2")+"s[-]";
                break;
            case Options.Focus:
                stat.text = "[FFAE00]Focus + " + val.ToString("F2") + "%";
                // The shown crit boost is 30 plus the Focus value.
                desc.text = "While on Fury, Critical rate is boosted by [FFFF00]"+(30+val).ToString("F2")+"%[-]";
                break;
            case Options.Temper:
                stat.text = "[FFAE00]Temper + " + val.ToString("F2") + "%";
                desc.text = "Speeds Fury Gauge build up by [FFFF00]"+val.ToString("F2")+"%[-]";
                break;
            case Options.LifeSteal:
                stat.text = "[FF62FB]Life Steal + " + val.ToString("F2") + "%";
                desc.text = "Basic attacks have [FFFF00]" + val.ToString("F2") + "%[-] chance to recover a small portion of HP";
                break;
            case Options.ManaSteal:
                stat.text = "[FF62FB]Mana Steal + " + val.ToString("F2") + "%";
                desc.text = "Basic attacks have [FFFF00]" + val.ToString("F2") + "%[-] chance to recover a small portion of MP";
                break;
            case Options.Resistance:
                stat.text = "[FF62FB]Resistance + " + val.ToString("F2") + "%";
                desc.text = "Increase Stun and Elemental resistance by [FFFF00]" + val.ToString("F2") + "%[-]";
                break;
        }
    }

    public void AddSTR()
    {
        // No points left means the click does nothing.
        if (SP <= 0)
            return;

        // Previews are written over separated-view labels, so the combined view is switched off
        // and redrawn first.
        if (showCombined){
            showCombined = false;
            ShowInfo();
        }
        // The combine toggle stays hidden until Cancel or Confirm, so the view cannot be switched
        // in the middle of a preview.
        combine.SetActive(false);

        tempStr++;
        Str.text = "[00ff00]" + tempStr.ToString();

        if (player.character == Character.Alaster || player.character == Character.Louisa || player.character == Character.Soul)
        {
            // tempStr - STR - eq_STR is the number of points added this session: with STR 12,
            // eq_STR 3 and tempStr now 16, one point is applied on top of player.damage.
            dmg = player.damage + player.Patk() * (tempStr - STR - eq_STR);
            damage.text = "[00ff00]" + Mathf.FloorToInt(dmg);

            if (eq_dmg > 0)
            {
                damage.text += bonusOpen + Mathf.FloorToInt(eq_dmg) + bonusClose;
            }
        }

        // Strength also previews defense and stun resistance for every character.
        def = player.defense + player.Def() * (tempStr - STR - eq_STR);
        defense.text = "[00ff00]" + Mathf.FloorToInt(def);

        if (eq_def > 0)
        {
            defense.text += bonusOpen + Mathf.FloorToInt(eq_def) + bonusClose;
        }

        stunResist = player.stunResist + player.Stun() * (tempStr - STR - eq_STR);
        stunRes.text = "[00ff00]" + stunResist.ToString("F2") + "%";

        // The previewed stun bonus here leaves out eq_resistance, which the normal views include.
        if (eq_stunResist > 0 || p_stun>0)
        {
            stunRes.text += bonusOpen + (eq_stunResist+p_stun).ToString("F2") + "%" + bonusClose;
        }

        DecreaseSP();
    }

    public void AddAGI()
    {
        if (SP <= 0)
            return;

        if (showCombined){
            showCombined = false;
            ShowInfo();
        }
        combine.SetActive(false);

        tempAgi++;
        Agi.text = "[00ff00]" + tempAgi.ToString();

        // Agility previews attack speed, critical rate and cooldown reduction from the same count
        // of added points.
        atkSpeed = player.attackSpeed + player.Aspd() * (tempAgi - AGI - eq_AGI);
        aspd.text = "[00ff00]" + atkSpeed.ToString("F2") + "%";
        if (eq_atkSpeed > 0)
        {
            aspd.text += bonusOpen + eq_atkSpeed.ToString("F2") + "%" + bonusClose;
        }

        crit = player.critical + player.Crit() * (tempAgi - AGI - eq_AGI);
        critical.text = "[00ff00]" + crit.ToString("F2") + "%";
        if (eq_crit > 0)
        {
            critical.text += bonusOpen + eq_crit.ToString("F2") + "%" + bonusClose;
        }

        cdRed = player.cooldownRed + player.CdRed() * (tempAgi - AGI - eq_AGI);
        CdRed.text = "[00ff00]" + cdRed.ToString("F2") + "%";
        if (eq_cdRed > 0)
        {
            CdRed.text += bonusOpen+eq_cdRed.ToString("F2")+"%"+bonusClose;
        }

        DecreaseSP();
    }

    public void AddINT()
    {
        if (SP <= 0)
            return;

        if (showCombined){
            showCombined = false;
            ShowInfo();
        }
        combine.SetActive(false);

        tempInt++;
        Int.text = "[00ff00]" + tempInt.ToString();

        // Only Edna's damage depends on intelligence, matching FoldEquipmentStats.
        if (player.character == Character.Edna)
        {
            dmg = player.damage + player.Matk() * (tempInt - INT - eq_INT);
            damage.text = "[00ff00]" + Mathf.FloorToInt(dmg);

            if (eq_dmg > 0)
            {
                damage.text += bonusOpen + Mathf.FloorToInt(eq_dmg) + bonusClose;
            }
        }

        mp = player.mp + player.Mp() * (tempInt - INT - eq_INT);
        // Max MP is printed unrounded here, unlike the floored value in the normal views.
        maxMp.text = "[00ff00]" + mp;
        if (eq_mp > 0)
        {
            maxMp.text += bonusOpen + eq_mp + bonusClose;
        }

        mpRegen = player.mpRegen + player.MpRegen() * (tempInt - INT - eq_INT);
        MpRegen.text = "[00ff00]" + mpRegen.ToString("F2");
        if (eq_mpRegen > 0)
        {
            MpRegen.text += bonusOpen + eq_mpRegen + bonusClose;
        }

        DecreaseSP();
    }

    public void AddVIT()
    {
        if (SP <= 0)
            return;

        if (showCombined){
            showCombined = false;
            ShowInfo();
        }
        combine.SetActive(false);

        tempVit++;
        Vit.text = "[00ff00]" + tempVit.ToString();

        // Vitality previews max HP, HP regen and all three elemental resistances.
        hp = player.hp + player.Hp() * (tempVit - VIT - eq_VIT);
        maxHp.text = "[00ff00]" + hp;

        if (eq_hp > 0)
        {
            maxHp.text += bonusOpen + eq_hp + bonusClose;
        }

        hpRegen = player.hpRegen + player.HpRegen() * (tempVit - VIT - eq_VIT);
        HpRegen.text = "[00ff00]" + hpRegen.ToString("F2");
        if (eq_hpRegen > 0)
        {
            HpRegen.text += bonusOpen + eq_hpRegen + bonusClose;
        }

        flameResist = player.flameResist + player.EleRes() * (tempVit - VIT - eq_VIT);
        FireRes.text = "[00ff00]" + flameResist.ToString("F2") + "%";
        if (eq_flameResist > 0)
        {
            FireRes.text += bonusOpen + eq_flameResist.ToString("F2") + "%" + bonusClose;
        }

        iceResist = player.iceResist + player.EleRes() * (tempVit - VIT - eq_VIT);
        IceRes.text = "[00ff00]" + iceResist.ToString("F2") + "%";
        if (eq_iceResist > 0)
        {
            IceRes.text += bonusOpen + eq_iceResist.ToString("F2") + "%" + bonusClose;
        }

        poisonResist = player.poisonResist + player.EleRes() * (tempVit - VIT - eq_VIT);
        PoisonRes.text = "[00ff00]" + poisonResist.ToString("F2") + "%";
        if (eq_poisonResist > 0)
        {
            PoisonRes.text += bonusOpen + eq_poisonResist.ToString("F2") + "%" + bonusClose;
        }

        DecreaseSP();
    }

    void DecreaseSP()
    {
        // Opens the detail panel so the previewed values are visible.
        ShowDetails();

        SP--;
        Sp.text = "SP : " + SP;

        reset.SetActive(false);
        cancel.SetActive(true);
        confirm.SetActive(true);

        // Notification visibility follows the remaining points after each spend.
        if (SP == 0)
        {
            SetSPNotif(false);
        }
        else
        {
            SetSPNotif(true);
        }
    }


    public void Cancel()
    {

        // Reloading from GameDataManager discards the temp totals and previews, since nothing was
        // saved.
        Init();
        combine.SetActive(true);
        reset.SetActive(true);
        cancel.SetActive(false);
        confirm.SetActive(false);
    }

    public void Confirm()
    {

        // Saved allocations are the temp totals minus player.level and the equipment points: level
        // 10, eq_STR 3, tempStr 20 stores Str 7.
        player.Str = (tempStr - player.level - eq_STR);
        player.Agi = (tempAgi - player.level - eq_AGI);
        player.Int = (tempInt - player.level - eq_INT);
        player.Vit = (tempVit - player.level - eq_VIT);

        // A preview of 0 (stat not touched this session) never exceeds the saved value, so only
        // raised stats are copied.
        if (dmg > player.damage)
        {
            player.damage = dmg;
        }
        if (def > player.defense)
        {
            player.defense = def;
        }
        if (crit > player.critical)
        {
            player.critical = crit;
        }
        if (atkSpeed > player.attackSpeed)
        {
            player.attackSpeed = atkSpeed;
        }
        if (hp > player.hp)
        {
            player.hp = hp;
        }
        if (hpRegen > player.hpRegen)
        {
            player.hpRegen = hpRegen;
        }
        if (mp > player.mp)
        {
            player.mp = mp;
        }
        if (mpRegen > player.mpRegen)
        {
            player.mpRegen = mpRegen;
        }
        if (cdRed > player.cooldownRed)
        {
            player.cooldownRed = cdRed;
        }
        if (stunResist > player.stunResist)
        {
            player.stunResist = stunResist;
        }
        if (flameResist > player.flameResist)
        {
            player.flameResist = flameResist;
        }
        if (iceResist > player.iceResist)
        {
            player.iceResist = iceResist;
        }
        if (poisonResist > player.poisonResist)
        {
            player.poisonResist = poisonResist;
        }

        // The equipment's stat points come out before saving, or the next Init would add them again.
        FoldEquipmentStats(-1);
        player.SaveAll();

        // Init reloads the saved data, recomputing SP and rendering the committed values.
        Init();
        combine.SetActive(true);

        reset.SetActive(true);
        cancel.SetActive(false);
        confirm.SetActive(false);

    }

    public void Reset()
    {

        // Base stats are loaded into GameDataManager's shared tempData, then copied into player.
        PlayerAttributes tempData = gdm.tempData;
        tempData.LoadBaseStats();

        // Clearing every allocation refunds all spent points; the next Init computes SP as (level
        // - 1) * 3.
        player.Str = 0;
        player.Agi = 0;
        player.Int = 0;
        player.Vit = 0;

        player.hp = tempData.hp;
        player.mp = tempData.mp;
        player.damage = tempData.damage;
        player.critical = tempData.critical;
        player.defense = tempData.defense;
        player.attackSpeed = tempData.attackSpeed;
        player.hpRegen = tempData.hpRegen;
        player.mpRegen = tempData.mpRegen;
        player.stunResist = tempData.stunResist;
        player.flameResist = tempData.flameResist;
        player.iceResist = tempData.iceResist;
        player.poisonResist = tempData.poisonResist;
        player.cooldownRed = tempData.cooldownRed;

        // Saved before Init, because Init reloads from GameDataManager.
        player.SaveAll();

        showCombined = false;
        Init();
        // Reset always leaves points to spend once the level is above 1, so the notification is
        // forced on.
        SetSPNotif(true);

    }

    public void OpenStatus()
    {
        Init();
        // Makes the window visible through the widget's alpha rather than by activating the
        // object.
        equip.Init(false);

        GetComponent<UIWidget> ().alpha = 1f;

        defLabel.text = GetDef();

    }
    public void CloseStatus()
    {
        defTooltip.SetActive(false);
        GetComponent<UIWidget>().alpha = 0f;

        // detail is null until the first Init has cached it, so hiding the panel is skipped before
        // then.
        if (detail)
        {
            HideDetails();
        }

        CloseViewer();
    }

    public void ToggleDetails(){
        detailOpen = !detailOpen;

        detail.gameObject.SetActive(detailOpen);
        abilityOpen = false;
        ability.gameObject.SetActive(false);
        // Opening details always closes the ability panel, keeping the two mutually exclusive.
        detailToggle.text = detailOpen ? "Hide details " : "Show details ";
        abilityToggle.text = "Show abilities ";
    }

    public void ShowDetails(){
        detailOpen = true;
        abilityOpen = false;

        detail.gameObject.SetActive(detailOpen);

        ability.gameObject.SetActive(false);
        detailToggle.text = "Hide details ";
        abilityToggle.text = "Show abilities";
        // Also closes the equipment viewer so it does not overlap the detail panel.
        equip.CloseViewer();
    }

    public void HideDetails()
    {
        detailOpen = false;
        defTooltip.SetActive(false);
        detail.gameObject.SetActive(detailOpen);
        detailToggle.text = "Show details ";
    }


    public void ToggleAbilities(){
        abilityOpen = !abilityOpen;

        ability.gameObject.SetActive(abilityOpen);
        detailOpen = false;
        defTooltip.SetActive(false);
        detail.gameObject.SetActive(false);

        abilityToggle.text = abilityOpen ? "Hide abilities " : "Show abilities ";
        detailToggle.text = "Show details";
        // Rows are rebuilt on every toggle, including when the panel is being hidden.
        ShowAbilitiesValues();
    }

    public void ShowAbilities()
    {
        abilityOpen = true;
        detailOpen = false;
        ability.gameObject.SetActive(true);
        detail.gameObject.SetActive(false);

        abilityToggle.text = "Hide abilities ";
        detailToggle.text = "Show details";
        ShowAbilitiesValues();
        equip.CloseViewer();
    }

    public void HideAbilities()
    {
        abilityOpen = false;
        ability.gameObject.SetActive(false);
    }

    public void CloseViewer()
    {
        // Any exception is ignored, so closing also works when playerEq or its viewer is not set
        // up yet.
        try
        {
            playerEq.viewer.gameObject.SetActive(false);
        }
        catch
        {

        }
    }

    public void ToggleCombine(){
        showCombined = !showCombined;

        // Returning to the separated view needs a full Init, because combined mode overwrote
        // labels with summed values.
        if (!showCombined)
        {
            Init();
        }
        // When combined mode was just switched off, Init has already rendered and this draws the
        // separated view again.
        ShowInfo();

    }

    void SetSPNotif(bool state)
    {
        foreach (GameObject rem in SpRemains)
        {
            rem.SetActive(state);
        }
    }

    public void ToggleTooltip()
    {
        defTooltip.SetActive(!defTooltip.activeSelf);
    }

    public void ShowDefTooltip()
    {
        defTooltip.SetActive(true);
    }

    public void HideDefTooltip()
    {
        defTooltip.SetActive(false);
    }

    string GetDef()
    {
        string result;
        int playerLv = charReference.level;
        float levelPoint, defReduction;

        // Defense includes equipment and costume bonus; eq_def is folded into the value alongside
        // the saved defense.
        float value = player.defense + eq_def;

        levelPoint = GameUtility.GetLevelPoint(playerLv);
        // Reduction is defense divided by the level's point value, capped at 90: 450 defense over
        // a level point of 10 gives 45.00%. A level point of 0 with positive defense gives
        // infinity, which the cap turns into 90.
        defReduction = value / levelPoint;
        if (defReduction > 90)
        {
            defReduction = 90;
        }
        result = "[ffff00]" + defReduction.ToString("F2") + "%[-] damage reduction against enemy Lv" + playerLv + "\n";

        // Repeats the calculation for enemies 10, 20 and 30 levels above the player, capping the
        // enemy level at 99, then once more for level 99 itself.
        int enemyLv = playerLv + 10;
        if (enemyLv > 99)
            enemyLv = 99;
        levelPoint = GameUtility.GetLevelPoint(enemyLv);
        defReduction = value / levelPoint;
        if (defReduction > 90)
        {
            defReduction = 90;
        }
        result += "[ffff00]" + defReduction.ToString("F2") + "%[-] damage reduction against enemy Lv" + enemyLv + "\n";

        enemyLv = playerLv + 20;
        if (enemyLv > 99)
            enemyLv = 99;
        levelPoint = GameUtility.GetLevelPoint(enemyLv);
        defReduction = value / levelPoint;
        if (defReduction > 90)
        {
            defReduction = 90;
        }
        result += "[ffff00]" + defReduction.ToString("F2") + "%[-] damage reduction against enemy Lv" + enemyLv + "\n";

        enemyLv = playerLv + 30;
        if (enemyLv > 99)
            enemyLv = 99;
        levelPoint = GameUtility.GetLevelPoint(enemyLv);
        defReduction = value / levelPoint;
        if (defReduction > 90)
        {
            defReduction = 90;
        }
        result += "[ffff00]" + defReduction.ToString("F2") + "%[-] damage reduction against enemy Lv" + enemyLv + "\n";

        levelPoint = GameUtility.GetLevelPoint(99);
        defReduction = value / levelPoint;
        if (defReduction > 90)
        {
            defReduction = 90;
        }
        result += "[ffff00]" + defReduction.ToString("F2") + "%[-] damage reduction against enemy Lv99";

        return result;
    }
}
