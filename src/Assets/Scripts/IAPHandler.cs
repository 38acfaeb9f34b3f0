using UnityEngine;
using System.Collections.Generic;
using Soomla.Store;

// In-app purchases through the Soomla store: made in scene 0 and kept with DontDestroyOnLoad.
// Shop items 1..6; items 1..3 grant the features 1 no ads, 2 unlimited decorations, 3 all worlds.
public class IAPHandler : MonoBehaviour
{
	public static IAPHandler iapHandler;

	// Store ids of the shop items 1..6
	public string[] itemIds = new string[] {"no_ads", "unlimited_decorations", "all_worlds", "support_small", "support_medium", "support_large"};
	public Color purchaseRunningColor = new Color(0.75f, 0.6f, 0.2f);

	void Awake()
	{
		// Singleton pattern: the first one is kept across scenes
		if (iapHandler == null)
		{
			iapHandler = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}

	void OnEnable()
	{
		StoreEvents.OnMarketPurchase += OnMarketPurchase;
		StoreEvents.OnMarketPurchaseCancelled += OnMarketPurchaseCancelled;
	}

	void OnDisable()
	{
		StoreEvents.OnMarketPurchase -= OnMarketPurchase;
		StoreEvents.OnMarketPurchaseCancelled -= OnMarketPurchaseCancelled;
	}

	// Feature 1 no ads, 2 unlimited decorations, 3 all worlds: granted by the shop item of the same number
	public bool IsIAPUnlocked(int feature)
	{
		return feature >= 1 && feature <= 3 && CheckIfPurchased(feature);
	}

	public bool CheckIfPurchased(int item)
	{
		return StoreInventory.GetItemBalance(itemIds[item - 1]) > 0;
	}

	public void performIAP(int item)
	{
		MainMenuLogic mainMenuLogic = OpenShop();
		if (mainMenuLogic != null)
		{
			mainMenuLogic.ColorItemInShop(item, purchaseRunningColor);
		}
		StoreInventory.BuyItem(itemIds[item - 1]);
	}

	void OnMarketPurchase(PurchasableVirtualItem item, string payload, Dictionary<string, string> extra)
	{
		ShowInShop("Thank you for your purchase!");
	}

	void OnMarketPurchaseCancelled(PurchasableVirtualItem item)
	{
		ShowInShop("The purchase was not completed:\nno payment was made.\nPlease try again later!");
	}

	// Shows the bought items and the message, when the shop is open; the shop closes, since the message's OK hands back the main menu
	void ShowInShop(string message)
	{
		MainMenuLogic mainMenuLogic = OpenShop();
		if (mainMenuLogic != null)
		{
			mainMenuLogic.UpdatePurchasedItems();
			mainMenuLogic.CloseButtonClicked(6);
			mainMenuLogic.ActivateMessageScreen(message);
		}
	}

	// The main menu, when its shop is open
	MainMenuLogic OpenShop()
	{
		GameObject scriptsGameObject = GameObject.Find("Scripts");
		if (scriptsGameObject == null)
		{
			return null;
		}
		MainMenuLogic mainMenuLogic = scriptsGameObject.GetComponent<MainMenuLogic>();
		if (mainMenuLogic == null || !mainMenuLogic.shopMenu.activeSelf)
		{
			return null;
		}
		return mainMenuLogic;
	}
}
