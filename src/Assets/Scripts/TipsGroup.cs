/*
 * Shows a short-lived tip. SetData fills in the localized text and an optional small icon, then a
 * coroutine pops the panel in, holds it for 3 seconds, pops it out and destroys it, about 3.4
 * seconds in all.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TipsGroup : MonoBehaviour
{
	[SerializeField]
	private RectTransform RectTransformThis;

	[SerializeField]
	private Image ImageIcon;

	[SerializeField]
	private Text TextTips;

	private void Start()
	{
	}

	public void SetData(int localizationID, string iconName = null)
	{
		this.TextTips.text = SingletonTable<LocalizationTable, LocalizationData>.Instance.LocalizationText(localizationID);
		// A null iconName keeps whatever sprite the Image already has.
		if (iconName != null)
		{
			this.ImageIcon.sprite = AssetBundleManager.SmallIcon(iconName);
			this.ImageIcon.SetNativeSize();
		}
		base.StartCoroutine(this.ShowTween());
	}

	private IEnumerator ShowTween()
	{
		// Starting from zero scale makes the panel grow 0 → 1.2 → 1; the waits match the 0.1
		// second tweens, so each step finishes before the next one starts.
		this.RectTransformThis.localScale = Vector3.zero;
		this.RectTransformThis.DOScale(Vector3.one * 1.2f, 0.1f);
		yield return new WaitForSeconds(0.1f);
		this.RectTransformThis.DOScale(Vector3.one, 0.1f);
		yield return new WaitForSeconds(0.1f);
		yield return new WaitForSeconds(3f);
		this.RectTransformThis.DOScale(Vector3.one * 1.2f, 0.1f);
		yield return new WaitForSeconds(0.1f);
		this.RectTransformThis.DOScale(Vector3.zero, 0.1f);
		yield return new WaitForSeconds(0.1f);
		UnityEngine.Object.Destroy(base.gameObject);
		yield break;
	}
}
