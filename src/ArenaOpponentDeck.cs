/*
 * Holds the labels, battle trigger and icon prefabs of an opponent panel. Awake instantiates a
 * unit icon with a texture child under unitAnchor and hides it. Because of the private setter,
 * only this class can assign unitIconBase.
 */
using UnityEngine;

public class ArenaOpponentDeck : MonoBehaviour {
  public UILabel userNameLabel;

  public UILabel rankValueLabel;

  public UILabel arenaPointValueLabel;

  public UILabel recorWinValueLabel;

  public UILabel recorLoseValueLabel;

  public UIEventTrigger startBattleTrigger;

  public GameObject unitIconBasePrefab;

  public GameObject unitIconTexturePrefab;

  public Transform unitAnchor;

  public UnitIconBase unitIconBase { get; private set; }

  public void Awake() {
    var icon = GameObjectExtension.Instantiate<UnitIconBase>(unitIconBasePrefab, unitAnchor);
    icon.iconTexture = GameObjectExtension.Instantiate<UITexture>(unitIconTexturePrefab, icon.transform);
    unitIconBase = icon;
    icon.gameObject.SetActive(false);
  }

  public void Start() {
  }
}
