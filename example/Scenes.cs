// The scenes a Unity scene file would hold, built in code: only the objects and fields the scripts
// read, with the animations' lengths, the animators' clip events and the buttons' persistent calls.
using System;
using System.Linq;
using System.Reflection;
using DragonBones;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Each name becomes one prefab in the title, as a walking role, and one in the table, as a
    /// diner.
    /// </summary>
    public static readonly string[] Roles = { "小明", "小红", "老爷爷" };

    /// <summary>Every dish's phases: the scene of each step, in order.</summary>
    public static readonly (string dish, string[] scenes)[] Dishes =
    {
        ("饺子", new[] { "切菜", "包饺子", "煎", "摆盘" }),
        ("烤菠萝", new[] { "切苹果", "烤", "摆盘" }),
        ("汉堡", new[] { "绞肉", "铁板", "汉堡" }),
        ("苹果派", new[] { "剥皮", "剁碎", "豆沙", "苹果派" }),
    };

    /// <summary>
    /// Binds each scene name to the method that builds it: the title, the table and the 13 distinct
    /// scenes of Dishes, so every phase a dish lists can be loaded by name.
    /// </summary>
    public static void Register()
    {
        Host.AddScene("标题", Title);
        Host.AddScene("餐桌", Table);
        Host.AddScene("切菜", Cut);
        Host.AddScene("剥皮", Peel);
        Host.AddScene("切苹果", CutApple);
        Host.AddScene("剁碎", Chop);
        Host.AddScene("包饺子", Dumpling);
        Host.AddScene("煎", Fry);
        Host.AddScene("烤", Roast);
        Host.AddScene("豆沙", Bean);
        Host.AddScene("绞肉", Mince);
        Host.AddScene("苹果派", Pie);
        Host.AddScene("汉堡", Burger);
        Host.AddScene("铁板", Iron);
        Host.AddScene("摆盘", Plating);
    }

    /// <summary>The game's data as the table leaves it when it loads this step of the dish.</summary>
    public static void Cooking(string dish, string scene)
    {
        // The selection is saved first, then that dish's data receives its current phase.
        Singleton<DataManager>.Instance.SaveSelectDish(dish);
        // An unknown dish matches nothing and yields the default tuple; its null scenes become an
        // empty array.
        var phases = Dishes.FirstOrDefault(d => d.dish == dish).scenes ?? new string[0];
        // curPhase is one-based: Cooking("饺子", "煎") finds index 2 and stores 3. A scene missing
        // from the dish's list, or an unknown dish, gives -1 + 1 = 0.
        Singleton<DataManager>.Instance.GetDishData(dish).curPhase = Array.IndexOf(phases, scene) + 1;
    }

    // ---- helpers ----

    static GameObject Obj(string name, Vector3 pos = default, Transform parent = null, params Type[] types)
    {
        var o = new GameObject(name, types);
        // The parent is set before the position, and position is the world position, so pos places
        // the object in world space whatever its parent.
        if (parent != null) o.transform.parent = parent;
        o.transform.position = pos;
        return o;
    }

    static T Add<T>(GameObject o) where T : Component => o.AddComponent<T>();

    /// <summary>
    /// Returns the same object so construction can be wrapped inline; the object stays in the
    /// scene, only inactive.
    /// </summary>
    static GameObject Hidden(GameObject o) { o.SetActive(false); return o; }

    /// <summary>A private [SerializeField] field, set as a scene file sets it.</summary>
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);

    /// <summary>
    /// Size is in world units; trigger stays false unless asked for.
    /// </summary>
    static BoxCollider2D Box(GameObject o, float w, float h, bool trigger = false)
    {
        var box = Add<BoxCollider2D>(o);
        box.size = new Vector2(w, h);
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>
    /// A blank w by h texture carrying the art's name, with a sprite covering the whole texture and
    /// its pivot at the centre.
    /// </summary>
    static UnityEngine.Sprite Art(string name, int w = 100, int h = 100) =>
        UnityEngine.Sprite.Create(new Texture2D(w, h) { name = name }, new Rect(0, 0, w, h), new Vector2(0.5f, 0.5f));

    /// <summary>
    /// sortingOrder decides which sprite draws over another: hints use 20, and the peel fog uses 5
    /// over food at 0.
    /// </summary>
    static SpriteRenderer Sprite(GameObject o, string art, int order = 0, int w = 100, int h = 100)
    {
        var sr = Add<SpriteRenderer>(o);
        sr.sprite = Art(art, w, h);
        sr.sortingOrder = order;
        return sr;
    }

    static UnityArmatureComponent Armature(GameObject o, params (string name, float seconds)[] animations)
    {
        var bone = Add<UnityArmatureComponent>(o);
        // Each pair defines one named animation of that length; with no pairs the armature has
        // none.
        foreach (var a in animations) bone.Define(a.name, a.seconds);
        return bone;
    }

    /// <summary>A button whose onClick calls target.method(arg), as saved in a scene.</summary>
    static Button Button(string name, Transform parent, UnityEngine.Object target, string method, object arg = null, Vector3 pos = default)
    {
        // The button's object carries a RectTransform and an Image, as a UI button does.
        var button = Add<Button>(Obj(name, pos, parent, typeof(RectTransform), typeof(Image)));
        // Stored as target, method name and argument, the way a scene saves a call, not as a
        // delegate.
        button.onClick.AddPersistentListener(target, method, arg);
        return button;
    }

    /// <summary>Makes the object a draggable item's touch: its collider and the Common_Touch that feeds the item.</summary>
    static T Touch<T>(T item, GameObject objTouch, float w, float h) where T : Common_Item
    {
        // The item records the object it is touched through, which may be its own object or a
        // child, as with the pie's face.
        item.objTouch = objTouch;
        // An existing collider is kept, so a trigger box added beforehand, such as the Bean lid's,
        // keeps its size and trigger flag; w and h apply only when there is none.
        if (objTouch.GetComponent<BoxCollider2D>() == null) Box(objTouch, w, h);
        // Common_Touch on the touch object forwards to the item; calling this twice on one object
        // adds a second Common_Touch.
        Add<Common_Touch>(objTouch).item = item;
        return item;
    }

    /// <summary>What every scene holds: camera, event system, hints, the GameManager and the GameUI.</summary>
    static void Common()
    {
        // Camera at z -10 in front of the plane at z 0, tagged MainCamera.
        Obj("Main Camera", new Vector3(0, 0, -10), null, typeof(Camera)).tag = "MainCamera";
        Obj("EventSystem", default, null, typeof(EventSystem), typeof(StandaloneInputModule));

        var tips = Add<Tips_Touch>(Obj("Tips_Touch"));
        // Each hint is a hidden child of Tips_Touch, drawn at order 20 over game art, with a
        // sprite named after the hint.
        GameObject Hint(string name) { var o = Obj(name, default, tips.transform); Sprite(o, name, 20); return Hidden(o); }
        tips.objFinger = Hint("手指提示");
        tips.objClick = Hint("点击提示");
        tips.objArrow = Hint("箭头提示");
        tips.objHoldPress = Hint("长按提示");

        var gm = Add<GameManager>(Obj("GameManager"));
        gm.ps = Add<ParticleSystem>(Obj("闪亮", default, gm.transform));
        // One 2-second transition animation per distinct scene in Dishes. "摆盘" is listed by two
        // dishes, so 14 entries become 13. The armature starts hidden.
        gm.bone = Armature(Hidden(Obj("过场动画", default, gm.transform)), Dishes.SelectMany(d => d.scenes).Distinct().Select(s => (s, 2f)).ToArray());
        gm.objGo = Hidden(Obj("过场", default, gm.transform));
        // The enter button lives inside the hidden objGo and calls EnterCurPhaseScene with no
        // argument.
        Button("进入", gm.objGo.transform, gm, "EnterCurPhaseScene", null, new Vector3(0, -3));
        // Mirrors Dishes phase for phase; each phase's animationName is its scene name, so it
        // names one of the animations defined above.
        gm.phaseData = Dishes.Select(d => new DishPhaseData
        {
            dishName = d.dish,
            phaseData = d.scenes.Select(s => new PhaseData { sceneName = s, animationName = s }).ToArray(),
        }).ToArray();

        var ui = Add<GameUI>(Obj("GameUI", default, null, typeof(RectTransform)));
        // Pause button at top right; the menu it belongs to starts hidden.
        ui.objPauseButton = Button("暂停", ui.transform, ui, "Pause", null, new Vector3(8, 4.5f)).gameObject;
        ui.objUI = Hidden(Obj("暂停菜单", default, ui.transform, typeof(RectTransform)));
        // _img is a non-public field, so it is filled through Set.
        Set(ui, "_img", Add<Image>(Obj("暂停标题", new Vector3(0, 2), ui.objUI.transform, typeof(RectTransform))));
        Button("继续", ui.objUI.transform, ui, "Continue");
        Button("重玩", ui.objUI.transform, ui, "Replay");
        // Return receives the title scene's name as its argument.
        Button("返回", ui.objUI.transform, ui, "Return", "标题");
    }

    // ---- the title and the table ----

    static Toggle Toggle(string name, Transform parent, bool isOn, UnityEngine.Object target, string method)
    {
        var toggle = Add<Toggle>(Obj(name, default, parent, typeof(RectTransform)));
        // isOn is assigned before the listener is attached, so any change that assignment causes
        // reaches no listener.
        toggle.isOn = isOn;
        toggle.onValueChanged.AddPersistentListener(target, method);
        return toggle;
    }

    /// <summary>The title's and the table's menus: settings and sound, language, rate, like and contact.</summary>
    static void Menus()
    {
        var canvas = Obj("菜单栏", default, null, typeof(RectTransform));
        var spread = Add<SpreadUI>(canvas);
        // The settings panel starts hidden; the open and close buttons each pass it as their
        // argument.
        var panel = Hidden(Obj("设置面板", default, canvas.transform, typeof(RectTransform)));
        Set(spread, "_goMask", Hidden(Obj("遮罩", default, canvas.transform, typeof(RectTransform))));
        Button("设置", canvas.transform, spread, "Show", panel, new Vector3(-8, 4.5f));
        Button("关闭设置", panel.transform, spread, "Close", panel);
        // All three sound toggles start on.
        spread.togBGM = Toggle("音乐", panel.transform, true, spread, "OnClickBGM");
        spread.togEffect = Toggle("音效", panel.transform, true, spread, "OnClickEffect");
        spread.togVoice = Toggle("语音", panel.transform, true, spread, "OnClickVoice");

        var language = Add<UI_LanguageMgr>(canvas);
        // Gets both images in one array: the title text and the settings panel's title.
        Set(language, "_imgs", new[] { Add<Image>(Obj("标题文字", new Vector3(0, 3), canvas.transform, typeof(RectTransform))), Add<Image>(Obj("设置标题", default, panel.transform, typeof(RectTransform))) });
        // Both language toggles start off.
        Set(language, "_togCN", Toggle("中文", panel.transform, false, language, "SetChinese"));
        Set(language, "_togENG", Toggle("英文", panel.transform, false, language, "SetEnglish"));

        var more = Add<UI_More>(canvas);
        Button("更多游戏", canvas.transform, more, "GoToApp", "com.example.cooking");
        Button("返回更多", canvas.transform, more, "Back");
        var like = Add<UI_LikeUs>(canvas);
        Button("点赞", canvas.transform, like, "LikeUs");
        Button("不喜欢", canvas.transform, like, "DontLikeUs");
        var contact = Add<UI_ContactUs>(canvas);
        Button("发邮件", canvas.transform, contact, "SendEmail");
        Button("发QQ", canvas.transform, contact, "SendQQ");
        Button("返回联系", canvas.transform, contact, "Back");
        // Set last, once every child is attached; the panel's local position is 1300 units above
        // the canvas origin.
        panel.transform.localPosition = new Vector3(0, 1300);
    }

    static void Title()
    {
        Common();
        Menus();
        var creator = Add<Title_RoleCreator>(Obj("角色生成器"));
        creator.prefRoles = Roles.Select(name =>
        {
            // Each role is built as a prefab through Host.Prefab and handed to the creator; its
            // own object is its touch, with a 2x3 box.
            var o = Host.Prefab(Obj(name, new Vector3(0, -2)));
            Box(o, 2, 3);
            var role = Add<Title_Role>(o);
            role.roleName = name;
            role.objTouch = o;
            role.destPos = new Vector2(0, -1);
            role.baseCreatePos = new Vector2(10, -2);
            // Side and back walks are children of the role, 1 s and 1.5 s long.
            role.boneWalkSide = Armature(Obj("侧走", default, o.transform), ("Walk", 1f));
            role.boneWalkBack = Armature(Obj("背走", default, o.transform), ("Walk", 1.5f));
            return o;
        }).ToArray();
        var start = Button("开始", null, creator, "StartCreateRole");
        // A second listener on the same click hides the start button; it is added after
        // StartCreateRole.
        start.onClick.AddPersistentListener(start.gameObject, "SetActive", false);
        // Two trigger strips at x = -12.5 and 12.5, 1 wide and 20 tall, tagged "禁区", the tag the
        // iron's handle also carries.
        foreach (var x in new[] { -12.5f, 12.5f })
        {
            var edge = Obj(x < 0 ? "左禁区" : "右禁区", new Vector3(x, 0));
            edge.tag = "禁区";
            Box(edge, 1, 20, true);
        }
    }

    static void Table()
    {
        Common();
        Menus();
        var creator = Add<Restaurant_Creator>(Obj("Restaurant_Creator"));
        creator.roleData = Roles.Select(name =>
        {
            // Diner prefab: its own object is its 2x3 touch, and the order icon sits at (1.5, 3).
            var o = Host.Prefab(Obj(name, new Vector3(0, 1)));
            var role = Add<Restaurant_Role>(o);
            role.objIcon = Obj("点菜图标", new Vector3(1.5f, 3), o.transform);
            Touch(role, o, 2, 3);
            return new RoleData { roleName = name, prefObj = o };
        }).ToArray();
        creator.foodData = Dishes.Select(d =>
        {
            // One meal prefab per dish in Dishes, named after the dish.
            var o = Host.Prefab(Obj(d.dish + "餐", new Vector3(0, -3)));
            var food = Add<Restaurant_Food>(o);
            food.objFoods = new GameObject[3];
            food.objControllers = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                // x = 2i - 2 puts the three portions at -2, 0 and 2 on y -3; each portion and its
                // eat control share that position.
                var pos = new Vector3(2 * i - 2, -3);
                Sprite(food.objFoods[i] = Obj(d.dish + (i + 1), pos, o.transform), d.dish);
                var eat = food.objControllers[i] = Obj("吃" + (i + 1), pos, o.transform);
                // Only the first eat control starts active.
                if (i > 0) Hidden(eat);
                var touch = Touch(Add<Roast_Touch>(eat), eat, 1.5f, 1.5f);
                // Each eat control is one upward drag of length 2 that notifies Enter_Mouth;
                // finishing notifies Eat_Over.
                touch.touchPhaseData = new[] { new TouchPhaseData { type = MoveType.up, length = 2, notifyEventType = "Enter_Mouth", touchPos = pos } };
                touch.finishedNotifyEventType = "Eat_Over";
            }
            return new FoodData { dishName = d.dish, prefObj = o };
        }).ToArray();

        var menuObj = Obj("菜单", default, null, typeof(RectTransform));
        // The menu shows and hides through Plating_Line, driven by Show_Menu and Wait_Order.
        var line = Add<Plating_Line>(menuObj);
        line.showEventType = "Show_Menu";
        line.closeEventType = "Wait_Order";
        var menu = Add<Restaurant_Menu>(menuObj);
        // x = 3i - 4.5 places the four dish buttons at -4.5, -1.5, 1.5 and 4.5, each passing its
        // dish name to SelectDish.
        for (int i = 0; i < Dishes.Length; i++) Button(Dishes[i].dish, menuObj.transform, menu, "SelectDish", Dishes[i].dish, new Vector3(3 * i - 4.5f, 0));
        // The extra dish goes through Page2SelectDish; page two starts hidden and closes through
        // ClosePageTwoDialog.
        Button("寿司", menuObj.transform, menu, "Page2SelectDish", "寿司", new Vector3(0, -2));
        var pageTwo = Hidden(Obj("第二页", default, menuObj.transform, typeof(RectTransform)));
        Set(menu, "_goPageTwo", pageTwo);
        Button("关闭", pageTwo.transform, menu, "ClosePageTwoDialog");

        var gold = Add<Gold_Manager>(Obj("Gold_Manager"));
        gold.textGold = Add<Text>(Obj("金币数", new Vector3(-7, 4.5f), null, typeof(RectTransform)));
        gold.postNotifyEvent = "Get_Gold";

        var mark = Add<Restaurant_Mark>(Obj("Restaurant_Mark"));
        mark.goldPos = new Vector2(-1, 2);
        // The coin prefab is itself a button: a click calls AddGold(1) and then hides the coin.
        var coin = Host.Prefab(Obj("金币", default, null, typeof(RectTransform), typeof(Image)));
        var coinButton = Add<Button>(coin);
        coinButton.onClick.AddPersistentListener(gold, "AddGold", 1);
        coinButton.onClick.AddPersistentListener(coin, "SetActive", false);
        mark.prefGold = coin;

        var end = Add<GameEnd>(Obj("GameEnd"));
        // One 2-second animation named after each dish.
        end.bone = Armature(Hidden(Obj("吃完动画", default, end.transform)), Dishes.Select(d => (d.dish, 2f)).ToArray());
    }

    // ---- cutting, peeling and chopping ----

    /// <summary>A piece's animator, on a direct child: its Appear and Disappear clip events.</summary>
    static Animator PieceAnimator<T>(GameObject piece) where T : Component
    {
        // T and the Animator share a child object, because clip events reach scripts on the
        // animator's own object. The events: Appear on state 0 and Disappear on state 1, both at
        // 0.5.
        var o = Obj("动画", default, piece.transform);
        Add<T>(o);
        var animator = Add<Animator>(o);
        animator.AddEvent("state", 0, "Appear", 0.5f);
        animator.AddEvent("state", 1, "Disappear", 0.5f);
        return animator;
    }

    static CutPhaseData Phase(CutType type, CutDirection direction, Vector2 knifePos, float range, float length) =>
        new CutPhaseData { cutType = type, cutDirection = direction, knifePos = knifePos, cutRange = range, cutLength = length };

    /// <summary>A piece cut by CutFood: the knife for fromTo phases, the peeler the food drags for peel phases.</summary>
    static GameObject CutPiece(string name, string postEvent, bool isSave, params CutPhaseData[] phases)
    {
        var o = Host.Prefab(Obj(name));
        // The prefab is tagged with its own name.
        o.tag = name;
        var cut = Add<CutFood>(o);
        // Every cut piece notifies CUT_FOOD_DISAPPEAR, then postEvent when done; isSave is passed
        // through as given.
        cut.disappearNotifyEvent = "CUT_FOOD_DISAPPEAR";
        cut.postNotifyEvent = postEvent;
        cut.isSave = isSave;
        cut.animator = PieceAnimator<CutFoodAnimatorControl>(o);
        var food = Obj("食材", default, o.transform);
        // The food's 4x3 box is its touch area; its animations are defined in the loop below.
        Box(food, 4, 3);
        cut.food = Armature(food);
        // The knife starts hidden with a 1x3 box; the peeler starts hidden with no collider.
        var knife = Hidden(Obj("刀", default, o.transform));
        Box(knife, 1, 3);
        var peeler = Hidden(Obj("削皮刀", default, o.transform));
        for (int i = 0; i < phases.Length; i++)
        {
            // fromTo phases use the knife and every other type uses the peeler.
            phases[i].objWith = phases[i].cutType == CutType.fromTo ? knife : peeler;
            phases[i].cutAnimationName = "切" + i;
            phases[i].cutOverAnimationName = "切完" + i;
            // Phase i gets "切"+i (1 s) and "切完"+i (0.5 s), so two phases give 切0, 切完0, 切1 and 切完1.
            // Define returns the armature, which allows the chain.
            cut.food.Define("切" + i, 1).Define("切完" + i, 0.5f);
        }
        // The caller's array, filled in above, is stored as the piece's phases.
        cut.cutPhaseData = phases;
        return o;
    }

    static void Cut()
    {
        Common();
        // A single entry, for dumplings: cabbage is cut down then peeled right and saved; scallion
        // is cut up and down over a range of 1.5 and not saved.
        Add<CutFoodData>(Obj("CutFoodData")).cutFoodPhaseData = new[]
        {
            new CutFoodPhaseData
            {
                dishName = "饺子",
                prefObject = new[]
                {
                    CutPiece("白菜", "CUT_FOOD_FINISHED", true,
                        Phase(CutType.fromTo, CutDirection.down, new Vector2(0, 2), 3, 2),
                        Phase(CutType.peel, CutDirection.right, new Vector2(-1, 0), 3, 2)),
                    CutPiece("葱", "CUT_FOOD_FINISHED", false, Phase(CutType.fromTo, CutDirection.upDown, new Vector2(0, 2), 1.5f, 4)),
                },
            },
        };
    }

    static void Peel()
    {
        Common();
        GameObject Piece(string name)
        {
            // Each peel piece is a prefab tagged with its name: a food sprite under a fog sprite
            // at order 5, which a downward rub of 3 clears by notifying FOG_REMOVE.
            var o = Host.Prefab(Obj(name));
            o.tag = name;
            var peel = Add<PeelFood>(o);
            peel.disappearNotifyEvent = "CUT_FOOD_DISAPPEAR";
            peel.postNotifyEvent = "CUT_FOOD_FINISHED";
            // Every peel piece notifies CUT_FOOD_FINISHED when done and is saved.
            peel.isSave = true;
            peel.animator = PieceAnimator<PeelFood_Animator>(o);
            Sprite(Obj("食材", default, o.transform), name);
            var fog = Obj("雾", default, o.transform);
            Sprite(fog, "雾", 5);
            var rub = Touch(Add<Roast_Touch>(fog), fog, 4, 3);
            rub.touchPhaseData = new[] { new TouchPhaseData { type = MoveType.down, length = 3, notifyEventType = "FOG_REMOVE", touchPos = new Vector2(0, 1) } };
            return o;
        }
        Add<CutFoodData>(Obj("CutFoodData")).cutFoodPhaseData = new[]
        {
            new CutFoodPhaseData { dishName = "苹果派", prefObject = new[] { Piece("苹果"), Piece("梨") } },
        };
    }

    static void CutApple()
    {
        Common();
        Add<CutApple_Creator>(Obj("CutApple_Creator"));
        // Two apple prefabs, each with one downward cut, whose finish posts GAME_FINISHED.
        Add<CutApple_Apple>(Obj("苹果")).prefApples = new[] { "红苹果", "青苹果" }
            .Select(name => CutPiece(name, "GAME_FINISHED", false, Phase(CutType.fromTo, CutDirection.down, new Vector2(0, 2), 3, 2))).ToArray();
    }

    static void Chop()
    {
        Common();
        var board = Obj("砧板", new Vector3(0, -1));
        // The board is both the item and its 6x4 touch.
        var chop = Touch(Add<FoodMake_CutFood>(board), board, 6, 4);
        chop.boneFood = Armature(Obj("肉馅", default, board.transform), ("剁1", 0.3f), ("剁2", 0.3f));
        chop.boneKnife = Armature(Obj("菜刀", new Vector3(2, 1), board.transform), ("挥刀", 0.3f));
        // Two chop phases of 3 cuts each; both swing the knife with the same animation, and each
        // has its own particle effect on the board.
        chop.cutFoodPhases = new[] { "剁1", "剁2" }.Select(name => new CutFoodPhase
        {
            foodAnimationName = name,
            knifeAnimationName = "挥刀",
            cutTimes = 3,
            effect = Add<ParticleSystem>(Obj("碎屑" + name, default, board.transform)),
        }).ToArray();
    }

    // ---- sauce and dumplings ----

    static void Dumpling()
    {
        Common();
        var pan = Obj("锅", new Vector3(0, -2));
        Add<Soy_Pan>(pan);
        Box(pan, 4, 2, true);
        // The pan is on layer 8, and the bottles' mask 1 << 8 (256) selects that layer alone, so a
        // dropped bottle can hit only the pan's trigger box.
        pan.layer = 8;

        var soy = Add<FoodMake_AddSoy>(Obj("酱料", new Vector3(0, 2)));
        soy.bone = Armature(soy.gameObject, ("倒酱油", 1), ("倒醋", 1), ("Idle", 1));
        soy.phaseData = new[] { ("酱油", "倒酱油"), ("醋", "倒醋") }.Select(p =>
        {
            // Bottle prefabs start at (5, -2); each is paired with its pour animation on the sauce
            // armature.
            var bottle = Host.Prefab(Obj(p.Item1, new Vector3(5, -2)));
            var item = Touch(Add<Soy_Item>(bottle), bottle, 1.5f, 2);
            item.mask = 1 << 8;
            item.offset = new Vector2(0, 1.5f);
            item.touchUpOnHitNotifyEvent = "ADD_SOY";
            return new AddSoyPhaseData { prefSoy = bottle, animationName = p.Item2 };
        }).ToArray();

        var dumpling = Add<FoodMake_MakeDumpling>(Obj("饺子", new Vector3(0, 1)));
        // The dumpling waits for ADD_SOY_COMPLETED and posts GAME_FINISHED.
        dumpling.listenEventType = "ADD_SOY_COMPLETED";
        dumpling.postEventType = "GAME_FINISHED";
        dumpling.maxCharge = 2;
        dumpling.boneFood = Armature(dumpling.gameObject, ("捏1", 1), ("捏2", 1), ("Complete", 1));
        // Pinch points sit under the hidden objMakePos at x -1.5 and 1.5, each with a 1x1 box and
        // a Common_Touch feeding the dumpling directly, not through Touch.
        dumpling.objMakePos = Hidden(Obj("捏点", default, dumpling.transform));
        dumpling.phaseData = new[] { -1.5f, 1.5f }.Select((x, i) =>
        {
            var point = Obj("捏点" + (i + 1), new Vector3(x, 1), dumpling.objMakePos.transform);
            Box(point, 1, 1);
            Add<Common_Touch>(point).item = dumpling;
            return new MakeDumplingPhaseData { objTouch = point, animationName = "捏" + (i + 1) };
        }).ToArray();
    }

    // ---- frying ----

    static GameObject FryGesture(string name, MoveType type, float length, string panEvent)
    {
        var o = Host.Prefab(Obj(name, new Vector3(0, -1)));
        var touch = Touch(Add<Fry_Touch>(o), o, 4, 2);
        // Only the press gesture shows the finger hint.
        touch.isTipsFinger = type == MoveType.press;
        touch.touchPhaseData = new FryTouchPhaseData { type = type, length = length, notifyEventType = panEvent, touchPos = new Vector2(0, -1) };
        return o;
    }

    static void Fry()
    {
        Common();
        var pan = Obj("平底锅", new Vector3(0, -1));
        Add<Fry_Pan>(pan).bone = Armature(pan, ("Idle", 1), ("Cook", 1), ("Move", 1), ("Press", 1), ("Turn", 1));
        var fire = Obj("火", new Vector3(0, -2.5f));
        Add<ParticleSystem>(fire);
        Add<Fry_OpenFire>(fire);
        var food = Add<Fry_Food>(Obj("煎饺", new Vector3(0, -1)));
        // The food armature is defined with no animations.
        food.bone = Armature(food.gameObject);
        food.mr = Add<MeshRenderer>(food.gameObject);

        var progress = Add<Fry_Progress>(Obj("Fry_Progress"));
        progress.IsFry = true;
        // Phases sit at progress 2, 4, 6 and 8 out of 10, with markers parented to the bar. The
        // first only sets a tip and the fire; the other three carry a gesture prefab in prefSoy.
        progress.maxProgress = 10;
        progress.img = Add<Image>(Obj("进度条", new Vector3(0, 4.5f), null, typeof(RectTransform)));
        progress.img.sprite = Art("进度条", 400, 40);
        progress.objTips = Hidden(Obj("提示框", new Vector3(-5, 2), null, typeof(RectTransform)));
        progress.imgTips = Add<Image>(Obj("提示图", default, progress.objTips.transform, typeof(RectTransform)));
        FryPhaseData Phase(float at, string tip, int fireSize, GameObject gesture) => new FryPhaseData
        {
            obj = Obj("标记" + at, default, progress.img.transform),
            progress = at,
            sprite = tip == null ? null : Art(tip),
            fireSize = fireSize,
            prefSoy = gesture,
        };
        progress.phaseData = new[]
        {
            Phase(2, "小火", 2, null),
            Phase(4, null, 2, FryGesture("翻动", MoveType.up, 2, "Pan_Move")),
            Phase(6, null, 2, FryGesture("翻面", MoveType.rotateRight, 2.5f, "Pan_Turn")),
            Phase(8, "中火", 3, FryGesture("压", MoveType.press, 1, "Pan_Press")),
        };

        var fireProgress = Add<Fry_FireProgress>(Obj("火力", default, null, typeof(RectTransform)));
        // Five flame images at x 7, from y 0 to y 4.
        fireProgress.imgs = Enumerable.Range(1, 5).Select(i => Add<Image>(Obj("火苗" + i, new Vector3(7, i - 1), fireProgress.transform, typeof(RectTransform)))).ToArray();
        Button("加火", fireProgress.transform, fireProgress, "AddFire", null, new Vector3(5.1f, 3.75f));
        Button("减火", fireProgress.transform, fireProgress, "ReduceFire", null, new Vector3(5.1f, -0.2f));
        Button("OpenFire", null, progress, "OpenFire", null, new Vector3(-6, -3));

        for (int i = 1; i <= 4; i++)
        {
            // Four raw dumplings at x -7, y 3 down to 0; each is a button calling its item's
            // OnClick, with the pan as destination.
            var o = Obj("生饺子" + i, new Vector3(-7, 4 - i), null, typeof(RectTransform), typeof(Image));
            var item = Add<CookMeat_Item>(o);
            item.objDest = pan;
            Add<Button>(o).onClick.AddPersistentListener(item, "OnClick");
        }
    }

    // ---- roasting ----

    static void Roast()
    {
        Common();
        var box = Add<RoastBox>(Obj("烤箱", new Vector3(0, 1)));
        box.spOpen = Art("烤箱开");
        box.spClose = Art("烤箱关");
        // Open draws at 1 and closed at 10, with the pineapple at 2, so the open oven draws under
        // the pineapple and the closed one over it.
        box.openOrder = 1;
        box.closeOrder = 10;
        box.sr = Sprite(box.gameObject, "烤箱开", 1);
        box.objHand = Hidden(Obj("手", new Vector3(3, 2)));
        var hand = Touch(Add<Roast_Touch>(box.objHand), box.objHand, 2, 2);
        // The hand pushes the door down and then lifts it, each a length of 2 from (3, 2); after
        // both it notifies CLOSE_ROAST_BOX.
        hand.touchPhaseData = new[]
        {
            new TouchPhaseData { type = MoveType.down, length = 2, notifyEventType = "PUSH_DOOR", touchPos = new Vector2(3, 2) },
            new TouchPhaseData { type = MoveType.up, length = 2, notifyEventType = "LIFT_DOOR", touchPos = new Vector2(3, 2) },
        };
        hand.finishedNotifyEventType = "CLOSE_ROAST_BOX";
        Button("开关", null, box, "StartRoast", null, new Vector3(6, -3));

        var dish = Obj("烤盘", new Vector3(0, -3));
        // Tray drag is capped by maxMoveDis 3; the pineapple is the tray's child, so it moves with
        // the tray.
        Touch(Add<Roast_Dish>(dish), dish, 3, 1).maxMoveDis = 3;
        var pineapple = Add<Roast_PineappleBox>(Obj("菠萝", new Vector3(0, -2.5f), dish.transform));
        pineapple.spNormal = Art("菠萝");
        pineapple.spRoast = Art("烤菠萝");
        pineapple.sr = Sprite(pineapple.gameObject, "菠萝", 2);

        var countdown = Add<UI_Countdown>(Obj("倒计时", new Vector3(-6, 3), null, typeof(RectTransform)));
        countdown.arrow = Obj("指针", new Vector3(-6, 3), countdown.transform, typeof(RectTransform));
    }

    // ---- bean paste and mincing ----

    static void Bean()
    {
        Common();
        var blenderObj = Obj("搅拌器", new Vector3(0, -1));
        // The blender is on layer 9, which the lid's mask 1 << 9 selects.
        blenderObj.layer = 9;
        var blender = Touch(Add<MakeBean_Blender>(blenderObj), blenderObj, 3, 3);
        blender.bone = Armature(blenderObj, ("Idle1", 1), ("Shake1", 0.5f), ("Shake2", 0.5f), ("Shake3", 0.5f), ("explode", 1));
        // _tipBone is a non-public field, so it is filled through Set.
        Set(blender, "_tipBone", Armature(Obj("提示动画", new Vector3(0, 2)), ("Press", 1), ("Release", 1), ("Static", 1)));
        var cover = Host.Prefab(Obj("盖子", new Vector3(4, -2)));
        // The trigger box comes first, so Touch keeps it rather than adding a 1.5x1 solid one.
        Box(cover, 1.5f, 1, true);
        Touch(Add<MakeBean_BlenderCover>(cover), cover, 1.5f, 1).mask = 1 << 9;
        blender.prefCover = cover;

        var progress = Add<MakeBean_Progress>(Obj("豆沙进度", new Vector3(0, 4)));
        progress.sr = Sprite(progress.gameObject, "豆沙进度", 0, 300, 30);
        Add<UI_Charge>(Obj("充电", new Vector3(-6, 0), null, typeof(RectTransform))).img = Add<Image>(Obj("充电条", new Vector3(-6, 0), null, typeof(RectTransform)));
    }

    static void Mince()
    {
        Common();
        var bowl = Obj("碗", new Vector3(-5, -2));
        Box(bowl, 2, 1.5f);
        var bow = Add<MincerBow>(bowl);
        bow.bowBone = Armature(bowl, ("Idle", 1), ("Pour", 1));
        bow.pourPos = new Vector2(1, 1);
        var blender = Obj("搅拌机", new Vector3(2, 0));
        // Tagged with its own name.
        blender.tag = "搅拌机";
        Box(blender, 2, 2, true);

        var mincer = Add<Mincer>(Obj("绞肉机", new Vector3(5, 2)));
        // The mincer drives the blender's armature, which lives on the blender's object, not the
        // mincer's.
        mincer.boneBlender = Armature(blender, ("Blend", 1));
        mincer.mincerBone = Armature(Obj("摇柄", new Vector3(5, 2), mincer.transform), ("Rotate1", 1));
        mincer.roundCount = 2;

        var progress = Add<Blender_Progress>(Obj("搅拌进度", new Vector3(0, 4)));
        progress.sr = Sprite(progress.gameObject, "搅拌进度", 0, 300, 30);
    }

    // ---- pie, burger, iron plate and plating ----

    /// <summary>The icon that lights on LIGHT_ICON; its button finishes the game.</summary>
    static void LightIcon()
    {
        var icon = Add<UI_LightIcon>(Obj("UI_LightIcon", default, null, typeof(RectTransform)));
        // objIcon is the button's own object, hidden until it is lit.
        icon.objIcon = Hidden(Button("完成", icon.transform, icon, "Finish", null, new Vector3(7, -4)).gameObject);
    }

    static void Pie()
    {
        Common();
        LightIcon();
        var crust = Obj("派底", new Vector3(0, -1));
        var pie = Host.Prefab(Obj("苹果派", new Vector3(0, -1)));
        var face = Obj("派面", new Vector3(0, -1), pie.transform);
        // The press item is on the pie, but its touch object and collider are the face child.
        var press = Touch(Add<Roast_Touch>(pie), face, 3, 3);
        press.touchPhaseData = new[] { new TouchPhaseData { type = MoveType.down, length = 0.5f, notifyEventType = "MAKE_PIE_PRESSED", touchPos = new Vector2(0, -1) } };
        var sweep = Add<MakePie_Sweep>(Obj("刷派", new Vector3(0, -1), pie.transform));
        // The face gets a second Common_Touch, for the sweep, which starts disabled; its objTouch
        // is set here by hand.
        Add<Common_Touch>(face).item = sweep;
        sweep.objTouch = face;
        sweep.state = Common_Item.State.disable;
        sweep.stepNames = new[] { "刷1", "刷2" };
        sweep.boneBrush = Armature(Obj("刷子", new Vector3(1, 0), pie.transform), ("刷1", 0.5f), ("刷2", 0.5f));
        sweep.bonePie = Armature(Obj("派皮", new Vector3(0, -1), pie.transform));
        sweep.mr = Add<MeshRenderer>(Obj("光泽", new Vector3(0, -1), pie.transform));

        var manager = Add<MakePie_Manager>(Obj("MakePie_Manager"));
        manager.objCheek = Hidden(Obj("提示图", new Vector3(0, 3)));
        manager.prefApplePie = pie;
        // Jam and minced apple creators start disabled, each waiting on its own event, drop onto
        // the crust and share the manager's hint.
        foreach (var (name, x, listen) in new[] { ("果酱", -5f, "MAKE_PIE_COMPLETED"), ("碎苹果", 5f, "MAKE_PIE_ADD_MINCE") })
        {
            var o = Obj(name, new Vector3(x, -3));
            var creator = Touch(Add<MakePie_PrefCreator>(o), o, 2, 2);
            creator.state = Common_Item.State.disable;
            creator.listenEventType = listen;
            creator.objCheek = manager.objCheek;
            creator.objDest = crust;
            creator.prefObj = Host.Prefab(Obj(name + "块"));
            Add<MakePie_Item>(creator.prefObj);
        }
    }

    static void Burger()
    {
        Common();
        var manager = Add<FoldHamburge_Manager>(Obj("FoldHamburge_Manager"));
        // Three positions in a column at x -6.
        manager.listPoses = new System.Collections.Generic.List<Vector2> { new Vector2(-6, -2), new Vector2(-6, 0), new Vector2(-6, 2) };
        manager.objFoods = new[] { "底面包", "肉饼", "顶面包" }.Select((name, i) =>
        {
            var layer = Obj(name);
            // The sprite order follows the index, stacking the layers bottom to top.
            Sprite(layer, name, i);
            Touch(Add<FoldHamburge_Food>(layer), layer, 2, 0.8f);
            // Slots at x 4 and y -2, -1 and 0, each a 2x0.6 trigger box.
            var slot = Obj("槽" + (i + 1), new Vector3(4, i - 2));
            Box(slot, 2, 0.6f, true);
            return new FoldHamburgeData { objMain = layer, objSet = slot };
        }).ToArray();
    }

    static void Iron()
    {
        Common();
        LightIcon();
        // z -1 places the plate in front of the plane at z 0.
        var cheek = Obj("铁板", new Vector3(0, 0, -1));
        var item = Touch(Add<IronCheek_Cheek>(cheek), cheek, 6, 4);
        // Mask 1 << 10 matches the surface and the handle, both on layer 10.
        item.mask = 1 << 10;
        var animation = Add<UnityEngine.Animation>(cheek);
        animation.AddClip(new AnimationClip("左移", 1));
        animation.AddClip(new AnimationClip("抖动", 0.5f));
        var surface = Obj("铁板面", default, cheek.transform);
        surface.layer = 10;
        Box(surface, 5, 3);
        var handle = Obj("把手", new Vector3(-2.5f, 0), cheek.transform);
        handle.layer = 10;
        // The handle shares the title edges' "禁区" tag.
        handle.tag = "禁区";
        Box(handle, 1, 1);

        var seal = Host.Prefab(Obj("铁印"));
        var sealItem = Add<IronCheek_Seal>(seal);
        sealItem.sr = Sprite(seal, "铁印", 3);
        sealItem.animationSeal = Add<UnityEngine.Animation>(seal);
        sealItem.animationSeal.AddClip(new AnimationClip("盖章", 0.5f));
        // The seal holds a reference to the plate's Animation and so can play its clips.
        sealItem.animationCheek = animation;
        item.prefIron = seal;
    }

    static void Plating()
    {
        Common();
        var dish = Add<Plating_Dish>(Obj("盘子", new Vector3(2, 0)));
        dish.sr = Sprite(dish.gameObject, "盘子");
        // Plate art for two dishes; the counts below are 2 and 1 for the same dishes.
        dish.plateType = new[] { "饺子", "烤菠萝" }.Select(d => new PlateType { dishName = d, plate = Art(d + "盘") }).ToArray();
        Add<Plating_Manager>(Obj("Plating_Manager")).platingData = new[] { new PlatingCountData { dishName = "饺子", count = 2 }, new PlatingCountData { dishName = "烤菠萝", count = 1 } };
        var line = Add<Plating_Line>(Obj("参考线", new Vector3(2, 0)));
        line.showEventType = "SHOW_LINE";
        line.closeEventType = "HIDE_LINE";
        for (int i = 0; i < 2; i++)
        {
            // Two slots at x 1 and 3 on layer 11, which the ornaments' mask 1 << 11 selects.
            var slot = Obj("位置" + (i + 1), new Vector3(1 + 2 * i, 0));
            slot.layer = 11;
            Box(slot, 1, 1, true);
            var o = Obj("装饰" + (i + 1), new Vector3(-6, 2 - 3 * i));
            var ornament = Touch(Add<Plating_Ornament>(o), o, 1, 1);
            ornament.mask = 1 << 11;
            // These are the events the reference line above listens for, so touching an ornament
            // shows the line and releasing it hides the line.
            ornament.touchDownEventType = "SHOW_LINE";
            ornament.touchUpEventType = "HIDE_LINE";
            ornament.setupEventType = "SETUP_ORNAMENT";
            ornament.sr = Sprite(o, "装饰", 2);
            ornament.spOrnaments = new[] { Art("花"), Art("叶子") };
            ornament.animationSetup = Add<UnityEngine.Animation>(o);
            ornament.animationSetup.AddClip(new AnimationClip("放下", 0.5f));
        }
    }
}
