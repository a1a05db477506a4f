// Scene 4 (deck editor), as its Unity scene file would hold it.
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

		Fill(logic);
		Under(logic.heroSelectPop, logic.heroSelectTitleText);
		Under(logic.createCardPop, logic.createCardTitleText, logic.createCardNameText, logic.createCardPriceText,
			logic.createCardPriceIcon, logic.createCardCountText, logic.createCardBtn, logic.createCardCreateBtnText);
		Under(logic.sellCardPop, logic.sellCardTitleText, logic.sellCardNameText, logic.sellCardPriceText,
			logic.sellCardPriceIcon, logic.sellCardCountText, logic.sellCardBtn, logic.sellCardSellBtnText);
		Under(logic.waitingServer, logic.waitingText);
		Under(logic.tutoUI, logic.tutoText);
		logic.errNotice.gameObject.AddComponent<AutoObjActive>();

		Hide(logic.heroSelectPop, logic.createCardPop, logic.sellCardPop, logic.waitingServer, logic.tutoUI,
			logic.errNotice.gameObject);
		root.Show();
	}
}
