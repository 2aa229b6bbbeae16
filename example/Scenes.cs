// The scenes, built as a scene file would: objects, their scripts, field values and wired events.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// The keys are the names that "load" accepts and that the level buttons pass to Program.Load;
    /// each value builds the scene's objects after Program.Open has unloaded the previous one.
    /// </summary>
    public static readonly Dictionary<string, Action> All = new Dictionary<string, Action>
    {
        { "levels", Levels }, { "talk1", () => Talk("1") }, { "talk4", () => Talk("4") },
        { "clean1", Clean1 }, { "clean2", Clean2 }, { "dressup", Dressup }, { "cake", Cake }, { "drag", Drag },
    };

    /// <summary>
    /// Both are set by Common and then read by the builders, so every builder must call Common
    /// first; the settings button lambdas read the field when clicked.
    /// </summary>
    static SettingsManager settings;
    static GameObject hand;

    // ---- helpers: an object, and the wiring of its scripts ----

    /// <summary>An object with an Image whose sprite is named after it, under parent at (x, y).</summary>
    static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, bool active = true)
    {
        GameObject go = new GameObject(name);
        // The sprite takes the lower-cased object name, so "Soap" gets sprite "soap".
        go.AddComponent<Image>().sprite = new Sprite(name.ToLowerInvariant());
        if (parent != null) go.transform.SetParent(parent.transform);
        go.transform.localPosition = new Vector3(x, y, 0);
        // Activation comes last, so a hidden object still receives its parent and position.
        go.SetActive(active);
        return go;
    }

    /// <summary>A cleaning bar, at the 0.01 width CleanControl resets it to.</summary>
    static GameObject Bar(string name, GameObject loader)
    {
        GameObject go = Obj(name, loader);
        go.transform.localScale = new Vector3(0.01f, 1, 1);
        return go;
    }

    static GameObject Btn(string name, GameObject parent, float x, float y, UnityAction onClick, bool active = true)
    {
        GameObject go = Obj(name, parent, x, y, active);
        go.AddComponent<Button>().onClick.AddListener(onClick);
        return go;
    }

    /// <summary>
    /// Begin is optional; every end action is added in the given order, so for the tweezers
    /// EndDragZoom runs before EndDrag. Returns the object for chaining.
    /// </summary>
    static GameObject Draggable(GameObject go, UnityAction begin, UnityAction drag, params UnityAction[] end)
    {
        EventTrigger t = go.AddComponent<EventTrigger>();
        if (begin != null) t.beginDrag.AddListener(begin);
        t.drag.AddListener(drag);
        foreach (UnityAction e in end) t.endDrag.AddListener(e);
        return go;
    }

    /// <summary>
    /// Wraps the calls in a new event that invokes them in the order given.
    /// </summary>
    static UnityEvent On(params UnityAction[] calls)
    {
        UnityEvent e = new UnityEvent();
        foreach (UnityAction c in calls) e.AddListener(c);
        return e;
    }

    /// <summary>
    /// Object i is named name+i and placed at (x + dx*i, y + dy*i): Row("Dust", go, 3, -1, 1, 1, 0)
    /// gives Dust0 at (-1,1), Dust1 at (0,1) and Dust2 at (1,1).
    /// </summary>
    static GameObject[] Row(string name, GameObject parent, int count, float x, float y, float dx, float dy, float alpha = 1)
    {
        return Enumerable.Range(0, count).Select(i =>
        {
            GameObject go = Obj(name + i, parent, x + dx * i, y + dy * i);
            Color c = go.GetComponent<Image>().color;
            c.a = alpha;
            // The colour is read, changed and assigned back instead of being edited in place;
            // alpha 0 makes the object start invisible.
            go.GetComponent<Image>().color = c;
            return go;
        }).ToArray();
    }

    static Sprite[] Sprites(params string[] names) { return names.Select(n => new Sprite(n)).ToArray(); }

    static ParticleSystem Particle(string name, GameObject parent = null, bool active = true)
    {
        return Obj(name, parent, 0, 0, active).AddComponent<ParticleSystem>();
    }

    /// <summary>
    /// Hidden at first; its click goes through Program.Load, so the return to level select happens
    /// after the frame.
    /// </summary>
    static GameObject NextButton() { return Btn("Next", null, 6, -4, () => Program.Load("levels"), false); }

    // ---- what every scene holds: settings panel, audio manager, flower particle ----

    static void Common()
    {
        GameObject panel = Obj("SettingPanel", null, 6, 4);
        settings = panel.AddComponent<SettingsManager>();
        // The gear's listener is bound to this scene's SettingsManager when it is created.
        settings.settingsBtn = Btn("Gear", panel, 0, 0, settings.SettingsControl);
        settings.btnsMask = Obj("Mask", panel);
        settings.btns = Obj("SettingsButtons", settings.btnsMask);
        settings.btns.AddComponent<Animator>();
        settings.bgmBtn = Btn("MusicBtn", settings.btns, 0, -1, () => settings.BGMControl(1));
        settings.soundBtn = Btn("SoundBtn", settings.btns, 0, -2, () => settings.SoundControl(1));
        settings.btnSprs = Sprites("music on", "music off", "sound on", "sound off");

        GameObject audio = Obj("AudioManager");
        audio.tag = "Player";
        AudioManager am = audio.AddComponent<AudioManager>();
        // Each source becomes a child object of the audio manager; a null clip name leaves the
        // source without a clip.
        Func<string, string, AudioSource> src = (name, clip) =>
        {
            AudioSource a = new GameObject(name).AddComponent<AudioSource>();
            a.transform.SetParent(audio.transform);
            if (clip != null) a.clip = new AudioClip(clip);
            return a;
        };
        am.bgmSrc = src("bgmSrc", "music 0");
        am.btnClickSrc = src("btnClickSrc", "click");
        am.settingClickSrc = src("settingClickSrc", "gear click");
        am.revealSrc = src("revealSrc", "reveal");
        am.dropSrc = src("dropSrc", "drop");
        am.fireSrc = src("fireSrc", "fire");
        am.levelFinishSrc = src("levelFinishSrc", "level finish");
        am.particleSrc1 = src("particleSrc1", null);
        am.particleSrc2 = src("particleSrc2", null);
        am.specialSrc1 = src("specialSrc1", null);
        am.specialSrc2 = src("specialSrc2", null);
        am.BGMClips = new[] { "music 0", "music 1", "music 2" }.Select(n => new AudioClip(n)).ToArray();
        am.clips = new[] { "pop", "type", "yay" }.Select(n => new AudioClip(n)).ToArray();
        am.particleClips = new[] { "soap", "sponge", "water", "tweezers", "shampoo" }.Select(n => new AudioClip(n)).ToArray();

        Particle("FlowerParticle").gameObject.AddComponent<FlowerParticle>();
        // Hidden hand shared by every script in the scene that gets a hand field.
        hand = Obj("Hand", null, 0, 0, false);
    }

    // ---- level select ----

    static void Levels()
    {
        Common();
        GameObject root = Obj("LevelSelect");
        TargetManager tm = root.AddComponent<TargetManager>();
        tm.levelMode = "Breakup";
        tm.btnP = Obj("Buttons", root);
        tm.lockP = Obj("Locks", root);
        string[] scenes = { "clean1", "talk1", "clean2", "dressup", "talk4", "cake" };
        // Button i sits at x = -5 + 2i, so Level1 is at -5 and Level6 at 5, and loads the scene at
        // the same index; its lock shares that position.
        tm.btns = scenes.Select((s, i) => Btn("Level" + (i + 1), tm.btnP, -5 + 2 * i, 0, () => Program.Load(s))).ToArray();
        tm.locks = scenes.Select((s, i) => Obj("Lock" + (i + 1), tm.lockP, -5 + 2 * i, 0)).ToArray();
        // Index 0 holds the prompt and index 1 the praise text.
        tm.texts = new[] { Obj("ChooseText", root, 0, 3), Obj("WellDoneText", root, 0, 3) };
        tm.texts[0].AddComponent<Text>().text = "Choose a level";
        tm.texts[1].AddComponent<Text>().text = "Well done! A new level is open";
        Btn("Close", root, 6, 3, tm.HidePop);
    }

    // ---- dialogue ----

    static void Talk(string level)
    {
        Common();
        Typewritter tw = Obj("Dialogue").AddComponent<Typewritter>();
        tw.levelName = level;
        tw.wordsPerSecond = 4;
        tw.InfoTxt = Obj("InfoText", null, 0, -3).AddComponent<Text>();
        tw.TypeSoundIndex = 1;
        tw.EnableSound = true;
        GameObject lips = Obj("Lips", null, 0, 1);
        tw.lipCtrl = lips.AddComponent<LipControl>();
        tw.lipCtrl.lipAnim = lips.AddComponent<Animator>();
        // Starts hidden, and a click types the next line.
        tw.continueBtn = Btn("Continue", null, 5, -4, tw.StartTyping, false);
        tw.NextBtn = NextButton();
        // Only level "1" is a conversation, with two hidden speaker popups; every other level gets
        // two plain lines.
        if (level == "1")
        {
            tw.isConversation = true;
            tw.pop = Obj("Speakers").AddComponent<Popupchange>();
            tw.pop.popups = new[] { Obj("MomPopup", tw.pop.gameObject, -3, 2, false), Obj("GirlPopup", tw.pop.gameObject, 3, 2, false) };
            tw.Dialogues = new[] { "You look sad today", "My friend broke up with me", "Let us make you shine again" };
        }
        else
            tw.Dialogues = new[] { "What a lovely party dress", "Now I am ready for the party" };
    }

    // ---- cleaning ----

    /// <summary>Rubbing: tool 0 fades the dust, tool 1 raises foam, tool 2 washes it off.</summary>
    static CleanControl RubClean(string name, bool isIconClean)
    {
        GameObject go = Obj(name);
        CleanControl cc = go.AddComponent<CleanControl>();
        // "012" names the three tools, which are the objects "0", "1" and "2" at x 5 and y 2, 0
        // and -2.
        cc.cleaningOrder = "012";
        cc.hand = hand;
        cc.loader = Obj("Loader", go, 0, 5, false);
        cc.bar = Bar("Bar", cc.loader);
        cc.cleanObjs = new[] { "0", "1", "2" }.Select((n, i) => Obj(n, go, 5, 2 - 2 * i)).ToArray();
        foreach (GameObject tool in cc.cleanObjs)
            Draggable(tool, () => cc.BeginDrag(tool), cc.onDrag, cc.EndDrag);
        cc.dustMinus = Row("Dust", go, 3, -1, 1, 1, 0);
        // Dust, foam and shine share the same three positions; only the dust starts visible,
        // because foam and shine get alpha 0.
        cc.dustPlus = Row("Foam", go, 3, -1, 1, 1, 0, 0);
        cc.dustPlus1 = Row("Shine", go, 3, -1, 1, 1, 0, 0);
        // These arrays hold one entry per tool, matching the three-character order.
        cc.fadeValues = new[] { 0.5f, 0.5f, 0.5f };
        cc.hitValues = new[] { 1.2f, 1.2f, 1.2f };
        cc.isParticleOnTypes = new bool[3];
        cc.cleanParticles = new[] { Particle("Bubbles", go, false), Particle("SpongeFoam", go, false), Particle("Water", go, false) };
        if (isIconClean)
        {
            cc.isIconClean = true;
            cc.cleanObjPanel = Obj("IconPanel", go, 7, 0, false);
            // Each icon button passes its own index, so Icon1 enables tool 1.
            cc.cleanIconBtn = Enumerable.Range(0, 3).Select(i => Btn("Icon" + i, cc.cleanObjPanel, 0, 2 - 2 * i, () => cc.EnableObj(i))).ToArray();
        }
        return cc;
    }

    /// <summary>Shampoo: the bottle dropped on the head makes the pastes grow; the finger rubs them away.</summary>
    static CleanControl ShampooClean(out GameObject panel)
    {
        GameObject go = Obj("Shower");
        CleanControl cc = go.AddComponent<CleanControl>();
        cc.cleaningOrder = "0";
        cc.cleanId = 1;
        cc.soundStartIndex = 4;
        cc.hand = hand;
        cc.loader = Obj("ShowerLoader", go, 0, 5, false);
        cc.bar = Bar("ShowerBar", cc.loader);
        // The panel starts hidden; the shower step's event shows it before StartClean runs.
        panel = Obj("ShowerPanel", go, 0, 0, false);
        // Both the bottle and the finger are named "0", but their parents differ, so
        // "ShowerPanel/0" finds the bottle and "Shower/0" the finger.
        GameObject bottle = Obj("0", panel, 8, -3);
        Draggable(bottle, () => cc.BeginDragShamp(bottle), cc.onDragShamp, cc.EndDragShamp);
        cc.shamppastParent = Obj("Head", panel, 0, 3);
        cc.shampPastes = Row("Paste", panel, 2, -1, 3.2f, 2, 0);
        foreach (GameObject paste in cc.shampPastes)
            paste.transform.localScale = Vector3.zero;
        cc.animShamp = Obj("ShampooFoam", panel, 0, 0, false);
        GameObject finger = Obj("0", go, 6, 3);
        Draggable(finger, () => cc.BeginDrag(finger), cc.onDragFinger, cc.EndDrag);
        cc.runObj = finger;
        cc.cleanObjs = new[] { finger };
        return cc;
    }

    /// <summary>Picking: each spot within 1.5 of where the tweezers drop is picked off.</summary>
    static CleanControl PickClean()
    {
        GameObject go = Obj("Eyebrow");
        CleanControl cc = go.AddComponent<CleanControl>();
        cc.cleaningOrder = "0";
        cc.cleanId = 5;
        cc.soundStartIndex = 3;
        cc.hand = hand;
        cc.rewP = Particle("PickParticle", go);
        cc.loader = Obj("EyebrowLoader", go, 0, 5, false);
        cc.bar = Bar("EyebrowBar", cc.loader);
        GameObject tweezers = Obj("0", go, 5, -3);
        Draggable(tweezers, () => cc.BeginDrag(tweezers), cc.onDrag, cc.EndDragZoom, cc.EndDrag);
        cc.cleanObjs = new[] { tweezers };
        // The four hairs are the spots that the tweezers pick off.
        cc.dustMinus = new[] { Obj("Hair0", go, -1.5f, 2), Obj("Hair1", go, -1, 2.2f), Obj("Hair2", go, 1, 2.2f), Obj("Hair3", go, 1.5f, 2) };
        return cc;
    }

    /// <summary>One slot: items dropped on part set its sprite.</summary>
    static SimpleDressup SlotDressup(string name, GameObject part, string[] items, bool active)
    {
        GameObject go = Obj(name, null, 0, 0, active);
        SimpleDressup sd = go.AddComponent<SimpleDressup>();
        sd.hand = hand;
        sd.part = part;
        sd.rewP = Particle(name + "Particle", go);
        sd.runObj = Obj(name + "RunObj", go, 0, 0, false);
        sd.doneBtn = Btn(name + "Done", go, 5, -4, sd.FromDone, false);
        sd.panel = Obj(name + "Panel", go, -6, 0);
        for (int i = 0; i < items.Length; i++)
        {
            // Items are named "0" upward, at y = 2 - 2i inside the panel; their index matches the
            // sprites built below.
            GameObject item = Obj(i.ToString(), sd.panel, 0, 2 - 2 * i);
            Draggable(item, () => sd.BeginDrag(item), sd.Drag, sd.EndDrag);
        }
        sd.partSprs = Sprites(items);
        // Each item gets a part sprite with its own name and a drag sprite with " stick" appended,
        // both at the item's index.
        sd.dragSprs = Sprites(items.Select(n => n + " stick").ToArray());
        sd.hitValue = 1.5f;
        return sd;
    }

    /// <summary>Step buttons "0".."5": a click starts the step, the dragged ones get their drag wired by the level.</summary>
    static GameObject[] StepButtons(GameObject parent, Action<int> startStep, params int[] dragged)
    {
        // Button n sits at x -7, y = 4 - 1.5n, from 4 for "0" down to -3.5 for "5"; the numbers in
        // dragged get a plain object with no Button.
        return Enumerable.Range(0, 6).Select(n => dragged.Contains(n)
            ? Obj(n.ToString(), parent, -7, 4 - 1.5f * n)
            : Btn(n.ToString(), parent, -7, 4 - 1.5f * n, () => startStep(n))).ToArray();
    }

    /// <summary>The soap, shower and eyebrow steps of both cleaning levels; each finished one calls next.</summary>
    static UnityEvent[] CleanSteps(bool isIconClean, UnityAction next, GameObject nextBtn, GameObject moreBtn)
    {
        CleanControl soap = RubClean("Soap", isIconClean);
        GameObject showerPanel;
        CleanControl shower = ShampooClean(out showerPanel);
        CleanControl eyebrow = PickClean();
        // The three steps share the level's hand, buttons and next-step call, so finishing any of
        // them advances the level.
        foreach (CleanControl cc in new[] { soap, shower, eyebrow })
        {
            cc.OnComplete = On(next);
            cc.nextBtn = nextBtn;
            cc.moreBtn = moreBtn;
        }
        // The events come in soap, shower, eyebrow order, and the callers assign them by index in
        // that order; the shower event reveals its panel before starting.
        return new[] { On(soap.StartClean), On(() => showerPanel.SetActive(true), shower.StartClean), On(eyebrow.StartClean) };
    }

    static void Clean1()
    {
        Common();
        Clean1Manager c1 = Obj("Clean1").AddComponent<Clean1Manager>();
        c1.hand = hand;
        c1.nextBtn = NextButton();
        // The More button does nothing when clicked.
        c1.moreBtn = Btn("More", null, 4, -4, () => { }, false);
        c1.runObj = Obj("RunObj", null, 0, 0, false);
        c1.rewP = Particle("RevealParticle");
        c1.dress = Obj("Dress", null, 0, -2);
        c1.dressSpr = new Sprite("party dress");
        // Step 3 is dragged rather than clicked; dropping it ends in EndDragDress.
        c1.btns = StepButtons(null, c1.StartStep, 3);
        Draggable(c1.btns[3], () => c1.BeginDragRunObj(c1.btns[3]), c1.DragRunObj, c1.EndDragDress);

        UnityEvent[] steps = CleanSteps(false, c1.GotoNextStep, c1.nextBtn, c1.moreBtn);
        c1.StartSoap = steps[0];
        c1.StartShower = steps[1];
        c1.StartEyebrowCut = steps[2];

        SimpleDressup lipstick = SlotDressup("Lipstick", Obj("Lips", null, 0, 0.5f), new[] { "red lips", "pink lips", "coral lips" }, false);
        // The lipstick panel starts hidden; the level holds it as lipStickPanel, and finishing it
        // advances the level.
        lipstick.isDefaultStart = lipstick.isPopMode = lipstick.isLastHide = true;
        lipstick.nextBtn = c1.nextBtn;
        lipstick.moreBtn = c1.moreBtn;
        lipstick.endAnimObj = Obj("LipstickStick", lipstick.gameObject, 0, 0.5f, false);
        lipstick.endAnimObj.AddComponent<Animator>();
        lipstick.OnComplete = On(c1.GotoNextStep);
        c1.lipStickPanel = lipstick.gameObject;

        GameObject bag = Obj("Bag", null, 0, 0, false);
        SimpleDragManager dm = bag.AddComponent<SimpleDragManager>();
        dm.settingMngr = settings;
        dm.hand = hand;
        dm.hitValue = 1.5f;
        dm.rewP = Particle("BagParticle", bag);
        dm.runObj = Obj("BagRunObj", bag, 0, 0, false);
        dm.dragObjsParent = Obj("BagPieces", bag, 6, 0);
        foreach (string n in new[] { "0", "1" })
        {
            // Two bag pieces, "0" at y 1 and "1" at y -1, beside the bag.
            GameObject piece = Obj(n, dm.dragObjsParent, 0, n == "0" ? 1 : -1);
            Draggable(piece, () => dm.BeginDrag(piece), dm.Drag, dm.EndDrag);
        }
        // Purse and phone start hidden; completing the drags finishes the level through
        // LevelFinished1.
        dm.endObjs = new[] { Obj("Purse", bag, -2, -1, false), Obj("Phone", bag, 2, -1, false) };
        dm.OnComplete = On(c1.LevelFinished1);
        c1.bagPanel = bag;
    }

    static void Clean2()
    {
        Common();
        Clean2Manager c2 = Obj("Clean2").AddComponent<Clean2Manager>();
        c2.hand = hand;
        c2.nextBtn = NextButton();
        c2.moreBtn = Btn("More", null, 4, -4, () => { }, false);
        c2.runObj = Obj("RunObj", null, 0, 0, false);
        c2.rewP = Particle("RevealParticle");
        c2.dress = Obj("Dress", null, 0, -2);
        c2.dressSpr = new Sprite("party dress");
        c2.dropSpr = new Sprite("eye drop");
        c2.mainPanel = Obj("MainPanel");
        // Steps 3 and 4 are dragged: 3 ends as a dress drop and 4 as an eye-drop drop, both
        // through the shared run object.
        c2.btns = StepButtons(c2.mainPanel, c2.StartStep, 3, 4);
        Draggable(c2.btns[3], () => c2.BeginDragRunObj(c2.btns[3]), c2.DragRunObj, c2.EndDragDress);
        Draggable(c2.btns[4], () => c2.BeginDragRunObj(c2.btns[4]), c2.DragRunObj, c2.EndDragDrops);
        c2.eyeReds = new[] { Obj("RedEye0", null, -0.7f, 1.5f), Obj("RedEye1", null, 0.7f, 1.5f) };
        c2.animDrop = Obj("DropAnim", null, 0, 0, false);

        // Passing true gives this level's soap step its icon panel of tool buttons.
        UnityEvent[] steps = CleanSteps(true, c2.GotoNextStep, c2.nextBtn, c2.moreBtn);
        c2.StartSoap = steps[0];
        c2.StartShower = steps[1];
        c2.StartEyebrowCut = steps[2];

        GameObject hair = Obj("Hair", null, 0, 3.5f);
        // Unlike the lipstick, this slot is active from the start, and the level opens its panel
        // through StartHair.
        SimpleDressup sd = SlotDressup("HairStyle", hair, new[] { "curly hair", "straight hair", "bun" }, true);
        sd.isFillMode = sd.isSpriteSetMode = true;
        sd.nextBtn = c2.nextBtn;
        sd.moreBtn = c2.moreBtn;
        sd.partDummy = Obj("HairDummy", null, 0, 3.5f);
        sd.OnComplete = On(c2.LevelFinished1);
        c2.StartHair = On(sd.StartPanel);
    }

    // ---- dress-up and cake ----

    /// <summary>The parts of DressupManager both dress-up scenes share.</summary>
    static DressupManager DressupBase(string mode, string[] parts)
    {
        GameObject go = Obj(mode);
        DressupManager dm = go.AddComponent<DressupManager>();
        dm.levelMode = mode;
        dm.defaultStart = true;
        dm.hitValue = 2;
        dm.isRewardAvailable = true;
        // The model is named "Model" for the dress scene and "Cake" for every other mode.
        dm.model = Obj(mode == "Dress" ? "Model" : "Cake");
        // Parts sit at y 3, 0 and -3; only the first part has a dummy, and the other two dummy
        // slots stay null.
        dm.modelParts = parts.Select((p, i) => Obj(p, dm.model, 0, 3 - 3 * i)).ToArray();
        dm.modelPartsDummy = new[] { Obj(parts[0] + "Dummy", dm.model, 0, 3), null, null };
        dm.fillPartIds = new[] { 0 };
        dm.dressPartIds = new[] { 1 };
        // Four sprites per part, named after the lower-cased part and an index 0 to 3, so three
        // parts give 12 entries, with panel3PropsSpr left empty at the same length.
        dm.modelPropsSpr = parts.SelectMany(p => Enumerable.Range(0, 4).Select(i => new Sprite(p.ToLowerInvariant() + " " + i, 1.5f, 1.5f))).ToArray();
        dm.panel3PropsSpr = new Sprite[dm.modelPropsSpr.Length];
        dm.propsGaps = new[] { 0.2f, 0.2f, 0.2f };
        dm.IndividualPropSize = new[] { 100, 100, 100 };
        dm.particles = new[] { Particle("RevealParticle", go), Particle("UnlockParticle", go) };
        dm.panel2 = Obj("Panel2", go, -6, 0, false);
        dm.panel2.AddComponent<Animator>();
        dm.panel3 = Obj("Panel3", go, 6, 0, false);
        dm.panel3.AddComponent<Animator>();
        dm.Panel3PropsParent = Obj("Props", dm.panel3);
        dm.panel2S = Obj("Panel2S", go, -6, 0, false);
        dm.panel3S = Obj("Panel3S", go, 6, 0, false);
        dm.panel3S.AddComponent<Animator>();
        dm.panel3Content = Obj("Panel3Content", dm.panel3S).GetComponent<RectTransform>();
        dm.doneBtn = Btn("Done", null, 5, -4, dm.LevelFinished, false);
        dm.nextBtn = NextButton();
        dm.moreBtn = Btn("More", null, 4, -4, () => { }, false);
        dm.rewardBtnsParent = Obj("RewardButtons", go);
        // Index 0 is the ad popup and index 1 the oops popup; their close buttons only hide them.
        dm.popups = new[] { Obj("AdPopup", null, 0, 0, false), Obj("OopsPopup", null, 0, 0, false) };
        Btn("WatchAd", dm.popups[0], 0, -1, dm.PlayVideoAds);
        Btn("CloseAd", dm.popups[0], 2, 2, () => dm.popups[0].SetActive(false));
        Btn("CloseOops", dm.popups[1], 2, 2, () => dm.popups[1].SetActive(false));
        // The Done button calls LevelFinished, while completion calls LevelFinished1.
        dm.OnComplete = On(dm.LevelFinished1);
        return dm;
    }

    /// <summary>A prop slot: drags onto the model, a click reports an item that can't be dragged.</summary>
    static GameObject Slot(DressupManager dm, string name, GameObject parent)
    {
        GameObject slot = Obj(name, parent);
        ObjManager om = slot.AddComponent<ObjManager>();
        om.btn = slot;
        om.myParts = new GameObject[1];
        // The same trigger gets both drag listeners and a click listener, so a press without a
        // drag still reaches OnClick.
        Draggable(slot, () => dm.BeginDrag(slot), dm.OnDrag, dm.EndDrag).GetComponent<EventTrigger>().pointerClick.AddListener(() => dm.OnClick(slot));
        return slot;
    }

    static void RewardButtons(DressupManager dm, int count)
    {
        for (int i = 0; i < count; i++)
        {
            // The buttons start hidden; btn is declared inside the loop, so each click unlocks its
            // own button.
            GameObject btn = Obj("RewardBtn" + i, dm.rewardBtnsParent, 0, 0, false);
            btn.AddComponent<Button>().onClick.AddListener(() => dm.UnlockReward(btn));
            ObjManager om = btn.AddComponent<ObjManager>();
            om.btn = btn;
            om.myParts = new GameObject[1];
        }
    }

    static void Dressup()
    {
        Common();
        DressupManager dm = DressupBase("Dress", new[] { "Hair", "Gown", "Shoes" });
        dm.isSpriteSetMode = true;
        dm.extra = Obj("OldScarf", dm.model, 0, 1.5f);
        dm.panel3PropsCount = 4;
        dm.p3Groups = new[] { "22", "22", "22" };
        // Two reward ids go with two reward buttons, and the cake scene pairs one id with one
        // button.
        dm.rewardIds = new[] { 2, 7 };
        for (int i = 0; i < 4; i++) Slot(dm, "Slot" + i, dm.Panel3PropsParent);
        // Up and Down pass -2 and -1, while the part buttons pass 0 to 2.
        dm.p3BtnUp = Btn("Up", dm.panel3, 0, 4.5f, () => dm.ShowPanel3Props(-2));
        dm.p3BtnDown = Btn("Down", dm.panel3, 0, -4.5f, () => dm.ShowPanel3Props(-1));
        dm.panel2G1 = Obj("Group1", dm.panel2);
        dm.panel2G2 = Obj("Group2", dm.panel2, 0, 0, false);
        Btn("HairBtn", dm.panel2G1, 0, 1, () => dm.ShowPanel3Props(0));
        Btn("GownBtn", dm.panel2G1, 0, -1, () => dm.ShowPanel3Props(1));
        Btn("ShoesBtn", dm.panel2G2, 0, 0, () => dm.ShowPanel3Props(2));
        Btn("Tab1", dm.panel2, -1, 4, () => dm.ShowPanel2Group(0));
        Btn("Tab2", dm.panel2, 1, 4, () => dm.ShowPanel2Group(1));
        RewardButtons(dm, 2);
        dm.videoAdObj = new GameObject("VideoAd");
        VideoAdsManager ads = dm.videoAdObj.AddComponent<VideoAdsManager>();
        ads.onAdAvailable.AddListener(dm.VideoAdAvailable);
        ads.onAdComplete.AddListener(dm.VideoAdComplete);
        // Set after the parts exist, so it holds the model parts' images; the cake scene points it
        // at a separate girl instead.
        dm.modelPartImgs = dm.modelParts.Select(p => p.GetComponent<Image>()).ToArray();
    }

    static void Cake()
    {
        Common();
        DressupManager dm = DressupBase("CakeDecor", new[] { "Cream", "Sponge", "Fruit" });
        dm.isScrollAvailable = dm.isSpriteGetMode = true;
        dm.AutoButtonPosition = false;
        dm.rewardIds = new[] { 10 };
        // The cake's slots go under the scrolling content, not under the Props object.
        for (int i = 0; i < 4; i++) Slot(dm, "Slot" + i, dm.panel3Content.gameObject);
        GameObject girl = Obj("Girl", null, -3, 0);
        dm.modelPartImgs = new[] { "GirlHair", "GirlGown", "GirlShoes" }.Select((n, i) => Obj(n, girl, 0, 3 - 3 * i).GetComponent<Image>()).ToArray();
        dm.panel2Content = Obj("Panel2Content", dm.panel2S).GetComponent<RectTransform>();
        Btn("CreamBtn", dm.panel2Content.gameObject, 0, 1, () => dm.ShowPanel3Props(0));
        Btn("SpongeBtn", dm.panel2Content.gameObject, 0, 0, () => dm.ShowPanel3Props(1));
        Btn("FruitBtn", dm.panel2Content.gameObject, 0, -1, () => dm.ShowPanel3Props(2));
        // Each up arrow starts hidden and each down arrow shown.
        dm.p2BtnUp = Btn("Panel2Up", dm.panel2S, 0, 4.5f, () => dm.ShowPanel2Content(0), false);
        dm.p2BtnDown = Btn("Panel2Down", dm.panel2S, 0, -4.5f, () => dm.ShowPanel2Content(1));
        dm.p3BtnUpS = Btn("Panel3Up", dm.panel3S, 0, 4.5f, () => dm.ShowPanel3Content(0), false);
        dm.p3BtnDownS = Btn("Panel3Down", dm.panel3S, 0, -4.5f, () => dm.ShowPanel3Content(1));
        Scrollbar bar2 = Obj("Panel2Scrollbar", dm.panel2S, 1, 0).AddComponent<Scrollbar>();
        // Each listener passes its own bar, which the "scroll" command sets and then invokes.
        bar2.onValueChanged.AddListener(() => dm.Scroll2(bar2));
        Scrollbar bar3 = Obj("Panel3Scrollbar", dm.panel3S, 1, 0).AddComponent<Scrollbar>();
        bar3.onValueChanged.AddListener(() => dm.Scroll3(bar3));
        RewardButtons(dm, 1);
    }

    // ---- drag and place ----

    static void Drag()
    {
        Common();
        GameObject go = Obj("DragGame");
        SimpleDragManager dm = go.AddComponent<SimpleDragManager>();
        dm.settingMngr = settings;
        dm.hand = hand;
        dm.hitValue = 1.5f;
        dm.curFoodId = 4;
        dm.rewP = Particle("DragParticle", go);
        dm.runObj = Obj("DragRunObj", go, 0, 0, false);
        dm.model = Obj("Doll", go, 0, 0);
        dm.mouth = Obj("Mouth", dm.model, 0, 2);
        dm.animFood = Obj("Bite", go, 0, 0, false);
        dm.dragObjsEndparent = Obj("DragLayer", go);
        dm.dragObjsParent = Obj("Pieces", go, 6, 0);
        dm.endObjs = new[] { Obj("HatPlace", go, -3, 3, false), Obj("BagPlace", go, -3, 0, false), Obj("DollBow", dm.model, 0, 3, false) };
        dm.group0EndObjs = new[] { Obj("Flower0", go, -5, -3, false), Obj("Flower1", go, -3, -3, false) };
        // Nine pieces at y = 4 - i, from 4 down to -4, all hidden; "4" appears twice, so Find
        // returns the first of the two in Engine.Objects order unless only the other is shown.
        string[] names = { "0", "1", "0-0", "1-0", "2", "3", "4", "4", "Toy" };
        for (int i = 0; i < names.Length; i++)
        {
            GameObject p = Obj(names[i], dm.dragObjsParent, 0, 4 - i, false);
            // The end action follows the name: Toy drops on the model; names with "-" are group
            // pieces; "2" uses EndDragModel; "0" and "1" use EndDrag; "3" and both "4" pieces are
            // fed.
            if (names[i] == "Toy")
                Draggable(p, () => dm.BeginDragObj(p), dm.DragObj, dm.EndDragModelObj);
            else if (names[i].Contains("-"))
                Draggable(p, () => dm.BeginDragGroup(p), dm.Drag, dm.EndDragGroup);
            else
                Draggable(p, () => dm.BeginDrag(p), dm.Drag, names[i] == "2" ? dm.EndDragModel : names[i] == "0" || names[i] == "1" ? (UnityAction)dm.EndDrag : dm.EndDragFeed);
        }
        GameObject wellDone = Obj("WellDone", null, 0, 4, false);
        wellDone.AddComponent<Text>().text = "Well done!";
        // Completion shows the hidden text, and the Play button starts the game.
        dm.OnComplete = On(() => wellDone.SetActive(true));
        Btn("Play", null, 6, -4, dm.StartDrag);
    }
}
