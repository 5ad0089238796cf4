/*
 * A panel offering two choices, choose a character or steal one. OpenForm shows it and stores one
 * callback for each button. Each button closes the panel first and then calls its callback with
 * the matching GameSelectCharacterType. A null callback means the click only closes the panel.
 */
using GameFramework;
using UnityEngine;

namespace MyGame
{
    public class WhatDoPlay : XMonoBehavior
    {
        [SerializeField]
        private GameObject m_ChooseCharacterBtn;

        [SerializeField]
        private GameObject m_StealCharacterBtn;

        private GameFrameworkAction<GameSelectCharacterType> m_ChooseCharacterAction;
        private GameFrameworkAction<GameSelectCharacterType> m_StealCharacterAction;
        protected override void OnAwake()
        {
            base.OnAwake();

            EventTriggerListener.Get(m_ChooseCharacterBtn).AddClick(OnClickChooseCharacter);
            EventTriggerListener.Get(m_StealCharacterBtn).AddClick(OnClickStealCharacter);
        }

        public void OpenForm(GameFrameworkAction<GameSelectCharacterType> onChoose, GameFrameworkAction<GameSelectCharacterType> onSteal)
        {
            gameObject.SetActive(true);
            // Each call replaces both callbacks, so only the latest opener is notified.
            m_ChooseCharacterAction = onChoose;
            m_StealCharacterAction = onSteal;
        }

        private void OnClickChooseCharacter(GameObject go)
        {
            Close(true);
            if (m_ChooseCharacterAction != null)
            {
                m_ChooseCharacterAction(GameSelectCharacterType.ChooseCharacter);
            }
        }

        private void OnClickStealCharacter(GameObject go)
        {
            Close(true);
            if (m_StealCharacterAction != null)
            {
                m_StealCharacterAction(GameSelectCharacterType.StealCharacter);
            }
        }
    }
}
