/*
 * Relabels the first eleven options of a dropdown with localized, upper-cased strings from UIDB
 * for the current GameManager.language each time the object is enabled, then refreshes the
 * caption. The dropdown must already hold at least eleven options in this fixed order, because
 * each index is written directly.
 */
using UnityEngine;
using UnityEngine.UI;

using Google2u;

public class DropdownLocalizer : MonoBehaviour 
{
	public Dropdown dropdown;

	void OnEnable()
	{
		// Each index is tied to a fixed UIDB row. If the dropdown's options are reordered, these
		// lines must be reordered too, or the labels will no longer match their options.
		dropdown.options [0].text = UIDB.Instance.GetRow(UIDB.rowIds.Level).GetStringDataByIndex(GameManager.language).ToUpper();
		dropdown.options [1].text = UIDB.Instance.GetRow(UIDB.rowIds.Rank).GetStringDataByIndex(GameManager.language).ToUpper();
		dropdown.options [2].text = UIDB.Instance.GetRow(UIDB.rowIds.Power).GetStringDataByIndex(GameManager.language).ToUpper();
		dropdown.options [3].text = UIDB.Instance.GetRow(UIDB.rowIds.Hp).GetStringDataByIndex(GameManager.language).ToUpper();
		dropdown.options [4].text = UIDB.Instance.GetRow(UIDB.rowIds.Color).GetStringDataByIndex(GameManager.language).ToUpper();
		dropdown.options [5].text = UIDB.Instance.GetRow(UIDB.rowIds.Combat).GetStringDataByIndex(GameManager.language).ToUpper();
		dropdown.options [6].text = UIDB.Instance.GetRow(UIDB.rowIds.Intel).GetStringDataByIndex(GameManager.language).ToUpper();
		dropdown.options [7].text = UIDB.Instance.GetRow(UIDB.rowIds.Support).GetStringDataByIndex(GameManager.language).ToUpper();
		dropdown.options [8].text = UIDB.Instance.GetRow(UIDB.rowIds.Medic).GetStringDataByIndex(GameManager.language).ToUpper();
		dropdown.options [9].text = UIDB.Instance.GetRow(UIDB.rowIds.Quantity).GetStringDataByIndex(GameManager.language).ToUpper();
		dropdown.options [10].text = UIDB.Instance.GetRow(UIDB.rowIds.Rarity).GetStringDataByIndex(GameManager.language).ToUpper();

		// The caption shows the chosen option's label.
		dropdown.captionText.text = dropdown.options [dropdown.value].text;
	}

}
