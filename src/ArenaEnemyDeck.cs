/*
 * Shows one arena opponent. Awake builds a unit icon with a texture child under unitAnchor.
 * SetEnemyDeck rebuilds that icon through ResourceManager if the property is null, wraps the
 * opponent data in a CharaData to drive the icon, and fills the name, ranking and point labels.
 * The button handler passes the stored opponentData to um.
 */
using UnityEngine;

public class ArenaEnemyDeck : LanguageUtil {
  public GameObject unitIconBasePrefab;

  public GameObject unitIconTexturePrefab;

  public Transform unitAnchor;

  public UnitIconBase unitIconBase { get; set; }

  public UILabel nameLabel;

  public UILabel rankLabel;

  public UILabel pointLabel;

  public Net.PvPOopponentData opponentData;

  public void Awake() {
    var icon = GameObjectExtension.Instantiate<UnitIconBase>(unitIconBasePrefab, unitAnchor);
    icon.iconTexture = GameObjectExtension.Instantiate<UITexture>(unitIconTexturePrefab, icon.transform);
    unitIconBase = icon;
  }

  public void Start() {
  }

  public void SetEnemyDeck(Net.PvPOopponentData _opponentData) {
    // unitIconBase has a public setter, so it can be null here; in that case the icon and its
    // texture are created again.
    if (unitIconBase == null) {
      unitIconBase = ResourceManager.CreateObject<UnitIconBase>(unitIconBasePrefab, unitAnchor);
      unitIconBase.iconTexture = ResourceManager.CreateObject<UITexture>(unitIconTexturePrefab, unitIconBase.transform);
    }

    // The opponent data is converted to CharaData only to feed EditUnitData.
    var dummyCharaData = new Net.CharaData(_opponentData);
    unitIconBase.EditUnitData(true, true, false, dummyCharaData, false);

    // Stored for OnClickArenaConfirm_StartBattleButton, which sends this same object.
    opponentData = _opponentData;
    nameLabel.text = opponentData.player_name;
    rankLabel.text = opponentData.ranking.ToString();
    pointLabel.text = opponentData.pvp_point.ToString();
  }

  public void OnClickArenaConfirm_StartBattleButton() {
    um.OnClickArenaConfirm_StartBattleButton(opponentData);
  }
}
