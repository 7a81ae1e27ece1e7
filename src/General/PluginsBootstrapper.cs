/*
 * Keeps a single persistent bootstrapper across scenes. The first instance to wake marks itself
 * DontDestroyOnLoad and initializes the ad, localization and in-app purchase wrappers. Any later
 * copy that wakes, for example when its scene loads again, destroys its own GameObject. When the
 * app regains focus, it tells the Appodeal SDK to resume.
 */
using UnityEngine;
using PluginWrappers.Localization.Controller;
using PluginWrappers;
using PluginWrappers.IAPs.UnityIAP;
using PluginWrappers.IAPs.Data;
using PluginWrappers.IAPs.Enum;


namespace General
{
	class PluginsBootstrapper : MonoBehaviour
	{
		public static PluginsBootstrapper instance = null;

		private void Awake ()
		{
			if (instance == null) 
			{
				instance = this;
				DontDestroyOnLoad (gameObject);
				Initialize ();
			} 
			else if (instance != this)
				Destroy (gameObject);
		}

		/// <summary>
		/// AppodealController is added to this persistent object, so it survives scene loads with
		/// it; AddComponent runs the component's Awake at once, before its Initialize call below.
		/// </summary>
		private void Initialize ()
		{
				// plugins
			gameObject.AddComponent<AppodealController> ();

				// controllers
			I2TranslateController.Instance.Initialize();

			AppodealController.Instance.Initialize();


            // Registers six products: the three "shop_soft" entries are consumable and can be
            // bought repeatedly, and the other three are non-consumable and owned once.
            UnityIAPSingletone.Instance.Initialize(new ShopPurchaseData 
                                                                { SKU = "shop_soft_1", ProductType = EProductType.Consumable}, 
                                                    new ShopPurchaseData
                                                                { SKU = "shop_soft_2", ProductType = EProductType.Consumable },
                                                    new ShopPurchaseData
                                                                { SKU = "shop_soft_3", ProductType = EProductType.Consumable },
                                                    new ShopPurchaseData
                                                                { SKU = "credits_doubler", ProductType = EProductType.NonConsumable },
                                                    new ShopPurchaseData
                                                                { SKU = "special_deal_1", ProductType = EProductType.NonConsumable },
                                                    new ShopPurchaseData
                                                                { SKU = "inquisitor", ProductType = EProductType.NonConsumable });



		}

		private void OnApplicationFocus(bool hasFocus)
		{
			if(hasFocus)
				AppodealAds.Unity.Api.Appodeal.onResume ();
		}
	}
}
