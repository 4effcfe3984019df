/*
 * Holds scene references for flying icons: one destination transform per reward category, plus the
 * parent they fly under.
 */
using UnityEngine;

public class FlyIconTarget : SingletonMono<FlyIconTarget>
{
	public Transform TransformExpTarget;

	public Transform TransformMoneyTarget;

	public Transform TransformDaimondTarget;

	public Transform TransformSeedTarget;

	public Transform TransformFlyIconParent;

	private void Start()
	{
	}
}
