/*
 * Keeps the tower confirm button in step with whether a tower is selected, checking each frame.
 * When none is selected it greys the button out, clears its labels and disables its collider.
 */
using UnityEngine;

public class TowerConfirmButton : MonoBehaviour {
	public UISprite bgSprite;
	public UITexture labelTexture;
	public UILabel limitTimeLabel;
	public UILabel staminaLabel;
	public BoxCollider buttonCollider;

	private bool isCollide = false;

	private ExternalData ed { get { return SingleObject< ExternalData >.instance; } }

	public void Start()
	{
		SetCollider( true );
		SetEnabled( ed.isExistSelectedTower );
	}

	private void Update()
	{
		UpdateEnabled( ed.isExistSelectedTower );
	}

	/// <summary>
	/// The collider turns on only when a tower is selected and this flag is set; a change here
	/// takes effect on the next Update.
	/// </summary>
	public void SetCollider( bool enabled )
	{
		isCollide = enabled;
	}

	private void SetEnabled( bool enabled )
	{
		// The background colour is set only here, at Start, while Update refreshes the other
		// parts.
		bgSprite.color = enabled ? Color.white : Color.gray;
		UpdateEnabled( enabled );
	}

	private void UpdateEnabled( bool enabled )
	{
		if( limitTimeLabel != null ) {
			limitTimeLabel.text = enabled ? ed.GetRemainTime( ed.selectedTowerEdDate ) : string.Empty;
			limitTimeLabel.enabled = enabled;
		}
		if( staminaLabel != null ) {
			staminaLabel.text = enabled ? ed.selectedTowerStamina.ToString() : string.Empty;
			staminaLabel.enabled = enabled;
		}

		labelTexture.color = enabled ? Color.white : Color.gray;
		buttonCollider.enabled = enabled && isCollide;
	}
}
