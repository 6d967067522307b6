/*
 * Registers restore-transaction callbacks with GoogleV2IAP on Start, then in each Update, while
 * the consume flag is set, sends every product id in the stored transaction list to GoogleIAB in a
 * single consume call.
 */
using UnityEngine;
using IAP = Supersonic.IAPManager;

public class GoogleIAPHelper : MonoBehaviour
{
    private static GoogleIAPHelper _instance;
    public static GoogleIAPHelper instance
    {
        get { return _instance; }
    }

	void Awake()
    {
        // Awake runs before Start, so the static instance is set before the restore callbacks are
        // registered; a later instance overwrites it.
        _instance = this;
    }

	// Use this for initialization
	void Start()
    {
		GoogleV2IAP.SetRestoreTransactionsCompletionHandler(OnRestorePurchases);

		GoogleV2IAP.SetReadyToRestoreAction(AreWeReadyToRestore);

        thingsToConsume = false;
		tList = new IAP.TransactionList();
	}

    bool thingsToConsume;
    IAP.TransactionList tList;
    string[] productsToConsume;

    void Update()
    {
        if (thingsToConsume)
        {
            // The array is sized to the list, so an empty list gives zero length and the consume
            // call is skipped.
            productsToConsume = new string[tList.Count];
            for (int j = 0; j < tList.Count; j++)
            {
                string pid = tList[j].productId;

                productsToConsume[j] = pid;
                Debug.Log("Consume " + pid);
            }

            if (productsToConsume.Length > 0)
                Prime31.GoogleIAB.consumeProducts(productsToConsume);

            // Clearing the flag limits each setting of it to one consume batch.
            thingsToConsume = false;
        }
    }

    void OnRestorePurchases(bool success, IAP.TransactionList transactionList)
    {
        if (success)
        {
        }
    }

    bool AreWeReadyToRestore()
    {
        return true;
    }

	public bool IsProductConsumable(string pid)
	{
		Debug.Log("AW IsProductConsumable " + pid);

		// Every product id is reported as consumable.
		return true;
	}
}
