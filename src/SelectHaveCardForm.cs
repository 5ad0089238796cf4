/*
 * Lists as buttons the owned cards that are not yet on the main menu and, when one is picked,
 * writes it into the MainMenuCards slot that opened the form. OnOpen builds the buttons as copies
 * of a template, and OnClose destroys them and drops the slot. A pick reinitialises the slot's
 * data, redraws the slot, saves the main menu cards and closes the form.
 */
using System.Collections.Generic;
using GameFramework;
using GameFramework.UI;
using UnityEngine;
using UnityEngine.UI;

namespace MyGame
{
    public class SelectHaveCardForm : UGuiForm
    {

        [SerializeField]
        private GameObject m_BackBtn = null;

        [SerializeField]
        private CardButton m_TemplateCardButton = null;

        private List<CardButton> m_CardsList = new List<CardButton>();
        private MainMenuCards    m_MainMenuCards;

        
        protected override void OnInit(object userData)
        {
            base.OnInit(userData);
            EventTriggerListenerExtensions.AddClick(EventTriggerListener.Get(m_BackBtn), (go) =>
            {
                Close();
            });
        }

        protected override void OnOpen(object userData)
        {
            base.OnOpen(userData);
            m_MainMenuCards = (MainMenuCards)userData;
            // A null slot is only logged, and the button list is still built.
            if (m_MainMenuCards == null)
            {
                Log.Warning("MainMenuCards is invalid when open SelectHaveCardForm.");
            }

            InitCardsList();
        }

        protected override void OnClose(object userData)
        {
            m_MainMenuCards = null;
            // Buttons are destroyed back to front and the list is cleared before the base close
            // runs, so the next open starts from an empty list.
            for (int i = m_CardsList.Count - 1; i >= 0; i--)
            {
                Destroy(m_CardsList[i].gameObject);
            }
            
            m_CardsList.Clear();

            base.OnClose(userData);
        }

        private void InitCardsList()
        {
            var allHaveCards = GameEntry.GM.GameAllCardsList.FindAll(x => x.IsHave);
            for (int i = 0; i < allHaveCards.Count; i++)
            {
                // Skips cards already on the main menu, using the same check MainMenuCards applies
                // when deciding whether this form has anything to offer.
                if (IsMainMenuCard(allHaveCards[i].Id))
                {
                    continue;
                }
                
                var cardBtn = CreateCardButton();
                cardBtn.gameObject.SetActive(true);
                cardBtn.SetCard(allHaveCards[i]);
                // Each button subscribes once; buttons are destroyed on close rather than reused,
                // so a handler is never added twice to the same button.
                cardBtn.m_OnClickEvent += OnClickCard;
                m_CardsList.Add(cardBtn);
            }
        }

        private static bool IsMainMenuCard(int id)
        {
            foreach (var item in GameEntry.GM.CollectCardArray)
            {
                if (item.Id == id)
                    return true;
            }

            return false;
        }

        private void OnClickCard(CollectCardData select)
        {
            // Order matters: the data is reinitialised to the chosen id and selected before Init
            // redraws the slot from it, and only then is the main menu card set saved.
            m_MainMenuCards.CollectCardData.Init(select.Id);
            m_MainMenuCards.CollectCardData.SelectCard();
            m_MainMenuCards.Init();
            GameEntry.GM.SaveMainMenuCollectCards();
            Close();
        }
        
        private CardButton CreateCardButton()
        {
            // Each copy is parented beside the template, under the template's own parent, with its
            // scale reset to one.
            var btn = Instantiate(m_TemplateCardButton);
            var trans = btn.GetComponent<Transform>();
            trans.SetParent(m_TemplateCardButton.transform.parent);
            trans.localScale = Vector3.one;
            return btn;
        }
    }
}
