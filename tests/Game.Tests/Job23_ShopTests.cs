/*
 * These tests build the ShopDetail scene by hand and check what it shows and requests for
 * different canned reply sets, chosen by the name passed to GameFixture. Managers sets the login
 * type and gives the loading, alert and select popups the gray-layer components they use. Shop
 * then creates the card and item grids, the level and point number displays, and the controller.
 * As in the friend tests, the "ShopDetail" root stays inactive until its menu and tab parts exist.
 * Tagged returns grid rows in index order so assertions can address cards by position, for example
 * card 15.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static StudyScene;

// Job 23: the shop. The gateway's buttons (ShopGatewayClickEventReceiver) leave the tab in ValueManager and
// load ShopDetail, whose "ShopDetail" root (ShopDetailController) reads level, points and card counts (tp1090),
// then the cards (tp1091) or items (tp1110); a card is bought with tp1093, an item from its detail with tp1112.
public class Job23_ShopTests
{
    /// <summary>
    /// LOGIN_TYPE is written before the managers load so the guest test sees "guest" from the
    /// start. It is internal so other test classes can build the same base.
    /// </summary>
    internal static void Managers(GameFixture game, string scene, string loginType = "normal")
    {
        PlayerPrefs.SetString("LOGIN_TYPE", loginType);
        game.Managers(scene);
        game.Root<Perform>();
        // Gives each popup's grayLayer a BoxCollider and UITexture.
        foreach (GameObject layer in new[] { Prefab("LoadingIndicatorController").GetComponent<LoadingIndicatorController>().grayLayer,
            Prefab("AlertWindowController").GetComponent<AlertWindowController>().grayLayer, Prefab("SelectWindowController").GetComponent<SelectWindowController>().grayLayer })
            Part(layer, null, typeof(BoxCollider), typeof(UITexture));
        GameFixture.PopupLabels();
    }

    internal static string Alert => GameFixture.Label("AlertMsgLabel");
    internal static string Select => GameFixture.Label("SelectMsgLabel");

    // A letter card, as the card grids' prefabs hold it: its button, owned-count badge, letter and background.
    static GameObject Card(string name, string tag)
    {
        // The card's Button child receives SHOP_CARD_BTN. Its owned-count badge starts hidden and
        // the tests expect it to appear only for cards the member holds. The letter sprite uses
        // the "card_" prefix, which gives card_a to card_z.
        GameObject card = Prefab(name);
        card.tag = tag;
        Part(card, "Button", typeof(BoxCollider), typeof(UIButton)).AddComponent<ShopDetailClickEventReceiver>().targetName = "SHOP_CARD_BTN";
        Part(card, "Button/Count/CountBG/Label", typeof(UILabel)).AddComponent<SettingText>().key_name = "card_count";
        card.transform.Find("Button/Count/CountBG").gameObject.SetActive(false);
        Part(card, "Letter", typeof(UISprite)).AddComponent<SettingAlphabet>().sprite_name = "card_";
        Part(card, "Background", typeof(UISprite), typeof(SettingCardBackground));
        // The price is drawn with "img_num_" sprites, one clone of the ShopDigit prefab per digit.
        // For card 0 the test expects img_num_0, img_num_0, img_num_1.
        SettingNumberComma price = Part(card, "Price").AddComponent<SettingNumberComma>();
        (price.key_name, price.sprite_name, price.pref) = ("card_point", "img_num_", Part(Prefab("ShopDigit"), null, typeof(UISprite)));
        return card;
    }

    /// <summary>
    /// Same reflection pattern as the friend tests: T must expose a public itemPrefabs field, or
    /// SetValue throws.
    /// </summary>
    static T Grid<T>(GameObject parent, string path, GameObject item) where T : MonoBehaviour
    {
        T grid = Part(parent, path, typeof(UIGrid)).AddComponent<T>();
        typeof(T).GetField("itemPrefabs").SetValue(grid, item);
        return grid;
    }

    // The ShopDetail scene: its panels and grids found by name, level and point numbers, the tab the gateway left.
    internal static ShopDetailController Shop(GameFixture game, string tab = "card", string loginType = "normal", bool loaded = false)
    {
        // With loaded set, the gateway has already loaded the scene and its managers, so only a
        // Perform root and the popup labels are added.
        if (loaded) { new GameObject("Perform").AddComponent<Perform>(); GameFixture.PopupLabels(); }
        else Managers(game, "ShopDetail", loginType);
        // Writing the tab into strValues reproduces what the gateway leaves behind, so "item"
        // opens straight onto the item list.
        ValueManager.getInstance.strValues = tab;
        Part(new GameObject("Message"), "Label01", typeof(UILabel)).GetComponent<UILabel>().text = "SHOP_DEF_QUESTION";
        GameObject panel = new GameObject("ShopPanel");
        Grid<ShopCardUIGridInitialization>(panel, "CardContents/_ShopCardScrollPanel/ShopCardGrid", Card("ShopCard", "Shopcarditems"));
        Grid<ShopMyCardUIGridInitialization>(panel, "CardContents/_MyCardScrollPanel/MyCardGrid", Card("ShopMyCard", "Shopmycarditems"));
        foreach (string scroll in new[] { "CardContents/_ShopCardScrollPanel", "CardContents/_MyCardScrollPanel", "ItemContents/ItemScrollPanel" })
            Part(panel, scroll, typeof(UIPanel), typeof(UIScrollView));

        GameObject item = Prefab("ShopItem");
        item.tag = "ShopItems";
        // Item rows start with their count, Lock and New parts hidden, and the tests expect them
        // to be shown from the reply.
        Part(item, "Button", typeof(BoxCollider)).AddComponent<ShopDetailClickEventReceiver>().targetName = "ITEM_MY_BTN";
        Part(item, "Button/Count/Label", typeof(UILabel)).AddComponent<SettingText>().key_name = "item_count";
        Part(item, "Descript/Label", typeof(UILabel));
        foreach (string hidden in new[] { "Button/Count", "Lock", "New" })
            Part(item, hidden).SetActive(false);
        Grid<ShopItemUIGridInitialization>(panel, "ItemContents/ItemScrollPanel/ItemGrid", item);

        // One digit prefab is shared by the level ("img_lv_") and point ("img_num_") displays.
        GameObject digit = Part(Prefab("ShopDigit"), null, typeof(UISprite));
        SettingNumber level = Part(new GameObject("_Level"), "Number").AddComponent<SettingNumber>();
        (level.key_name, level.sprite_name, level.pref) = ("member_level", "img_lv_", digit);
        SettingNumberComma point = Part(new GameObject("_Point"), "Number").AddComponent<SettingNumberComma>();
        (point.key_name, point.sprite_name, point.pref) = ("member_point", "img_num_", digit);

        GameObject root = new GameObject("ShopDetail");
        root.SetActive(false);
        ShopDetailController shop = root.AddComponent<ShopDetailController>();
        Part(shop.menu, "MenuBG", typeof(UISprite));
        Part(shop.menu, "RadioLines/Line", typeof(UISprite));
        foreach (GameObject tabButton in new[] { shop._shopCardButton, shop._myCardButton })
        {
            Part(tabButton, "Background", typeof(UISprite));
            Part(tabButton, "Label", typeof(UILabel));
        }
        Part(shop.grayLayer, null, typeof(UITexture));
        root.SetActive(true);
        return shop;
    }

    /// <summary>
    /// Sorts by the numeric object name, so every active object with the tag must have an integer
    /// name, or int.Parse throws FormatException. Grid clones are named by index, which makes index
    /// 15 the sixteenth card.
    /// </summary>
    internal static GameObject[] Tagged(string tag) => GameObject.FindGameObjectsWithTag(tag).OrderBy(g => int.Parse(g.name)).ToArray();

    static string[] Sprites(string path) =>
        GameObject.Find(path).GetComponentsInChildren<UISprite>().Select(s => s.spriteName).ToArray();

    static string Count(GameObject card)
    {
        // Clones nest the button under a child named by index, hence card.name + "/Count/CountBG".
        // The fallback handles the prefab's Button path. Null means the badge is hidden or
        // missing, so a card with no owned copies compares to null.
        Transform badge = card.transform.Find(card.name + "/Count/CountBG") ?? card.transform.Find("Button/Count/CountBG");
        return badge != null && badge.gameObject.activeSelf ? badge.GetComponentInChildren<UILabel>().text : null;
    }

    static void ClickButton(GameObject button) => button.SendMessage("OnClick");

    [Fact]
    public void Job23_Shop_GatewayCardButton_ShowsLevelPointsCardsAndMyWord()
    {
        using var game = new GameFixture();
        Managers(game, "ShopGateway");
        game.Root<ShopGatewayController>();
        // The gateway button loads ShopDetail, and the tab it leaves in strValues is passed into
        // Shop.
        Click<ShopGatewayClickEventReceiver>("CARD_BTN");
        Assert.True(game.RunUntil(() => Application.loadedLevelName == "ShopDetail"), "ShopDetail did not load");
        ShopDetailController shop = Shop(game, ValueManager.getInstance.strValues, loaded: true);

        // The first reply fills level, points and the word, and the second fills the 26 cards, in
        // the order tp1090 then tp1091.
        Assert.True(game.RunUntil(() => Tagged("Shopcarditems").Length == 26), "cards: " + Tagged("Shopcarditems").Length);
        Assert.Equal(new[] { "/tp/interface/tp1090", "/tp/interface/tp1091" }, game.Server.Requests.Where(r => r.StartsWith("/tp/")));
        Assert.Equal("Word Explorer", shop.titleLabel.text);
        Assert.Equal("A P P L E", shop.word.text);
        Assert.Equal(0.25f, shop.LevelGuage.fillAmount);
        Assert.Equal(new[] { "img_lv_3" }, Sprites("_Level/Number"));
        Assert.Equal(new[] { "img_num_0", "img_num_0", "img_num_5", "img_num_10", "img_num_1" }, Sprites("_Point/Number"));
        Assert.Equal("1500", ValueManager.getInstance.memberPointValues);
        GameObject[] cards = Tagged("Shopcarditems");
        Assert.Equal("card_a", cards[0].transform.Find("Letter").GetComponent<UISprite>().spriteName);
        Assert.Equal("card_z", cards[25].transform.Find("Letter").GetComponent<UISprite>().spriteName);
        Assert.Equal(Level.LEVEL_03.Attribute(), cards[0].transform.Find("Background").GetComponent<UISprite>().spriteName);
        Assert.Equal(new[] { "img_num_0", "img_num_0", "img_num_1" }, cards[0].transform.Find("Price").GetComponentsInChildren<UISprite>().Select(s => s.spriteName));
        // Cards 0, 15 and 25 show counts "2", "1" and none. The My Card tiles below repeat those
        // counts per letter of APPLE.
        Assert.Equal(new[] { "2", "1", null }, new[] { 0, 15, 25 }.Select(i => Count(cards[i])));
        Assert.Equal("menu_card_on", shop.cardBtnSprite.spriteName);

        // "My cards" lays out the level's word, one tile per letter, with the owned counts.
        Click<ShopDetailClickEventReceiver>("MY_CARD_BTN");
        GameObject[] mine = Tagged("Shopmycarditems");
        Assert.Equal(new[] { "card_a", "card_p", "card_p", "card_l", "card_e" }, mine.Select(c => c.transform.Find("Letter").GetComponent<UISprite>().spriteName));
        Assert.Equal(new[] { "2", "1", "1", null, null }, mine.Select(Count));
        // GameObject.Find returns null for the inactive card panel, and Assert.False relies on
        // UnityEngine.Object's implicit bool conversion.
        Assert.False(GameObject.Find("_ShopCardScrollPanel"));
    }

    [Fact]
    public void Job23_Shop_BuyCard_ConfirmedPurchaseShowsBoughtAndReloads()
    {
        using var game = new GameFixture("shop_bought");
        Shop(game);
        Assert.True(game.RunUntil(() => Tagged("Shopcarditems").Length == 26));

        // Clicking card 15 asks for confirmation and stores its letter "P" in strValues.
        // Confirming sends the purchase, shows the bought alert and reloads both tp1090 and
        // tp1091.
        ClickButton(Tagged("Shopcarditems")[15].transform.Find("15").gameObject);
        Assert.Equal("SHOP_POPUP_DEF_BUY_CARD", Select);
        Assert.Equal("P", ValueManager.getInstance.strValues);
        PopupManager.ForwardOKEvent();

        Assert.True(game.RunUntil(() => game.Requests("tp1091") == 2), "no reload");
        Assert.Equal("SHOP_POPUP_DEF_BOUGHT_CARD", Alert);
        Assert.Equal(2, game.Requests("tp1090"));
        Assert.True(game.RunUntil(() => Tagged("Shopcarditems").Length == 26), "cards not rebuilt once");
    }

    [Fact]
    public void Job23_Shop_BuyCard_StandInNeverSellsAndShowsItsMessage()
    {
        using var game = new GameFixture();
        Shop(game);
        Assert.True(game.RunUntil(() => Tagged("Shopcarditems").Length == 26));

        // With the default replies the purchase is refused with the server's message text, and
        // neither list is reloaded, so each count stays at one.
        ClickButton(Tagged("Shopcarditems")[0].transform.Find("0").gameObject);
        PopupManager.ForwardOKEvent();

        Assert.True(game.RunUntil(() => Alert == "The purchase was not completed."), "alert: " + Alert);
        Assert.Equal(1, game.Requests("tp1090"));
        Assert.Equal(1, game.Requests("tp1091"));
    }

    [Fact]
    public void Job23_Shop_NoPoints_AlertsAndSendsNoPurchase()
    {
        using var game = new GameFixture("shop_new_member");
        Shop(game);
        Assert.True(game.RunUntil(() => Tagged("Shopcarditems").Length == 26));

        // A member without points gets an alert straight away. No confirmation appears, the select
        // label stays empty and no tp1093 is sent, although the letter "D" is still stored.
        ClickButton(Tagged("Shopcarditems")[3].transform.Find("3").gameObject);
        game.Frames(5);

        Assert.Equal("SHOP_POPUP_DEF_NOT_ENOUGH_POINTS", Alert);
        Assert.Equal("", Select);
        Assert.Equal("D", ValueManager.getInstance.strValues);
        Assert.DoesNotContain("/tp/interface/tp1093", game.Server.Requests);
    }

    // The item detail popup (Prefabs/ItemDetail): name, owned count, and one row per study the item works in.
    static void ItemDetailPrefab()
    {
        // The detail popup's count badge starts hidden. Each study row has a label plus check and
        // cross sprites, and itemLabelPrefabs is the template for the description lines.
        GameObject detail = Prefab("ItemDetail");
        ShopItemDetailController controller = detail.AddComponent<ShopItemDetailController>();
        controller.countBG.SetActive(false);
        ShopItemDetailUIGridInitialization rows = Part(detail, "DetailGrid", typeof(UIGrid)).AddComponent<ShopItemDetailUIGridInitialization>();
        rows.itemPrefabs = Prefab("ItemDetailRow");
        foreach (string part in new[] { "Label", "_CheckImg", "_Ximg" })
            Part(rows.itemPrefabs, part, part == "Label" ? typeof(UILabel) : typeof(UISprite));
        rows.itemLabelPrefabs = Part(Prefab("ItemDetailContents"), null, typeof(UILabel));
    }

    [Fact]
    public void Job23_Shop_Items_ListDetailAndConfirmedPurchase()
    {
        using var game = new GameFixture("shop_bought");
        Shop(game);
        ItemDetailPrefab();
        Assert.True(game.RunUntil(() => Tagged("Shopcarditems").Length == 26));

        // The item tab loads three items from tp1110. The first is marked new and shows its count,
        // and the third is locked with an empty description.
        Click<ShopDetailClickEventReceiver>("ITEM_TOP_BTN");
        Assert.True(game.RunUntil(() => Tagged("ShopItems").Length == 3), "items: " + Tagged("ShopItems").Length);
        GameObject[] items = Tagged("ShopItems");
        Assert.Equal(new[] { "Life Plus One", "Time Hold", "" }, items.Select(i => i.transform.Find("Descript/Label").GetComponent<UILabel>().text));
        Assert.Equal(new[] { false, false, true }, items.Select(i => i.transform.Find("Lock").gameObject.activeSelf));
        Assert.Equal(new[] { true, false, false }, items.Select(i => i.transform.Find("New").gameObject.activeSelf));
        Assert.True(items[0].transform.Find("0/Count").gameObject.activeSelf);

        // A locked item opens nothing; an open one shows its detail.
        ClickButton(items[2].transform.Find("2").gameObject);
        Assert.Null(GameObject.Find("ItemDetail"));
        ClickButton(items[0].transform.Find("0").gameObject);
        game.Frames(2);
        ShopItemDetailController detail = GameObject.Find("ItemDetail").GetComponent<ShopItemDetailController>();
        Assert.Equal("Life Plus One", detail.itemName.text);
        Assert.Equal("2", detail.item_count_label.text);
        Assert.Equal(new[] { "Vocabulary", "Speed Vocabulary", "Dictation" },
            GameObject.Find("DetailGrid").transform.Cast<Transform>().Where(t => t.Find("Label")).Select(t => t.Find("Label").GetComponent<UILabel>().text));
        Assert.Contains("One more life in a study.", GameFixture.Labels());

        // Buying from the detail asks first. Confirming sends tp1112, reloads the items and the
        // member info, and raises the count label from "2" to "3".
        Click<ShopItemDetailClickEventReceiver>("ITEM_BUY_BTN");
        Assert.Equal("SHOP_POPUP_DEF_BUY_ITEM", Select);
        PopupManager.ForwardOKEvent();
        Assert.True(game.RunUntil(() => game.Requests("tp1110") == 2), "no reload");
        Assert.Contains("/tp/interface/tp1112", game.Server.Requests);
        Assert.Equal("3", detail.item_count_label.text);
        Assert.Equal(2, game.Requests("tp1090"));

        Click<ShopItemDetailClickEventReceiver>("ITEM_CLOSE_BTN");
        game.Frames(1);
        Assert.Null(GameObject.Find("ItemDetail"));

        // The study filter reloads the list.
        Click<ShopDetailClickEventReceiver>("ITEM_SELECT_BTN");
        Click<ItemMenuClickEventReceiver>("Check_VO");
        Assert.True(game.RunUntil(() => game.Requests("tp1110") == 3));
    }

    [Fact]
    public void Job23_Shop_Items_StandInRefusesItemPurchase()
    {
        using var game = new GameFixture();
        // Starting on the item tab loads items directly. The refused purchase leaves the count
        // badge hidden and does not reload the list.
        Shop(game, "item");
        ItemDetailPrefab();
        Assert.True(game.RunUntil(() => Tagged("ShopItems").Length == 3));

        ClickButton(Tagged("ShopItems")[1].transform.Find("1").gameObject);
        game.Frames(2);
        Click<ShopItemDetailClickEventReceiver>("ITEM_BUY_BTN");
        PopupManager.ForwardOKEvent();

        Assert.True(game.RunUntil(() => Alert == "The purchase was not completed."), "alert: " + Alert);
        Assert.False(GameObject.Find("ItemDetail").GetComponent<ShopItemDetailController>().countBG.activeSelf);
        Assert.Equal(1, game.Requests("tp1110"));
    }

    [Fact]
    public void Job23_Shop_Items_GuestIsOfferedThePassInstead()
    {
        using var game = new GameFixture();
        // A guest who opens the item tab is offered the pass in the select popup instead, and no
        // item list is requested.
        Shop(game, "card", "guest");
        Assert.True(game.RunUntil(() => Tagged("Shopcarditems").Length == 26));

        Click<ShopDetailClickEventReceiver>("ITEM_TOP_BTN");
        game.Frames(5);

        Assert.Equal("MAIN_GUEST_MSG_FREE_PASS_BUY", Select);
        Assert.Empty(Tagged("ShopItems"));
        Assert.DoesNotContain("/tp/interface/tp1110", game.Server.Requests);
    }

    [Fact]
    public void Job23_Shop_ErrorReply_ShowsCodeAndMessageAndNoList()
    {
        // The error reply is shown as its code and message joined by a newline, and the card list
        // is never requested.
        using var game = new GameFixture("shop_error");
        Shop(game);

        Assert.True(game.RunUntil(() => Alert == "9001\nSession expired"), "alert: " + Alert);
        game.Frames(5);
        Assert.Empty(Tagged("Shopcarditems"));
        Assert.DoesNotContain("/tp/interface/tp1091", game.Server.Requests);
    }
}
