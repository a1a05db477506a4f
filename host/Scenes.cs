// Builds each scene's objects in code, as the Unity scene files would hold them (those files are not written).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	public static string Server = "127.0.0.1:7000";
	static GameObject prefabs;

	// The player's start: the God object and scene 0.
	public static void Start(string server)
	{
		Server = server;
		Engine.SceneBuilder = Build;
		// Created before BuildGod, because Prefab parents to it. It is inactive so nothing under
		// it runs, and it is kept across loads so the prefabs outlive each scene.
		prefabs = new GameObject("Prefabs");
		prefabs.SetActive(false);
		UnityEngine.Object.DontDestroyOnLoad(prefabs);
		// The God object comes before scene 0, because every scene looks it up by tag.
		BuildGod();
		Build((int)eIngameScene.LOGIN);
	}

	public static void Build(int level)
	{
		switch (level)
		{
		case (int)eIngameScene.LOGIN: BuildLogin(); break;
		case (int)eIngameScene.CARDPACK_SHOP: BuildCardPackShop(); break;
		case (int)eIngameScene.MAIN_HOME: BuildMainTitle(); break;
		case (int)eIngameScene.HERO_SHOP: BuildHeroShop(); break;
		case (int)eIngameScene.DECK_EDIT: BuildDeckEdit(); break;
		case (int)eIngameScene.ARENA: BuildArena(); break;
		// Battle levels are the four tutorials, ARENA_READY through MIRROR, and story chapters
		// 1..5.
		case >= (int)eIngameScene.TUTORIAL_1 and <= (int)eIngameScene.TUTORIAL_4 or >= (int)eIngameScene.ARENA_READY and <= (int)eIngameScene.MIRROR
			or > (int)eIngameScene.STORY_BASE and <= (int)eIngameScene.STORY_BASE + 5: BuildBattle(level); break;
		default: Debug.Log("scene " + level + " is not built"); break;
		}
	}

	// The God object: kept across scenes, holds the player's data, the connection, the cards, the texts and the effects.
	static void BuildGod()
	{
		GameObject god = New("God", null, "God");
		UserData userData = Add<UserData>(god, "enemyHero");
		for (int i = 0; i < 2; i++)
			userData.decklist.Add(Add<CDeckInfo>(New("Deck" + (i + 1), god).Show(), "hero"));
		Under(userData.pvpCallCanvas.gameObject, userData.pvpCallBoxText, userData.pvpCallOKBtnText, userData.pvpCallNOBtnText);
		Labels(userData.exitCanvas, eTextBoxMsg.GAME_EXIT, eTextBoxMsg.OK, eTextBoxMsg.NO);
		Labels(userData.netDisCanvas, eTextBoxMsg.NET_DISCONNECT, eTextBoxMsg.OK);
		Hide(userData.pvpCallCanvas, userData.exitCanvas, userData.netDisCanvas);

		// Server must be "host:port". Without a colon hostPort[1] throws, and a port that is not a
		// number throws in int.Parse.
		string[] hostPort = Server.Split(':');
		Net net = Add<Net>(god);
		net.serverHost = hostPort[0];
		net.serverPort = int.Parse(hostPort[1]);
		GameNetwork notice = Add<GameNetwork>(god);
		notice._gameHost = hostPort[0];
		notice._gamePort = net.serverPort;

		ALLCardInfo all = Add<ALLCardInfo>(god);
		foreach (CardTable.Row row in CardTable.Load(CardTable.DefaultPath))
		{
			GameObject card = Prefab(row.info.CardIdx.ToString());
			CardInfo info = Add<CardInfo>(card, "ChrAni");
			info.SetCardData(row.info);
			info.effWeaponType = row.effWeaponType;
			info.effBulletType = row.effBulletType;
			// Heroes go to allHeroCardList only, never to the unit or magic lists. Deck skips them
			// through this list.
			if ((row.info.CardIdx % 1000000) / 100000 == 9)
			{
				info.ChrAni = Prefab("HeroAni" + row.info.CardIdx);
				info.ChrAni.AddComponent<SpriteRenderer>();
				info.ChrAni.AddComponent<Animator>();
				info.ChrAni.AddComponent<HeroAniCon>();
				all.allHeroCardList.Add(card);
			}
			else if (row.info.cardType == eCardType.MAGIC)
				all.allMagicCardList.Add(card);
			else
				all.allUnitCardList.Add(card);
			// Every card, hero or not, is in allCardList.
			all.allCardList.Add(card);
		}

		Add<LocalDesc>(god);
		GameData gameData = Add<GameData>(god, "effInfo");
		gameData.MajorVersion = 1;
		foreach (StoryTable.Row row in StoryTable.Load(StoryTable.DefaultPath))
		{
			gameData.StoryRewardCardIdxList.Add(row.CardIdx);
			gameData.StoryRewardCPList.Add(row.CP);
			gameData.StoryRewardSGPList.Add(row.SGP);
			gameData.StoryTextList.Add(row.StoryText);
		}

		gameData.effInfo = New("EffInfo", god).Show().AddComponent<EffInfo>();
		// GameObject fields get effect prefabs before Fill runs, so Fill does not make child
		// objects for them.
		foreach (FieldInfo f in typeof(EffInfo).GetFields())
			if (f.FieldType == typeof(GameObject))
				f.SetValue(gameData.effInfo, Effect(f.Name));
		Fill(gameData.effInfo);
		// Runs after Fill, which created these lists. Entries follow Enum.GetValues order, so an
		// effect sits at its enum value's position.
		foreach (eEFFApplyType type in Enum.GetValues(typeof(eEFFApplyType)))
			gameData.effInfo.applyTypeEffList.Add(Effect(type.ToString()));
		foreach (eEFFCastingType type in Enum.GetValues(typeof(eEFFCastingType)))
			gameData.effInfo.castingTypeEffList.Add(Effect(type.ToString()));

		New("UnityCom", god).Show().AddComponent<AndroidComBase>();
		god.Show();
	}

	// An effect prefab: a blank placeholder that removes itself after a second.
	static GameObject Effect(string name)
	{
		GameObject eff = Prefab(name);
		eff.AddComponent<AutoDelEff>().timeout = 1.0f;
		return eff;
	}

	// Scene 0: language, login and change of device.
	static void BuildLogin()
	{
		LoginLogic login = Add<LoginLogic>(New("LoginLogic"));
		Hide(login.lanSelectCanvas, login.changeDeviceCanvas);
		login.gameObject.Show();
	}

	// Scene 2: the main title with its tutorial steps, story menu, account, ads and crystal shop.
	static void BuildMainTitle()
	{
		GameObject obj = New("MainTitleLogic", null, "MainTitleController");
		MainTitleLogic main = Add<MainTitleLogic>(obj, "rewardCard", "eventCardInfo");
		// rewardCard and eventCardInfo are kept null by Add, so these card renders take their
		// place.
		main.rewardCard = CardRender(New("rewardCard", main.storyDetailCanvas.gameObject).Show());
		main.eventCardInfo = CardRender(New("eventCardInfo", main.eventCardPurcahseInfo).Show());
		main.FirstJoinCinemaTalk.AddRange(new[] { 90010, 90020, 90030, 90040, 90050 });
		// One button per story chapter that Build can make.
		for (int chapter = 1; chapter <= 5; chapter++)
		{
			main.chapterBtnList.Add(Add<Button>(New("chapterBtn" + chapter, main.storyCanvas.gameObject).Show()));
			main.chapterBtnIConList.Add(Add<Image>(New("chapterBtnICon" + chapter, main.storyCanvas.gameObject).Show()));
			// The clear texts are left inactive, unlike the buttons and icons.
			main.chapterBtnClearTextList.Add(Add<Text>(New("chapterBtnClearText" + chapter, main.storyCanvas.gameObject)));
		}
		Under(main.nickUI, main.nickInputDesc, main.nickInputBtnText, main.nickPreText, main.nickInputText);
		Under(main.storyDetailCanvas.gameObject, main.storyText, main.rewardCPText, main.rewardSGPText);
		Under(main.accountInputCanvas.gameObject, main.PassWordInputText);
		Under(main.accountInfoCanvas.gameObject, main.ID, main.PW);
		Under(main.eventCardPurcahseInfo, main.eventCardPeriodText);
		Under(main.cardPackTutoUI, main.cardPackTutoText);
		Under(main.editDeckTutoUI, main.editDeckTutoText);
		Under(main.arenaTutoUI, main.arenaTutoText);
		Under(main.heroShopTutoUI, main.heroShopTutoText);
		Under(main.practicsCanvas.gameObject, main.tutoText, main.mirrorText);
		Under(main.arenaPlayBtn.gameObject, main.arenaPlayRewardText, main.arenaPlayRewardCntText, main.arenaPlayRewardIConCP,
			main.arenaPlayRewardIConSGP);
		main.talkBG.AddComponent<AutoObjActive>();
		New("talkText", main.talkBG).Show().AddComponent<Text>();
		main.systalkBG.AddComponent<AutoObjActive>();
		main.errText.gameObject.AddComponent<AutoObjActive>();
		Hide(main.practicsCanvas, main.storyCanvas, main.storyDetailCanvas, main.battleCanvas, main.cashCanvas,
			main.accountInputCanvas, main.accountInfoCanvas, main.arenaPlayBtn, main.freePackBtn, main.arenaPlayRewardIConCP,
			main.arenaPlayRewardIConSGP);
		Hide(main.talkBG, main.systalkBG, main.nickUI, main.cardPackTutoUI, main.heroShopTutoUI, main.editDeckTutoUI,
			main.arenaTutoUI, main.eventCardPurcahseInfo, main.firstPurchaseBonusTextList);
		obj.AddComponent<UnityAdsHelper>();
		obj.Show();
	}

	// A card drawn by DeckMoveCardLogic on a UI Image.
	static GameObject CardRender(GameObject obj)
	{
		obj.AddComponent<Image>();
		Add<DeckMoveCardLogic>(obj, "Card");
		return obj;
	}

	// A new inactive object: components added to it wake when Show is called, after their fields are set.
	static GameObject New(string name, GameObject parent = null, string tag = null)
	{
		GameObject obj = new GameObject(name);
		obj.SetActive(false);
		if (parent != null)
			obj.transform.parent = parent.transform;
		if (tag != null)
			obj.tag = tag;
		return obj;
	}

	// A component on obj with its null public Unity-typed fields filled, except those named in keepNull.
	static T Add<T>(GameObject obj, params string[] keepNull) where T : Component
	{
		// The object is still inactive from New, so the component's Awake has not run while Fill
		// sets its fields.
		T c = obj.AddComponent<T>();
		Fill(c, keepNull);
		return c;
	}

	// Fills each null public field as Unity's serialisation leaves it: lists and strings empty, and each scene
	// reference (GameObject, Unity component, Sprite, Font) a plain object of that type named after the field.
	public static void Fill(Component c, params string[] keepNull)
	{
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			// Fields that are already set keep their values. This includes fields assigned before
			// a direct Fill call.
			if (f.GetValue(c) != null || Array.IndexOf(keepNull, f.Name) >= 0)
				continue;
			Type t = f.FieldType;
			if (t == typeof(string))
				f.SetValue(c, "");
			else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				f.SetValue(c, Activator.CreateInstance(t));
			else if (t.IsArray)
				f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
			else if (t == typeof(Sprite) || t == typeof(Font))
				f.SetValue(c, Activator.CreateInstance(t));
			else if (t == typeof(GameObject))
				f.SetValue(c, New(f.Name, c.gameObject).Show());
			else if (typeof(Component).IsAssignableFrom(t) && t.Namespace != null && t.Namespace.StartsWith("UnityEngine"))
			{
				GameObject child = New(f.Name, c.gameObject).Show();
				// Transform cannot be added as a component, so the child's own transform is used.
				f.SetValue(c, t == typeof(Transform) ? child.transform : child.AddComponent(t));
			}
		}
	}

	static GameObject Show(this GameObject obj)
	{
		obj.SetActive(true);
		return obj;
	}

	static void Hide(params Component[] cs)
	{
		foreach (Component c in cs)
			c.gameObject.SetActive(false);
	}

	static void Hide(params GameObject[] objs)
	{
		foreach (GameObject o in objs)
			o.SetActive(false);
	}

	// Puts each component's object inside parent, as the popup that holds it.
	static void Under(GameObject parent, params Component[] cs)
	{
		foreach (Component c in cs)
			c.transform.parent = parent.transform;
	}

	// The static labels of a popup on the God object, named "popup MSG": their text box messages.
	static void Labels(Component popup, params eTextBoxMsg[] msgs)
	{
		foreach (eTextBoxMsg msg in msgs)
		{
			// For example "exitCanvas GAME_EXIT".
			GameObject label = New(popup.name + " " + msg, popup.gameObject).Show();
			label.AddComponent<Text>();
			label.AddComponent<BoxLabel>().msg = msg;
		}
	}

	// A prefab: kept outside the scene under an inactive root, so only its clones run.
	static GameObject Prefab(string name)
	{
		GameObject obj = new GameObject(name);
		// Start must run first, because prefabs is null before it.
		obj.transform.parent = prefabs.transform;
		return obj;
	}
}

// A static label as the scene holds it: its text box message from the texts data, in the language chosen at login.
public class BoxLabel : MonoBehaviour
{
	public eTextBoxMsg msg;

	void Update()
	{
		// The text is set every frame, so a language change shows on the next frame. LocalDesc is
		// found on the God object above the label; without one this throws.
		GetComponent<Text>().text = GetComponentInParent<LocalDesc>().GetTextBoxMsg(msg);
	}
}
