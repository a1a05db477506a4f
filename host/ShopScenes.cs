// Scenes 1 (card-pack shop) and 3 (hero shop), as their Unity scene files would hold them.
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	// Scene 1: CardPackLogic (tag CardPackController), one CardPackShopPackInfo per pack, five places for the
	// received cards, each with its New / Rare / over-the-limit marks, and the render prefab of a received card
	// (CardPackLogic sets its SpriteRenderer, child Canvas and BoxCollider2D).
	static void BuildCardPackShop()
	{
		GameObject root = New("CardPackShop", null, "CardPackController");
		CardPackLogic logic = root.AddComponent<CardPackLogic>();
		// Set before Fill(logic) so that Fill leaves it alone. CardPackLogic is added without Add
		// for the same reason.
		logic.cardRenderInfo = CardRender(Prefab("CardRender"));
		logic.cardRenderInfo.AddComponent<SpriteRenderer>();
		logic.cardRenderInfo.AddComponent<BoxCollider2D>();
		New("Canvas", logic.cardRenderInfo).Show().AddComponent<Canvas>();
		Fill(logic);
		ShopText(logic.packDetailPop, "PackDetail", "5 cards a pack: Normal, Rare, SuperRare or UltraRare");
		logic.errNotice.gameObject.AddComponent<AutoObjActive>();
		for (int i = 1; i <= Define.MAX_CARD_COUNT_PER_BOOSTER_PACK; i++)
		{
			GameObject pos = New("Card" + i, logic.getCardPop).Show();
			// Five places at x -4, -2, 0, 2 and 4.
			pos.transform.localPosition = new Vector3(2f * (i - 3), 0, 0);
			logic.getCardRenderPosList.Add(pos);
			logic.newTextList.Add(ShopText(pos, "Card" + i + " New", "New"));
			logic.overTextList.Add(ShopText(pos, "Card" + i + " Over", "Over the limit, sold for"));
			// The over-the-limit icon is left inactive.
			logic.overGpIamgeList.Add(New("Card" + i + " OverIcon", pos).AddComponent<Image>());
			logic.overGpTextList.Add(ShopText(pos, "Card" + i + " OverPrice", ""));
			Text rare = ShopText(pos, "Card" + i + " Rare", "");
			rare.gameObject.AddComponent<Outline>();
			logic.rareTextList.Add(rare);
		}
		// errNotice is passed as its GameObject so that every argument takes the GameObject
		// overload.
		Hide(logic.waitingServer, logic.getCardBGPop, logic.getCardPop, logic.packDetailPop, logic.errNotice.gameObject);
		root.Show();

		GameObject pack = New("Pack1", root);
		CardPackShopPackInfo packInfo = Add<CardPackShopPackInfo>(pack);
		packInfo.packIdx = 1;
		PrefixChildNames(packInfo);
		pack.Show();
	}

	// Scene 3: HeroShopLogic (tag HeroShopController) with its details popup, and a HeroShopHeroInfo per hero
	// (the details popup shows the hero's CardInfo.ChrAni, made with the God's hero cards).
	static void BuildHeroShop()
	{
		GameObject root = New("HeroShop", null, "HeroShopController");
		HeroShopLogic logic = Add<HeroShopLogic>(root);
		Under(logic.heroDetailPop, logic.heroName, logic.heroDesc, logic.godText, logic.APText, logic.DPText, logic.HPText);
		Under(logic.heroDetailPop2, logic.heroImage, logic.godImage);
		Under(logic.waitingServer, logic.waitingText);
		logic.errNotice.gameObject.AddComponent<AutoObjActive>();
		Hide(logic.heroDetailPop, logic.heroDetailPop2, logic.waitingServer, logic.errNotice.gameObject);
		root.Show();

		foreach (GameObject heroCard in GameObject.FindGameObjectWithTag("God").GetComponent<ALLCardInfo>().allHeroCardList)
		{
			CardInfo hero = heroCard.GetComponent<CardInfo>();
			GameObject slot = New("Hero" + hero.CardIdx, root);
			HeroShopHeroInfo info = slot.AddComponent<HeroShopHeroInfo>();
			// Set before Fill, so the hero's own sprite is kept instead of a blank one.
			info.heroIdx = hero.CardIdx;
			info.heroIamge = hero.Image;
			Fill(info);
			Hide(info.heroGetText);
			PrefixChildNames(info);
			slot.Show();
		}
	}

	// A shown child with a Text that holds the scene's fixed text.
	static Text ShopText(GameObject parent, string name, string text)
	{
		Text t = New(name, parent).Show().AddComponent<Text>();
		t.text = text;
		return t;
	}

	// Names the filled children after their owner ("Hero50901001 priceText"), so the printed lines tell them apart.
	static void PrefixChildNames(Component owner)
	{
		foreach (FieldInfo f in owner.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			object value = f.GetValue(owner);
			GameObject child = value as GameObject ?? (value as Component)?.gameObject;
			// Only objects directly under the owner are renamed. Shared objects that it only
			// refers to keep their names.
			if (child != null && child.transform.parent == owner.transform)
				child.name = owner.name + " " + child.name;
		}
	}
}
