/*
 * Drives one shop row paid for with Seed, which SetData configures from ShopSeedTable. Update
 * enables the buy button each frame only while Seed covers the cost. DoBuy checks funds and asks
 * for confirmation through a yes/no popup when the cost exceeds half the current Seed. BuyDo then
 * deducts the cost, applies one effect chosen by the feature type, records the purchase and
 * rebuilds the seed page.
 */
using System;
using BigNumber;
using UnityEngine;
using UnityEngine.UI;

public class ShopSeedElement : MonoBehaviour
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

	/// <summary>
	/// Zero until SetData runs; DoBuy ignores a zero ID.
	/// </summary>
	private int ID;

	private StdBigNumber StdBigNumberCost;

	private void Start()
	{
	}

	private void Update()
	{
		// Leaves the button alone until SetData has set a cost.
		if (this.StdBigNumberCost != null)
		{
			if (this.StdBigNumberCost > SingletonMono<GameMainSystem>.Instance.Seed)
			{
				this.ButtonBuy.interactable = false;
			}
			else
			{
				this.ButtonBuy.interactable = true;
			}
		}
	}

	public void SetData(int id)
	{
		this.ID = id;
		// Unlike money rows, the seed cost is the table's base value with no scaling.
		this.StdBigNumberCost = new StdBigNumber(SingletonTable<ShopSeedTable, ShopSeedData>.Instance.BaseCostSeed(this.ID));
		this.TextCost.text = GameStringSystem.BigNameberString(this.StdBigNumberCost);
		this.SetNameContent();
		this.SetIcon();
	}

	private void SetNameContent()
	{
		string nameText = SingletonTable<LocalizationTable, LocalizationData>.Instance.LocalizationText(SingletonTable<ShopSeedTable, ShopSeedData>.Instance.Name(this.ID));
		string infoText = SingletonTable<LocalizationTable, LocalizationData>.Instance.LocalizationText(SingletonTable<ShopSeedTable, ShopSeedData>.Instance.Info(this.ID));
		// A ZooPlace other than -1 ties the row to an animal slot, whose localized animal name is
		// formatted into both texts.
		if (SingletonTable<ShopSeedTable, ShopSeedData>.Instance.ZooPlace(this.ID) != -1)
		{
			int id = SingletonMono<ZooGroup>.Instance.AnimalObjects[SingletonTable<ShopSeedTable, ShopSeedData>.Instance.ZooPlace(this.ID)].ID;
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
		// Instantiates the table's icon prefab under the icon parent; animal rows then swap in
		// that animal's shop sprite.
		GameObject icon = UnityEngine.Object.Instantiate<GameObject>(AssetBundleManager.ShopIconPrefab(SingletonTable<ShopSeedTable, ShopSeedData>.Instance.Icon(this.ID)));
		icon.transform.SetParent(this.RectTransformIconParent, false);
		if (SingletonTable<ShopSeedTable, ShopSeedData>.Instance.ZooPlace(this.ID) != -1)
		{
			icon.GetComponent<Image>().sprite = AssetBundleManager.ShopAnimalIcon("Shop_AnimalIcon_" + SingletonMono<ZooGroup>.Instance.AnimalObjects[SingletonTable<ShopSeedTable, ShopSeedData>.Instance.ZooPlace(this.ID)].ID.ToString());
		}
	}

	public void DoBuy()
	{
		if (this.ID == 0)
		{
			return;
		}
		if (SingletonMono<GameMainSystem>.Instance.Seed < this.StdBigNumberCost)
		{
			return;
		}
		SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Button);
		// Confirmation is asked when the price is over half the Seed. With Seed 100, a cost of 60
		// (more than 50) opens the popup, while a cost of 40 buys at once.
		if (SingletonMono<GameMainSystem>.Instance.Seed / 2 < this.StdBigNumberCost)
		{
			SingletonMono<PopupPageYesNo>.Instance.OpenPage(SingletonTable<LocalizationTable, LocalizationData>.Instance.LocalizationText(2000053), SingletonTable<LocalizationTable, LocalizationData>.Instance.LocalizationText(2000033), PopupPageYesNoIconName.Seed, delegate(bool ClickYes)
			{
				// Only a yes answer runs BuyDo; otherwise nothing is charged.
				if (ClickYes)
				{
					this.BuyDo();
				}
			}, SingletonTable<LocalizationTable, LocalizationData>.Instance.LocalizationText(1000020));
		}
		else
		{
			this.BuyDo();
		}
	}

	private void BuyDo()
	{
		// Seed is deducted before the effect, and a feature type outside 1 to 8 charges without
		// any effect.
		SingletonMono<GameMainSystem>.Instance.Seed -= this.StdBigNumberCost;
		switch (SingletonTable<ShopSeedTable, ShopSeedData>.Instance.FeatureType(this.ID))
		{
		case 1:
			Singleton<PlayerDataSystem>.Instance.AllStaticAwardTimes += 2;
			break;
		case 2:
			Singleton<PlayerDataSystem>.Instance.AllStaticAwardTimes += 3;
			break;
		case 3:
			Singleton<PlayerDataSystem>.Instance.AllStaticAwardTimes += 4;
			break;
		case 4:
			Singleton<PlayerDataSystem>.Instance.AllStaticAwardTimes += 5;
			break;
		case 5:
			SingletonMono<ZooGroup>.Instance.SetAnimalEarnTimeX3(SingletonTable<ShopSeedTable, ShopSeedData>.Instance.ZooPlace(this.ID));
			break;
		case 6:
			SingletonMono<ZooGroup>.Instance.AnimalAddCount50(SingletonTable<ShopSeedTable, ShopSeedData>.Instance.ZooPlace(this.ID));
			break;
		case 7:
			SingletonMono<ZooGroup>.Instance.AnimalCostDown(SingletonTable<ShopSeedTable, ShopSeedData>.Instance.ZooPlace(this.ID));
			break;
		case 8:
			Singleton<PlayerDataSystem>.Instance.StaticSeedPer += 2;
			break;
		}
		// The purchase is recorded and the seed page rebuilt after every purchase, whatever the
		// feature type.
		Singleton<PlayerDataSystem>.Instance.ShopSeedBuyListAdd(this.ID);
		UIPage<ShopPage>.Instance.SetupSeedPage();
	}
}
