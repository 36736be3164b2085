/*
 * Tests of the card collection popup, driven from the shop as a player reaches it. Open builds the
 * shop, dresses the collection prefab with the grid script a test chooses, waits for the shop's
 * card items, then clicks the collection button and returns the popup's controller, or null when
 * no popup opened. Cards reads what the grid made, and Shown counts live instantiated copies by
 * name, so a test can prove that the background and character objects are both created and
 * destroyed.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static StudyScene;

// Job 29: the card collection popup (Prefabs/ShopCollection, CollectionController), opened by the shop's
// collection button: the collected cards (tp1070) in its grid, the first card's story, word, background,
// particle and character; a card pick replaces them, and closing the popup destroys them.
public class Job29_CollectionTests
{
    /// <summary>
    /// The six character prefab names; each prefab gets an Animation, and the empty-list test sums
    /// the clone counts over all six to prove none was shown.
    /// </summary>
    static readonly string[] Characters = { "01", "02", "03", "04", "05", "06" };

    // The popup prefab as the game holds it: the card list's scroll panel and grid, the detail panel, and the
    // animated characters it shows (the particle and character prefabs are blank placeholders).
    internal static GameObject CollectionPrefab(Type grid)
    {
        GameObject popup = Prefab("ShopCollection");
        CollectionController controller = popup.AddComponent<CollectionController>();
        Part(controller.DetailPanel.gameObject, null, typeof(UIScrollView));
        GameObject item = Prefab("CollectionItem");
        // The receiver routes by this targetName, so each card made from this template reports its
        // click to the popup as a card pick.
        item.AddComponent<CollectionClickEventReceiver>().targetName = "COLLECTION_MY_BTN";
        Part(item, "Word", typeof(UILabel)).AddComponent<SettingText>().key_name = "correct_word_dp";
        // The grid script is passed as a Type, so its itemPrefabs field is set by reflection; any
        // type passed must declare a public itemPrefabs field, or GetField returns null and the
        // next line throws.
        Component list = Part(popup, "LeftScrollPanel/CGrid", typeof(UIGrid)).AddComponent(grid);
        grid.GetField("itemPrefabs").SetValue(list, item);
        // LeftScrollPanel already exists from the path above, so this call only adds the panel and
        // scroll view components to it.
        Part(popup, "LeftScrollPanel", typeof(UIPanel), typeof(UIScrollView));
        foreach (string character in Characters)
            Resources.Load<GameObject>("Particles/Prefabs/" + character + "_character").AddComponent<Animation>();
        return popup;
    }

    static CollectionController Open(GameFixture game, Type grid = null)
    {
        Job23_ShopTests.Shop(game);
        CollectionPrefab(grid ?? typeof(CollectionUIGridInitialization));
        // The shop's 26 tagged card items show that its own load has finished before the
        // collection button is clicked.
        Assert.True(game.RunUntil(() => Job23_ShopTests.Tagged("Shopcarditems").Length == 26));
        Click<ShopDetailClickEventReceiver>("COLLECTION_BTN");
        // The null-conditional lets the level-one test receive null when no popup was opened.
        return GameObject.Find("ShopCollection")?.GetComponent<CollectionController>();
    }

    /// <summary>
    /// A child named itemPrefabs is dropped, so only cards made from the list are counted.
    /// </summary>
    static GameObject[] Cards() => GameObject.Find("CGrid").transform.Cast<Transform>().Select(t => t.gameObject).Where(g => g.name != "itemPrefabs").ToArray();

    /// <summary>
    /// Instantiate names copies with a "(Clone)" suffix, so a count of zero here shows that every
    /// copy was removed.
    /// </summary>
    static int Shown(string name) => UnityEngine.Object.FindObjectsOfType<Transform>().Count(t => t.name == name + "(Clone)");

    [Fact]
    public void Job29_Collection_FromShopListsCardsShowsFirst_PickReplacesAndCloseDestroys()
    {
        using var game = new GameFixture();
        CollectionController collection = Open(game);

        Assert.True(game.RunUntil(() => Cards().Length == 3), "no cards");
        Assert.Contains("/tp/interface/tp1070", game.Server.Requests);
        Assert.Equal(new[] { "0", "1", "2" }, Cards().Select(c => c.name));
        Assert.Equal("A small flame woke up in the hearth.", collection.CardStoryLabel.text);
        Assert.Equal("A P P L E", collection.CardWordLabel.text);
        Assert.Equal("collection_bg_fire", collection.CharacterBG.spriteName);
        Assert.Equal((1, 1), (Shown("_FireGround"), Shown("01_character")));

        Cards()[2].SendMessage("OnClick");
        Assert.Equal("Leaves whispered the new words.", collection.CardStoryLabel.text);
        Assert.Equal("collection_bg_leaf", collection.CharacterBG.spriteName);
        // The fire ground and character 01 are gone and the leaf card's grass ground and character
        // 06 exist: a pick replaces the detail objects rather than adding to them.
        Assert.Equal((0, 0, 1, 1), (Shown("_FireGround"), Shown("01_character"), Shown("_GrassGround"), Shown("06_character")));
        Assert.Equal(Vector3.one, GameObject.Find("_GrassGround(Clone)").transform.localScale);

        Click<CollectionClickEventReceiver>("COLLECTION_CLOSE_BTN");
        // The detail objects are already gone before any frame passes, while the popup object
        // itself needs one frame before Find stops returning it.
        Assert.Equal((0, 0), (Shown("_GrassGround"), Shown("06_character")));
        game.Frames(1);
        Assert.Null(GameObject.Find("ShopCollection"));
    }

    [Fact]
    public void Job29_Collection_LevelOneMember_IsToldToLevelUpFirst()
    {
        using var game = new GameFixture("shop_new_member");
        CollectionController collection = Open(game);
        game.Frames(5);

        // Open returns null because the level check stops the popup before it is made, and no card
        // list is requested.
        Assert.Null(collection);
        Assert.Equal("SHOP_POPUP_DEF_LEVELUP_USE", Job23_ShopTests.Alert);
        Assert.DoesNotContain("/tp/interface/tp1070", game.Server.Requests);
    }

    [Fact]
    public void Job29_Collection_NoCards_ShowsEmptyListAndNoCharacter()
    {
        using var game = new GameFixture("collection_empty");
        CollectionController collection = Open(game);

        Assert.True(game.RunUntil(() => game.Server.Requests.Contains("/tp/interface/tp1070")));
        game.Frames(20);
        Assert.Empty(Cards());
        Assert.Equal("", collection.CardStoryLabel.text);
        // With no cards, no detail character is made at all, not even the first one.
        Assert.Equal(0, Characters.Sum(c => Shown(c + "_character")));
    }

    [Fact]
    public void Job29_Collection_ListUpdateGrid_ShowsEachWord_DestroyedPopupTakesItsCharacter()
    {
        using var game = new GameFixture();
        CollectionController collection = Open(game, typeof(CollectionListUpdate));

        Assert.True(game.RunUntil(() => Cards().Length == 3), "no cards");
        Assert.Equal(new[] { "A P P L E", "W A T E R", "F O R E S T" }, Cards().Select(c => c.transform.Find("Word").GetComponent<UILabel>().text));
        Assert.Equal(1, Shown("01_character"));

        // The popup is destroyed directly rather than closed, to check that the character it
        // showed goes with it.
        UnityEngine.Object.Destroy(collection.gameObject);
        game.Frames(1);
        Assert.Equal((0, 0), (Shown("_FireGround"), Shown("01_character")));
    }
}
