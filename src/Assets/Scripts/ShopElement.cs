/*
 * Drives one shop row paid for with Money; SetData configures it from ShopTable, and Update reacts
 * every frame to the player's funds. SetData fixes the cost, texts and icon. Update enables the
 * buy button only while Money covers the cost, and for feature type 7 it switches to an open
 * button while boxes are held. DoBuy deducts the cost and applies one effect chosen by the row's
 * feature type. Type 7 rows are repeatable: PuzzleDo and FreeBoxOpen grant a puzzle and call
 * SetData again. Other rows are recorded in the player's buy list and the money page is rebuilt.
 */
using System;
using BigNumber;
using UnityEngine;
using UnityEngine.UI;

public class ShopMoneyElement : MonoBehaviour
{
	[SerializeField]
	private Text TextName;

	[SerializeField]
	private Text TextContent;

	[SerializeField]
	private RectTransform RectTransformIconParent;

	[SerializeField]
	private Text TextCost;

	[SerializeField]
	private Button ButtonBuy;

	[SerializeField]
	private GameObject GameObjectButtonOpen;

	[SerializeField]
	private Text TextButtonOpen;

	/// <summary>
	/// Zero until SetData runs; DoBuy treats zero as no item.
	/// </summary>
	private int ID;

	/// <summary>
	/// Null until SetData runs, which keeps Update from touching the button before then.
	/// </summary>
	private StdBigNumber StdBigNumberCost;

	private GameObject GameObjectIcon;

	private void Start()
	{
	}

	private void Update()
	{
		if (this.StdBigNumberCost != null)
		{
			// Type 7 rows have their own button rule below, so the plain funds check is skipped
			// for them.
			if (SingletonTable<ShopTable, ShopData>.Instance.FeatureType(this.ID) != 7)
			{
				if (this.StdBigNumberCost > SingletonMono<GameMainSystem>.Instance.Money)
				{
					this.ButtonBuy.interactable = false;
				}
				else
				{
					this.ButtonBuy.interactable = true;
				}
			}
			if (SingletonTable<ShopTable, ShopData>.Instance.FeatureType(this.ID) == 7)
			{
				// Holding any box disables buying and shows the open button instead; the
				// activeSelf checks avoid calling SetActive every frame when nothing changes.
				if (Singleton<PlayerDataSystem>.Instance.Box > 0)
				{
					this.ButtonBuy.interactable = false;
					if (this.GameObjectButtonOpen != null && !this.GameObjectButtonOpen.activeSelf)
					{
						this.GameObjectButtonOpen.SetActive(true);
					}
				}
				else
				{
					if (this.GameObjectButtonOpen != null && this.GameObjectButtonOpen.activeSelf)
					{
						this.GameObjectButtonOpen.SetActive(false);
					}
					// With no boxes, the row behaves like the others and is buyable only when
					// Money reaches the cost.
					if (this.StdBigNumberCost <= SingletonMono<GameMainSystem>.Instance.Money)
					{
						this.ButtonBuy.interactable = true;
					}
					else
					{
						this.ButtonBuy.interactable = false;
					}
				}
			}
		}
		if (this.TextButtonOpen != null)
		{
			// Refreshed each frame so the open button's localized label always shows the current
			// box count.
			this.TextButtonOpen.text = string.Format(SingletonTable<LocalizationTable, LocalizationData>.Instance.LocalizationText(2000035), Singleton<PlayerDataSystem>.Instance.Box.ToString());
		}
	}

	public void SetData(int id)
	{
		this.ID = id;
		this.StdBigNumberCost = new StdBigNumber(SingletonTable<ShopTable, ShopData>.Instance.BaseCostMoney(this.ID));
		if (SingletonTable<ShopTable, ShopData>.Instance.FeatureType(this.ID) == 7)
		{
			// Each earlier box purchase triples the price: a base of 100 with MoneyBuyBoxTimes 2
			// gives 100 × 3 × 3 = 900.
			for (int i = 0; i < Singleton<PlayerDataSystem>.Instance.MoneyBuyBoxTimes; i++)
			{
				this.StdBigNumberCost *= 3;
			}
		}
		this.TextCost.text = GameStringSystem.BigNameberString(this.StdBigNumberCost);
		this.SetNameContent();
		this.SetIcon();
	}

	private void SetNameContent()
	{
		string nameText = SingletonTable<LocalizationTable, LocalizationData>.Instance.LocalizationText(SingletonTable<ShopTable, ShopData>.Instance.Name(this.ID));
		string infoText = SingletonTable<LocalizationTable, LocalizationData>.Instance.LocalizationText(SingletonTable<ShopTable, ShopData>.Instance.Info(this.ID));
		// A ZooPlace of -1 means the row isn't tied to an animal slot; otherwise the slot's
		// localized animal name is passed to string.Format for both texts.
		if (SingletonTable<ShopTable, ShopData>.Instance.ZooPlace(this.ID) != -1)
		{
			int id = SingletonMono<ZooGroup>.Instance.AnimalObjects[SingletonTable<ShopTable, ShopData>.Instance.ZooPlace(this.ID)].ID;
			string animalName = SingletonTable<LocalizationTable, LocalizationData>.Instance.LocalizationText(SingletonTable<AnimalTable, AnimalData>.Instance.Name(id));
			this.TextName.text = string.Format(nameText, animalName);
			this.TextContent.text = string.Format(infoText, animalName);
		}
		else
		{
			this.TextName.text = nameText;
			this.TextContent.text = infoText;
		}
	}

	private void SetIcon()
	{
		// Removes the icon from a previous SetData, since type 7 rows call SetData again after
		// each purchase.
		if (this.GameObjectIcon != null)
		{
			UnityEngine.Object.Destroy(this.GameObjectIcon);
		}
		GameObject icon = UnityEngine.Object.Instantiate<GameObject>(AssetBundleManager.ShopIconPrefab(SingletonTable<ShopTable, ShopData>.Instance.Icon(this.ID)));
		this.GameObjectIcon = icon;
		icon.transform.SetParent(this.RectTransformIconParent, false);
		if (SingletonTable<ShopTable, ShopData>.Instance.ZooPlace(this.ID) != -1)
		{
			icon.GetComponent<Image>().sprite = AssetBundleManager.ShopAnimalIcon("Shop_AnimalIcon_" + SingletonMono<ZooGroup>.Instance.AnimalObjects[SingletonTable<ShopTable, ShopData>.Instance.ZooPlace(this.ID)].ID.ToString());
		}
	}

	public void DoBuy()
	{
		if (this.ID == 0)
		{
			return;
		}
		// Repeats the funds check so no purchase runs with Money below the cost.
		if (SingletonMono<GameMainSystem>.Instance.Money < this.StdBigNumberCost)
		{
			return;
		}
		SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Button);
		SingletonMono<MusicManager>.Instance.PlaySound(SoundName.ShopMoneyBuy);
		SingletonMono<GameMainSystem>.Instance.Money -= this.StdBigNumberCost;
		// Money is already deducted at this point, and a feature type outside 1 to 9 applies no
		// effect. Case 5 halves AllStaticCDTimes each time, for example 1 → 0.5 → 0.25.
		switch (SingletonTable<ShopTable, ShopData>.Instance.FeatureType(this.ID))
		{
		case 1:
			SingletonMono<ZooGroup>.Instance.SetAnimalAuto(SingletonTable<ShopTable, ShopData>.Instance.ZooPlace(this.ID));
			break;
		case 2:
			SingletonMono<ZooGroup>.Instance.SetAnimalEarnTimeX3(SingletonTable<ShopTable, ShopData>.Instance.ZooPlace(this.ID));
			break;
		case 3:
			SingletonMono<ZooGroup>.Instance.SetAnimalEarnTimeX7(SingletonTable<ShopTable, ShopData>.Instance.ZooPlace(this.ID));
			break;
		case 4:
			Singleton<PlayerDataSystem>.Instance.AllStaticAwardTimes += 2;
			break;
		case 5:
			Singleton<PlayerDataSystem>.Instance.AllStaticCDTimes *= 0.5f;
			break;
		case 6:
			Singleton<PlayerDataSystem>.Instance.StaticSeedPer += 2;
			break;
		case 7:
			this.PuzzleDo();
			break;
		case 8:
			Singleton<PlayerDataSystem>.Instance.AllStaticAwardTimes += 3;
			break;
		case 9:
			Singleton<PlayerDataSystem>.Instance.StaticSeedPer++;
			break;
		}
		// Type 7 is not added to the buy list and the page isn't rebuilt, so this element stays
		// and shows the cost updated by PuzzleDo.
		if (SingletonTable<ShopTable, ShopData>.Instance.FeatureType(this.ID) != 7)
		{
			Singleton<PlayerDataSystem>.Instance.ShopMoneyBuyListAdd(this.ID);
			UIPage<ShopPage>.Instance.SetupMoneyPage();
		}
	}

	private void PuzzleDo()
	{
		Singleton<PlayerDataSystem>.Instance.MoneyBuyBoxTimes++;
		UIPage<QuestPage>.Instance.AddMagazine();
		this.StdBigNumberCost *= 3;
		this.TextCost.text = GameStringSystem.BigNameberString(this.StdBigNumberCost);
		Singleton<PlayerDataSystem>.Instance.AddPuzzle(PuzzleSystem.PuzzleLotteryReturn(), true);
		// SetData recomputes the cost from the base price and the incremented count (base 100 with
		// count 3 gives 2700) and refreshes the texts and icon.
		this.SetData(this.ID);
	}

	public void FreeBoxOpen()
	{
		// Opens a held box without spending Money; the guard keeps Box from going below zero and
		// limits this to type 7 rows.
		if (SingletonTable<ShopTable, ShopData>.Instance.FeatureType(this.ID) == 7 && Singleton<PlayerDataSystem>.Instance.Box > 0)
		{
			Singleton<PlayerDataSystem>.Instance.Box--;
			Singleton<PlayerDataSystem>.Instance.AddPuzzle(PuzzleSystem.PuzzleLotteryReturn(), true);
			this.SetData(this.ID);
		}
	}
}
