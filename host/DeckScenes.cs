// Scene 4 (deck editor), as its Unity scene file would hold it.
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	// Scene 4: EditDeckLogic (tag DeckEditController) with its popups (hero select, create card, sell card), the
	// waiting and tutorial boxes, and two prefabs that it clones in Start: the card render with DeckMoveCardLogic
	// (the deck's slots "deckCard0".."deckCard29") and a one-line Text (the owned-card rows "takenCard<n>", the
	// hero rows "heroSelect<n>", the count of each deck slot "deckCardCnt<n>").
	static void BuildDeckEdit()
	{
		GameObject root = New("DeckEdit", null, "DeckEditController");
		EditDeckLogic logic = root.AddComponent<EditDeckLogic>();
		logic.cardRenderInfo = CardRender(Prefab("DeckCardRender"));
		logic.rowTextInfo = Prefab("RowText");
		logic.rowTextInfo.AddComponent<Text>();

		logic.heroSelectPop = New("heroSelectPop", root);
		FillUnder(logic, logic.heroSelectPop, "heroSelectTitleText");
		logic.createCardPop = New("createCardPop", root);
		FillUnder(logic, logic.createCardPop, "createCardTitleText", "createCardNameText", "createCardPriceText",
			"createCardPriceIcon", "createCardCountText", "createCardBtn", "createCardCreateBtnText");
		logic.sellCardPop = New("sellCardPop", root);
		FillUnder(logic, logic.sellCardPop, "sellCardTitleText", "sellCardNameText", "sellCardPriceText",
			"sellCardPriceIcon", "sellCardCountText", "sellCardBtn", "sellCardSellBtnText");
		logic.waitingServer = New("waitingServer", root);
		FillUnder(logic, logic.waitingServer, "waitingText");
		logic.tutoUI = New("tutoUI", root);
		FillUnder(logic, logic.tutoUI, "tutoText");
		Fill(logic);
		logic.errNotice.gameObject.AddComponent<AutoObjActive>();

		Hide(logic.heroSelectPop, logic.createCardPop, logic.sellCardPop, logic.waitingServer, logic.tutoUI,
			logic.errNotice.gameObject);
		root.Show();
	}

	// Each named field of c: a shown child of parent named after the field, carrying the field's component.
	static void FillUnder(Component c, GameObject parent, params string[] fields)
	{
		foreach (string name in fields)
		{
			FieldInfo f = c.GetType().GetField(name);
			f.SetValue(c, New(name, parent).Show().AddComponent(f.FieldType));
		}
	}
}
