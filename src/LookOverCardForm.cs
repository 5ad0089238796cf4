/*
 * A detail form for one collect card: name, description, icon, output currency, output amount and
 * rate per hour. It opens with either a MainMenuCards slot, whose card is shown and which enables
 * the replace button, or a bare CollectCardData, which CardShopForm passes after a draw. Replace
 * closes the form and opens SelectHaveCardForm for the slot. OnClose clears the slot reference so
 * a later open with bare card data does not inherit it.
 */
using GameFramework;
using UnityEngine;
using UnityEngine.UI;

namespace MyGame
{
    public class LookOverCardForm : UGuiForm
    {
        [SerializeField] GameObject m_BackBtn;
        [SerializeField] GameObject m_ShareBtn;
        [SerializeField] GameObject m_ReplaceBtn;
        [SerializeField] Text m_Subject;
        [SerializeField] Image m_Icon;
        [SerializeField] Image m_Currency;
        [SerializeField] Text m_CurrencyNum;
        [SerializeField] Text m_CurrencyTime;
        [SerializeField] Text m_Description;

        private MainMenuCards m_MainMenuCards;

        protected override void OnInit(object userData)
        {
            base.OnInit(userData);
            EventTriggerListenerExtensions.AddClick(EventTriggerListener.Get(m_BackBtn), go => { Close(); });
            EventTriggerListenerExtensions.AddClick(EventTriggerListener.Get(m_ShareBtn), OnClickShare);
            EventTriggerListenerExtensions.AddClick(EventTriggerListener.Get(m_ReplaceBtn), OnClickReplace);
        }

        protected override void OnOpen(object userData)
        {
            base.OnOpen(userData);
            var mainCard = userData as MainMenuCards;
            // Both casts use as, so a userData of any other type leaves both null. The texts then
            // keep their previous content and the replace button is hidden.
            var cardData = userData as CollectCardData;
            if (mainCard != null)
            {
                m_MainMenuCards = mainCard;
                if (m_MainMenuCards == null)
                {
                    Log.Warning("CollectCardData is invalid when open LookOverCardForm.");
                }
                // If the slot has no table row, the method returns early and leaves the texts and
                // the replace button as they were.
                if (m_MainMenuCards.CollectCardData.DRCollectCard == null)
                    return;
                cardData = m_MainMenuCards.CollectCardData;
            }

            if(cardData!=null)
            {
                m_Subject.text = cardData.DRCollectCard.Name;
                m_Description.text = cardData.DRCollectCard.Description;
                ResourceUtility.LoadUISprite(cardData.DRCollectCard.LightIconPath, m_Icon, true);
                ResourceUtility.LoadUISprite(GameEntry.GM.GetCurrencyPath(cardData.DRCollectCard.OutputType), m_Currency, true);
                m_CurrencyNum.text = cardData.DRCollectCard.OutputNum.ToString();
                // OutputTime is in seconds, and dividing by 3600f gives hours as a float; 5400
                // seconds becomes 1.5.
                m_CurrencyTime.text = GameEntry.Localization.GetString("LookOverCardForm.xEveryHours", cardData.DRCollectCard.OutputTime / 3600f);
            }
            // Only a slot can be replaced, so the button shows only when the form was opened with
            // one.
            m_ReplaceBtn.SetActive(m_MainMenuCards != null);

        }

        protected override void OnClose(object userData)
        {
            m_MainMenuCards = null;
            base.OnClose(userData);
        }

        private void OnClickShare(GameObject go)
        {

        }

        private void OnClickReplace(GameObject go)
        {
            Close();
            GameEntry.UI.OpenUIForm(UIFormId.SelectHaveCardForm, m_MainMenuCards);
        }

    }
}
