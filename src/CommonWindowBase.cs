/*
 * Extends the common dialog base with a reference to its title box object.
 */
using UnityEngine;

public class CommonWindowBase : CommonDialogBase
{
	// -- 汎用画面 -- //
	public GameObject titleBox;
}
