/*
 * A shop form where the player spends diamonds to draw a random card they do not own yet. BuyClick
 * charges m_DrawPrice through UseDimand. BuyCard then picks the card and starts MoveCardToOutput,
 * which slides one glow card along a three-leg path, and DoBuyCard grants the card, saves, shows
 * it and adds score. m_Locked stays set for the whole animation, and closing and buying do nothing
 * while it is set. When the form is opened with a MainMenuCards, the drawn card also becomes that
 * slot's card.
 */
using GameFramework;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace MyGame
{
	public class CardShopForm : UGuiForm
	{
		[SerializeField] Text m_DiamondNum;//拥有钻石数量
		[SerializeField] Text m_Price;//抽卡价格
		[SerializeField] GameObject m_CloseBtn;//关闭按钮
		[SerializeField] GameObject m_DiamondBtn;//购买钻石按钮
		[SerializeField] Button m_BuyBtn;//购买按钮
		[SerializeField] GameObject[] m_FgCards;//发光动画需要替换的图集

		private MainMenuCards m_MainMenuCards; //选择替换的对象

		private GameObject m_CurCard;
		private Vector3 m_CurCardPosition = Vector3.zero;
		/// <summary>
		/// Cost of one draw in diamonds, shown in m_Price on each open.
		/// </summary>
		private int m_DrawPrice = 1;
		private CollectCardData m_CollectCardData;
		private bool m_Locked = false;

		protected override void OnInit(object userData)
		{
			base.OnInit(userData);
			EventTriggerListenerExtensions.AddClick(EventTriggerListener.Get(m_CloseBtn), ClickCloseBtn);
			EventTriggerListenerExtensions.AddClick(EventTriggerListener.Get(m_DiamondBtn), DiamondClick);
			m_BuyBtn.onClick.AddListener(BuyClick);
		}

		protected override void OnOpen(object userData)
		{
			base.OnOpen(userData);
			// This is a direct cast, so userData must be a MainMenuCards or null; any other type
			// throws InvalidCastException.
			m_MainMenuCards = (MainMenuCards)userData;
			RefreshDiamondNum();
			m_Price.text = m_DrawPrice.ToString();
			m_Locked = false;
		}

		private void ClickCloseBtn(GameObject go)
		{
			if (m_Locked)
				return;
			// If the preview form is showing, its items are refreshed so they show the cards drawn
			// here.
			var uiForm=GameEntry.UI.GetUIForm(UIFormId.PreviewHaveCardForm) as PreviewHaveCardForm;
			if (uiForm!=null&&uiForm.gameObject.activeSelf)
			{
				uiForm.RefreshItems();
			}
			Close();
		}

		private void DiamondClick(GameObject go)
		{
			GameEntry.UI.OpenUIForm(UIFormId.AdvertiseForm, new AdvertiseParams()
			{
				Mode = AdvertiseType.PurchaseDiamond,
				Title = GameEntry.Localization.GetString("AdvertiseForm.MoreDiamondTitle"),
				Message = GameEntry.Localization.GetString("AdvertiseForm.MoreDiamondMessage"),
				ConfirmText = GameEntry.Localization.GetString("AdvertiseForm.Close"),
				IsVideoIconActive = false,
				OnClickConfirm = () =>
				{
					RefreshDiamondNum();
				},
				OnClickCancel = () =>
				{
					Log.Warning("取消");
				}

			});
		}

		
		//购买按钮回调
		public void BuyClick()
		{
			if (m_Locked)
				return;
			GameEntry.Sound.PlayUISound(10001);
			// With every card owned, BuyCard shows the shortage dialog and no diamond is spent.
			if (GetRandomUnownedCard(GameEntry.GM.GameAllCardsList) == null)
			{
				BuyCard();
				return;
			}
			// BuyCard and the lambda are passed to UseDimand as its two callbacks. The lambda
			// shows the same diamond prompt as DiamondClick.
			GameEntry.GM.PlayerInfo.UseDimand(m_DrawPrice, BuyCard, () =>
			{
				GameEntry.UI.OpenUIForm(UIFormId.AdvertiseForm, new AdvertiseParams()
				{
					Mode = AdvertiseType.PurchaseDiamond,
					Title = GameEntry.Localization.GetString("AdvertiseForm.MoreDiamondTitle"),
					Message = GameEntry.Localization.GetString("AdvertiseForm.MoreDiamondMessage"),
					ConfirmText = GameEntry.Localization.GetString("AdvertiseForm.Close"),
					IsVideoIconActive = false,
					OnClickConfirm = () =>
					{
						RefreshDiamondNum();
					},
					OnClickCancel = () =>
					{
						Log.Warning("取消");
					}

				});
			});
		}
		//购买动画
		IEnumerator MoveCardToOutput()
		{
			m_Locked = true;
			// These are fixed local-space waypoints. Each tween is given the distance from the
			// current position, so a card at y -500 first moves by -550 to reach -1050. Each
			// one-second wait matches the tween's length, so the next leg reads the position the
			// previous leg reached.
			int y1 = -1050;
			int x2 = 185;
			int y2 = -1315;
			// Random.Range with ints excludes the upper bound, so idx is 0 to Length-1; m_FgCards
			// must not be empty.
			int idx = Random.Range(0, m_FgCards.Length);
			m_CurCard = m_FgCards[idx];
			m_CurCardPosition = m_CurCard.transform.localPosition;

			DoTweenUtility.ToMoveLocalY(m_CurCard.transform, y1 - m_CurCard.transform.localPosition.y, 1, 0, null, DG.Tweening.Ease.Linear);
			yield return new WaitForSeconds(1f);
			DoTweenUtility.ToMoveLocalX(m_CurCard.transform, x2 - m_CurCard.transform.localPosition.x, 1, 0, null, DG.Tweening.Ease.Linear);
			yield return new WaitForSeconds(1f);
			DoTweenUtility.ToMoveLocalY(m_CurCard.transform, y2 - m_CurCard.transform.localPosition.y, 1, 0, null, DG.Tweening.Ease.Linear);
			yield return new WaitForSeconds(1f);
			DoBuyCard();
			yield return new WaitForSeconds(0.2f);
			// The glow card goes back to its starting spot so the next draw starts from the same
			// layout.
			if (m_CurCard != null)
			{
				m_CurCard.transform.localPosition = m_CurCardPosition;
				m_CurCardPosition = Vector3.zero;
				m_CurCard = null;
			}
			m_Locked = false;
		}

		//购买卡片
		private void BuyCard()
		{
			if (m_Locked)
				return;

			// The card is picked again here because BuyClick's check keeps no result. It is stored
			// for DoBuyCard to grant after the animation.
			m_CollectCardData = GetRandomUnownedCard(GameEntry.GM.GameAllCardsList);
			if(m_CollectCardData!=null)
			{
				StartCoroutine(MoveCardToOutput());
			}
			else
			{
				GameEntry.UI.OpenUIForm(UIFormId.DialogForm, new DialogParams()
				{
					Mode = 1,
					Title = GameEntry.Localization.GetString("Dialog.Warning"),
					Message = GameEntry.Localization.GetString("Dialog.CardShortage"),
					OnClickCancel = (object o) =>
					{
						Log.Warning("取消");
					}
				});
			}	
		}
		//购买结束更新卡片/刷新界面
		private void DoBuyCard()
		{
			var card = m_CollectCardData;
			if (card != null)
			{
				card.Init(card.Id, true);
				if(m_MainMenuCards!=null)
				{
					// The main-menu slot is given the drawn card's id, and that slot list is saved
					// separately from the full card list.
					m_MainMenuCards.CollectCardData.Init(card.Id, true);
					m_MainMenuCards.CollectCardData.SelectCard();
					m_MainMenuCards.Init();
					GameEntry.GM.SaveMainMenuCollectCards();
				}		
				GameEntry.GM.SaveGameAllCards();
				GameEntry.UI.OpenUIForm(UIFormId.LookOverCardForm, card);
				GameEntry.GM.PlayerInfo.AddScore(5);
				RefreshDiamondNum();
                XMonoSingleton<HttpHelper>.Instance.PostScore(GameEntry.GM.PlayerInfo.Score);
			}
			// The card is cleared so a later DoBuyCard cannot grant the same card again.
			m_CollectCardData = null;
		}

		private void RefreshDiamondNum()
		{
			m_DiamondNum.text = GameEntry.GM.PlayerInfo.Dimand.ToString();
		}

		//随机获取一张未拥有的卡片
		private static CollectCardData GetRandomUnownedCard(List<CollectCardData> allCard)
		{
			var unownedCards = new List<CollectCardData>();
			foreach (var card in allCard)
			{
				if (!card.IsHave)
				{
					unownedCards.Add(card);
				}
			}
			if (unownedCards.Count == 0)
				return null;
			// For example, with 10 cards of which 3 are unowned, idx is 0, 1 or 2. An empty or
			// fully owned list returns null.
			int idx = Random.Range(0, unownedCards.Count);
			return unownedCards[idx];
		}
	}
}
