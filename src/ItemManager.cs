/*
 * Carries out the effect of a used game item and later cancels it. UseItem counts each call in a
 * static counter and then switches on the Item value to a private handler. Most handlers find a
 * scene object by tag or name and send it a message. In battle, black ink and earthquake go to
 * BattleSocketManager instead of acting locally. StopItem undoes only those two effects, and the
 * static methods never read Instance.
 */
using UnityEngine;

/// <summary>
/// Item manager.
/// This Script is Containing All Function for Item , Each Function must be call when specific event trigger.
/// </summary>
public class ItemManager : MonoBehaviour
{
    public bool makePersistent = true;
    /// <summary>
    /// Assigned in Awake to the most recent instance; the static item methods below work without
    /// it.
    /// </summary>
    public static ItemManager Instance { get; private set; }

    // Use this for initialization
    void Awake()
    {
        // Make sure the script is unique
        if (Instance != null && Instance != this)
        {
            Destroy(this.gameObject);
        }
        // Save the new instance
        Instance = this;

        // When true, the object survives scene loads, so one manager can serve several scenes.
        if (makePersistent)
        {
            DontDestroyOnLoad(this.gameObject);
        }
    }

    /// <summary>
    /// Shared by all callers and never reset here; it counts every UseItem call, including Item
    /// values that fall to the default case.
    /// </summary>
    public static int iUseItemAmount = 0;


    /// <summary>
    /// isBattle matters only for black ink and earthquake, and type is passed on only to OneAnswer.
    /// </summary>
    static public void UseItem(Item item, StudyType type, bool isBattle = false)
    {
        // The increment comes before the switch, so an Item with no matching case still raises the
        // count.
        iUseItemAmount++;

        switch (item)
        {
            case Item.ITEM_LIFE_PLUS_ONE:
                LifePlusOne();
                break;
            case Item.ITEM_ONE_ANSWER:
                OneAnswer(type);
                break;
            case Item.ITEM_TIME_HOLD:
                TimeHold();
                break;
            case Item.ITEM_ITEM_INVALID:
                ItemInvalid();
                break;
            case Item.ITEM_ITEM_REFLECT:
                ItemReflect();
                break;
            case Item.ITEM_BLACK_INK:
                BlackInk(isBattle);
                break;
            case Item.ITEM_ITEM_SUBSTITUTE:
                ItemSubstitute();
                break;
            case Item.ITEM_PLAY_AGAIN:
                PlayAgain();
                break;
            case Item.ITEM_EARTHQUAKE:
                ItemEarthQuake(isBattle);
                break;
           
			default:
				break;
        }
    }

    /************************************************************
     * Life plus one. 
     ************************************************************/
    static private void LifePlusOne()
    {
        // If no object carries this tag, the item has no effect. SendMessage requires a receiver
        // by default, so Unity logs an error if the tagged object lacks Item4LifePlusOne.
        GameObject go = GameObject.FindGameObjectWithTag("Study_TimeGauageAndPause");
        if (go != null)
            go.SendMessage("Item4LifePlusOne");
    }
    /************************************************************
    * One answer. 
    ************************************************************/
    static private void OneAnswer(StudyType type)
    {
        switch (type)
        {
            case StudyType.Vocabulary:
                break;
            case StudyType.SentenceMaking:
                break;
            case StudyType.ListenNSpeaking:
                break;
            case StudyType.Listening:
                break;
           

            default:
                break;
        }

    }
    /************************************************************
     * Time hold. 
     ************************************************************/
    static private void TimeHold()
    {
        // Uses the same tagged object as LifePlusOne but sends Item4TimeHold.
        GameObject go = GameObject.FindGameObjectWithTag("Study_TimeGauageAndPause");
        if (go != null)
            go.SendMessage("Item4TimeHold");
    }
    /************************************************************
     * Item invalid. 
     ************************************************************/
    static private void ItemInvalid()
    {
    }
    /************************************************************
     * Item reflect. 
     ************************************************************/
    static private void ItemReflect()
    {
    }
    /************************************************************
     * Black ink. 
     ************************************************************/
    static void BlackInk(bool isBattle)
    {
        // In battle the item is reported through BattleSocketManager; otherwise the ink particle
        // prefab is spawned locally. StopBlackInk clears only objects tagged ItemBlackInk.
        if (isBattle)
            BattleSocketManager.UseItemByName(Item.ITEM_BLACK_INK);
        else
            Instantiate(Resources.Load("Particles/Prefabs/_Item_Black_Ink"));
    }

    static void ItemEarthQuake(bool isBattle)
    {
        if (isBattle)
            BattleSocketManager.UseItemByName(Item.ITEM_EARTHQUAKE);
        else
        {
            // GameObject.Find matches only active objects, so an inactive SentenceManager gets no
            // EarthQuake message.
            GameObject go = GameObject.Find("SentenceManager");
            if (go != null)
                go.SendMessage("EarthQuake");
        }

    }
    /************************************************************
     * Item substitute. 
     ************************************************************/
    static private void ItemSubstitute()
    {
    }
    /************************************************************
     * Play again. 
     ************************************************************/
    static private void PlayAgain()
    {
    }
    /************************************************************
    * Alphabet stern. 
    ************************************************************/
    static private void AlphabetStern()
    {

    }

    /************************************************************
    * Item End. 
    ************************************************************/
    static public void StopItem(Item item)
    {
        // Only black ink and earthquake can be stopped; every other item falls to the default case
        // and nothing happens.
        switch (item)
        {
            case Item.ITEM_BLACK_INK:
                StopBlackInk();
                break;
            case Item.ITEM_EARTHQUAKE:
                StopItemEarthQuake();
                break;
            default:
                break;
        }
    }
    static void StopItemEarthQuake()
    {
        try
        {
            // Stops ShakePosition tweens by type name; any exception is swallowed so stopping
            // never interrupts the caller.
            iTween.Stop("ShakePosition");
        }
        catch (System.Exception)
        {
        }
    }
    static void StopBlackInk()
    {
        try
        {
            // FindGameObjectsWithTag throws if the tag is undefined; the empty catch turns that
            // into a no-op.
            GameObject[] go1 = GameObject.FindGameObjectsWithTag("ItemBlackInk");
            foreach (GameObject go in go1)
            {
                if (go != null)
                    Destroy(go);
            }
        }
        catch (System.Exception)
        {
        }
    }
}
