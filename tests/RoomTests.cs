/*
 * Steps small scenes of the room and menu scripts and checks the state they leave. The scenes
 * cover a door worked through the camera's crosshair and a box that is picked up, turned, dropped
 * and thrown. They also cover a one-copy spawner, a receiver handing out codes per item type, a
 * button lock, the PC and its cutscenes, the pause menu, reload, portals and level checks.
 * Engine.Frame presses keys for a frame, Engine.Run plays seconds and Engine.Enter sends trigger
 * entries; Receiver and Deliver, Lock and Pc set up the tests after them.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class RoomTests : SceneTest
{
    [Fact]
    public void EOpensAndClosesTheDoorUnderTheCrosshair()
    {
        // The camera sits at the origin, unturned, looking along +z at the door three units ahead.
        Camera cam = new GameObject("Camera").AddComponent<Camera>();
        var look = cam.gameObject.AddComponent<DoorPlayerInteraction>();
        look.mainCam = cam;
        look.interactionUI = new GameObject("Prompt");
        Door door = Box("Door", new Vector3(0, 0, 3)).gameObject.AddComponent<Door>();
        door.m_Animator = door.gameObject.AddComponent<Animator>();

        Engine.Frame(KeyCode.E);
        Assert.True(door.m_Animator.GetBool("IsOpen"));
        Assert.True(look.interactionUI.activeSelf);
        Engine.Frame(KeyCode.E);
        Assert.False(door.m_Animator.GetBool("IsOpen"));

        // A wall in front hides the door; a door beyond interactionDistance is out of range.
        BoxCollider wall = Box("Wall", new Vector3(0, 0, 2));
        // The wall lies between camera and door and is hit first, so the prompt goes.
        Engine.Frame(KeyCode.E);
        Assert.False(look.interactionUI.activeSelf);
        Object.Destroy(wall.gameObject);
        // At z = 20 the door is still straight ahead, so only the interaction distance keeps E
        // from opening it.
        door.transform.position = new Vector3(0, 0, 20);
        Engine.Frame(KeyCode.E);
        Assert.False(look.interactionUI.activeSelf);
        Assert.False(door.m_Animator.GetBool("IsOpen"));
    }

    [Fact]
    public void PicksUpTurnsDropsAndThrows()
    {
        var eye = new GameObject("Eye").AddComponent<PickUpScript>();
        // The eye is at the origin with the hold point at z = 1, and the box stands on that line
        // at z = 3.
        eye.player = Box("Player", new Vector3(0, -2, 0)).gameObject;
        eye.holdPos = new GameObject("HoldPos").transform;
        eye.holdPos.SetParent(eye.transform);
        eye.holdPos.localPosition = new Vector3(0, 0, 1);
        BoxCollider box = Box("Box", new Vector3(0, 0, 3), "CanPickUp");
        Rigidbody body = box.gameObject.AddComponent<Rigidbody>();

        Engine.Frame(KeyCode.E);
        Assert.Same(eye.holdPos, box.transform.parent);
        Assert.True(body.isKinematic);
        Assert.Equal(LayerMask.NameToLayer("holdLayer"), box.gameObject.layer);
        Near(eye.holdPos.position, box.transform.position);

        // Holding R turns it with the mouse and, from the next frame on, blocks E.
        Engine.Hold(KeyCode.R, true);
        // A Mouse X of 90 in one frame turns the held box to a y angle of 270, that is by -90
        // degrees.
        Engine.Axis("Mouse X", 90f);
        Engine.Frame();
        Near(270f, box.transform.rotation.eulerAngles.y);
        Engine.Axis("Mouse X", 0f);
        Engine.Frame(KeyCode.E);
        Assert.Same(eye.holdPos, box.transform.parent);
        Engine.Hold(KeyCode.R, false);
        // A frame without R comes first, so the E below is no longer blocked.
        Engine.Frame();

        // Dropping undoes the pick-up: the box has no parent, is not kinematic and is back on
        // layer 0, which is Default.
        Engine.Frame(KeyCode.E);
        Assert.Null(box.transform.parent);
        Assert.False(body.isKinematic);
        Assert.Equal(0, box.gameObject.layer);

        Engine.Frame(KeyCode.E);
        // The throw lets go with velocity 10 along the eye's forward, +z; nothing moves the body,
        // so the box stays where it was held.
        Engine.Frame(KeyCode.Mouse0);
        Assert.Null(box.transform.parent);
        Near(new Vector3(0, 0, 10), body.velocity);

        // Dropped with a wall between eye and object, it is pulled back to half a unit below the eye.
        Engine.Frame(KeyCode.E);
        // The wall, 0.1 thick at z = 0.5, stands between the eye at z = 0 and the held box at z =
        // 1.
        Box("Wall", new Vector3(0, 0, 0.5f)).size = new Vector3(1, 1, 0.1f);
        Engine.Frame(KeyCode.E);
        Near(new Vector3(0, -0.5f, 0), box.transform.position);
    }

    [Fact]
    public void ESpawnsOneCopyUntilItIsGone()
    {
        new GameObject("Player") { tag = "Player" };
        var spawner = new GameObject("Spawner").AddComponent<SpawnObject>();
        spawner.prefabToSpawn = SpawnedPrefab("Box");
        spawner.spawnPoint = new GameObject("Point").transform;
        spawner.spawnPoint.position = new Vector3(2, 0, 0);

        Engine.Frame(KeyCode.E);
        Engine.Frame(KeyCode.E);
        // A second E while the first copy lives spawns nothing; the copy stands at the spawn
        // point, (2, 0, 0).
        Assert.Single(Spawned.all);
        Near(new Vector3(2, 0, 0), Spawned.all[0].transform.position);

        Object.Destroy(Spawned.all[0].gameObject);
        Engine.Frame(KeyCode.E);
        // Spawned.all keeps destroyed copies too, so a count of 2 means one new copy after the
        // first was destroyed.
        Assert.Equal(2, Spawned.all.Count);

        Object.Destroy(Spawned.all[1].gameObject);
        // At x = 5 the spawner is five units from the player left at the origin, and E there
        // spawns nothing.
        spawner.transform.position = new Vector3(5, 0, 0);
        Engine.Frame(KeyCode.E);
        Assert.Equal(2, Spawned.all.Count);
    }

    static CodeReceiver Receiver()
    {
        new GameObject("Codes").AddComponent<CodeManager>();
        var receiver = Box("Receiver", new Vector3(0, 1, 0)).gameObject.AddComponent<CodeReceiver>();
        receiver.codeDisplay = new GameObject("Display").AddComponent<TextMeshPro>();
        receiver.animator = receiver.gameObject.AddComponent<Animator>();
        receiver.itemToActivate = Inactive("Item");
        receiver.DialToActivate = Inactive("Dial");
        // One frame lets the new components start before any delivery; after it, the receiver's
        // collider is expected to be a trigger.
        Engine.Frame();
        return receiver;
    }

    static Collider Deliver(CodeReceiver receiver, int type)
    {
        BoxCollider item = Box("Item" + type, Vector3.zero);
        item.gameObject.AddComponent<ItemData>().type = type;
        item.gameObject.AddComponent<Rigidbody>();
        Engine.Enter(receiver.GetComponent<Collider>(), item);
        return item;
    }

    [Fact]
    public void DeliveredItemsGetCodesAndThreeCodesSwitchOnTheItem()
    {
        CodeReceiver receiver = Receiver();
        Assert.True(receiver.GetComponent<Collider>().isTrigger);

        Collider first = Deliver(receiver, 1);
        Assert.Equal("1024", receiver.codeDisplay.text);
        Assert.Same(receiver.transform, first.transform.parent);
        // A delivered item is parented to the receiver at its position and held kinematic, then
        // destroyed about a second later: still there at 0.9 s, gone by 1.1 s.
        Near(receiver.transform.position, first.transform.position);
        Assert.True(first.attachedRigidbody.isKinematic);
        Assert.True(receiver.animator.GetBool("Activate"));
        Engine.Run(0.9f);
        Assert.True(first != null);
        Engine.Run(0.2f);
        Assert.True(first == null);

        // Codes run per type: type 1 gives 1024 then 1342, and type 2 gives 2048; item and dial
        // switch on only with the third code.
        Deliver(receiver, 1);
        Assert.Equal("1342", receiver.codeDisplay.text);
        Assert.False(receiver.itemToActivate.activeSelf);
        Deliver(receiver, 2);
        Assert.Equal("2048", receiver.codeDisplay.text);
        Assert.True(receiver.itemToActivate.activeSelf);
        Assert.True(receiver.DialToActivate.activeSelf);
    }

    [Fact]
    public void AnItemKeepsItsCodeAndATypeRunsOut()
    {
        CodeReceiver receiver = Receiver();
        Collider first = Deliver(receiver, 3);
        // Re-entering, the same item shows its own code, 3051, and is not counted again, so one
        // more type 3 leaves only two codes in.
        Engine.Enter(receiver.GetComponent<Collider>(), first);
        Assert.Equal("3051", receiver.codeDisplay.text);
        Deliver(receiver, 3);
        Assert.False(receiver.itemToActivate.activeSelf);

        // The third type 3 code switches the item on; a fourth type 3 item finds none left, and
        // the display reads ----.
        Deliver(receiver, 3);
        Assert.True(receiver.itemToActivate.activeSelf);
        Deliver(receiver, 3);
        Assert.Equal("----", receiver.codeDisplay.text);
    }

    static ButtonSequence Lock()
    {
        var sequence = new GameObject("Lock").AddComponent<ButtonSequence>();
        sequence.correctSequence = new List<int> { 1, 2, 3 };
        sequence.objectToEnable = Inactive("Reward");
        sequence.objectToDisable = new GameObject("Bars");
        return sequence;
    }

    [Fact]
    public void TheRightOrderOpensTheLockAndAWrongPressStartsOver()
    {
        ButtonSequence sequence = Lock();
        // Pressing 1 then 3 breaks the order, and the 2 and 3 after it do not start it anew, so
        // nothing opens until a clean 1, 2, 3.
        foreach (int button in new[] { 1, 3, 2, 3 }) sequence.PressButton(button);
        Assert.False(sequence.objectToEnable.activeSelf);

        foreach (int button in new[] { 1, 2, 3 }) sequence.PressButton(button);
        Assert.True(sequence.objectToEnable.activeSelf);
        Assert.False(sequence.objectToDisable.activeSelf);
    }

    [Fact]
    public void TheAlternativeOutcomeAlsoLocksTheCursor()
    {
        ButtonSequence sequence = Lock();
        sequence.useAlternativeOutcome = true;
        sequence.alternativeObject = Inactive("Alternative");
        sequence.alternativeDisk = new GameObject("Disk");
        // The right sequence now switches on alternativeObject and off alternativeDisk instead of
        // the reward, and it locks and hides the cursor.
        foreach (int button in new[] { 1, 2, 3 }) sequence.PressButton(button);

        Assert.True(sequence.alternativeObject.activeSelf);
        Assert.False(sequence.alternativeDisk.activeSelf);
        Assert.False(sequence.objectToEnable.activeSelf);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.False(Cursor.visible);
    }

    /// <summary>
    /// The PC with each of its objects inactive but the player, and its two animators.
    /// </summary>
    static S_PCOpen Pc()
    {
        var pc = Box("PC", Vector3.zero).gameObject.AddComponent<S_PCOpen>();
        // Each public GameObject field of the PC gets an inactive object named after the field.
        foreach (var field in typeof(S_PCOpen).GetFields())
            if (field.FieldType == typeof(GameObject)) field.SetValue(pc, Inactive(field.Name));
        // Player then becomes an active box tagged Player, and Ambient and Chair start on so the
        // cutscenes can be seen switching them off.
        pc.Player = Box("Player", Vector3.zero, "Player").gameObject;
        pc.Ambient.SetActive(true);
        pc.Chair.SetActive(true);
        // Engine.Set fills anim and anim2 by name, with the PC's own animator and one on the Phone
        // object.
        Engine.Set(pc, "anim", pc.gameObject.AddComponent<Animator>());
        Engine.Set(pc, "anim2", pc.Phone.AddComponent<Animator>());
        return pc;
    }

    [Fact]
    public void EInsideThePcTriggerOpensTheLockScreenAndEscapeClosesIt()
    {
        S_PCOpen pc = Pc();
        Engine.Frame(KeyCode.E);
        Assert.False(pc.LockCanvas.activeSelf);

        Engine.Enter(pc.GetComponent<Collider>(), pc.Player.GetComponent<Collider>());
        // Inside the trigger, E opens the lock screen, hides the player and frees the cursor;
        // Escape then closes it, brings the player back and locks the cursor.
        Engine.Frame(KeyCode.E);
        Assert.True(pc.LockCanvas.activeSelf);
        Assert.False(pc.Player.activeSelf);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Assert.True(Cursor.visible);

        Engine.Frame(KeyCode.Escape);
        Assert.False(pc.LockCanvas.activeSelf);
        Assert.True(pc.Player.activeSelf);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
    }

    [Fact]
    public void TheAlarmCutscenePlaysOnceAndPhoneOffShowsTheLevels()
    {
        S_PCOpen pc = Pc();
        var anim = pc.GetComponent<Animator>();
        pc.Work();
        Engine.Frame();
        Assert.True(pc.Alarm.activeSelf);
        Assert.True(pc.Music.activeSelf);
        Assert.False(pc.Ambient.activeSelf);
        Assert.True(anim.GetCurrentAnimatorStateInfo(0).IsName("Alarm"));

        // Timeline from Work: the phone comes up playing Phone by 1 s, the alarm ends and the
        // cursor is freed by 5 s, and Music gives way to Ambient by 7 s.
        Engine.Run(1f);
        Assert.True(pc.Phone.activeSelf);
        Assert.True(pc.Phone.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Phone"));
        Engine.Run(4f);
        Assert.False(pc.Alarm.activeSelf);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Engine.Run(2f);
        Assert.False(pc.Music.activeSelf);
        Assert.True(pc.Ambient.activeSelf);

        pc.Work();
        Engine.Frame();
        Assert.False(pc.Alarm.activeSelf);

        // PhoneOff shows the Cooking and Bubbles objects at once, puts the phone away and locks
        // the cursor.
        pc.PhoneOff();
        Assert.True(pc.Cooking.activeSelf);
        Assert.True(pc.Bubbles.activeSelf);
        Assert.False(pc.Phone.activeSelf);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
    }

    [Fact]
    public void CutscenesLoadTheirLevelsAndTheVirusShowsThreeSeconds()
    {
        S_PCOpen pc = Pc();
        pc.sceneName = "Cooking";
        pc.sceneName1 = "Bubbles";
        pc.CookingCut();
        Assert.True(pc.CutCam2.activeSelf);
        Assert.False(pc.Chair.activeSelf);
        // The Cooking scene loads 9 s after CookingCut, not at 8.9 s; SampleScene is the name
        // SceneManager.Reset gives the active scene.
        Engine.Run(8.9f);
        Assert.Equal("SampleScene", SceneManager.GetActiveScene().name);
        Engine.Run(0.1f);
        Assert.Equal("Cooking", SceneManager.GetActiveScene().name);

        pc.BubbleCut();
        // BubbleCut loads sceneName1 after the same 9 s, Dolphine shows the virus for three
        // seconds, and LoadScenePC loads at once.
        Engine.Run(9f);
        Assert.Equal("Bubbles", SceneManager.GetActiveScene().name);

        pc.Dolphine();
        Assert.True(pc.Virus.activeSelf);
        Engine.Run(3f);
        Assert.False(pc.Virus.activeSelf);

        pc.LoadScenePC("Office");
        Assert.Equal("Office", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void EscapePausesAndTheMenuButtonsResumeRespawnAndLoad()
    {
        var menu = new GameObject("Menu").AddComponent<EscMenu>();
        menu.LockCanvas = Inactive("Canvas");
        menu.Player = new GameObject("Player");
        menu.point = new GameObject("Point").transform;
        menu.point.position = new Vector3(1, 2, 3);

        // Escape pauses with time scale 0, the menu canvas on and the cursor visible; each menu
        // button below then sets time back to 1.
        Engine.Frame(KeyCode.Escape);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(menu.LockCanvas.activeSelf);
        Assert.True(Cursor.visible);
        menu.Game();
        Assert.Equal(1f, Time.timeScale);
        Assert.False(menu.LockCanvas.activeSelf);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);

        Engine.Frame(KeyCode.Escape);
        // StartAgain also puts the player at point, (1, 2, 3).
        menu.StartAgain();
        Assert.Equal(1f, Time.timeScale);
        Near(menu.point.position, menu.Player.transform.position);

        Engine.Frame(KeyCode.Escape);
        menu.LoadScene("Farm");
        Assert.Equal("Farm", SceneManager.GetActiveScene().name);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void F9ReloadsTheActiveSceneAndTimeRuns()
    {
        new GameObject("Reload").AddComponent<Reload>();
        SceneManager.LoadScene("Farm");
        var loaded = new List<string>();
        // Subscribing after the first load records only what F9 loads: the same scene once more.
        SceneManager.sceneLoaded += (scene, mode) => loaded.Add(scene.name);
        Time.timeScale = 0f;

        Engine.Frame(KeyCode.F9);
        Assert.Equal(new[] { "Farm" }, loaded);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void OnlyThePlayerLoadsThePortalsScene()
    {
        var portal = Box("Portal", Vector3.zero).gameObject.AddComponent<BaseLoadScene>();
        portal.sceneName = "Farm";
        Engine.Enter(portal.GetComponent<Collider>(), Box("Ball", Vector3.zero));
        Assert.Equal("SampleScene", SceneManager.GetActiveScene().name);
        Engine.Enter(portal.GetComponent<Collider>(), Box("Player", Vector3.zero, "Player"));
        Assert.Equal("Farm", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TheClosingDoorsTriggerPlaysAndTimeRuns()
    {
        var trigger = Box("Doors", Vector3.zero).gameObject.AddComponent<ActivatedAnimation>();
        var anim = trigger.gameObject.AddComponent<Animator>();
        Engine.Set(trigger, "anim", anim);
        Time.timeScale = 0f;
        // Any collider, tagged or not, plays CloseDoors, and the time scale, set to 0 above, goes
        // back to 1.
        Engine.Enter(trigger.GetComponent<Collider>(), Box("Ball", Vector3.zero));
        Assert.True(anim.GetCurrentAnimatorStateInfo(0).IsName("CloseDoors"));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void TheDiskFreesTheCursorAndSwapsTheDemon()
    {
        var disk = Box("Disk", Vector3.zero).gameObject.AddComponent<Disk>();
        disk.Dance = Inactive("Dance");
        disk.Canvas = Inactive("Canvas");
        disk.DemonOff = new GameObject("DemonOff");
        disk.DemonOn = Inactive("DemonOn");
        Cursor.lockState = CursorLockMode.Locked;
        // The player entering frees the locked cursor, shows Dance, Canvas and DemonOn, and hides
        // DemonOff.
        Engine.Enter(disk.GetComponent<Collider>(), Box("Player", Vector3.zero, "Player"));

        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Assert.True(disk.Dance.activeSelf && disk.Canvas.activeSelf && disk.DemonOn.activeSelf);
        Assert.False(disk.DemonOff.activeSelf);
    }

    [Fact]
    public void EnteringTheLevelsSetsTheirChecks()
    {
        var checks = new GameObject("Checks").AddComponent<GlobalCheckManager>();
        Collider player = Box("Player", Vector3.zero, "Player");
        // Entering the cooking check sets only check1; the bubble check then sets check2.
        Engine.Enter(Box("Cooking", Vector3.zero).gameObject.AddComponent<CookingCheck>().GetComponent<Collider>(), player);
        Assert.True(checks.check1);
        Assert.False(checks.check2);
        Engine.Enter(Box("Bubbles", Vector3.zero).gameObject.AddComponent<BubbleCheck>().GetComponent<Collider>(), player);
        Assert.True(checks.check2);
    }
}
