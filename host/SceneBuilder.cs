// Builds in code what Unity would load from the project's scene and prefab files (../shared/scenes.md):
// the one scene and every prefab, with every public field wired. Sprites are blank placeholders named
// for what they show. Prefabs never wake; they live only as clones made by Instantiate.
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds, in code, the game's object tree: eleven template roots and the scene's own roots, with
/// components added and public fields filled. The constructor first makes every template root as an
/// empty object, so each Build method can store references to templates that are filled later. Each
/// Build method then fills one template, and BuildScene makes the scene roots and returns them as
/// Scene. Templates stay out of Scene and are reached only through those fields.
/// </summary>
public class SceneBuilder
{
	public GameObject[] Scene;
	/// <summary>
	/// These are made in the constructor before any Build method runs, so a reference taken to one,
	/// such as StageModal on each StageSlct, is never null.
	/// </summary>
	GameObject MapScene, StageModal, LoadScene, GameScene, InCorrect, ItemModal, Result, LifeModal, PurchaseModal, BlockModal, WallModal;

	public SceneBuilder()
	{
		MapScene = new GameObject("MapScene"); StageModal = new GameObject("StageModal"); LoadScene = new GameObject("LoadScene");
		GameScene = new GameObject("GameScene"); InCorrect = new GameObject("InCorrect"); ItemModal = new GameObject("ItemModal");
		Result = new GameObject("Result"); LifeModal = new GameObject("LifeModal"); PurchaseModal = new GameObject("PurchaseModal");
		BlockModal = new GameObject("BlockModal"); WallModal = new GameObject("WallModal");
		// Each Build method fills only its own root and just stores references to the others, so
		// these calls need the roots above but no order among themselves.
		BuildMap(); BuildStageModal(); BuildLoad(); BuildGame(); BuildInCorrect(); BuildItemModal(); BuildResult();
		BuildLifeModal(); BuildPurchaseModal(); BuildBlockModal();
		Scene = BuildScene();
	}

	/// <summary>
	/// localPosition is set after the parent, so x, y and z are relative to the parent, or world
	/// values for a root. Passing active false leaves the object inactive, as with StMenu and the
	/// star boards.
	/// </summary>
	static GameObject Obj(string name, GameObject parent, float x = 0, float y = 0, float z = 0, bool active = true)
	{
		GameObject go = new GameObject(name);
		go.SetActive(active);
		if (parent != null) { go.transform.parent = parent.transform; }
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	/// <summary>
	/// A null name leaves the renderer blank for code to fill later, as with the digits. Passing
	/// enabled false keeps an active object invisible until its renderer is turned on, as
	/// CorrectMng does for a spot.
	/// </summary>
	static SpriteRenderer Sr(GameObject go, string sprite, bool enabled = true)
	{
		SpriteRenderer r = go.AddComponent<SpriteRenderer>();
		r.sprite = sprite == null ? null : new Sprite(sprite);
		r.enabled = enabled;
		return r;
	}

	/// <summary>
	/// A tappable object gets a BoxCollider2D, z -1 to sit in front of its z 0 siblings, and a
	/// sprite named by its lowercased name, so StageBtn3 shows stagebtn3.
	/// </summary>
	static GameObject Button(string name, GameObject parent, float x, float y, bool active = true)
	{
		GameObject b = Obj(name, parent, x, y, -1, active);
		b.AddComponent<BoxCollider2D>();
		Sr(b, name.ToLower());
		return b;
	}

	/// <summary>
	/// Sprites("num", 10) gives num0 to num9, so the index equals the digit, as the sprites[num]
	/// lookup in GameMng.DispNumber needs; Sprites("stage_picture", 30, 1) puts stage_picture1 at
	/// index 0.
	/// </summary>
	static Sprite[] Sprites(string prefix, int count, int from = 0) => Enumerable.Range(from, count).Select(i => new Sprite(prefix + i)).ToArray();

	/// <summary>Digit renderers, index 0 the lowest digit; made highest first so that they read in order.</summary>
	static SpriteRenderer[] Digits(string name, GameObject parent, int count, float x, float y) =>
		Enumerable.Range(0, count).Reverse().Select(i => Sr(Obj(name + i, parent, x + (count - 1 - i) * 0.3f, y), null)).Reverse().ToArray();

	GameObject[] BuildScene()
	{
		GameObject camera = Obj("Main Camera", null, 0, 0, -10);
		// Orthographic size is half the view height, so the view spans y -5.68 to 5.68. Boards
		// placed at y -9.2 or 9.2 start outside it, and MapMove's collider height of 11.36 equals
		// the full view.
		camera.AddComponent<Camera>().orthographicSize = 5.68f;

		GameObject webViewBar = Obj("WebViewBar", null, 0, 5.28f);
		Sr(webViewBar, "webviewbar");
		GameObject analytics = Obj("GoogleAnalyticsManager", null);
		GameObject aid = Obj("AidManager", null);
		GameObject common = Obj("CommonObj", null);
		CmnMng cmn = common.AddComponent<CmnMng>();
		cmn.WebViewBar = webViewBar;
		cmn.GoogleAnalyticsManager = analytics;
		cmn.ga = analytics.AddComponent<CGoogleAnalytics>();
		cmn.aidManager = aid.AddComponent<AidManager>();
		common.AddComponent<DataMng>();
		common.AddComponent<PurchaseMng>();

		// GameMenu and GameMng find these by name with GameObject.Find, so the names must stay as
		// they are; MapBGM is index 2.
		GameObject[] sounds = new[] { "EnterSound", "CloseSound", "MapBGM", "GameBGM" }.Select(n => Obj(n, null)).ToArray();
		foreach (GameObject s in sounds) { s.AddComponent<AudioSource>(); }

		GameObject start = Obj("StartScene", null);
		StartMng sm = start.AddComponent<StartMng>();
		sm.CommonObj = common;
		sm.Logo = Obj("Logo", start, 0, 7.5f);
		Sr(sm.Logo, "logo");
		sm.StMenu = Obj("StMenu", start, 0, 0, 0, false);
		sm.LoadText = Obj("LoadText", start, 0, -4);
		Sr(sm.LoadText, "loading");
		sm.MapBGM = sounds[2].GetComponent<AudioSource>();
		foreach ((string n, float x, float y) in new[] { ("Play", 0f, -1f), ("Wall", -1.5f, -3f), ("TelleVio", 1.5f, -3f) })
		{
			StartMenu menu = Button(n, sm.StMenu, x, y).AddComponent<StartMenu>();
			menu.StartScene = start;
			menu.MapScene = MapScene;
			menu.WallModal = WallModal;
		}
		// Child 1 is Wall and child 2 is TelleVio because of the tuple order above, so reordering
		// that array changes which objects these fields get.
		sm.WallBtn = sm.StMenu.transform.GetChild(1).gameObject;
		sm.TelleVioBtn = sm.StMenu.transform.GetChild(2).gameObject;

		return new[] { camera, common, webViewBar, analytics, aid }.Concat(sounds).Append(start).ToArray();
	}

	void BuildMap()
	{
		MapMng mm = MapScene.AddComponent<MapMng>();
		mm.MapObj = Obj("Map", MapScene);
		mm.Stages = new GameObject[30];
		for (int i = 1; i <= 30; i++)
		{
			// Stage i sits at x 16.66*(i-1)/29, from 0 for stage 1 to 16.66 for stage 30, about
			// 0.574 apart. It is at y -1.5 when i is odd and -0.5 when even, and Stages holds it
			// at index i-1.
			GameObject b = Button("StageBtn" + i, mm.MapObj, 16.66f * (i - 1) / 29, i % 2 == 0 ? -0.5f : -1.5f);
			StageSlct s = b.AddComponent<StageSlct>();
			s.MapScene = MapScene;
			s.StageModal = StageModal;
			s.StgNo = i;
			s.StgDig = Digits("StgDig", b, 2, -0.15f, 0);
			s.StgNum = Sprites("num", 10);
			mm.Stages[i - 1] = b;
		}
		mm.Jackie = Obj("Jackie", mm.MapObj, 0, 0, -2);
		Sr(mm.Jackie, "jackie");
		mm.BlockObj = new GameObject[6];
		for (int i = 1; i <= 6; i++)
		{
			// Block i sits half a stage step right of stage 5i, between it and stage 5i+1: Block1
			// is at about 2.59, between stage 5 at 2.30 and stage 6 at 2.87.
			GameObject b = Button("Block" + i, mm.MapObj, 16.66f * (5 * i - 1) / 29 + 0.29f, -1);
			StageBlock sb = b.AddComponent<StageBlock>();
			sb.MapScene = MapScene;
			sb.BlockModal = BlockModal;
			mm.BlockObj[i - 1] = b;
		}
		GameObject move = Obj("MapMove", MapScene, 0, 0, 1);
		move.AddComponent<BoxCollider2D>().size = new Vector2(6.4f, 11.36f);
		move.AddComponent<MapMove>().Map = mm.MapObj;

		foreach ((string n, float x) in new[] { ("MapWall", -2.4f), ("Volume", 2.6f), ("LifeBtn", -1.2f), ("CookieBtn", 1.2f) })
		{
			MapMenu menu = Button(n, MapScene, x, n == "MapWall" ? -4.6f : 4.2f).AddComponent<MapMenu>();
			menu.MapScene = MapScene;
			menu.LifeModal = LifeModal;
			menu.PurchaseModal = PurchaseModal;
			menu.WallModal = WallModal;
		}
		// MapScene's children are now Map, MapMove, MapWall, Volume, LifeBtn and CookieBtn, so
		// child 3 is Volume and child 4 is LifeBtn; a child added earlier would shift both.
		mm.VolomeBtn = MapScene.transform.GetChild(3).GetComponent<SpriteRenderer>();
		mm.LifeBtn = MapScene.transform.GetChild(4).gameObject;
		mm.VolumeImg = new[] { new Sprite("vol_off"), new Sprite("vol_on") };
		// The header reads left to right: the life digit at -2.6, minutes at -2.2 and -1.9, the
		// colon at -1.6, seconds at -1.4 and -1.1, then four cookie digits from 0.4 and four star
		// digits from 1.8.
		mm.LifeDig = Digits("LifeDig", MapScene, 1, -2.6f, 4.8f);
		mm.LifeNum = Sprites("life", 6);
		mm.MinDig = Digits("MinDig", MapScene, 2, -2.2f, 4.8f);
		mm.TimeColon = Sr(Obj("TimeColon", MapScene, -1.6f, 4.8f), "colon");
		mm.SecDig = Digits("SecDig", MapScene, 2, -1.4f, 4.8f);
		mm.TimeMax = new Sprite("time_max");
		mm.CookieDig = Digits("CookieDig", MapScene, 4, 0.4f, 4.8f);
		mm.StarDig = Digits("StarDig", MapScene, 4, 1.8f, 4.8f);
		mm.MapStateNum = Sprites("num", 10);
	}

	void BuildStageModal()
	{
		Sr(StageModal, "modal_cover");
		SlctModalMng m = StageModal.AddComponent<SlctModalMng>();
		m.GameScene = GameScene;
		m.LoadScene = LoadScene;
		m.SelectBoard = Obj("SelectBoard", StageModal, -6.7f, 0.5f);
		Sr(m.SelectBoard, "select_board");
		m.SelectBoard.AddComponent<SlctModalMenu>().StageModal = StageModal;
		m.StartBtn = Button("StartBtn", m.SelectBoard, 0, -2.5f);
		m.StartBtn.AddComponent<SlctModalMenu>().StageModal = StageModal;
		Button("CloseBtn", m.SelectBoard, 2.4f, 3).AddComponent<SlctModalMenu>().StageModal = StageModal;
		m.NonLife = new Sprite("startbtn_nolife");
		m.StgDig = Digits("StgDig", m.SelectBoard, 2, -0.2f, 2.5f);
		m.StgNum = Sprites("num", 10);
		m.ScrDig = Digits("ScrDig", m.SelectBoard, 3, -0.3f, 1.8f);
		m.ScrNum = Sprites("num", 10);
		m.StgImg = Sr(Obj("StgImg", m.SelectBoard, 0, 0.3f), null);
		m.StgImgs = Sprites("stage_picture", 30, 1);
		m.StarBoard = Obj("StarBoard", StageModal, 0, -1.4f, -1, false);
		// Ten stars, one per spot of BuildGame, run from x -2.25 to 2.25 in steps of 0.5, all
		// star_off on a board that starts inactive.
		m.Stars = Enumerable.Range(0, 10).Select(i => Sr(Obj("Star" + i, m.StarBoard, -2.25f + i * 0.5f, 0), "star_off")).ToArray();
		m.StarOn = new Sprite("star_on");
	}

	void BuildLoad()
	{
		Sr(LoadScene, "loading_cover");
		GameObject jackie = Obj("Jackie", LoadScene, 1.6f, -1.4f, -1);
		Sr(jackie, "jackie");
		LoadScene.AddComponent<LoadMng>().Jackie = jackie;
	}

	void BuildGame()
	{
		GameMng g = GameScene.AddComponent<GameMng>();
		g.Result = Result;
		GameObject picture = Obj("Picture", GameScene, 0, 0.5f);
		Sr(picture, "picture");
		picture.AddComponent<BoxCollider2D>().size = new Vector2(6.4f, 8);
		InCorrectMng ic = picture.AddComponent<InCorrectMng>();
		ic.GameScene = GameScene;
		ic.InCorrect = InCorrect;
		g.Spots = new GameObject[10];
		for (int i = 0; i < 10; i++)
		{
			// The spots form two rows of five: i % 5 gives x -2.4 to 2.4 in steps of 1.2, and i /
			// 5 gives y 2.5 or -1, so Spot7 is at (0, -1).
			GameObject spot = Obj("Spot" + i, GameScene, -2.4f + i % 5 * 1.2f, 2.5f - i / 5 * 3.5f, -1);
			spot.AddComponent<BoxCollider2D>().size = new Vector2(0.6f, 0.6f);
			Sr(spot, "circle", false);
			CorrectMng c = spot.AddComponent<CorrectMng>();
			c.GameScene = GameScene;
			// SpotNo runs 0 to 9, one character each, so CorrectMng's Replace of SpotNo.ToString()
			// in the star table removes only that spot's digit.
			c.SpotNo = i;
			// GameMng.ItemUseAction reveals the first unfound spot in this array order.
			g.Spots[i] = spot;
		}
		g.ScrDig = Digits("ScrDig", GameScene, 3, -0.3f, 5);
		g.ScrNum = Sprites("num", 10);
		GameMenu menu = Button("ItemBtn", GameScene, 2.4f, -4.8f).AddComponent<GameMenu>();
		menu.GameScene = GameScene;
		menu.ItemModal = ItemModal;
	}

	void BuildInCorrect()
	{
		// Scale 0.5 halves the mark and, through the parent, its MinusObj child; MinusObj is child
		// 0, which GetChild(0) below reaches to add its hidden minus3 renderer.
		InCorrect.transform.localScale = new Vector3(0.5f, 0.5f, 1);
		Sr(InCorrect, "incorrect");
		InCorrect.AddComponent<AudioSource>();
		InCorrect.AddComponent<InCorrectCtr>().MinusObj = Obj("MinusObj", InCorrect, 0, 0.5f);
		Sr(InCorrect.transform.GetChild(0).gameObject, "minus3", false);
	}

	void BuildItemModal()
	{
		ItemModalMng m = ItemModal.AddComponent<ItemModalMng>();
		m.ItemBoard = Obj("ItemBoard", ItemModal, 0, -9.2f, -5);
		Sr(m.ItemBoard, "item_board");
		Button("CloseBtn", m.ItemBoard, 2.4f, 2).AddComponent<ItemModalMenu>().ItemModal = ItemModal;
		m.UseBtn = Button("UseBtn", m.ItemBoard, 0, -1.5f);
		m.UseBtn.AddComponent<ItemModalMenu>().ItemModal = ItemModal;
		m.BtnOff = new Sprite("usebtn_off");
		m.CookieDig = Digits("CookieDig", m.ItemBoard, 4, -0.45f, 0.5f);
		m.MapStateNum = Sprites("num", 10);
	}

	void BuildResult()
	{
		// GameMng clones Result with Instantiate and no parent, so these positions are world
		// positions.
		Result.AddComponent<AudioSource>();
		RsltMng r = Result.AddComponent<RsltMng>();
		r.MapScene = MapScene;
		r.LoadScene = LoadScene;
		r.ResultBoard = Obj("ResultBoard", Result, 0, 9.2f, -5);
		Sr(r.ResultBoard, "result_board");
		r.StgDig = Digits("StgDig", r.ResultBoard, 2, -0.2f, 0.5f);
		r.StgNum = Sprites("num", 10);
		r.ScrDig = Digits("ScrDig", r.ResultBoard, 3, -0.3f, -0.5f);
		r.ScrNum = Sprites("num", 10);
		r.StarBoard = Obj("StarBoard", Result, 0, 3.6f, -6, false);
		r.Stars = Enumerable.Range(0, 10).Select(i => Sr(Obj("Star" + i, r.StarBoard, -2.25f + i * 0.5f, 0), "star_off")).ToArray();
		r.StarOn = new Sprite("star_on");
		r.ShareBtn = Button("ShareBtn", Result, 1.6f, -2, false);
		r.NextBtn = Button("NextBtn", Result, 0, -3.5f, false);
		r.WallBtn = Button("WallBtn", Result, -1.6f, -2, false);
		foreach (GameObject b in new[] { r.ShareBtn, r.NextBtn, r.WallBtn }) { b.AddComponent<RsltMenu>().WallModal = WallModal; }
	}

	void BuildLifeModal()
	{
		LifeModalMng m = LifeModal.AddComponent<LifeModalMng>();
		m.LifeBoard = Obj("LifeBoard", LifeModal, 0, -9.2f, -5);
		Sr(m.LifeBoard, "life_board");
		Button("CloseBtn", m.LifeBoard, 2.4f, 2);
		m.CookieBtn = Button("CookieBtn", m.LifeBoard, -1.2f, -1);
		m.VideoBtn = Button("VideoBtn", m.LifeBoard, 1.2f, -1, false);
		// This loop runs after all three buttons exist, so CloseBtn, CookieBtn and VideoBtn each
		// get a LifeModalMenu, VideoBtn included though it is inactive; only VideoBtn also gets
		// LifeModalVideoPlay.
		foreach (Transform b in m.LifeBoard.transform)
		{
			LifeModalMenu menu = b.gameObject.AddComponent<LifeModalMenu>();
			menu.LifeModal = LifeModal;
			menu.LifeBoard = m.LifeBoard;
		}
		m.VideoBtn.AddComponent<LifeModalVideoPlay>().LifeModal = LifeModal;
	}

	void BuildPurchaseModal()
	{
		PcsModalMng m = PurchaseModal.AddComponent<PcsModalMng>();
		m.PurchaseBoard = Obj("PurchaseBoard", PurchaseModal, 0, -9.2f, -5);
		Sr(m.PurchaseBoard, "purchase_board");
		// The caution layer is a sibling of the board under PurchaseModal, inactive at first, at z
		// -7 in front of the board's -5.
		GameObject caution = Obj("CautionObj", PurchaseModal, 0, 0, -7, false);
		Sr(caution, "caution");
		string[] buttons = { "CloseBtn", "FreeBtn", "PurchaseBtn1", "PurchaseBtn2", "PurchaseBtn3", "PurchaseBtn4", "CautionBtn" };
		for (int i = 0; i < buttons.Length; i++)
		{
			// Buttons step down one unit from y 3: CloseBtn is at (2.4, 3), then FreeBtn at y 2
			// down to CautionBtn at -3. Every menu gets the same two references.
			PscModalMenu menu = Button(buttons[i], m.PurchaseBoard, i == 0 ? 2.4f : 0, 3 - i).AddComponent<PscModalMenu>();
			menu.PurchaseModal = PurchaseModal;
			menu.CautionObj = caution;
		}
		PscModalMenu close = Button("CautionClose", caution, 0, -2).AddComponent<PscModalMenu>();
		close.PurchaseModal = PurchaseModal;
		close.CautionObj = caution;
		// CreditText1 to 4 start with price_jpy1 to 4, while UsdText holds price_usd1 to 4 only as
		// sprites.
		m.CreditText = Enumerable.Range(1, 4).Select(i => Sr(Obj("CreditText" + i, m.PurchaseBoard, 1.5f, 3 - i), "price_jpy" + i)).ToArray();
		m.UsdText = Sprites("price_usd", 4, 1);
		m.PrivText3 = Sr(Obj("PrivText3", m.PurchaseBoard, 0, -4.3f), "priv_text3", false);
		m.PrivText4 = Sr(Obj("PrivText4", m.PurchaseBoard, 0, -4.6f), "priv_text4", false);
		m.CautionCover = Sr(Obj("CautionCover", m.PurchaseBoard, 0, -4, -2), "caution_cover");
	}

	void BuildBlockModal()
	{
		BlcModalMng m = BlockModal.AddComponent<BlcModalMng>();
		m.BlockBoard = Obj("BlockBoard", BlockModal, 0, -9.2f, -5);
		Sr(m.BlockBoard, "block_board");
		Button("CloseBtn", m.BlockBoard, 2.4f, 2).AddComponent<BlcModalMenu>().BlockModal = BlockModal;
		m.CookieBtn = Button("CookieBtn", m.BlockBoard, -1.2f, -1);
		m.CookieBtn.AddComponent<BlcModalMenu>().BlockModal = BlockModal;
		m.StarBtn = Button("StarBtn", m.BlockBoard, 1.2f, -1);
		m.StarBtn.AddComponent<BlcModalMenu>().BlockModal = BlockModal;
		m.StarTextObj = Obj("StarTextObj", m.BlockBoard, 0, 0.5f);
		Sr(m.StarTextObj, null);
		// Six sprites, as many as BuildMap's six blocks, named for 30, 70, 120, 170, 220 and 250
		// stars.
		m.StarText = new[] { 30, 70, 120, 170, 220, 250 }.Select(n => new Sprite("need_stars" + n)).ToArray();
		m.CookieBtnOff = new Sprite("cookiebtn_off");
		m.StarBtnOff = new Sprite("starbtn_off");
	}
}
