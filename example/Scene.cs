/*
 * Builds the whole scene in code. It starts with Player.Reset, then creates the managers, doors,
 * tables, staff, UI panels and prefabs, registers the prefabs with Player.Prefab and puts the
 * customer, thief and grandmother prefabs into ObjectPooler pools under Customers.
 * Cross-references are set only once every object exists, because many fields point at objects
 * made later. Player.Load comes last, after every field is set. Make, Ui, Text, Art, Box and the
 * other helpers each create one object or component at a given parent and position.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scene as the engine loads it from its scene asset: the objects, components,
/// wiring and values, from src/'s own classes and the stand-ins. Host's part only: no game rule.
/// </summary>
public static class Scene
{
    static readonly string[] sesler =
    {
        "music", "normalGelis", "liseliGelis", "yasliGelis", "bebeGelis", "normalSinir", "liseliSinir", "yasliSinir",
        "bebeSinir", "normalSupheli", "liseliSupheli", "yasliSupheli", "bebeSupheli", "kapiAc", "kapiKapat", "para",
        "clockTick", "fix", "hirsizGelis", "hirsizGidis", "hirsizKacis", "shake1", "shake2", "shake3", "shake4", "shake5"
    };

    /// <summary>
    /// These are the world positions of tables Masa0 to Masa9, by index. The balloons over the
    /// tables reuse the same points, 2.5 units higher.
    /// </summary>
    static readonly Vector2[] masaYerleri =
    {
        new Vector2(-5, 2), new Vector2(-2, 2), new Vector2(1, 2), new Vector2(4, 2), new Vector2(-5, -1),
        new Vector2(-2, -1), new Vector2(1, -1), new Vector2(4, -1), new Vector2(-2, -4), new Vector2(1, -4)
    };

    /// <summary>
    /// Empties the engine, builds the scene and loads it (Awake and OnEnable).
    /// </summary>
    public static void Build()
    {
        // Reset runs before anything is made, so objects from an earlier Build are gone before new
        // ones exist.
        Player.Reset();

        var camera = Make("Main Camera", null, 0, 0).AddComponent<Camera>();
        // Camera.main finds the camera by this tag.
        camera.gameObject.tag = "MainCamera";
        // A z of -10 means WorldToScreenPoint gives an object at z 0 a screen z of 10 (0 minus
        // -10).
        camera.transform.position = new Vector3(0, 0, -10);
        var gm = Make("GameManager", null, 0, 0).AddComponent<GameManager>();
        // These starting values match the texts '800' and '60' that CoinText and PeopleText are
        // given below, so change them together.
        gm.curCash = 800;
        gm.curPeople = 60;
        var spawner = Make("Spawner", null, 0, 0).AddComponent<Spawner>();
        var pooler = Make("ObjectPooler", null, 0, 0).AddComponent<ObjectPooler>();
        var balonManager = Make("MasaBalonManager", null, 0, 0).AddComponent<MasaBalonManager>();
        var saveManager = Make("SaveManager", null, 0, 0).AddComponent<SaveManager>();
        var dialogueManager = Make("DialogueManager", null, 0, 0).AddComponent<DialogueManager>();
        var audioManager = Make("AudioManager", null, 0, 0).AddComponent<AudioManager>();
        // Each name becomes one Sound with a clip of the same name, volume and pitch 1. Only music
        // is set to loop.
        audioManager.sounds = sesler.Select(ses => new Sound { name = ses, clip = new AudioClip { name = ses }, volume = 1, pitch = 1, loop = ses == "music" }).ToArray();
        Make("IAPManager", null, 0, 0).AddComponent<IAPManager>();
        var ads = Make("AdManager", null, 0, 0).AddComponent<AdManager>();
        ads.AppID = "app";
        ads.BannerID = "banner";
        ads.VideoID = "video";
        var customers = Make("Customers", null, 0, 0);

        var spawnPoint = Make("SpawnPoint", null, -8, -3);
        var acik = Art("doorOpen");
        var kapali = Art("doorClosed");
        // Both doors share the same two sprites, because acik and kapali are made once and passed
        // to each door.
        var giris = Kapi("girisKapi", -9, -3, acik, kapali);
        var cikis = Kapi("cikisKapi", 9, -4, acik, kapali);
        // Only the exit door gets the CikisKapi tag, a 1 by 2 collider and cikis set. CikisPos
        // sits 2 units beyond it, at x 11.
        cikis.gameObject.tag = "CikisKapi";
        Box(cikis.gameObject, 1, 2);
        cikis.cikis = true;
        Make("CikisPos", null, 11, -4);

        var gruplar = new GameObject[4];
        // There are four table groups, and only Masalar0 starts active.
        for (int g = 0; g < 4; g++)
        {
            gruplar[g] = Make("Masalar" + g, null, 0, 0, g == 0);
        }
        var masas = new Masa[10];
        for (int i = 0; i < 10; i++)
        {
            // Tables 0 to 3 go into group 0, and (i-2)/2 places the rest. Tables 4 and 5 go to
            // group 1, 6 and 7 to group 2, and 8 and 9 to group 3: for i = 7, (7-2)/2 = 2. The
            // groups sit at the origin, so local positions equal world positions.
            var masaObject = Make("Masa" + i, gruplar[i < 4 ? 0 : (i - 2) / 2].transform, masaYerleri[i].x, masaYerleri[i].y);
            masaObject.tag = "Masa";
            Box(masaObject, 2, 1.5f);
            masas[i] = masaObject.AddComponent<Masa>();
            masas[i].masaID = i;
            masas[i].pcs = new GameObject[3];
            // Each table gets three inactive PC children, Pc0 to Pc2, with sprites pc0 to pc2 and
            // an Animator each.
            for (int p = 0; p < 3; p++)
            {
                masas[i].pcs[p] = Make("Pc" + p, masaObject.transform, 0, 0, false);
                masas[i].pcs[p].AddComponent<SpriteRenderer>().sprite = Art("pc" + p);
                masas[i].pcs[p].AddComponent<Animator>();
            }
            // The PCs are made first, so the icons become children 3, 4 and 5 in the order Sinir,
            // Supheli, Kovdur. Reordering these calls changes those child indices.
            Icon("Sinir", masaObject, 0, true);
            Icon("Supheli", masaObject, 1, true);
            Icon("Kovdur", masaObject, 2, false);
        }

        var adamlar = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            // All four staff start at (-8, 3), each carrying its index, and only Adam0 is active.
            adamlar[i] = Make("Adam" + i, null, -8, 3, i == 0);
            Box(adamlar[i], 1, 2);
            adamlar[i].AddComponent<BizimAdam>().index = i;
        }

        var intro = Make("Intro", null, 0, 0, false);
        var timeLine = intro.AddComponent<PlayableDirector>();
        // Once played, the intro raises stopped after 3 seconds of game time.
        timeLine.duration = 3;

        var canvas = Ui("MainCanvas", null).transform;
        var coinText = Text("CoinText", canvas, "800");
        var peopleText = Text("PeopleText", canvas, "60");
        var coinFade = Fade("CoinFade", canvas);
        var peopleFade = Fade("PeopleFade", canvas);
        var coinPopup = Ui("CoinPopup", canvas, false);
        var peoplePopup = Ui("PeoplePopup", canvas, false);
        var mainMenu = Ui("MainMenu", canvas);
        var soundImg = Ui("SoundButton", mainMenu.transform).AddComponent<Image>();
        var musicImg = Ui("MusicButton", mainMenu.transform).AddComponent<Image>();
        Ui("StartButton", mainMenu.transform);
        var pauseButton = Ui("PauseButton", canvas).AddComponent<Button>();

        var tutorial = Ui("Tutorial", canvas, false);
        tutorial.AddComponent<Tutorial>();
        tutorial.AddComponent<DialogueTrigger>().dialogue = new Dialogue
        {
            sentences = new[]
            {
                new Dialoguetext("Drag each guest to a bought table with the PC they want."),
                new Dialoguetext("Tap a table to buy it or upgrade its PC."),
                new Dialoguetext("Sort out trouble at the desks, and collect when time is up.")
            }
        };
        var tutorialAnim = tutorial.AddComponent<Animator>();
        var dialogueText = Text("Text", Ui("Box", tutorial.transform).transform, "");

        var popupObject = Ui("Popup", canvas, false);
        var popup = popupObject.AddComponent<Popup>();
        // Seven popup pages, each with a Price text. The name, price, layouts[i] and coinTexts[i]
        // share the index, so P2 is index 3 with price 300.
        string[] sayfalar = { "Mouse", "Masa", "P1", "P2", "P3", "Customer", "Event" };
        string[] fiyatlar = { "100", "200", "300", "300", "400", "500", "100" };
        popup.layouts = new GameObject[7];
        popup.coinTexts = new TextMeshProUGUI[7];
        for (int i = 0; i < 7; i++)
        {
            popup.layouts[i] = Ui(sayfalar[i], popupObject.transform, false);
            popup.coinTexts[i] = Text("Price", popup.layouts[i].transform, fiyatlar[i]);
        }
        // The popup gets the four table groups, not the ten tables.
        popup.masas = gruplar;
        popup.adamlar = adamlar;
        popup.pauseButton = pauseButton;

        var gameOverPopup = Ui("GameOverPopup", canvas, false);
        var gameOver = gameOverPopup.AddComponent<GameOverPopup>();
        gameOver.customerCount = Text("Customers", gameOverPopup.transform, "");
        gameOver.curCash = Text("Cash", gameOverPopup.transform, "");
        gameOver.stolenComputer = Text("Stolen", gameOverPopup.transform, "");
        gameOverPopup.AddComponent<UIController>();
        // Hide sets this Animator's Hide trigger. The behaviour added here then gets OnStateEnter,
        // and OnStateUpdate on every frame after.
        gameOverPopup.AddComponent<Animator>().behaviours.Add(new UIControllerStateMachine());

        var balonlar = new MasaBalon[10];
        for (int i = 0; i < 10; i++)
        {
            var balonObject = Ui("MasaBalon" + i, canvas, false);
            // The position is the table point plus (0, 2.5), so balloon 0 sits at (-5, 4.5). It is
            // set after Ui has zeroed the local position.
            balonObject.transform.position = masaYerleri[i] + new Vector2(0, 2.5f);
            balonlar[i] = balonObject.AddComponent<MasaBalon>();
            // The layouts are ordered Kullanim, Sinir, Supheli and all start inactive. The Saat
            // image stays active, with fillAmount 1.
            balonlar[i].layouts = new[] { Ui("Kullanim", balonObject.transform, false), Ui("Sinir", balonObject.transform, false), Ui("Supheli", balonObject.transform, false) };
            balonlar[i].saatF = Ui("Saat", balonObject.transform).AddComponent<Image>();
        }
        // An inactive bubble on the canvas. The spawner later takes its Baloncuk component.
        var loadBalon = Baloncuk("LoadBalon", canvas, false);

        var donate = Ui("Donate", canvas);
        var purchase = donate.AddComponent<PurchaseManager>();
        // Four Cay objects, with only Cay0 active.
        purchase.caylar = Enumerable.Range(0, 4).Select(i => Ui("Cay" + i, donate.transform, i == 0)).ToArray();
        purchase.miktarText = Text("Miktar", donate.transform, "1₺");
        purchase.miktarText.gameObject.AddComponent<Animation>();
        purchase.slider = Ui("Slider", donate.transform).AddComponent<Slider>();
        // The value is set before the handler is attached, so this 1 does not call
        // SliderValueChange. Later changes to a different value do.
        purchase.slider.value = 1;
        purchase.slider.onValueChanged += value => purchase.SliderValueChange();
        // The Turkish and English lists run in parallel, four entries each, matching the four Cay
        // objects. The first Turkish text is shown at the start.
        purchase.donateTexts = new[] { "Bir çay ısmarla!", "İki çay, bir simit!", "Bir demlik çay!", "Bir semaver çay!" };
        purchase.donateTextsEn = new[] { "Buy me a tea!", "Two teas and a bagel!", "A whole pot of tea!", "A samovar of tea!" };
        purchase.donateText = Text("Mesaj", donate.transform, purchase.donateTexts[0]);
        purchase.donateButton = Ui("DonateButton", donate.transform);
        purchase.donateButton.AddComponent<Animation>();

        // Prefabs: assets outside the scene, cloned by Instantiate.
        var baloncuk = Baloncuk("Baloncuk", null, true);
        // Every prefab is registered this way. The customer, thief and grandmother prefabs hold
        // this bubble in baloncukPrefab.
        Player.Prefab(baloncuk);
        var duman = Make("Duman", null, 0, 0);
        duman.AddComponent<SpriteRenderer>().sprite = Art("duman");
        duman.AddComponent<Animator>();
        duman.AddComponent<Duman>();
        Player.Prefab(duman);
        var pools = new List<ObjectPooler.Pool>();
        string[] turler = { "normal", "liseli", "yasli", "bebe" };
        // There is one pool per type, in turler order. For i = 2, yasli gets customerID 2 and
        // sprites yasli0, yasli1 and yasli2.
        for (int i = 0; i < 4; i++)
        {
            var prefab = Make(turler[i], null, 0, 0);
            prefab.AddComponent<SpriteRenderer>().sprite = Art(turler[i] + "0");
            prefab.AddComponent<Animator>();
            Box(prefab, 1, 2);
            var customer = prefab.AddComponent<Customer>();
            customer.customerID = i;
            customer.sprites = new[] { Art(turler[i] + "0"), Art(turler[i] + "1"), Art(turler[i] + "2") };
            customer.baloncukPrefab = baloncuk;
            pools.Add(Pool(turler[i], prefab, customers));
        }
        var hirsiz = Make("hirsiz", null, 0, 0);
        hirsiz.AddComponent<SpriteRenderer>().sprite = Art("hirsiz0");
        Box(hirsiz, 1, 2);
        var thief = hirsiz.AddComponent<Thief>();
        thief.duman = duman;
        thief.baloncukPrefab = baloncuk;
        thief.sprites = new[] { Art("hirsiz0"), Art("hirsiz1") };
        // pcs holds the three PC sprites by index, and the thief's Pc child starts inactive with
        // an empty SpriteRenderer.
        thief.pcs = new[] { Art("pc0"), Art("pc1"), Art("pc2") };
        Make("Pc", hirsiz.transform, 0, 0, false).AddComponent<SpriteRenderer>();
        // The pools list ends with six pools: the four customer types, then hirsiz, then nine.
        pools.Add(Pool("hirsiz", hirsiz, customers));
        var nine = Make("nine", null, 0, 0);
        nine.AddComponent<SpriteRenderer>().sprite = Art("nine");
        nine.AddComponent<Nine>().baloncukPrefab = baloncuk;
        pools.Add(Pool("nine", nine, customers));

        // Wiring starts here, once every referenced object exists.
        gm.coinText = coinText;
        gm.peopleText = peopleText;
        gm.textFade = coinFade;
        gm.peopleTextFade = peopleFade;
        gm.coinPopup = coinPopup;
        gm.peoplePopup = peoplePopup;
        gm.mainMenu = mainMenu;
        gm.soundImg = soundImg;
        gm.musicImg = musicImg;
        gm.soundSpr = new[] { Art("soundOn"), Art("soundOff") };
        gm.musicSpr = new[] { Art("musicOn"), Art("musicOff") };
        gm.menuItems = new[] { mainMenu };
        gm.timelineItems = new[] { intro };
        gm.timeLine = timeLine;
        gm.tutorialObject = tutorial;
        gm.gameOverPopup = gameOverPopup;

        spawner.popup = popupObject;
        spawner.spawnPoint = spawnPoint.transform;
        spawner.cam = camera;
        spawner.giris = giris;
        spawner.Op = pooler;
        spawner.Gm = gm;
        spawner.waiting = false;
        spawner.minTime = 5;
        spawner.maxTime = 15;
        spawner.stateTimeRatio = 4;
        spawner.useTimeMultiplier = 1.02f;
        // The spawner takes the Baloncuk component of LoadBalon, not the object.
        spawner.balon = loadBalon.GetComponent<Baloncuk>();
        spawner.canv = canvas.gameObject;

        pooler.pools = pools;
        balonManager.balonlar = balonlar;
        saveManager.masas = masas;
        // Skip(1) gives the save manager groups 1 to 3 only. Group 0, active from the start, is
        // left out.
        saveManager.masaGruplar = gruplar.Skip(1).ToArray();
        saveManager.adamlar = adamlar;
        dialogueManager.dialogueText = dialogueText;
        dialogueManager.anim = tutorialAnim;
        dialogueManager.waitTime = 0.05f;
        foreach (var masa in masas)
        {
            // Every table and every staff member shares the same popup object.
            masa.popup = popupObject;
            masa.canv = canvas.gameObject;
        }
        foreach (var adam in adamlar)
        {
            adam.GetComponent<BizimAdam>().popup = popupObject;
        }

        // Load comes after every field above is set.
        Player.Load();
    }

    /// <summary>
    /// The position is set after SetParent, so x and y are relative to the parent, or world
    /// coordinates when the parent is null. The active flag is applied last and defaults to true.
    /// </summary>
    static GameObject Make(string name, Transform parent, float x, float y, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        go.transform.localPosition = new Vector3(x, y, 0);
        go.SetActive(active);
        return go;
    }

    static GameObject Ui(string name, Transform parent, bool active = true)
    {
        // The object gets a RectTransform and starts at the parent's origin.
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent);
        go.transform.localPosition = Vector3.zero;
        go.SetActive(active);
        return go;
    }

    static TextMeshProUGUI Text(string name, Transform parent, string text)
    {
        var label = Ui(name, parent).AddComponent<TextMeshProUGUI>();
        label.text = text;
        return label;
    }

    static Sprite Art(string name)
    {
        // Each call returns a new Sprite carrying only the name. Two calls with the same name give
        // two different objects.
        return new Sprite { name = name };
    }

    static void Box(GameObject go, float width, float height)
    {
        // The collider is centred on the object, with no offset.
        go.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
    }

    static Kapi Kapi(string name, float x, float y, Sprite acik, Sprite kapali)
    {
        var go = Make(name, null, x, y);
        // The door starts with the closed sprite.
        go.AddComponent<SpriteRenderer>().sprite = kapali;
        var kapi = go.AddComponent<Kapi>();
        kapi.acik = acik;
        kapi.kapali = kapali;
        return kapi;
    }

    /// <summary>
    /// A table's event or collect icon, children 3 to 5; the first two carry a countdown bar.
    /// </summary>
    static void Icon(string name, GameObject masa, int which, bool bar)
    {
        // Icons sit 1.6 above their table and start inactive. Only bar icons get an active Bar
        // child, and each icon gets a 0.8 square collider.
        var icon = Make(name, masa.transform, 0, 1.6f, false);
        var sine = icon.AddComponent<SineScale>();
        sine.which = which;
        if (bar)
        {
            sine.bar = Make("Bar", icon.transform, 0, 0);
        }
        Box(icon, 0.8f, 0.8f);
    }

    static TextFadeOut Fade(string name, Transform canvas)
    {
        var fade = Ui(name, canvas).AddComponent<TextFadeOut>();
        // The fade lasts 1 and moves 30, and its text starts inactive.
        fade.fadeOutTime = 1;
        fade.fadeOutDistance = 30;
        fade.fadeText = Text("Text", fade.transform, "");
        fade.fadeText.gameObject.SetActive(false);
        return fade;
    }

    /// <summary>
    /// A patience bubble: hourglass, and the wanted PC's or the grandmother's picture.
    /// </summary>
    static GameObject Baloncuk(string name, Transform parent, bool active)
    {
        var go = Ui(name, parent, active);
        var balon = go.AddComponent<Baloncuk>();
        var kum = Ui("KumSaati", go.transform);
        balon.kum = kum.AddComponent<KumSaati>();
        ((RectTransform)Ui("Fill", kum.transform).transform).sizeDelta = new Vector2(20, 100);
        // The layouts are Pc0, Pc1, Pc2 and Nine, in that order and all inactive. The KumSaati
        // hourglass stays active.
        balon.layouts = new[] { "Pc0", "Pc1", "Pc2", "Nine" }.Select(layout => Ui(layout, go.transform, false)).ToArray();
        return go;
    }

    static ObjectPooler.Pool Pool(string name, GameObject prefab, GameObject parent)
    {
        Player.Prefab(prefab);
        // Every pool has size 3 and keeps its objects under Customers. The prefab is registered
        // before the pool is returned.
        return new ObjectPooler.Pool { name = name, size = 3, prefab = prefab, parentT = parent.transform };
    }
}
