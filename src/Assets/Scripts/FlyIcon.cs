/*
 * Animates a single reward icon from a world position to a HUD target and then removes it. A
 * caller picks one of four Fly methods. Each one loads its own sprite, moves the icon under the
 * shared parent from FlyIconTarget and tweens it to that category's target transform. When the
 * move completes, a coroutine shrinks the icon to zero while pulsing the matching HUD rect to 1.2
 * and back. That rect was cached in Start from GameMainSystem. The coroutine then destroys the
 * icon's GameObject, so an instance serves one flight.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class FlyIcon : MonoBehaviour
{
	[SerializeField]
	private RectTransform RectTransformThis;

	[SerializeField]
	public Transform TransformThis;

	[SerializeField]
	private Image ImageIcon;

	private Sprite SpriteExp;

	private Sprite SpriteMoney;

	private Sprite SpriteDaimond;

	private RectTransform RectTransformImagePlayerBack;

	private RectTransform RectTransformImageMoneyIcon;

	private RectTransform RectTransformImageDaimondIcon;

	private RectTransform RectTransformImageSeedIcon;

	private void Start()
	{
		// The Play coroutines scale these cached rects, so they have to be set here before a
		// flight ends.
		this.RectTransformImagePlayerBack = SingletonMono<GameMainSystem>.Instance.RectTransformImagePlayerBack;
		this.RectTransformImageMoneyIcon = SingletonMono<GameMainSystem>.Instance.RectTransformImageMoneyIcon;
		this.RectTransformImageDaimondIcon = SingletonMono<GameMainSystem>.Instance.RectTransformImageDaimondIcon;
		this.RectTransformImageSeedIcon = SingletonMono<GameMainSystem>.Instance.RectTransformImageSeedIcon;
	}

	public void FlyExp(Vector3 pos)
	{
		// Passing false keeps local values rather than world position; the next line then sets the
		// world position, so the icon starts exactly at pos inside the new parent.
		this.TransformThis.SetParent(SingletonMono<FlyIconTarget>.Instance.TransformFlyIconParent, false);
		this.TransformThis.position = pos;
		this.SpriteExp = AssetBundleManager.Prefab_Sprite("levelstar_s");
		this.ImageIcon.sprite = this.SpriteExp;
		// Resizes the Image to the loaded sprite's pixel size, so each category shows at its own
		// size.
		this.ImageIcon.SetNativeSize();
		// The target's world position is read once here, and the icon heads to that point over
		// 0.85 seconds even if the target later moves; only the completion callback starts the
		// landing effect.
		this.TransformThis.DOMove(SingletonMono<FlyIconTarget>.Instance.TransformExpTarget.position, 0.85f, false).OnComplete(delegate
		{
			base.StartCoroutine(this.PlayExpIcon());
		});
	}

	private IEnumerator PlayExpIcon()
	{
		// Both tweens last 0.1 seconds and each wait matches that. The pulse grows to 1.2 while
		// the icon vanishes, then returns to 1, and destruction follows 0.2 seconds after arrival.
		this.RectTransformThis.DOScale(Vector3.zero, 0.1f);
		this.RectTransformImagePlayerBack.DOScale(Vector3.one * 1.2f, 0.1f);
		yield return new WaitForSeconds(0.1f);
		this.RectTransformImagePlayerBack.DOScale(Vector3.one, 0.1f);
		yield return new WaitForSeconds(0.1f);
		// Ends the instance, so the Fly methods are not reused on the same object.
		UnityEngine.Object.Destroy(base.gameObject);
		yield break;
	}

	public void FlyMoney(Vector3 pos)
	{
		this.TransformThis.SetParent(SingletonMono<FlyIconTarget>.Instance.TransformFlyIconParent, false);
		this.TransformThis.position = pos;
		this.SpriteMoney = AssetBundleManager.Prefab_Sprite("coin_s");
		this.ImageIcon.sprite = this.SpriteMoney;
		this.ImageIcon.SetNativeSize();
		// Same steps as FlyExp, with a shorter 0.7 second flight to the money target.
		this.TransformThis.DOMove(SingletonMono<FlyIconTarget>.Instance.TransformMoneyTarget.position, 0.7f, false).OnComplete(delegate
		{
			base.StartCoroutine(this.PlayMoneyIcon());
		});
	}

	private IEnumerator PlayMoneyIcon()
	{
		// Same pulse as PlayExpIcon, applied to the money HUD rect.
		this.RectTransformThis.DOScale(Vector3.zero, 0.1f);
		this.RectTransformImageMoneyIcon.DOScale(Vector3.one * 1.2f, 0.1f);
		yield return new WaitForSeconds(0.1f);
		this.RectTransformImageMoneyIcon.DOScale(Vector3.one, 0.1f);
		yield return new WaitForSeconds(0.1f);
		UnityEngine.Object.Destroy(base.gameObject);
		yield break;
	}

	public void FlyDaimond(Vector3 pos)
	{
		this.TransformThis.SetParent(SingletonMono<FlyIconTarget>.Instance.TransformFlyIconParent, false);
		this.TransformThis.position = pos;
		this.SpriteDaimond = AssetBundleManager.Prefab_Sprite("gem_s");
		this.ImageIcon.sprite = this.SpriteDaimond;
		this.ImageIcon.SetNativeSize();
		// Uses the same 0.7 second flight, to the Daimond target, and pulses the Daimond HUD rect
		// on arrival.
		this.TransformThis.DOMove(SingletonMono<FlyIconTarget>.Instance.TransformDaimondTarget.position, 0.7f, false).OnComplete(delegate
		{
			base.StartCoroutine(this.PlayDaimondIcon());
		});
	}

	private IEnumerator PlayDaimondIcon()
	{
		this.RectTransformThis.DOScale(Vector3.zero, 0.1f);
		this.RectTransformImageDaimondIcon.DOScale(Vector3.one * 1.2f, 0.1f);
		yield return new WaitForSeconds(0.1f);
		this.RectTransformImageDaimondIcon.DOScale(Vector3.one, 0.1f);
		yield return new WaitForSeconds(0.1f);
		UnityEngine.Object.Destroy(base.gameObject);
		yield break;
	}

	public void FlySeed(Vector3 pos)
	{
		this.TransformThis.SetParent(SingletonMono<FlyIconTarget>.Instance.TransformFlyIconParent, false);
		this.TransformThis.position = pos;
		this.SpriteDaimond = AssetBundleManager.Prefab_Sprite("heart_s");
		this.ImageIcon.sprite = this.SpriteDaimond;
		this.ImageIcon.SetNativeSize();
		// Flies to the Seed target in 0.7 seconds and pulses the seed HUD rect on arrival.
		this.TransformThis.DOMove(SingletonMono<FlyIconTarget>.Instance.TransformSeedTarget.position, 0.7f, false).OnComplete(delegate
		{
			base.StartCoroutine(this.PlaySeedIcon());
		});
	}

	private IEnumerator PlaySeedIcon()
	{
		this.RectTransformThis.DOScale(Vector3.zero, 0.1f);
		this.RectTransformImageSeedIcon.DOScale(Vector3.one * 1.2f, 0.1f);
		yield return new WaitForSeconds(0.1f);
		this.RectTransformImageSeedIcon.DOScale(Vector3.one, 0.1f);
		yield return new WaitForSeconds(0.1f);
		UnityEngine.Object.Destroy(base.gameObject);
		yield break;
	}
}
