/*
 * Runs the cooking, farming, flying, typing, puzzle and spinning scripts through small scenes and
 * checks what they leave behind. Tests build objects with the Box, Inactive and SpawnedPrefab
 * helpers and wire them through fields or Engine.Set. They then feed them trigger entries and
 * exits, one-frame key presses (Engine.Frame) or seconds of play (Engine.Run). Comparing a kept
 * object with null tells whether a script destroyed it.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using Xunit;

public class LevelTests : SceneTest
{
    /// <summary>
    /// One Soup recipe of the given names, with its panel, Portal and Dial starting inactive so
    /// that cooking can be seen switching them on.
    /// </summary>
    static CookingPot Pot(params string[] recipe)
    {
        var pot = Box("Pot", Vector3.zero).gameObject.AddComponent<CookingPot>();
        pot.recipes.Add(new CookingPot.DishRecipe { dishName = "Soup", requiredIngredients = recipe.ToList(), dishUIPanel = Inactive("SoupPanel") });
        pot.Portal = Inactive("Portal");
        pot.Dial = Inactive("Dial");
        return pot;
    }

    /// <summary>
    /// Returns the collider so a test can take the item out again or check whether cooking
    /// destroyed it.
    /// </summary>
    static Collider Put(CookingPot pot, string ingredient)
    {
        BoxCollider item = Box(ingredient, Vector3.zero);
        item.gameObject.AddComponent<Ingredient>().ingredientName = ingredient;
        Engine.Enter(pot.GetComponent<Collider>(), item);
        return item;
    }

    [Fact]
    public void TheExactIngredientsCookTheDishOnce()
    {
        CookingPot pot = Pot("Tomato", "Cheese");
        Collider tomato = Put(pot, "Tomato");
        // Taking the tomato out must drop it from the contents, so cheese alone leaves the dish
        // uncooked.
        Engine.Exit(pot.GetComponent<Collider>(), tomato);
        Collider cheese = Put(pot, "Cheese");
        Assert.False(pot.recipes[0].dishUIPanel.activeSelf);

        Put(pot, "Tomato");
        Assert.True(pot.recipes[0].dishUIPanel.activeSelf);
        Assert.True(pot.Portal.activeSelf && pot.Dial.activeSelf);
        // Only what is inside at cooking time is used up: the cheese goes, while the tomato taken
        // out earlier stays.
        Assert.True(cheese == null);
        Assert.True(tomato != null);

        Collider again = Put(pot, "Cheese");
        Put(pot, "Tomato");
        Assert.True(again != null);
    }

    [Fact]
    public void ARecipeOfTwoOfOneIngredientNeedsBoth()
    {
        CookingPot pot = Pot("Egg", "Egg");
        Put(pot, "Egg");
        Collider milk = Put(pot, "Milk");
        // Egg and Milk do not make a recipe that lists Egg twice: each listed copy needs its own
        // item.
        Assert.False(pot.recipes[0].isCooked);

        Engine.Exit(pot.GetComponent<Collider>(), milk);
        Put(pot, "Egg");
        Assert.True(pot.recipes[0].isCooked);
    }

    [Fact]
    public void ASeedRestsInAFreeBedAndEInTheZoneGrowsIt()
    {
        var bed = Box("Bed", Vector3.zero).gameObject.AddComponent<Soil>();
        var zone = Box("Zone", Vector3.zero).gameObject.AddComponent<PlantZone>();
        var anim = zone.gameObject.AddComponent<Animator>();
        Engine.Set(zone, "gardenBeds", new[] { bed });
        Engine.Set(zone, "anim", anim);
        GameObject plant = SpawnedPrefab("Plant");
        Seed Plant(Vector3 at)
        {
            BoxCollider seed = Box("Seed", at);
            seed.gameObject.AddComponent<Rigidbody>();
            Engine.Set(seed.gameObject.AddComponent<Seed>(), "plantPrefab", plant);
            Engine.Enter(bed.GetComponent<Collider>(), seed);
            return seed.GetComponent<Seed>();
        }

        // The first seed settles in the free bed and is held still; the second finds the bed taken
        // and is sent away from it along x and upward.
        Seed first = Plant(new Vector3(0, 0.5f, 0));
        Seed second = Plant(new Vector3(1, 0, 0));
        Near(new Vector3(4f, 1.6f, 0), second.GetComponent<Rigidbody>().velocity);
        Near(Vector3.zero, first.GetComponent<Rigidbody>().velocity);

        Engine.Frame(KeyCode.E);
        Assert.True(first != null);
        Engine.Enter(zone.GetComponent<Collider>(), Box("Player", Vector3.zero, "Player"));
        Engine.Frame(KeyCode.E);
        // With the player inside, E plays Farming_Ventil, turns the resting seed into one plant at
        // (0, 0.5, 0) and frees the bed; the seed sent off is not grown.
        Assert.True(anim.GetCurrentAnimatorStateInfo(0).IsName("Farming_Ventil"));
        Assert.True(first == null);
        Assert.True(second != null);
        Near(new Vector3(0, 0.5f, 0), Spawned.all.Single().transform.position);
        Assert.False(bed.IsOccupied);
    }

    [Fact]
    public void EInsideThePlantsTriggerHarvestsIt()
    {
        var plant = Box("Bush", Vector3.zero).gameObject.AddComponent<Plant>();
        plant.plant = new GameObject("Plant");
        plant.plod = Inactive("Plod");
        Engine.Frame(KeyCode.E);
        Assert.False(plant.plod.activeSelf);

        Engine.Enter(plant.GetComponent<Collider>(), Box("Player", Vector3.zero, "Player"));
        Engine.Frame(KeyCode.E);
        Assert.False(plant.plant.activeSelf);
        Assert.True(plant.plod.activeSelf);
    }

    [Fact]
    public void AAndDMoveOneLaneWithItsTilt()
    {
        var flyer = new GameObject("Flyer").AddComponent<Flying>();
        for (int i = 0; i < 5; i++)
        {
            flyer.movePoints[i] = new GameObject("Point" + i).transform;
            // Point i stands at x = i - 2, so index 1 is at x = -1 and index 4 at x = 2.
            flyer.movePoints[i].position = new Vector3(i - 2, 0, 0);
        }
        flyer.rotationSpeed = 1000f;

        Engine.Frame(KeyCode.A);
        Engine.Frame(KeyCode.A);
        Engine.Run(1f);
        // Two A presses one frame apart end only one lane left, at index 1, tilted to 315 degrees
        // about z.
        Near(new Vector3(-1, 0, 0), flyer.transform.position);
        Near(315f, flyer.transform.rotation.eulerAngles.z);
        Assert.StartsWith("Точка: 1,", flyer.GetCurrentPositionInfo());

        flyer.SetPosition(0);
        // At index 0 there is no lane further left: the flyer stays at x = -2, with its tilt
        // reading 270.
        Engine.Frame(KeyCode.A);
        Near(new Vector3(-2, 0, 0), flyer.transform.position);
        Near(270f, flyer.transform.rotation.eulerAngles.z);
        flyer.SetPosition(4);
        Engine.Frame(KeyCode.D);
        Near(new Vector3(2, 0, 0), flyer.transform.position);
        Assert.StartsWith("Точка: 4,", flyer.GetCurrentPositionInfo());
    }

    [Fact]
    public void ItemsFlyToTheTargetGrowingAndSpinningAndGoAfterArrival()
    {
        // A fixed seed makes the random choices the same on every run.
        Random.InitState(1);
        var spawner = new GameObject("Spawner").AddComponent<Flying_Objects>();
        spawner.spawnPoint = new GameObject("From").transform;
        spawner.targetPoint = new GameObject("To").transform;
        spawner.targetPoint.position = new Vector3(0, 0, 10);
        spawner.itemPrefabs = new[] { SpawnedPrefab("Rock") };
        // Zero offsets give a straight path from the origin to (0, 0, 10), so z alone measures
        // progress.
        spawner.randomSpawnOffset = spawner.randomTargetOffset = new Vector2(0, 0);

        Engine.Run(1.02f);
        Transform first = Spawned.all.Single().transform;
        Assert.InRange(first.localScale.x, 0.1f, 0.12f);
        Quaternion turned = first.rotation;
        // A second later the item is about halfway along its 10 units and has turned more than 10
        // degrees; 1.1 s more bring it to the target, grown to between 0.5 and 2.
        Engine.Run(1f);
        Assert.InRange(first.position.z, 4.5f, 5.5f);
        Assert.True(Quaternion.Angle(turned, first.rotation) > 10f);
        Engine.Run(1.1f);
        Near(10f, first.position.z);
        Assert.InRange(first.localScale.x, 0.5f, 2f);
        Engine.Run(2f);
        Assert.True(first == null);

        Assert.True(Spawned.Alive > 0);
        spawner.ClearAllItems();
        Assert.Equal(0, Spawned.Alive);
    }

    [Fact]
    public void ABonusAddsTwoSecondsToTheTimerAndIsRemoved()
    {
        var timer = new GameObject("Timer").AddComponent<GameTimer>();
        timer.timeLeft = 10f;
        BoxCollider player = Box("Player", Vector3.zero, "Player");
        player.gameObject.AddComponent<PlayerCollision>();
        BoxCollider bonus = Box("Bonus", Vector3.zero, "BonusObject");
        bonus.gameObject.AddComponent<BonusObject>();
        BoxCollider rock = Box("Rock", Vector3.zero);

        // Only a collider tagged BonusObject counts: the untagged rock changes nothing and stays.
        Engine.Enter(player, rock);
        Engine.Enter(player, bonus);
        Near(12f, timer.timeLeft);
        Assert.True(bonus == null);
        Assert.True(rock != null);

        // The timer runs down with play time, from 12 to 11 in one second; with 0.5 s left, a full
        // second stops it at 0, not below.
        Engine.Run(1f);
        Near(11f, timer.timeLeft);
        timer.timeLeft = 0.5f;
        Engine.Run(1f);
        Assert.Equal(0f, timer.timeLeft);
    }

    [Fact]
    public void TextTypesOutWithPausesSoundsAndEvents()
    {
        // The object starts inactive so the typer's fields are set before it is switched on;
        // switching it on clears the text so it can be typed out.
        GameObject go = Inactive("Text");
        var text = go.AddComponent<TMP_Text>();
        text.text = "Hi, you.";
        var audio = go.AddComponent<AudioSource>();
        var typer = go.AddComponent<PrintTextAnim>();
        Engine.Set(typer, "typeSounds", new[] { new AudioClip() });
        Engine.Set(typer, "soundChance", 1f);
        var events = new List<string>();
        typer.onTextStart = new UnityEvent();
        typer.onTextStart.AddListener(() => events.Add("start"));
        typer.onTextComplete = new UnityEvent();
        typer.onTextComplete.AddListener(() => events.Add("complete"));
        go.SetActive(true);
        Assert.Equal("", text.text);

        Engine.Frame();
        Assert.Equal("H", text.text);
        Assert.Equal(new[] { "start" }, events);
        Engine.Run(0.3f);
        // 0.3 s later only "Hi," shows, because the pause after the comma holds the rest back.
        Assert.Equal("Hi,", text.text);
        Engine.Run(1f);
        Assert.Equal("Hi, you.", text.text);
        Assert.Equal(new[] { "start", "complete" }, events);
        // With soundChance 1, six clips sound for the eight characters of "Hi, you."
        Assert.Equal(6, audio.playedClips.Count);

        typer.SetText("Bye.");
        Assert.Equal("", text.text);
        typer.StartTyping();
        typer.SkipTyping();
        Engine.Run(1f);
        Assert.Equal("Bye.", text.text);
        Assert.Equal("complete", events.Last());
        Assert.False(typer.IsTyping());
    }

    [Fact]
    public void ADraggedPieceFollowsThePointerAndSnapsNearItsForm()
    {
        // Canvas and form stay at the origin, so local positions here equal pointer pixels.
        Transform canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas)).transform;
        var form = (RectTransform)new GameObject("Form", typeof(RectTransform)).transform;
        form.SetParent(canvas);
        var pieceObject = new GameObject("Piece", typeof(RectTransform));
        pieceObject.transform.SetParent(canvas);
        pieceObject.transform.localPosition = new Vector3(100, 100, 0);
        var piece = pieceObject.AddComponent<Puzzle>();
        piece.form = form;
        void Drag(Vector2 from, Vector2 to)
        {
            piece.OnBeginDrag(new PointerEventData { position = from });
            piece.OnDrag(new PointerEventData { position = to });
            piece.OnEndDrag(new PointerEventData { position = to });
        }

        // The grab offset is kept: the pointer moves from (110, 110) to (60, 50), and the piece
        // moves from (100, 100) to (50, 40).
        Drag(new Vector2(110, 110), new Vector2(60, 50));
        Near(new Vector3(50, 40, 0), piece.transform.localPosition);
        Drag(new Vector2(50, 40), new Vector2(10, 10));
        // Dropped at (10, 10), near the form at (0, 0), the piece snaps onto it and no longer
        // follows a drag.
        Near(Vector3.zero, piece.transform.localPosition);
        Drag(new Vector2(0, 0), new Vector2(80, 80));
        Near(Vector3.zero, piece.transform.localPosition);
    }

    [Fact]
    public void RotationTurnsAboutXAtItsSpeed()
    {
        var spinner = new GameObject("Spinner").AddComponent<Rotation>();
        Engine.Run(0.5f);
        // 45 degrees in 0.5 s means the default speed is 90 degrees a second about x.
        Near(45f, spinner.transform.rotation.eulerAngles.x);
    }
}
