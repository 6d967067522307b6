using UnityEngine;

/// <summary>
/// Loads the store table (coins, tokens, special items, bundles) and answers per-category lookups.
/// Most getters take an index counted within one category, not a row number in the whole table.
/// </summary>
public class Exchange : MonoBehaviour
{
	

	/// <summary>
	/// The order of the values matters: No_Type is 0, so a zeroed exchangeData reads as "no type".
	/// </summary>
	public enum exchangeType
	{
		No_Type,	// starts from zero!
		Buy_Coins,
		Buy_Tokens,
		Buy_Special,
		Buy_Bundle,
	}

	/// <summary>
	/// Bundle rows fill the bundle* counts and leave baseamount and extrafree at 0. Other rows do
	/// the reverse.
	/// </summary>
	public struct exchangeData
	{
		public exchangeType		type;
		public string			pricetier;
		public string			currency;
		public string			itemID;
		
		public int				baseamount;
		public int				extrafree;
		
		public string			name;
		public string			name2;
		
		// These are for Bundles only.
		public int				bundletokens;
		public int				bundlecoins;
		public int				bundleundo;
		public int				bundleshuffle;
		public int				bundlefreemove;
		public int				bundlejoker;
		public int				bundleangryjoker;
		public int				bundlesuitchanger;
		public int				bundlevaluemultiplier;
	}

	
	/// <summary>
	/// Only the first numItems entries of exchangedata are valid. The loops below never look past
	/// it.
	/// </summary>
	int				numItems;	// Total amount of items in all containers
	
	int				numCoinItems;
	int				numTokenItems;
	int				numSpecialItems;
	int				numBundleItems;

	static Exchange			m_component = null;
	public static Exchange	comp {
		get { return m_component; }
	}
	
	/// <summary>
	/// Fixed room for 20 rows. A table with more data lines makes setupExchange index past the end
	/// and throw.
	/// </summary>
	exchangeData[]			exchangedata = new exchangeData[20];
	
	void Awake()
	{
		m_component = this;
	}

	void Start()
	{
	}

	void Update()
	{
	}

	// This will grab the exchange rate from the text file and use it to set the exchange rates and list.
	public void setupExchange()
	{
		
		
		// Resets the types so a reload does not keep categories from an earlier table. The other
		// fields keep their old values until they are overwritten.
		for (int i = 0; i < 20; i++)
		{
			exchangedata[i].type = exchangeType.No_Type;
		}

		// Load in the text file with the keys and their values, using an array to store the values, with empty indexes if you want to add more later.
		bool success = false;

		string loadThisData = "WBST_Exchange";

		// Variant B of the A/B split reads a separate table with the same layout.
		if(PlayerProgress.GetAorB() == 1)
			loadThisData = "WBST_Exchange_B";

		string file = Data.instance.GetText(loadThisData);
		Supersonic.TextUtils.LineFilter lineFilter = new Supersonic.TextUtils.LineFilter();
		// Passes "#" to the line filter. The parsing below expects each line it returns to be a
		// tab-separated data row with at least 9 fields, or 15 for bundles.
		lineFilter.m_StartsWith.m_Require = new [] { "#" };
		string[] lines = Supersonic.TextUtils.Lines(file, lineFilter);


		// The counters are reset, so a second run of setupExchange counts the rows afresh.
		numCoinItems = 0;
		numTokenItems = 0;
		numSpecialItems = 0;
		numBundleItems = 0;

		int itemNumber = 0;
		foreach(string line in lines)
		{
			// RemoveEmptyEntries merges repeated tabs, so a column can't be left blank: an empty
			// cell shifts every later field one place left. Field 0 is never read.
			string[] tempdata = line.Split(new char[]{'\t'},System.StringSplitOptions.RemoveEmptyEntries); //strip out the empty strings as well so I can have a few tabs in a row if I want

			exchangeType typenow = exchangeType.No_Type;

			// An unknown type name leaves the row as No_Type. It still takes a slot and counts in
			// numItems, but no category getter will find it.
			switch (tempdata[1])
			{
			case("Buy_Coins"):
				typenow = exchangeType.Buy_Coins;
				numCoinItems++;
				break;
			case("Buy_Tokens"):
				typenow = exchangeType.Buy_Tokens;
				numTokenItems++;
				break;
			case("Buy_Special"):
				typenow = exchangeType.Buy_Special;
				numSpecialItems++;
				break;
			case("Buy_Bundle"):
				typenow = exchangeType.Buy_Bundle;
				numBundleItems++;
				break;
			default:
				break;
			}

			exchangedata[itemNumber].type = typenow;

			// Bundle layout: 2 tier, 3 currency, 4 item ID, 5 to 12 counts (tokens, coins, undo,
			// shuffle, free move, joker, angry joker, suit changer), 13 name, 14 value multiplier.
			// A failed TryParse leaves 0. The success flag is never checked.
			if((typenow == exchangeType.Buy_Bundle))
			{
				exchangedata[itemNumber].pricetier = tempdata[2];
				exchangedata[itemNumber].currency  = tempdata[3];
				exchangedata[itemNumber].itemID    = tempdata[4];
				success = int.TryParse(tempdata[5], out exchangedata[itemNumber].bundletokens);
				success = int.TryParse(tempdata[6], out exchangedata[itemNumber].bundlecoins);
				success = int.TryParse(tempdata[7], out exchangedata[itemNumber].bundleundo);
				success = int.TryParse(tempdata[8], out exchangedata[itemNumber].bundleshuffle);
				success = int.TryParse(tempdata[9], out exchangedata[itemNumber].bundlefreemove);
				success = int.TryParse(tempdata[10], out exchangedata[itemNumber].bundlejoker);
				success = int.TryParse(tempdata[11], out exchangedata[itemNumber].bundleangryjoker);
				success = int.TryParse(tempdata[12], out exchangedata[itemNumber].bundlesuitchanger);
				exchangedata[itemNumber].name      = tempdata[13];
				success = int.TryParse(tempdata[14], out exchangedata[itemNumber].bundlevaluemultiplier);
				exchangedata[itemNumber].name2     = string.Empty;

			}
			else
			{
				// Other rows: 2 tier, 3 currency, 4 item ID, 5 base amount, 6 extra free, 7 name,
				// 8 second name.
				exchangedata[itemNumber].pricetier = tempdata[2];
				exchangedata[itemNumber].currency  = tempdata[3];
				exchangedata[itemNumber].itemID    = tempdata[4];
				success = int.TryParse(tempdata[5], out exchangedata[itemNumber].baseamount);
				success = int.TryParse(tempdata[6], out exchangedata[itemNumber].extrafree);
				exchangedata[itemNumber].name      = tempdata[7];
				exchangedata[itemNumber].name2     = tempdata[8];
			}

			itemNumber++;

		}
		
		numItems = itemNumber;
	}

	// This will attemp to use the given ID to match a record in the exchange rate table
	// ... and return the TEXT name of the item, for example "Ten Coins"
	public string getNameStringFromProductID(string ID, int name1or2)
	{
		for (int i = 0; i < numItems; i++)
		{
			if (exchangedata[i].itemID == ID)
			{
				// Any value other than 0 picks name2. Bundles always have an empty name2.
				if (name1or2 == 0)
					return exchangedata[i].name;
				else
					return exchangedata[i].name2;
			}
		}
		return string.Empty;
	}

	// This will attemp to use the given ID to match a record in the exchange rate table
	// ... and return the TRUE if this is a Consumable
	public bool getConsumableFromProductID(string ID)
	{
		// Only Buy_Special rows are non-consumable. An unknown ID is reported as consumable.
		for (int i = 0; i < numItems; i++)
		{
			if (exchangedata[i].itemID == ID && exchangedata[i].type == exchangeType.Buy_Special)
				return false;	// No, this is a Non-Consumable.
		}
		return true;	// Yes this is a Consumable. This can be repurchased at any time.
	}

	// Returns a string containing the name for the item number in this category
	public string GetItemNameForSpecialNumber(int num, int name1or2)
	{
		// The count goes up only after the check, so num is a zero-based index within the
		// Buy_Special rows. A num out of range returns an empty string.
		int itemcount = 0;
		for (int i = 0; i < numItems; i++)
		{
			if (exchangedata[i].type == exchangeType.Buy_Special)
			{
				if (itemcount == num && name1or2 == 0)
					return exchangedata[i].name;

				if (itemcount == num && name1or2 == 1)
					return exchangedata[i].name2;

				itemcount++;
			}
		}
		return string.Empty;
	}

	// Returns a string containing the name for the item number in this category
	public string GetItemNameForCoinNumber(int num, int name1or2)
	{
		
		int itemcount = 0;
		for (int i = 0; i < numItems; i++)
		{
			if (exchangedata[i].type == exchangeType.Buy_Coins)
			{
				if (itemcount == num && name1or2 == 0)
					return exchangedata[i].name;
				
				if (itemcount == num && name1or2 == 1)
					return exchangedata[i].name2;
				
				itemcount++;

			}
		}
		return string.Empty;
	}

	// Returns a string containing the name for the item number in this category
	public string GetItemNameForTokenNumber(int num, int name1or2)
	{
		
		int itemcount = 0;
		for (int i = 0; i < numItems; i++)
		{
			if (exchangedata[i].type == exchangeType.Buy_Tokens)
			{
				if (itemcount == num && name1or2 == 0)
					return exchangedata[i].name;
				
				if (itemcount == num && name1or2 == 1)
					return exchangedata[i].name2;
				
				itemcount++;

			}
		}
		return string.Empty;
	}

	// Returns a string containing the name for the item number in this category
	public string GetItemNameForBundleNumber(int num, int name1or2)
	{
		
		int itemcount = 0;
		for (int i = 0; i < numItems; i++)
		{
			if (exchangedata[i].type == exchangeType.Buy_Bundle)
			{
				if (itemcount == num && name1or2 == 0)
					return exchangedata[i].name;
				
				if (itemcount == num && name1or2 == 1)
					return exchangedata[i].name2;
				
				itemcount++;
				
			}
		}
		return string.Empty;
	}

	
	// Returns a number containing how many Buy_Coin items there are in this table
	public int HowManyCoinsItems()
	{
		return numCoinItems;
	}
	
	// This is used to return the ITEM ID for a given item - if in the right category - index being which one to return
	public string GetItemIDForCoinsPackNumber(int num)
	{
		int itemcount = 0;
		for (int i = 0; i < numItems; i++)
		{
			if (exchangedata[i].type == exchangeType.Buy_Coins)
			{
				if (itemcount == num)
					return exchangedata[i].itemID;
				
				itemcount++;
			}
		}
		
		return string.Empty;
	}
	
	// This is used to return the TIER TEXT for a given item - if in the right category - index being which one to return
	public string GetPriceTierForCoinsPackNumber(int num)
	{

		int itemcount = 0;
		for (int i = 0; i < numItems; i++)
		{
			if (exchangedata[i].type == exchangeType.Buy_Coins)
			{
				if (itemcount == num)
					return exchangedata[i].pricetier;
				
				itemcount++;
			}
		}
		// An index out of range falls back to "TIER1" here. The integer version below does the
		// same.
		return "TIER1";
	}
	
	/// <summary>
	/// Expects a tier string of the form "TIER" followed by digits, e.g. "TIER12" gives 12.
	/// Anything else makes Substring or int.Parse throw. The loop keeps scanning after a match, but
	/// the found tier is not changed.
	/// </summary>
	public int GetIntegerPriceTierForCoinsPackNumber(int num)
	{
		string tier = "TIER1";

		// Now go grab the price tier value...
		int itemcount = 0;
		for (int i = 0; i < numItems; i++)
		{
			if (exchangedata[i].type == exchangeType.Buy_Coins)
			{
				if (itemcount == num)
				{
					tier = exchangedata[i].pricetier;
				}
				itemcount++;
			}
		}
		
		tier = tier.Substring(4,tier.Length-4 );
		
		
		return int.Parse(tier);
	}

	public int GetBaseAmountForCoinsPackNumber(int num)
	{
		int itemcount = 0;
		
		for (int i = 0; i < numItems; i++)
		{
			if (exchangedata[i].type == exchangeType.Buy_Coins)
			{
				if (itemcount == num)
				{
					return exchangedata[i].baseamount;
				}
				itemcount++;
			}
		}
		return 0;
	}

	public int GetExtraFreeForCoinsPackNumber(int num)
	{
		int itemcount = 0;
		
		for (int i = 0; i < numItems; i++)
		{
			if (exchangedata[i].type == exchangeType.Buy_Coins)
			{
				if (itemcount == num)
				{
					return exchangedata[i].extrafree;
				}
				itemcount++;
			}
		}
		return 0;
	}

	/// <summary>
	/// Total coins = base + extra free, plus the sale bonus on both, rounded down. Example: 100
	/// base, 20 extra, tier 3, 50% bonus gives 120 + 60 = 180. Tier 1 packs never get the bonus.
	/// </summary>
	public int GetCoinsForItemNumber(int num)
	{
		int finalamt = 0;
		int tempextra = 0;
		
		finalamt += comp.GetBaseAmountForCoinsPackNumber(num);
		finalamt += comp.GetExtraFreeForCoinsPackNumber(num);
		
		int tier = comp.GetIntegerPriceTierForCoinsPackNumber(num);
		
		if (tier != 1)	// If this is tier 1, you definitely won't get the buy one get one free offer...!
		{
			if (AreCoinsOnSale() || AreCoinsOnSpecialOffer())
			{
				// Integer math: the product is taken before dividing by 100 so small packs still
				// get a bonus, e.g. 15 * 50 / 100 = 7.
				tempextra = (finalamt * GetCoinsBonusPercentage()) / 100;
				finalamt += tempextra;
			}
		}

		return finalamt;
	}



	/// <summary>
	/// Same rule as GetCoinsForItemNumber, using the token sale flags and token percentage.
	/// </summary>
	public int GetTokensForItemNumber(int num)
	{
		int finalamt = 0;
		int tempextra = 0;
		
		finalamt += comp.GetBaseAmountForTokensPackNumber(num);
		finalamt += comp.GetExtraFreeForTokensPackNumber(num);
		
		int tier = comp.GetIntegerPriceTierForTokensPackNumber(num);
		
		if (tier != 1)	// If this is tier 1, you definitely won't get the buy one get one free offer...!
		{
			if (AreTokensOnSale() || AreTokensOnSpecialOffer())
			{
				tempextra = (finalamt * GetTokensBonusPercentage()) / 100;
				finalamt += tempextra;
			}
		}
		
		return finalamt;
	}

	
	// Returns a number containing how many Buy_Tokens items there are in this table
	public int HowManyTokensItems()
	{
		return numTokenItems;
	}
	
	// Returns a number containing how many Buy_Bundle items there are in this table
	public int HowManyBundlesItems()
	{
		return numBundleItems;
	}
	
	// Returns a number containing how many items there are in this table
	public int HowManyItems()
	{
		return numItems;
	}
	
	// Returns a string containing the ID     for the item number
	public string GetItemID(int num)
	{
		// num is a row index in the whole table, not a category index, and it is not range
		// checked.
		return exchangedata[num].itemID;
	}

	// This is used to return the ITEM ID for a given item - if in the right category - index being which one to return
	public string GetItemIDForTokensPackNumber(int num)
	{
		int itemcount = 0;
		for (int i = 0; i < numItems; i++)
		{
			if (exchangedata[i].type == exchangeType.Buy_Tokens)
			{
				if (itemcount == num)
					return exchangedata[i].itemID;
				
				itemcount++;
			}
		}
		
		return string.Empty;
	}
	
	// This is used to return the TIER TEXT for a given item - if in the right category - index being which one to return
	public string GetPriceTierForTokensPackNumber(int num)
	{
		
		int itemcount = 0;
		for (int i = 0; i < numItems; i++)
		{
			if (exchangedata[i].type == exchangeType.Buy_Tokens)
			{
				if (itemcount == num)
					return exchangedata[i].pricetier;
				
				itemcount++;
			}
		}
		return "TIER1";
	}
	
	
	public int GetIntegerPriceTierForTokensPackNumber(int num)
	{
		string tier = "TIER1";
		
		// Now go grab the price tier value...
		int itemcount = 0;
		for (int i = 0; i < numItems; i++)
		{
			if (exchangedata[i].type == exchangeType.Buy_Tokens)
			{
				if (itemcount == num)
				{
					tier = exchangedata[i].pricetier;
				}
				itemcount++;
			}
		}
		
		tier = tier.Substring(4,tier.Length-4 );
		
		
		return int.Parse(tier);
	}


	public int GetBaseAmountForTokensPackNumber(int num)
	{
		int itemcount = 0;
		
		for (int i = 0; i < numItems; i++)
		{
			if (exchangedata[i].type == exchangeType.Buy_Tokens)
			{
				if (itemcount == num)
				{
					return exchangedata[i].baseamount;
				}
				itemcount++;
			}
		}
		return 0;
	}
	
	public int GetExtraFreeForTokensPackNumber(int num)
	{
		int itemcount = 0;
		
		for (int i = 0; i < numItems; i++)
		{
			if (exchangedata[i].type == exchangeType.Buy_Tokens)
			{
				if (itemcount == num)
				{
					return exchangedata[i].extrafree;
				}
				itemcount++;
			}
		}
		return 0;
	}
	
	
	// Returns a number containing how many Special items there are in this table
	public int HowManySpecialItems()
	{
		return numSpecialItems;
	}

	// This is used to return the ITEM ID for a given item - if in the right category - index being which one to return
	public string GetItemIDForSpecialNumber(int num)
	{
		int itemcount = 0;
		for (int i = 0; i < numItems; i++)
		{
			if (exchangedata[i].type == exchangeType.Buy_Special)
			{
				if (itemcount == num)
					return exchangedata[i].itemID;
				
				itemcount++;
			}
		}
		
		return string.Empty;
	}
	
	// This is used to return the TIER TEXT for a given item - if in the right category - index being which one to return
	public string GetPriceTierForSpecialsPackNumber(int num)
	{
		
		int itemcount = 0;
		for (int i = 0; i < numItems; i++)
		{
			if (exchangedata[i].type == exchangeType.Buy_Special)
			{
				if (itemcount == num)
					return exchangedata[i].pricetier;
				
				itemcount++;
			}
		}
		return "TIER1";
	}
	
	public int GetIntegerPriceTierForSpecialsPackNumber(int num)
	{
		string tier = "TIER1";
		
		// Now go grab the price tier value...
		int itemcount = 0;
		for (int i = 0; i < numItems; i++)
		{
			if (exchangedata[i].type == exchangeType.Buy_Special)
			{
				if (itemcount == num)
				{
					tier = exchangedata[i].pricetier;
				}
				itemcount++;
			}
		}
		
		tier = tier.Substring(4,tier.Length-4 );
		
		
		return int.Parse(tier);
	}

	public int GetBaseAmountForSpecialNumber(int num)
	{
		int itemcount = 0;
		
		for (int i = 0; i < numItems; i++)
		{
			if (exchangedata[i].type == exchangeType.Buy_Special)
			{
				if (itemcount == num)
				{
					return exchangedata[i].baseamount;
				}
				itemcount++;
			}
		}
		return 0;
	}


	
	// This is used to return the ITEM ID for a given item - if in the right category - index being which one to return
	public string GetItemIDForBundlesPackNumber(int num)
	{
		int itemcount = 0;
		for (int i = 0; i < numItems; i++)
		{
			if (exchangedata[i].type == exchangeType.Buy_Bundle)
			{
				if (itemcount == num)
					return exchangedata[i].itemID;
				
				itemcount++;
			}
		}
		
		return string.Empty;
	}
	
	// This is used to return the TIER TEXT for a given item - if in the right category - index being which one to return
	public string GetPriceTierForBundlesPackNumber(int num)
	{
		
		int itemcount = 0;
		for (int i = 0; i < numItems; i++)
		{
			if (exchangedata[i].type == exchangeType.Buy_Bundle)
			{
				if (itemcount == num)
					return exchangedata[i].pricetier;
				
				itemcount++;
			}
		}
		return "TIER1";
	}
	
	public int GetIntegerPriceTierForBundlesPackNumber(int num)
	{
		string tier = "TIER1";
		
		// Now go grab the price tier value...
		int itemcount = 0;
		for (int i = 0; i < numItems; i++)
		{
			if (exchangedata[i].type == exchangeType.Buy_Bundle)
			{
				if (itemcount == num)
				{
					tier = exchangedata[i].pricetier;
				}
				itemcount++;
			}
		}
		
		tier = tier.Substring(4,tier.Length-4 );
		
		
		return int.Parse(tier);
	}
	
	/// <summary>
	/// Scans HowManyItems() entries of Example.comp.allProducts, so that list must hold at least
	/// that many products. An ID that is not found returns 0, the same as a match on the first
	/// product.
	/// </summary>
	public int getProductNumInList(string ID)
	{
		for(int i = 0; i < HowManyItems(); i++)
		{
			if(ID == Example.comp.allProducts[i].id)
			{
				return i;
			}
		}

		return 0;
	}

	// Returns true if coins are on sale
	public bool AreCoinsOnSale()
	{
		return PlayerProgress.CoinsOnSale;
	}

	// Returns%age bonus of  coins for coin packs
	public int GetCoinsBonusPercentage()
	{
		
		// The bonus counts only while a sale or special offer is active, so a stored percentage
		// has no effect outside one.
		if (AreCoinsOnSale() || AreCoinsOnSpecialOffer())
		{
			return PlayerProgress.CoinsExtraPercentage;
		}

		return 0;
	}

	
	// Returns true if tokens are on sale
	public bool AreTokensOnSale()
	{
		return PlayerProgress.TokensOnSale;
	}
	
	// Returns%age bonus of  tokens for token packs
	public int GetTokensBonusPercentage()
	{
		if (AreTokensOnSale() || AreTokensOnSpecialOffer())
		{
			return PlayerProgress.TokensExtraPercentage;
		}
		
		return 0;
	}

	// Returns true if coins are on special offer
	public bool AreCoinsOnSpecialOffer()
	{
		// Special offer flags are ints where only 1 means on, unlike the bool sale flags.
		return PlayerProgress.CoinsOnSpecialOffer == 1;
	}
	
	
	
	// Returns true if tokens are on special offer
	public bool AreTokensOnSpecialOffer()
	{
		return PlayerProgress.TokensOnSpecialOffer == 1;
	}


	/// BUNDLES STUFF - Keep it separate from the others because it gets confusing, and this will be the only thing to change while the routines remain the same.


	public int GetTokensAmountForBundlesPackNumber(int num)
	{
		int itemcount = 0;
		
		for (int i = 0; i < numItems; i++)
		{
			if (exchangedata[i].type == exchangeType.Buy_Bundle)
			{
				if (itemcount == num)
				{
					return exchangedata[i].bundletokens;
				}
				itemcount++;
			}
		}
		return 0;
	}

	public int GetCoinsAmountForBundlesPackNumber(int num)
	{
		int itemcount = 0;
		
		for (int i = 0; i < numItems; i++)
		{
			if (exchangedata[i].type == exchangeType.Buy_Bundle)
			{
				if (itemcount == num)
				{
					return exchangedata[i].bundlecoins;
				}
				itemcount++;
			}
		}
		return 0;
	}

	public int GetUndosAmountForBundlesPackNumber(int num)
	{
		int itemcount = 0;
		
		for (int i = 0; i < numItems; i++)
		{
			if (exchangedata[i].type == exchangeType.Buy_Bundle)
			{
				if (itemcount == num)
				{
					return exchangedata[i].bundleundo;
				}
				itemcount++;
			}
		}
		return 0;
	}
	
	public int GetShufflesAmountForBundlesPackNumber(int num)
	{
		int itemcount = 0;
		
		for (int i = 0; i < numItems; i++)
		{
			if (exchangedata[i].type == exchangeType.Buy_Bundle)
			{
				if (itemcount == num)
				{
					return exchangedata[i].bundleshuffle;
				}
				itemcount++;
			}
		}
		return 0;
	}
	
	public int GetFreeMovesAmountForBundlesPackNumber(int num)
	{
		int itemcount = 0;
		
		for (int i = 0; i < numItems; i++)
		{
			if (exchangedata[i].type == exchangeType.Buy_Bundle)
			{
				if (itemcount == num)
				{
					return exchangedata[i].bundlefreemove;
				}
				itemcount++;
			}
		}
		return 0;
	}
	
	public int GetJokerAmountForBundlesPackNumber(int num)
	{
		int itemcount = 0;
		
		for (int i = 0; i < numItems; i++)
		{
			if (exchangedata[i].type == exchangeType.Buy_Bundle)
			{
				if (itemcount == num)
				{
					return exchangedata[i].bundlejoker;
				}
				itemcount++;
			}
		}
		return 0;
	}
	
	public int GetAngryJokerAmountForBundlesPackNumber(int num)
	{
		int itemcount = 0;
		
		for (int i = 0; i < numItems; i++)
		{
			if (exchangedata[i].type == exchangeType.Buy_Bundle)
			{
				if (itemcount == num)
				{
					return exchangedata[i].bundleangryjoker;
				}
				itemcount++;
			}
		}
		return 0;
	}
	
	public int GetSuitChangerAmountForBundlesPackNumber(int num)
	{
		int itemcount = 0;
		
		for (int i = 0; i < numItems; i++)
		{
			if (exchangedata[i].type == exchangeType.Buy_Bundle)
			{
				if (itemcount == num)
				{
					return exchangedata[i].bundlesuitchanger;
				}
				itemcount++;
			}
		}
		return 0;
	}
	
	public int GetValueMultiplierAmountForBundlesPackNumber(int num)
	{
		int itemcount = 0;
		
		for (int i = 0; i < numItems; i++)
		{
			if (exchangedata[i].type == exchangeType.Buy_Bundle)
			{
				if (itemcount == num)
				{
					return exchangedata[i].bundlevaluemultiplier;
				}
				itemcount++;
			}
		}
		return 0;
	}

}
