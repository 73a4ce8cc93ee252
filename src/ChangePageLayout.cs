/*
 * Switches the battle screen's character-detail panel and menu to the league layout, working on
 * scene references assigned to the public fields. SetBattlePageManager must run before either
 * layout method, since both read the page manager. UnloadBattlePageAssets drops the held
 * references and asks Unity to unload assets that are no longer referenced.
 */
using System;
using UnityEngine;

[Serializable]
public class ChangePageLayout
{
    public Transform charaHpRoot;
    public Transform charaAtkRoot;
    public GameObject Mission;
    public GameObject SubMission;
    public GameObject Root;
    public Transform menuContents;
    public Transform charaStatus;
    public GameObject charaCost;

    public GameObject leagueInfoAttributeObject;
    public GameObject leagueInfoEnemyInfoObject;
    public UILabel leagueInfoEnemyName;
    public UILabel leagueInfoLeagueText;
    public UILabel leagueInfoLeagueTitle;
    public UISprite leagueInfoLeagueTitleSprite;

    private const string DETAIL_SPEED_PATH = "Prefabs/BattleCharaDetail/Spd";
    private const string ATTRIBUTE_PATH = "Prefabs/BattleMenu/Attribute";
    private const string ENEMYINFO_PATH = "Prefabs/BattleMenu/EnemyInfo";
    private const string LEAGUE_BANNER_NAME = "banner_l_league_0";

    public UISprite[] bgImg;
    static readonly Color LeagueCharaDetailBGImgColor1 = new Color32(255, 119, 51, 255);
    static readonly Color LeagueCharaDetailBGImgColor2 = new Color32(255, 203, 121, 255);

    private BattlePageManager bpm;
    public void SetBattlePageManager(BattlePageManager bpm_) { bpm = bpm_; }

    public void ChangeLayoutCharaDetailByLeague()
    {
        // おなかの穴をうめぇた

        Vector2[] layoutPosition = new Vector2[]{
            new Vector2(24.0f, 30.4f),
            new Vector2(24.0f, -2.2f),
            };

        // コストを削除
        UnityEngine.GameObject.Destroy(charaCost);

        // HPとATKを上にずらす
        // spdを追加する

        charaHpRoot.localPosition  = layoutPosition[0];
        charaAtkRoot.transform.localPosition = layoutPosition[1];

        // The speed widget is cloned from a Resources prefab and parented under the status node;
        // its local position and scale are then copied from the prefab, because SetParent keeps
        // the world position by default.
        var resSpeed = (Resources.Load(DETAIL_SPEED_PATH) as GameObject).GetComponent<Transform>();
        var spd = GameObject.Instantiate(resSpeed) as Transform;
        spd.SetParent(charaStatus);
        spd.localPosition = resSpeed.localPosition;
        spd.localScale = resSpeed.localScale;

        UILabel spdNum = spd.Find("Num").GetComponent<UILabel>();
        spdNum.targetLanguage = bpm.gameObject;
        UILabel spdText = spd.Find("Text").GetComponent<UILabel>();
        spdText.targetLanguage = bpm.gameObject;

        // 背景の色を変更する
        int count = bgImg.GetLength(0);
        // Entry 0 gets the first colour and every other entry the second; an empty array changes
        // nothing.
        if (count > 0)
        {
            // HPバー以外は全部同じ色
            bgImg[0].color = LeagueCharaDetailBGImgColor1;
            for (int i=1; i<count; i++)
            {
                bgImg[i].color = LeagueCharaDetailBGImgColor2;
            }
        }

        // 素早さの UILabelComponent置き換え依頼
        bpm.dataPageBattleCharaDetail.battleCharaDetail.SetSpeInstance(spdNum);
    }

    public void ChangeLayoutMenuByLeague()
    {
        Mission.SetActive(false);
        SubMission.SetActive(false);
        Root.SetActive(false);

        leagueInfoAttributeObject.SetActive(true);
        leagueInfoEnemyInfoObject.SetActive(true);

        // The title and league texts all come from the opposing league team's title id.
        uint titleId = bpm.ed.otherLeagueTeam.titleId;
        uint leagueId = bpm.ed.GetLeagueId(titleId);

        leagueInfoEnemyName.text = bpm.ed.otherLeagueTeam.playerName;
        leagueInfoLeagueText.text = bpm.ed.GetLeagueLeagueText(titleId);
        leagueInfoLeagueTitle.text = bpm.ed.GetLeagueTitleText(titleId);
        // League id 3 gives the sprite name banner_l_league_03.
        leagueInfoLeagueTitleSprite.spriteName = LEAGUE_BANNER_NAME + leagueId;
    }

    public void UnloadBattlePageAssets()
    {
        charaHpRoot         = null;
        charaAtkRoot        = null;
        Mission             = null;
        SubMission          = null;
        Root                = null;
        menuContents        = null;
        charaStatus         = null;
        charaCost           = null;
        // The fields are cleared first, so UnloadUnusedAssets no longer counts these references as
        // uses of the assets.
        Resources.UnloadUnusedAssets();
    }
}
